/*
 * The generic helpers that the Razor compiler writes beside a page for components whose type
 * argument it infers: the Settings and SettingsCloud pages call them to open an InputSelect<TValue>
 * or a ValidationMessage<TValue> bound to a view model property. Each helper adds the attributes
 * in the order and with the sequence numbers the page passes.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings
{
    internal static class TypeInference
    {
        /// <summary>An InputSelect with an id, bound two ways to a value, with its options as child content.</summary>
        public static void CreateInputSelect_0<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, TValue __arg1, int __seq2, EventCallback<TValue> __arg2, int __seq3, Expression<Func<TValue>> __arg3, int __seq4, RenderFragment __arg4)
        {
            // OpenComponent has to come before these calls and CloseComponent after them, because
            // the builder adds each attribute and parameter to the component frame that is
            // currently open. The sequence numbers come from the page and are used as they are, so
            // they must stay the same on every render for the diff to match frames.
            __builder.OpenComponent<InputSelect<TValue>>(seq);
            // InputSelect declares no id parameter, so this attribute lands in the unmatched
            // attributes it captures and renders onto the select element.
            __builder.AddAttribute(__seq0, "id", __arg0);
            // Value, ValueChanged and ValueExpression together make the two-way binding.
            // InputSelect reads the new value through ValueChanged, and it uses ValueExpression to
            // find the field in the EditContext.
            __builder.AddComponentParameter(__seq1, "Value", __arg1);
            __builder.AddComponentParameter(__seq2, "ValueChanged", __arg2);
            // Without ValueExpression, InputSelect throws when it initialises, because it cannot
            // identify the field that is bound.
            __builder.AddComponentParameter(__seq3, "ValueExpression", __arg3);
            // The child content supplies the option elements that are rendered inside the select.
            __builder.AddComponentParameter(__seq4, "ChildContent", __arg4);
            __builder.CloseComponent();
        }

        /// <summary>
        /// This helper forwards every argument, in the same order, to CreateInputSelect_0, so it
        /// builds the same frames as that method.
        /// </summary>
        public static void CreateInputSelect_3<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, TValue __arg1, int __seq2, EventCallback<TValue> __arg2, int __seq3, Expression<Func<TValue>> __arg3, int __seq4, RenderFragment __arg4) =>
            CreateInputSelect_0(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4);

        /// <summary>
        /// This is another forwarder to CreateInputSelect_0 and builds identical frames.
        /// </summary>
        public static void CreateInputSelect_5<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, TValue __arg1, int __seq2, EventCallback<TValue> __arg2, int __seq3, Expression<Func<TValue>> __arg3, int __seq4, RenderFragment __arg4) =>
            CreateInputSelect_0(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4);

        /// <summary>The validation messages of the property the expression names.</summary>
        public static void CreateValidationMessage_1<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0)
        {
            // TValue is inferred from the expression. For example, () => Model.Name on a string
            // property makes it ValidationMessage<string>. The component shows the cascading
            // EditContext's messages for that field.
            __builder.OpenComponent<ValidationMessage<TValue>>(seq);
            __builder.AddComponentParameter(__seq0, "For", __arg0);
            __builder.CloseComponent();
        }

        /// <summary>
        /// This forwards to CreateValidationMessage_1 without changing any argument.
        /// </summary>
        public static void CreateValidationMessage_2<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage_1(__builder, seq, __seq0, __arg0);

        /// <summary>
        /// Same forwarder.
        /// </summary>
        public static void CreateValidationMessage_4<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage_1(__builder, seq, __seq0, __arg0);

        /// <summary>
        /// Same forwarder.
        /// </summary>
        public static void CreateValidationMessage_6<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage_1(__builder, seq, __seq0, __arg0);

        /// <summary>
        /// Same forwarder.
        /// </summary>
        public static void CreateValidationMessage_7<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => CreateValidationMessage_1(__builder, seq, __seq0, __arg0);
    }
}

namespace __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud
{
    using SettingsTypeInference = __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference;

    /// <summary>
    /// The SettingsCloud class writes its own InputSelect, which carries an extra disabled
    /// attribute. It sends every validation message through the Settings class's
    /// CreateValidationMessage_1 via the alias, so a change there affects both pages.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// This forwards to the Settings helper, so both pages build the ValidationMessage frames
        /// the same way.
        /// </summary>
        public static void CreateValidationMessage_0<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => SettingsTypeInference.CreateValidationMessage_1(__builder, seq, __seq0, __arg0);

        /// <summary>An InputSelect with a disabled attribute and an id, bound two ways to a value, with its options as child content.</summary>
        public static void CreateInputSelect_1<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, object __arg0, int __seq1, string __arg1, int __seq2, TValue __arg2, int __seq3, EventCallback<TValue> __arg3, int __seq4, Expression<Func<TValue>> __arg4, int __seq5, RenderFragment __arg5)
        {
            __builder.OpenComponent<InputSelect<TValue>>(seq);
            // The disabled value is an object, and the renderer handles it by value. A value of
            // true renders a bare disabled attribute, while false or null leaves the attribute
            // off, which keeps the select enabled. The value reaches the select element through
            // InputSelect's captured attributes.
            __builder.AddAttribute(__seq0, "disabled", __arg0);
            // The id is added after disabled, with the caller's next sequence number, so the
            // caller has to pass the numbers in rising order.
            __builder.AddAttribute(__seq1, "id", __arg1);
            __builder.AddComponentParameter(__seq2, "Value", __arg2);
            __builder.AddComponentParameter(__seq3, "ValueChanged", __arg3);
            // ValueExpression is required here for the same reason as in CreateInputSelect_0.
            __builder.AddComponentParameter(__seq4, "ValueExpression", __arg4);
            __builder.AddComponentParameter(__seq5, "ChildContent", __arg5);
            __builder.CloseComponent();
        }

        public static void CreateValidationMessage_2<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => SettingsTypeInference.CreateValidationMessage_1(__builder, seq, __seq0, __arg0);

        /// <summary>
        /// This forwards every argument unchanged to CreateInputSelect_1, so it also renders the
        /// disabled attribute.
        /// </summary>
        public static void CreateInputSelect_3<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, object __arg0, int __seq1, string __arg1, int __seq2, TValue __arg2, int __seq3, EventCallback<TValue> __arg3, int __seq4, Expression<Func<TValue>> __arg4, int __seq5, RenderFragment __arg5) =>
            CreateInputSelect_1(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4, __seq5, __arg5);

        /// <summary>
        /// This forwards to the Settings CreateValidationMessage_1.
        /// </summary>
        public static void CreateValidationMessage_4<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => SettingsTypeInference.CreateValidationMessage_1(__builder, seq, __seq0, __arg0);

        /// <summary>
        /// This is another forwarder to CreateInputSelect_1.
        /// </summary>
        public static void CreateInputSelect_5<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, object __arg0, int __seq1, string __arg1, int __seq2, TValue __arg2, int __seq3, EventCallback<TValue> __arg3, int __seq4, Expression<Func<TValue>> __arg4, int __seq5, RenderFragment __arg5) =>
            CreateInputSelect_1(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4, __seq5, __arg5);

        /// <summary>
        /// This forwards to the Settings CreateValidationMessage_1.
        /// </summary>
        public static void CreateValidationMessage_6<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0) => SettingsTypeInference.CreateValidationMessage_1(__builder, seq, __seq0, __arg0);
    }
}
