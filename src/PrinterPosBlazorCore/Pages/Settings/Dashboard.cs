/*
 * Renders the dashboard as two panels inside a PageContainer. The local-server panel holds an
 * on/off checkbox bound to the view model, the printer name of each queue, a test-print button per
 * queue, and links to settings and print history. The cloud panel shows either the cloud status
 * fields or a sign-in prompt, depending on ViewModel.IsAuthenticated. Every shown value is read
 * from the inherited ViewModel on each render, and the two checkboxes write back into it through
 * two-way binding. Nothing is drawn while ViewModel is null, and all navigation goes through
 * NavigateTo from DashboardBase.
 */
namespace PrinterPosBlazorCore.Pages.Settings
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.JSInterop;
    using Newtonsoft.Json;
    using PrinterPosBlazor.Model;
    using PrinterPosBlazor.Model.Globalization;
    using PrinterPosBlazor.ViewModels;
    using PrinterPosBlazorCore.TemplateComponents;
    using System;

    /// <summary>
    /// Maps the /dashboard path to this component; ViewModel and NavigateTo come from
    /// DashboardBase, so this class only adds the render tree.
    /// </summary>
    [Route("/dashboard")]
    public class Dashboard : DashboardBase
    {
        /// <summary>
        /// Builds the page as a tree of frames. The first integer of each builder call is a
        /// sequence number that Blazor's diffing uses to match frames between renders. Here they
        /// run from 0 to 153, each used once and fixed to its place, so a new frame needs its own
        /// unused number in order rather than one borrowed from a neighbour.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // While ViewModel is null the page renders nothing, not even the container. Every
            // property read below relies on this check, and the page fills in on a later render
            // once ViewModel is set.
            if (ViewModel != null)
            {
                __builder.OpenComponent<PageContainer>(0);
                // Everything below is handed to PageContainer as its ChildContent fragment. The
                // nested builders (__builder2, __builder3, __builder4) each write into their own
                // fragment, and that fragment runs when the receiving component renders it.
                __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenElement(2, "div");
                    __builder2.AddAttribute(3, "class", "dashboadContanier");
                    // The valueless scope attribute is repeated on every plain element so that the
                    // component's scoped CSS matches them.
                    __builder2.AddAttribute(4, "b-n5m08y2axo");

                    // Local Server
                    __builder2.OpenElement(5, "div");
                    // Local server panel: a heading, then an inner panel with the status checkbox
                    // and both queue printers and test buttons, then a navigation button row that
                    // sits outside the inner panel but inside this one.
                    __builder2.AddAttribute(6, "class", "dashboadPanel");
                    __builder2.AddAttribute(7, "b-n5m08y2axo");
                    __builder2.OpenElement(8, "h2");
                    __builder2.AddAttribute(9, "b-n5m08y2axo");
                    __builder2.AddContent(10, Labels.LocalServer);
                    __builder2.CloseElement();
                    // Whitespace between elements is kept as markup so spacing matches the layout;
                    // it has no effect on behaviour.
                    __builder2.AddMarkupContent(11, "\r\n                ");
                    __builder2.OpenElement(12, "div");
                    __builder2.AddAttribute(13, "class", "dashboadInnerPanel");
                    __builder2.AddAttribute(14, "b-n5m08y2axo");
                    __builder2.OpenComponent<FieldContainer>(15);
                    __builder2.AddAttribute(16, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<DisplayLabel>(17);
                        // DisplayLabel receives the property as an expression rather than a value.
                        // Aspfor passes the same name that the checkbox below uses as its id, so
                        // the two strings must stay equal if either is renamed.
                        __builder3.AddComponentParameter(18, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.LocalServerActive));
                        __builder3.AddComponentParameter(19, "Aspfor", (string)("LocalServerActive"));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(20, "\r\n                        ");
                        __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(21);
                        __builder3.AddComponentParameter(22, "id", (string)("LocalServerActive"));
                        __builder3.AddComponentParameter(23, "Value", (bool)(ViewModel.LocalServerActive));
                        // Two-way binding: a change writes the new bool straight into
                        // ViewModel.LocalServerActive. Because the callback is created with this
                        // as receiver, the page re-renders afterwards and the checkbox then shows
                        // whatever the property holds once its setter has run.
                        __builder3.AddComponentParameter(24, "ValueChanged", (Microsoft.AspNetCore.Components.EventCallback<bool>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.LocalServerActive = __value, ViewModel.LocalServerActive))));
                        // ValueExpression must point at the same property as Value and
                        // ValueChanged; InputCheckbox uses it to identify the bound field.
                        __builder3.AddComponentParameter(25, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<bool>>)(() => ViewModel.LocalServerActive));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(26, "\r\n                    ");
                    __builder2.OpenComponent<PanelGroupContainer>(27);
                    __builder2.AddAttribute(28, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<FieldContainer>(29);
                        __builder3.AddAttribute(30, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<DisplayLabel>(31);
                            __builder4.AddComponentParameter(32, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.Queue1PrinterName));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(33, "\r\n                            ");
                            __builder4.OpenElement(34, "span");
                            __builder4.AddAttribute(35, "b-n5m08y2axo");
                            // The printer name is read at render time, so a change in the view
                            // model shows only after this page renders again; a null name leaves
                            // the span empty.
                            __builder4.AddContent(36, ViewModel.Queue1PrinterName);
                            __builder4.CloseElement();
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(37, "\r\n                        ");
                        __builder3.OpenComponent<FieldContainer>(38);
                        __builder3.AddAttribute(39, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<DisplayLabel>(40);
                            __builder4.AddComponentParameter(41, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.Queue2PrinterName));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(42, "\r\n                            ");
                            __builder4.OpenElement(43, "span");
                            __builder4.AddAttribute(44, "b-n5m08y2axo");
                            __builder4.AddContent(45, ViewModel.Queue2PrinterName);
                            __builder4.CloseElement();
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(46, "\r\n                    ");
                    __builder2.OpenComponent<ButtonContainer>(47);
                    __builder2.AddAttribute(48, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        // print test queue 1
                        __builder3.OpenElement(49, "button");
                        __builder3.AddAttribute(50, "type", "button");
                        // Clicking runs PrintTestQueue1Command through AsNonRenderingEventHandler.
                        // Whether the button can be clicked is decided separately, by the disabled
                        // attribute that follows.
                        __builder3.AddAttribute(51, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.PrintTestQueue1Command.AsNonRenderingEventHandler()));
                        // disabled is computed from CanNotExecute at render time. If the command
                        // is null, the ?. yields null and Blazor omits the attribute, leaving the
                        // button enabled; only a true result renders it disabled. The state is
                        // re-read only when the page renders.
                        __builder3.AddAttribute(52, "disabled", ViewModel.PrintTestQueue1Command?.CanNotExecute());
                        __builder3.AddAttribute(53, "class", "btn btn--secondary");
                        __builder3.AddAttribute(54, "b-n5m08y2axo");
                        __builder3.AddContent(55, Labels.TestQueue1);
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(56, "\r\n                        ");

                        // print test queue 2
                        __builder3.OpenElement(57, "button");
                        __builder3.AddAttribute(58, "type", "button");
                        // Queue 2 uses its own command, so each test button is enabled or disabled
                        // on its own.
                        __builder3.AddAttribute(59, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.PrintTestQueue2Command.AsNonRenderingEventHandler()));
                        __builder3.AddAttribute(60, "disabled", ViewModel.PrintTestQueue2Command?.CanNotExecute());
                        __builder3.AddAttribute(61, "class", "btn btn--secondary");
                        __builder3.AddAttribute(62, "b-n5m08y2axo");
                        __builder3.AddContent(63, Labels.TestQueue2);
                        __builder3.CloseElement();



                    }));
                    __builder2.CloseComponent();
                    // Closes the inner panel. The ButtonContainer that follows belongs to the
                    // outer local-server panel, not to the inner one.
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(64, "\r\n                ");
                    __builder2.OpenComponent<ButtonContainer>(65);
                    __builder2.AddAttribute(66, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenElement(67, "button");
                        __builder3.AddAttribute(68, "type", "button");
                        // Navigation passes a bare route name to NavigateTo. The sign-in target
                        // further down is passed with a leading slash instead.
                        __builder3.AddAttribute(69, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.NavigateTo("settings")));
                        __builder3.AddAttribute(70, "class", "btn btn--primary");
                        __builder3.AddAttribute(71, "b-n5m08y2axo");
                        __builder3.AddContent(72, Labels.Settings);
                        __builder3.CloseElement();
                        __builder3.AddMarkupContent(73, "\r\n                    ");
                        __builder3.OpenElement(74, "button");
                        __builder3.AddAttribute(75, "type", "button");
                        __builder3.AddAttribute(76, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.NavigateTo("printhistory")));
                        __builder3.AddAttribute(77, "class", "btn btn--secondary");
                        __builder3.AddAttribute(78, "b-n5m08y2axo");
                        __builder3.AddContent(79, Labels.PrintHistory);
                        __builder3.CloseElement();
                    }));
                    __builder2.CloseComponent();
                    // Closes the local-server panel; the cloud panel that follows is its sibling
                    // inside the dashboadContanier div.
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(80, "\r\n\r\n            ");

                    // Cloud Server
                    __builder2.OpenElement(81, "div");
                    __builder2.AddAttribute(82, "class", "dashboadPanel");
                    __builder2.AddAttribute(83, "b-n5m08y2axo");
                    __builder2.OpenElement(84, "h2");
                    __builder2.AddAttribute(85, "b-n5m08y2axo");
                    __builder2.AddContent(86, Labels.CloudServer);
                    __builder2.CloseElement();

                    // IsAuthenticated picks one of two branches on every render: the cloud fields
                    // plus a settings button, or a sign-in prompt. The branches use disjoint
                    // sequence numbers, 87–138 and 139–153, so Blazor can tell them apart when the
                    // state flips. A frame added to either branch must keep the two ranges from
                    // overlapping.
                    if (ViewModel.IsAuthenticated)
                    {
                        // In this branch the cloud-settings ButtonContainer is emitted after this
                        // inner panel closes, though still inside the cloud panel.
                        __builder2.OpenElement(87, "div");
                        __builder2.AddAttribute(88, "class", "dashboadInnerPanel");
                        __builder2.AddAttribute(89, "b-n5m08y2axo");
                        __builder2.OpenComponent<FieldContainer>(90);
                        __builder2.AddAttribute(91, "ChildContent", (RenderFragment)((__builder3) =>
                        {
                            __builder3.OpenComponent<DisplayLabel>(92);
                            __builder3.AddComponentParameter(93, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.CloudServerActive));
                            __builder3.AddComponentParameter(94, "Aspfor", (string)("CloudServerActive"));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(95, "\r\n                            ");
                            __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputCheckbox>(96);
                            __builder3.AddComponentParameter(97, "id", (string)("CloudServerActive"));
                            __builder3.AddComponentParameter(98, "Value", (bool)(ViewModel.CloudServerActive));
                            // Binds CloudServerActive the same way as the local checkbox: the new
                            // value is assigned to the view model, then the page re-renders.
                            __builder3.AddComponentParameter(99, "ValueChanged", (Microsoft.AspNetCore.Components.EventCallback<bool>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.CloudServerActive = __value, ViewModel.CloudServerActive))));
                            __builder3.AddComponentParameter(100, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<bool>>)(() => ViewModel.CloudServerActive));
                            __builder3.CloseComponent();
                        }));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(101, "\r\n                        ");
                        __builder2.OpenComponent<PanelGroupContainer>(102);
                        __builder2.AddAttribute(103, "ChildContent", (RenderFragment)((__builder3) =>
                        {
                            __builder3.OpenComponent<FieldContainer>(104);
                            __builder3.AddAttribute(105, "ChildContent", (RenderFragment)((__builder4) =>
                            {
                                __builder4.OpenComponent<DisplayLabel>(106);
                                // Device name and both remote queue names are shown read-only;
                                // nothing on this page edits them.
                                __builder4.AddComponentParameter(107, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.CloudDeviceName));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(108, "\r\n                                ");
                                __builder4.OpenElement(109, "span");
                                __builder4.AddAttribute(110, "b-n5m08y2axo");
                                __builder4.AddContent(111, ViewModel.CloudDeviceName);
                                __builder4.CloseElement();
                            }));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(112, "\r\n                            ");
                            __builder3.OpenComponent<FieldContainer>(113);
                            __builder3.AddAttribute(114, "ChildContent", (RenderFragment)((__builder4) =>
                            {
                                __builder4.OpenComponent<DisplayLabel>(115);
                                __builder4.AddComponentParameter(116, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.CloudRemoteQueue1));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(117, "\r\n                                ");
                                __builder4.OpenElement(118, "span");
                                __builder4.AddAttribute(119, "b-n5m08y2axo");
                                __builder4.AddContent(120, ViewModel.CloudRemoteQueue1);
                                __builder4.CloseElement();
                            }));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(121, "\r\n                            ");
                            __builder3.OpenComponent<FieldContainer>(122);
                            __builder3.AddAttribute(123, "ChildContent", (RenderFragment)((__builder4) =>
                            {
                                __builder4.OpenComponent<DisplayLabel>(124);
                                __builder4.AddComponentParameter(125, "For", (System.Linq.Expressions.Expression<System.Func<object>>)(() => ViewModel.CloudRemoteQueue2));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(126, "\r\n                                ");
                                __builder4.OpenElement(127, "span");
                                __builder4.AddAttribute(128, "b-n5m08y2axo");
                                __builder4.AddContent(129, ViewModel.CloudRemoteQueue2);
                                __builder4.CloseElement();
                            }));
                            __builder3.CloseComponent();
                        }));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(130, "\r\n                    ");
                        __builder2.OpenComponent<ButtonContainer>(131);
                        __builder2.AddAttribute(132, "ChildContent", (RenderFragment)((__builder3) =>
                        {
                            __builder3.OpenElement(133, "button");
                            __builder3.AddAttribute(134, "type", "button");
                            // This page offers the settingscloud link only while IsAuthenticated
                            // is true.
                            __builder3.AddAttribute(135, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.NavigateTo("settingscloud")));
                            __builder3.AddAttribute(136, "class", "btn btn--primary");
                            __builder3.AddAttribute(137, "b-n5m08y2axo");
                            __builder3.AddContent(138, Labels.CloudSettings);
                            __builder3.CloseElement();
                        }));
                        __builder2.CloseComponent();
                    }
                    else
                    {
                        __builder2.OpenElement(139, "div");
                        __builder2.AddAttribute(140, "class", "dashboadInnerPanel");
                        __builder2.AddAttribute(141, "b-n5m08y2axo");
                        __builder2.OpenElement(142, "div");
                        __builder2.AddAttribute(143, "b-n5m08y2axo");
                        // Shown in place of the cloud fields. CloudServerActive and the cloud
                        // names are not read in this branch.
                        __builder2.AddContent(144, Labels.NotAuthenticatedMessage);
                        __builder2.CloseElement();
                        __builder2.AddMarkupContent(145, "\r\n                        ");
                        __builder2.OpenComponent<ButtonContainer>(146);
                        __builder2.AddAttribute(147, "ChildContent", (RenderFragment)((__builder3) =>
                        {
                            __builder3.OpenElement(148, "button");
                            __builder3.AddAttribute(149, "type", "button");
                            // After signing in, this page shows the cloud fields only once
                            // IsAuthenticated reads true on a later render.
                            __builder3.AddAttribute(150, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.NavigateTo("/user/login")));
                            __builder3.AddAttribute(151, "class", "btn btn--primary");
                            __builder3.AddAttribute(152, "b-n5m08y2axo");
                            __builder3.AddContent(153, Labels.Signin);
                            __builder3.CloseElement();
                        }));
                        __builder2.CloseComponent();
                        // Closes the inner panel of the sign-in branch. Here the ButtonContainer
                        // sits inside the inner panel, unlike in the signed-in branch.
                        __builder2.CloseElement();
                    }

                    // Closes the cloud panel opened before the heading. Both branches share it,
                    // which is why it stays outside the if/else.
                    __builder2.CloseElement();
                    // Closes the dashboadContanier div. Opens and closes must stay paired across
                    // both branches, or the render output is invalid.
                    __builder2.CloseElement();

                }));
                // Closes the PageContainer. The fragment above runs when PageContainer renders its
                // ChildContent, not at this point.
                __builder.CloseComponent();
            }

        }
    }
}
