/*
 * Wraps child content in a div with the panel-group class to group related fields or panels.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrinterPosBlazorCore.TemplateComponents;

public class PanelGroupContainer : TemplateContainerBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "panel-group");
        __builder.AddContent(2, this.ChildContent);
        __builder.CloseElement();
    }
}
