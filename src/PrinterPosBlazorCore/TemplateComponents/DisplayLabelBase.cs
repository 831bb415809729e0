/*
 * Builds a form label from the property that the For expression selects. It uses the property's
 * [Display] name when one exists and the property name otherwise, and by default adds a colon.
 * Display names are read by reflection once per declaring type and kept in a weak table shared by
 * all instances. Each instance also keeps the property name and declaring type it resolved, so
 * after the first render only the dictionary lookup remains.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Components;

namespace PrinterPosBlazorCore.TemplateComponents;

public abstract class DisplayLabelBase : ComponentBase
{
    /// <summary>
    /// Set on the first successful resolution of For and reused on later calls.
    /// </summary>
    private Type? expressionType;
    private string? propertyName;

    [Parameter]
    [SuppressMessage("Style", "CA1720")]
    [SuppressMessage("Usage", "CA2227")]
    public string Aspfor { get; set; }

    [Parameter]
    public Expression<Func<object>>? For { get; set; }

    /// <summary>
    /// Computed again on every render. When For is null it is an empty string, with no colon even
    /// if DisplayColons is true.
    /// </summary>
    protected string Label => GetDisplayNameForProperty(For);

    /// <summary>
    /// Determines whether to display colons next to the label.
    /// </summary>
    [Parameter]
    public bool DisplayColons { get; set; } = true;

    /// <summary>
    /// Maps a declaring type to a dictionary from property name to display name. Weak keys let an
    /// unloadable type be collected together with its entry.
    /// </summary>
    private static readonly ConditionalWeakTable<Type, Dictionary<string, string>> DisplayNamesMap = new();

    private string? GetDisplayNameForProperty(
            Expression<Func<object>>? propertyExpression)
    {
        if (propertyExpression == null)
        {
            return string.Empty;
        }

        // Resolution runs only while nothing is cached. Once both fields are set, a later change
        // to For does not change the label.
        if (string.IsNullOrWhiteSpace(propertyName)
            || expressionType == null)
        {
            MemberExpression? body;
            // Properties of value types are boxed to object and arrive wrapped in a Convert node.
            // For example, () => model.Copies with an int Copies gives a UnaryExpression whose
            // Operand is the member access.
            if (propertyExpression.Body is UnaryExpression unaryExpression)
            {
                body = unaryExpression.Operand as MemberExpression;
            }
            else
            {
                body = propertyExpression.Body as MemberExpression;
            }

            if (body == null)
            {
                // Throws for anything that is not a plain member access, such as a method call.
                throw new ArgumentOutOfRangeException(nameof(propertyExpression));
            }

            propertyName = body.Member.Name;
            expressionType = body.Member.DeclaringType;

            if (expressionType == null)
            {
                throw new ArgumentOutOfRangeException(nameof(propertyExpression));
            }
        }

        // The factory runs only when the type has no entry yet. Only public instance properties
        // that have a [Display] attribute with a non-null name are stored.
        Dictionary<string, string> displayNames = DisplayNamesMap.GetValue(expressionType, t =>
        {
            var dictionary = new Dictionary<string, string>();
            PropertyInfo[] properties = t.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo property in properties)
            {
                var customAttribute = property.GetCustomAttribute<DisplayAttribute>();
                if (customAttribute != null)
                {
                    var name = customAttribute.GetName();
                    if (name != null)
                    {
                        dictionary.Add(property.Name, name);
                    }
                }
            }

            return dictionary;
        });
        // Example: [Display(Name = "Printer name")] on Name gives "Printer name:". Without the
        // attribute, Name gives "Name:", or "Name" when DisplayColons is false.
        var value = displayNames.TryGetValue(propertyName, out var valueOrDefault)
                ? valueOrDefault
                : null;
        var displayName = value ?? propertyName;
        return DisplayColons
                ? $"{displayName}:"
                : displayName;
    }
}
