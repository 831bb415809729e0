/*
 * Renders the / page: nothing in view mode or without the injected services, otherwise a title, an
 * explanatory text block and one button whose label and target both follow the sign-in state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazorCore.TemplateComponents;

namespace PrinterPosBlazorCore.Pages;

[Route("/")]
public class Index : IndexBase
{
    private const string ScopeAttribute = "b-61xge0tinr";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // In view mode IndexBase redirects to Dashboard on first render, so in that mode the page
        // renders empty while the redirect happens.
        var showContent = NavigationService != null
            && !NavigationService.IsViewMode
            && AuthenticationService != null;

        if (!showContent)
        {
            return;
        }

        // The integer arguments are sequence numbers; each stays fixed for its place in the code
        // so the renderer can match frames between renders, and a new frame needs its own unused
        // number.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleContent =>
        {
            titleContent.AddContent(2, "Print server");
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(3, "\r\n    ");

        builder.OpenComponent<PageContainer>(4);
        builder.AddComponentParameter(5, "Title", "What is Print server?");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(pageContent =>
        {
            pageContent.AddMarkupContent(7,
                "<p data-selectable-paragraph " + ScopeAttribute + ">\r\n" +
                "            Print HTML from web applications unattended, even if the printer is in a different network.\r\n" +
                "        </p>\r\n\r\n        ");
            pageContent.AddMarkupContent(8,
                "<h1 data-selectable-paragraph " + ScopeAttribute + ">What is this useful for?</h1>\r\n        ");
            pageContent.AddMarkupContent(9,
                "<p data-selectable-paragraph " + ScopeAttribute + ">\r\n" +
                "            The print server is useful for Web Point of sell applications (POS) that what to automate printing to specific printers depending on the business flow, the best example is a restaurant, with this server the POS can send printing information to a printer in the kitchen and another one to the cashier without any user intervention or error.\r\n" +
                "        </p>\r\n\r\n        ");

            pageContent.OpenComponent<ButtonContainer>(10);
            pageContent.AddAttribute(11, "ChildContent", (RenderFragment)(buttonContent =>
            {
                buttonContent.OpenElement(12, "button");
                buttonContent.AddAttribute(13, "class", "btn btn--primary");
                // Clicking calls NavigateStart, which chooses Print or User/Login from the same
                // IsAuthenticated value that chooses the label.
                buttonContent.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateStart));
                buttonContent.AddAttribute(15, ScopeAttribute);
                // Evaluated on every render; IndexBase re-renders on SigningStatusChanged, so the
                // label follows sign-in and sign-out.
                buttonContent.AddContent(16, AuthenticationService.IsAuthenticated ? Labels.PrintButton : Labels.LoginButton);
                buttonContent.CloseElement();
            }));
            pageContent.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
