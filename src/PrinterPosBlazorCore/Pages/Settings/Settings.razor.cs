/*
 * Renders the print agent's settings form from a view model. While ViewModel is null the page
 * draws nothing. Otherwise it sets the page title and lays out an EditForm whose model is the view
 * model itself. Each field is bound two ways: it reads the current property on every render,
 * writes changes back through a setter callback, and carries an expression so the validator and
 * the per-field messages can find it. Fields sit in three panels: language and temporary folder,
 * the two queue printers, and the delete-after-print checkbox. The Cancel and Save buttons follow,
 * and Save reaches SaveCommand only through the form's valid-submit path.
 */
using System;
using Microsoft.AspNetCore.Components;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazorCore.TemplateComponents;
using System.Linq.Expressions;

namespace PrinterPosBlazorCore.Pages.Settings;

/// <summary>
/// The route attribute registers the page with the router at /settings, so renaming or removing it
/// leaves the page unreachable by URL.
/// </summary>
[Route("/settings")]
public partial class Settings : SettingsBase
{
    /// <summary>
    /// The page's view model, injected like SettingsBase's, so both hold the same instance.
    /// </summary>
    [Inject]
    public required new SettingsViewModel ViewModel { get; init; }

    /// <summary>
    /// Rebuilds the whole form each time the component renders. The integer passed with every frame
    /// is a fixed sequence number that the diff uses to match frames between renders. Each call
    /// site keeps its own number, even inside loops, and the numbers rise through the method. An
    /// edit here must keep every number unique to its position.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Until ViewModel is assigned, nothing is emitted, not even the title. Every binding below
        // dereferences ViewModel, so this guard keeps a render with no view model from throwing.
        if (ViewModel != null)
        {

#pragma warning disable 1591
            // PageTitle sets the browser tab title. The same PageTitle string is also passed to
            // PageContainer below as its Title parameter, so both always show the same text.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(2, ViewModel.PageTitle);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n    ");
            __builder.OpenComponent<PrinterPosBlazorCore.TemplateComponents.PageContainer>(4);
            __builder.AddComponentParameter(5, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ViewModel.PageTitle));
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The form's model is the view model object. The EditContext it creates therefore
                // tracks edits and validation state against the view model's properties, which
                // every ValueExpression and ValidationMessage below points at.
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(7);
                __builder2.AddComponentParameter(8, "Model", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(ViewModel));
                // EditForm invokes OnValidSubmit only after the EditContext validates with no
                // errors. When the form is invalid, its messages show and SaveCommand is not
                // invoked. The command is turned into the callback by
                // CommandExtensions.AsNonRenderingEventHandler.
                __builder2.AddComponentParameter(9, "OnValidSubmit", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, CommandExtensions.AsNonRenderingEventHandler(ViewModel.SaveCommand))));
                __builder2.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) => {
                    // Validates against the data annotation attributes on the view model's
                    // properties: the whole model on submit, and a single field when its value
                    // changes. Without a validator, submit would always count as valid and go
                    // straight to SaveCommand.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(11);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(12, "\r\n            ");
                    // The first panel holds the language picker and the temporary folder field.
                    __builder3.OpenComponent<PrinterPosBlazorCore.TemplateComponents.PanelGroupContainer>(13);
                    __builder3.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<PrinterPosBlazorCore.TemplateComponents.FieldContainer>(15);
                        __builder4.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<PrinterPosBlazorCore.TemplateComponents.DisplayLabel>(17);
                            // The label takes both an expression and the property name as a
                            // separate string. Renaming the property means updating the string as
                            // well, because nothing ties the two together.
                            __builder5.AddComponentParameter(18, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Expression<Func<object>>>(() => ViewModel.LanguageString));
                            __builder5.AddComponentParameter(19, "Aspfor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("LanguageString"));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(20, "\r\n                    ");
#pragma warning restore 1591
                                // In the language picker, the select shows LanguageLabel as its
                                // current value and writes a new choice straight back through the
                                // setter lambda. The expression lets validation and the message
                                // below refer to LanguageLabel.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateInputSelect_0(__builder5, 21, 22, "LanguageLabel", 23, ViewModel.LanguageLabel, 24, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => ViewModel.LanguageLabel = __value, ViewModel.LanguageLabel)), 25, () => ViewModel.LanguageLabel, 26, (__builder6) => {
                                __builder6.OpenElement(27, "option");
                                // An attribute added with only a name gets a true boolean value,
                                // which renders as an empty value. Choosing this placeholder
                                // therefore sets an empty string rather than the placeholder text.
                                __builder6.AddAttribute(28, "value");
                                __builder6.AddAttribute(29, "b-7qpnk3g678");
#pragma warning disable 1591
                                // Placeholder, option and button texts come from Labels, not from
                                // the view model.
                                __builder6.AddContent(30, Labels.SelectPlaceholder);
#pragma warning restore 1591
                                __builder6.CloseElement();

                                // When LanguageOptions is null, the lifted comparison against a
                                // null length is false, so the loop never runs and only the
                                // placeholder is listed. With the entries "a" and "b", the loop
                                // runs twice and the select holds three options, with the
                                // placeholder first.
                                for (var i = 0; i < ViewModel.LanguageOptions?.Length; i++)
                                {
                                    __builder6.OpenElement(31, "option");
                                    // Value and visible text are the same string, so the bound
                                    // property receives exactly the text the user picked.
                                    __builder6.AddAttribute(32, "value", ViewModel.LanguageOptions[i]);
                                    __builder6.AddAttribute(33, "b-7qpnk3g678");
#pragma warning disable 1591
                                    __builder6.AddContent(34, ViewModel.LanguageOptions[i]);
#pragma warning restore 1591
                                    __builder6.CloseElement();
                                }
                            }
);
#pragma warning disable 1591
                            __builder5.AddMarkupContent(35, "\r\n                    ");
#pragma warning restore 1591
                                // Shows the messages the validator recorded for LanguageLabel,
                                // matched through the same expression the select was given.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateValidationMessage_1(__builder5, 36, 37, () => ViewModel.LanguageLabel);
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(38, "\r\n                ");
                        __builder4.OpenComponent<PrinterPosBlazorCore.TemplateComponents.FieldContainer>(39);
                        __builder4.AddAttribute(40, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<PrinterPosBlazorCore.TemplateComponents.DisplayLabel>(41);
                            __builder5.AddComponentParameter(42, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Expression<Func<object>>>(() => ViewModel.TempPath));
                            __builder5.AddComponentParameter(43, "Aspfor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("TempPath"));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(44, "\r\n                    ");
                            __builder5.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(45);
                            __builder5.AddComponentParameter(46, "class", "inputText");
                            // This id equals the TempPath string handed to the label just above.
                            __builder5.AddComponentParameter(47, "id", "TempPath");
                            __builder5.AddComponentParameter(48, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ViewModel.TempPath));
                            // InputText commits on the change event, when the field loses focus,
                            // not on each keystroke. The validation message for TempPath therefore
                            // updates only after leaving the field.
                            __builder5.AddComponentParameter(49, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => ViewModel.TempPath = __value, ViewModel.TempPath))));
                            __builder5.AddComponentParameter(50, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => ViewModel.TempPath));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(51, "\r\n                    ");
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateValidationMessage_2(__builder5, 52, 53, () => ViewModel.TempPath);
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(54, "\r\n            ");
                    // The second panel holds one printer picker per print queue.
                    __builder3.OpenComponent<PrinterPosBlazorCore.TemplateComponents.PanelGroupContainer>(55);
                    __builder3.AddAttribute(56, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<PrinterPosBlazorCore.TemplateComponents.FieldContainer>(57);
                        __builder4.AddAttribute(58, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<PrinterPosBlazorCore.TemplateComponents.DisplayLabel>(59);
                            __builder5.AddComponentParameter(60, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Expression<Func<object>>>(() => ViewModel.Queue1PrinterName));
                            __builder5.AddComponentParameter(61, "Aspfor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Queue1PrinterName"));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(62, "\r\n                    ");
#pragma warning restore 1591
                                // The queue 1 printer picker is built like the language picker,
                                // but it lists PrinterOptions, which is counted and indexed as a
                                // list rather than an array.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateInputSelect_3(__builder5, 63, 64, "Queue1PrinterName", 65, ViewModel.Queue1PrinterName, 66, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => ViewModel.Queue1PrinterName = __value, ViewModel.Queue1PrinterName)), 67, () => ViewModel.Queue1PrinterName, 68, (__builder6) => {
                                __builder6.OpenElement(69, "option");
                                __builder6.AddAttribute(70, "value");
                                __builder6.AddAttribute(71, "b-7qpnk3g678");
#pragma warning disable 1591
                                __builder6.AddContent(72, Labels.SelectPlaceholder);
#pragma warning restore 1591
                                __builder6.CloseElement();

                                // A null PrinterOptions leaves only the placeholder. Both queue
                                // selects list the same entries, and nothing in this markup keeps
                                // the two choices distinct.
                                for (var i = 0; i < ViewModel.PrinterOptions?.Count; i++)
                                {
                                    __builder6.OpenElement(73, "option");
                                    __builder6.AddAttribute(74, "value", ViewModel.PrinterOptions[i]);
                                    __builder6.AddAttribute(75, "b-7qpnk3g678");
#pragma warning disable 1591
                                    __builder6.AddContent(76, ViewModel.PrinterOptions[i]);
#pragma warning restore 1591
                                    __builder6.CloseElement();
                                }
                            }
);
#pragma warning disable 1591
                            __builder5.AddMarkupContent(77, "\r\n                    ");
#pragma warning restore 1591
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateValidationMessage_4(__builder5, 78, 79, () => ViewModel.Queue1PrinterName);
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(80, "\r\n                ");
                        __builder4.OpenComponent<PrinterPosBlazorCore.TemplateComponents.FieldContainer>(81);
                        __builder4.AddAttribute(82, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<PrinterPosBlazorCore.TemplateComponents.DisplayLabel>(83);
                            __builder5.AddComponentParameter(84, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Expression<Func<object>>>(() => ViewModel.Queue2PrinterName));
                            __builder5.AddComponentParameter(85, "Aspfor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Queue2PrinterName"));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(86, "\r\n                    ");
                            // The queue 2 picker mirrors queue 1 with its own sequence numbers. A
                            // change to one picker's markup has to be repeated in the other.
                            __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateInputSelect_5(__builder5, 87, 88, "Queue2PrinterName", 89, ViewModel.Queue2PrinterName, 90, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => ViewModel.Queue2PrinterName = __value, ViewModel.Queue2PrinterName)), 91, () => ViewModel.Queue2PrinterName, 92, (__builder6) => {
                                __builder6.OpenElement(93, "option");
                                __builder6.AddAttribute(94, "value");
                                __builder6.AddAttribute(95, "b-7qpnk3g678");
#pragma warning disable 1591
                                __builder6.AddContent(96, Labels.SelectPlaceholder);
#pragma warning restore 1591
                                __builder6.CloseElement();

                                for (var i = 0; i < ViewModel.PrinterOptions?.Count; i++)
                                {
                                    __builder6.OpenElement(97, "option");
                                    __builder6.AddAttribute(98, "value", ViewModel.PrinterOptions[i]);
                                    __builder6.AddAttribute(99, "b-7qpnk3g678");
#pragma warning disable 1591
                                    __builder6.AddContent(100, ViewModel.PrinterOptions[i]);
#pragma warning restore 1591
                                    __builder6.CloseElement();
                                }
                            }
);
                            __builder5.AddMarkupContent(101, "\r\n                    ");
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateValidationMessage_6(__builder5, 102, 103, () => ViewModel.Queue2PrinterName);
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(104, "\r\n            ");
                    // The third panel holds only the delete-after-print checkbox.
                    __builder3.OpenComponent<PrinterPosBlazorCore.TemplateComponents.PanelGroupContainer>(105);
                    __builder3.AddAttribute(106, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<PrinterPosBlazorCore.TemplateComponents.FieldContainer>(107);
                        __builder4.AddAttribute(108, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<PrinterPosBlazorCore.TemplateComponents.DisplayLabel>(109);
                            __builder5.AddComponentParameter(110, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Expression<Func<object>>>(() => ViewModel.DeleteFileAfterPrint));
                            __builder5.AddComponentParameter(111, "Aspfor", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("DeleteFileAfterPrint"));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(112, "\r\n                    ");
#pragma warning restore 1591
                            // The checkbox writes a bool straight into DeleteFileAfterPrint. It
                            // has no unset state, so there is no placeholder here as there is in
                            // the selects.
                            __builder5.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(113);
                            __builder5.AddComponentParameter(114, "id", "DeleteFileAfterPrint");
                            __builder5.AddComponentParameter(115, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ViewModel.DeleteFileAfterPrint));
                            __builder5.AddComponentParameter(116, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<bool>(this, __value => ViewModel.DeleteFileAfterPrint = __value, ViewModel.DeleteFileAfterPrint))));
                            __builder5.AddComponentParameter(117, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<bool>>>(() => ViewModel.DeleteFileAfterPrint));
                            __builder5.CloseComponent();
#pragma warning disable 1591
                            __builder5.AddMarkupContent(118, "\r\n                    ");
                            // Shows any messages recorded for DeleteFileAfterPrint, matched
                            // through the same expression the checkbox was given.
                            __Blazor.PrinterPosBlazorCore.Pages.Settings.Settings.TypeInference.CreateValidationMessage_7(__builder5, 119, 120, () => ViewModel.DeleteFileAfterPrint);
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(121, "\r\n\r\n            ");
                    // The button row comes after all three panels, inside the form, so the submit
                    // button belongs to this EditForm.
                    __builder3.OpenComponent<PrinterPosBlazorCore.TemplateComponents.ButtonContainer>(122);
                    __builder3.AddAttribute(123, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenElement(124, "button");
                        // Type button keeps Cancel from submitting the form. Without it, a click
                        // would also run validation and, if that passed, SaveCommand.
                        __builder4.AddAttribute(125, "type", "button");
                        // A true result renders the button disabled. A false result, or a null
                        // value from a missing CancelCommand, omits the attribute and leaves the
                        // button enabled. The value is read only while the tree is built, so it
                        // changes at the next render.
                        __builder4.AddAttribute(126, "disabled", 
                           ViewModel.CancelCommand?.CanNotExecute()
                        );
                        // Cancel calls CancelCommand directly, so it runs without validation, even
                        // while fields show errors.
                        __builder4.AddAttribute(127, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CommandExtensions.AsNonRenderingEventHandler(ViewModel.CancelCommand)));
                        __builder4.AddAttribute(128, "class", "btn btn--secondary");
                        __builder4.AddAttribute(129, "b-7qpnk3g678");
                        __builder4.AddContent(130, Labels.Cancel);
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(131, "\r\n                ");
                        __builder4.OpenElement(132, "button");
                        // Save has no click handler of its own. As the submit button, it triggers
                        // the form's submit, which validates and then reaches SaveCommand through
                        // OnValidSubmit.
                        __builder4.AddAttribute(133, "type", "submit");
                        // The same rule as Cancel applies: only a true result disables Save, and a
                        // null SaveCommand leaves the button enabled.
                        __builder4.AddAttribute(134, "disabled", 
                           ViewModel.SaveCommand?.CanNotExecute()
                        );
                        __builder4.AddAttribute(135, "class", "btn btn--accent");
                        __builder4.AddAttribute(136, "b-7qpnk3g678");
                        __builder4.AddContent(137, Labels.Save);
#pragma warning disable 1591
                        __builder4.CloseElement();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
#pragma warning restore 1591
            }
            ));
            __builder.CloseComponent();
#pragma warning restore 1591
        }
    }
}
