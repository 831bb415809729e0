/*
 * Renders the cloud printing settings page at /settingscloud as a form over the page's ViewModel,
 * and draws nothing at all until that ViewModel is set. A checkbox binds UseCloud, and three
 * string selects bind CloudDeviceName, CloudRemoteQueue1 and CloudRemoteQueue2. Each select lists
 * a blank placeholder first, then DevicesOptions or QueueOptions, and each takes the result of
 * UseCloud.IsNot() as an attribute, so a checkbox change reaches the selects on the next render.
 * Every input writes its value straight back to its ViewModel property through a change callback,
 * while DataAnnotationsValidator checks the model and a message under each field shows its errors.
 * Submitting runs SaveCommand only after validation passes, and Cancel is a plain button bound to
 * CancelCommand; both buttons take their disabled state from CanNotExecute each time the page
 * renders.
 */
#pragma warning disable 1591

namespace PrinterPosBlazorCore.Pages.Settings
{
    #line hidden
    using System;
    using Microsoft.AspNetCore.Components;
#nullable restore
#line 1 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using Microsoft.AspNetCore.Components.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using PrinterPosBlazor.Model.Globalization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazor.ViewModels.ValueConverters;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using PrinterPosBlazorCore.TemplateComponents;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using PrinterPosBlazorCore;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
using PrinterPosBlazorCore.Pages;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// The route attribute is the only way this page is addressed.
    /// </summary>
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/settingscloud")]
    public partial class SettingsCloud : SettingsCloudBase
    {
        /// <summary>
        /// The page's view model, injected like SettingsCloudBase's, so both hold the same instance.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.Inject]
        public required new SettingsCloudViewModel ViewModel { get; init; }

        #pragma warning disable 1998
        /// <summary>
        /// Rebuilds the whole page as a tree of frames on every render. The integer passed to each
        /// builder call is a fixed sequence number that the renderer uses to match frames between
        /// renders. Each one must therefore stay unique and in source order within this method. The
        /// loop bodies reuse the same numbers for every item they emit.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
#nullable restore
#line 12 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
// Every later line dereferences ViewModel without checking it, so this guard keeps a render that
// happens before assignment from throwing; while ViewModel is null the page is empty, title
// included.
if (ViewModel != null)
#nullable disable
            {
                // Sets the document title from ViewModel.PageTitle; the same text is passed again
                // as the container's Title below, so both always show one value.
                __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.PageTitle>(0);
                __builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
#nullable restore
#line 12 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
__builder2.AddContent(2, ViewModel.PageTitle);

#line default
#line hidden
#nullable disable
                    }
                    ));
                __builder.CloseComponent();
                __builder.AddMarkupContent(3, "\r\n    ");
                __builder.OpenComponent<PageContainer>(4);
                __builder.AddComponentParameter(5, "Title", ViewModel.PageTitle);
                __builder.AddAttribute(6, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    // Model is the ViewModel itself, so the EditForm builds its EditContext over
                    // that object, and every field expression below resolves against the same
                    // instance that SaveCommand later acts on.
                    __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(7);
                    __builder2.AddComponentParameter(8, "Model", (object)(ViewModel));
                    // OnValidSubmit fires only after the EditContext validates with no errors, so
                    // an invalid form never reaches SaveCommand; this is also why the Save button
                    // needs no click handler of its own.
                    __builder2.AddComponentParameter(9, "OnValidSubmit", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>(this, global::PrinterPosBlazorCore.CommandExtensions.AsNonRenderingEventHandler(ViewModel.SaveCommand)));
                    __builder2.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<global::Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) => {
                        // Runs the model's data annotation rules on submit and whenever a bound
                        // field changes, and feeds the ValidationMessage components below; without
                        // it every submit would count as valid.
                        __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(11);
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(12, "\r\n            ");
                        __builder3.OpenComponent<PanelGroupContainer>(13);
                        __builder3.AddAttribute(14, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<FieldContainer>(15);
                            __builder4.AddAttribute(16, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<DisplayLabel>(17);
                                // The label gets both a field expression and the literal
                                // "UseCloud"; the literal matches the checkbox id, so rename the
                                // two together or the label loses its target.
                                __builder5.AddComponentParameter(18, "For", (object)(global::System.Linq.Expressions.Expression<global::System.Func<object>>)(() => ViewModel.UseCloud));
                                __builder5.AddComponentParameter(19, "Aspfor", (object)("UseCloud"));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(20, "\r\n                    ");
                                __builder5.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputCheckbox>(21);
                                __builder5.AddComponentParameter(22, "id", (object)("UseCloud"));
                                // Two-way binding: Value shows the current UseCloud, ValueChanged
                                // assigns the new bool back to the ViewModel, and ValueExpression
                                // names the field so the EditContext can mark it modified and
                                // attach messages to it. Toggling the box changes UseCloud, and
                                // the next render recomputes the IsNot() attribute on all three
                                // selects.
                                __builder5.AddComponentParameter(23, "Value", (object)(ViewModel.UseCloud));
                                __builder5.AddComponentParameter(24, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => ViewModel.UseCloud = __value, ViewModel.UseCloud)));
                                __builder5.AddComponentParameter(25, "ValueExpression", (object)(global::System.Linq.Expressions.Expression<global::System.Func<bool>>)(() => ViewModel.UseCloud));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(26, "\r\n                    ");
                                // Shows only the validation messages recorded against UseCloud,
                                // matched through the same field expression that the checkbox
                                // uses.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateValidationMessage_0(__builder5, 27, 28, 
#nullable restore
#line 30 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                             () => ViewModel.UseCloud

#line default
#line hidden
#nullable disable
                                                     );
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(29, "\r\n                ");
                            __builder4.OpenComponent<FieldContainer>(30);
                            __builder4.AddAttribute(31, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<DisplayLabel>(32);
                                __builder5.AddComponentParameter(33, "For", (object)(global::System.Linq.Expressions.Expression<global::System.Func<object>>)(() => ViewModel.CloudDeviceName));
                                __builder5.AddComponentParameter(34, "Aspfor", (object)("CloudDeviceName"));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(35, "\r\n                    ");
                                // Arguments come in sequence and value pairs: the UseCloud.IsNot()
                                // result, the id, the current CloudDeviceName, a callback that
                                // writes the chosen option back to CloudDeviceName, the field
                                // expression, and the option list as child content. The first
                                // attribute is recomputed from UseCloud on every render, so it
                                // follows the checkbox without any other handling. Value and
                                // callback are typed as string, so the select binds plain strings.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateInputSelect_1(__builder5, 36, 37, (object)(
                                ViewModel.UseCloud.IsNot()), 38, "CloudDeviceName", 39, (string)(
                                ViewModel.CloudDeviceName), 40, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => ViewModel.CloudDeviceName = __value, ViewModel.CloudDeviceName)), 41, 
#nullable restore
#line 32 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                            () => ViewModel.CloudDeviceName

#line default
#line hidden
#nullable disable
                                , 42, (Microsoft.AspNetCore.Components.RenderFragment)(__builder6 => {
                                    // The placeholder's value attribute has no value, so the
                                    // option carries an empty value. Choosing it sends an empty
                                    // string to CloudDeviceName, and it is the option shown while
                                    // the bound value is empty.
                                    __builder6.OpenElement(43, "option");
                                    __builder6.AddAttribute(44, "value");
                                    __builder6.AddAttribute(45, "b-gcj8fz6aj0");
                                    __builder6.AddContent(46, 
#nullable restore
#line 34 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                        Labels.SelectPlaceholder

#line default
#line hidden
#nullable disable
                                    );
                                    __builder6.CloseElement();
                                    // The bound compares an int with DevicesOptions?.Length, which
                                    // is an int?. When DevicesOptions is null the comparison is
                                    // false, so the loop never runs and only the placeholder
                                    // appears. With three devices, e runs 0, 1 and 2 and emits
                                    // three options. The array is read again on each pass.
                                    for (int e = 0; e < ViewModel.DevicesOptions?.Length; e++)
                                    {
                                        // Each device string serves as both the option value and
                                        // its visible text, so CloudDeviceName receives the entry
                                        // exactly as it appears in DevicesOptions.
                                        __builder6.OpenElement(47, "option");
                                        __builder6.AddAttribute(48, "value", 
#nullable restore
#line 36 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                             ViewModel.DevicesOptions[e]

#line default
#line hidden
#nullable disable
                                        );
                                        __builder6.AddAttribute(49, "b-gcj8fz6aj0");
                                        __builder6.AddContent(50, 
#nullable restore
#line 36 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                     ViewModel.DevicesOptions[e]

#line default
#line hidden
#nullable disable
                                        );
                                        __builder6.CloseElement();
                                    }
                                }
                                ));
                                __builder5.AddMarkupContent(51, "\r\n                    ");
                                // Shows the messages recorded for CloudDeviceName, placed under
                                // its select.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateValidationMessage_2(__builder5, 52, 53, 
#nullable restore
#line 40 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                               () => ViewModel.CloudDeviceName

#line default
#line hidden
#nullable disable
                                                     );
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        // A second panel group keeps the two queue selects apart from the cloud
                        // switch and the device select.
                        __builder3.AddMarkupContent(54, "\r\n\r\n            ");
                        __builder3.OpenComponent<PanelGroupContainer>(55);
                        __builder3.AddAttribute(56, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<FieldContainer>(57);
                            __builder4.AddAttribute(58, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<DisplayLabel>(59);
                                __builder5.AddComponentParameter(60, "For", (object)(global::System.Linq.Expressions.Expression<global::System.Func<object>>)(() => ViewModel.CloudRemoteQueue1));
                                __builder5.AddComponentParameter(61, "Aspfor", (object)("CloudRemoteQueue1"));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(62, "\r\n                    ");
                                // Same pattern as the device select, but bound to
                                // CloudRemoteQueue1 and filled from QueueOptions; its first
                                // attribute is also derived from UseCloud, so all three selects
                                // change together.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateInputSelect_3(__builder5, 63, 64, (object)(
                                    ViewModel.UseCloud.IsNot()), 65, "CloudRemoteQueue1", 66, (string)(
                                    ViewModel.CloudRemoteQueue1), 67, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => ViewModel.CloudRemoteQueue1 = __value, ViewModel.CloudRemoteQueue1)), 68, 
#nullable restore
#line 46 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                                    () => ViewModel.CloudRemoteQueue1

#line default
#line hidden
#nullable disable
                                    , 69, (Microsoft.AspNetCore.Components.RenderFragment)(__builder6 => {
                                        __builder6.OpenElement(70, "option");
                                        __builder6.AddAttribute(71, "value");
                                        __builder6.AddAttribute(72, "b-gcj8fz6aj0");
                                        __builder6.AddContent(73, 
#nullable restore
#line 48 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                            Labels.SelectPlaceholder

#line default
#line hidden
#nullable disable
                                        );
                                        __builder6.CloseElement();
                                        // Reads QueueOptions with the same null-tolerant bound as
                                        // the device loop; a null array leaves only the
                                        // placeholder.
                                        for (int e = 0; e < ViewModel.QueueOptions?.Length; e++)
                                        {
                                            // The option sequence numbers repeat for every item
                                            // and no key is set, so the renderer matches options
                                            // by position; reordering QueueOptions rewrites option
                                            // text in place instead of moving elements.
                                            __builder6.OpenElement(74, "option");
                                            __builder6.AddAttribute(75, "value", 
#nullable restore
#line 50 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                 ViewModel.QueueOptions[e]

#line default
#line hidden
#nullable disable
                                            );
                                            __builder6.AddAttribute(76, "b-gcj8fz6aj0");
                                            __builder6.AddContent(77, 
#nullable restore
#line 50 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                   ViewModel.QueueOptions[e]

#line default
#line hidden
#nullable disable
                                            );
                                            __builder6.CloseElement();
                                        }
                                    }
                                    ));
                                    __builder5.AddMarkupContent(78, "\r\n                    ");
                                    // Shows the messages recorded for CloudRemoteQueue1.
                                    __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateValidationMessage_4(__builder5, 79, 80, 
#nullable restore
#line 54 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                   () => ViewModel.CloudRemoteQueue1

#line default
#line hidden
#nullable disable
                                                         );
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(81, "\r\n                ");
                            __builder4.OpenComponent<FieldContainer>(82);
                            __builder4.AddAttribute(83, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<DisplayLabel>(84);
                                __builder5.AddComponentParameter(85, "For", (object)(global::System.Linq.Expressions.Expression<global::System.Func<object>>)(() => ViewModel.CloudRemoteQueue2));
                                __builder5.AddComponentParameter(86, "Aspfor", (object)("CloudRemoteQueue2"));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(87, "\r\n                    ");
                                // Works like the first queue select but writes to
                                // CloudRemoteQueue2. Both selects build their own options from the
                                // same QueueOptions array, so each keeps its own choice, and a
                                // change to one never touches the other.
                                __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateInputSelect_5(__builder5, 88, 89, (object)(
                                    ViewModel.UseCloud.IsNot()), 90, "CloudRemoteQueue2", 91, (string)(
                                    ViewModel.CloudRemoteQueue2), 92, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => ViewModel.CloudRemoteQueue2 = __value, ViewModel.CloudRemoteQueue2)), 93, 
#nullable restore
#line 58 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                                    () => ViewModel.CloudRemoteQueue2

#line default
#line hidden
#nullable disable
                                    , 94, (Microsoft.AspNetCore.Components.RenderFragment)(__builder6 => {
                                        __builder6.OpenElement(95, "option");
                                        __builder6.AddAttribute(96, "value");
                                        __builder6.AddAttribute(97, "b-gcj8fz6aj0");
                                        __builder6.AddContent(98, 
#nullable restore
#line 60 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                            Labels.SelectPlaceholder

#line default
#line hidden
#nullable disable
                                        );
                                        __builder6.CloseElement();
                                        // The same QueueOptions loop again, evaluated separately
                                        // for this select on every render.
                                        for (int e = 0; e < ViewModel.QueueOptions?.Length; e++)
                                        {
                                            __builder6.OpenElement(99, "option");
                                            __builder6.AddAttribute(100, "value", 
#nullable restore
#line 62 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                 ViewModel.QueueOptions[e]

#line default
#line hidden
#nullable disable
                                            );
                                            __builder6.AddAttribute(101, "b-gcj8fz6aj0");
                                            __builder6.AddContent(102, 
#nullable restore
#line 62 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                   ViewModel.QueueOptions[e]

#line default
#line hidden
#nullable disable
                                            );
                                            __builder6.CloseElement();
                                        }
                                    }
                                    ));
                                    __builder5.AddMarkupContent(103, "\r\n                    ");
                                    // Shows the messages recorded for CloudRemoteQueue2, the last
                                    // field in the form.
                                    __Blazor.PrinterPosBlazorCore.Pages.Settings.SettingsCloud.TypeInference.CreateValidationMessage_6(__builder5, 104, 105, 
#nullable restore
#line 66 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                                                                   () => ViewModel.CloudRemoteQueue2

#line default
#line hidden
#nullable disable
                                                         );
                            }
                            ));
                            __builder4.CloseComponent();
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(106, "\r\n\r\n\r\n            ");
                        // Groups the Cancel and Save buttons inside the EditForm, so the submit
                        // button belongs to that form.
                        __builder3.OpenComponent<ButtonContainer>(107);
                        __builder3.AddAttribute(108, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenElement(109, "button");
                            // type="button" keeps Cancel from submitting the EditForm, so it never
                            // triggers validation or SaveCommand; its only action is CancelCommand
                            // through onclick.
                            __builder4.AddAttribute(110, "type", "button");
                            // When CancelCommand is null, the expression yields null and the
                            // renderer leaves the attribute off, so the button stays enabled.
                            // False also omits the attribute, and only true adds disabled. The
                            // value is computed at render time, so it changes only when the page
                            // re-renders.
                            __builder4.AddAttribute(111, "disabled", 
#nullable restore
#line 73 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                        ViewModel.CancelCommand?.CanNotExecute()

#line default
#line hidden
#nullable disable
            );
                            __builder4.AddAttribute(112, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, global::PrinterPosBlazorCore.CommandExtensions.AsNonRenderingEventHandler(ViewModel.CancelCommand)));
                            __builder4.AddAttribute(113, "class", "btn btn--secondary");
                            __builder4.AddAttribute(114, "b-gcj8fz6aj0");
                            // The button text comes from Labels.Cancel, the same source as the
                            // Save text and the select placeholders.
                            __builder4.AddContent(115, Labels.Cancel);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(116, "\r\n                ");
                            __builder4.OpenElement(117, "button");
                            // A submit button with no click handler: clicking it, or pressing
                            // Enter in a field, submits the surrounding EditForm. The form
                            // validates first and calls SaveCommand through OnValidSubmit only
                            // when no errors remain.
                            __builder4.AddAttribute(118, "type", "submit");
                            // Uses the same rule as Cancel, but reads SaveCommand: a null command
                            // leaves the button enabled, and true disables it, which also stops a
                            // click from starting the submit.
                            __builder4.AddAttribute(119, "disabled", 
#nullable restore
#line 75 "PrinterPosBlazorCore\Pages\Settings\SettingsCloud.razor"
                                        ViewModel.SaveCommand?.CanNotExecute()

#line default
#line hidden
#nullable disable
            );
                            __builder4.AddAttribute(120, "class", "btn btn--accent");
                            __builder4.AddAttribute(121, "b-gcj8fz6aj0");
                            // The Save text comes from Labels.Save; the accent class sets it apart
                            // from the secondary Cancel button.
                            __builder4.AddContent(122, Labels.Save);
                            __builder4.CloseElement();
                        }
                        ));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                }
                ));
                __builder.CloseComponent();
            }
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
