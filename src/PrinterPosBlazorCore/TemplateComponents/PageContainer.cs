/*
 * Renders the page title as an h1 followed by a section that holds the child content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrinterPosBlazorCore.TemplateComponents;

public class PageContainer : PageContainerBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "h1");
        __builder.AddContent(1, this.Title);
        __builder.CloseElement();
        // A line break between the heading and the section, written as static markup.
        __builder.AddMarkupContent(2, "\r\n");
        __builder.OpenElement(3, "section");
        __builder.AddContent(4, this.ChildContent);
        __builder.CloseElement();
    }
}
