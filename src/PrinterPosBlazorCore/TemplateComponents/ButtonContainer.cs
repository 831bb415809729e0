/*
 * Wraps child content in a div with the panel-buttons class, so buttons share one layout style.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrinterPosBlazorCore.TemplateComponents;

public class ButtonContainer : TemplateContainerBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "panel-buttons");
        __builder.AddContent(2, this.ChildContent);
        __builder.CloseElement();
    }
}
