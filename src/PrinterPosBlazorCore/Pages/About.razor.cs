/*
 * Renders the /about page: the view model's PageTitle as both the browser title and the h1, then a
 * fixed description section.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages;

[Route("/about")]
public class About : AboutBase
{
    /// <summary>
    /// Added as an attribute to each element this page emits, both through AddAttribute and inside
    /// the literal markup strings.
    /// </summary>
    private const string ScopeAttribute = "b-am0vepccac";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleContent =>
        {
            titleContent.AddContent(2, ViewModel?.PageTitle);
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenElement(4, "h1");
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, ViewModel?.PageTitle);
        builder.CloseElement();

        builder.AddMarkupContent(7, "\r\n\r\n");
        builder.AddMarkupContent(8, "<section " + ScopeAttribute + "><p " + ScopeAttribute + ">About desc</p></section>");
    }
}
