/*
 * Base for wrapper components that render their ChildContent inside their own markup.
 */
using Microsoft.AspNetCore.Components;

namespace PrinterPosBlazorCore.TemplateComponents;

public abstract class TemplateContainerBase : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
}
