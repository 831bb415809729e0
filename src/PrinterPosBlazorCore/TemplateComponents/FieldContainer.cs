/*
 * Wraps child content in a div with the panel-field class, so each form field gets a consistent
 * layout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrinterPosBlazorCore.TemplateComponents;

public class FieldContainer : TemplateContainerBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "panel-field");
        __builder.AddContent(2, this.ChildContent);
        __builder.CloseElement();
    }
}
