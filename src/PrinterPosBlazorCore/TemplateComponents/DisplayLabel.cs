/*
 * Renders a label element whose text comes from DisplayLabelBase, with Aspfor used as its for
 * attribute.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrinterPosBlazorCore.TemplateComponents;

public class DisplayLabel : DisplayLabelBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "label");
        __builder.AddAttribute(1, "for", this.Aspfor);
        __builder.AddContent(2, this.Label);
        __builder.CloseElement();
    }
}
