/*
 * Base for titled page layouts; Title defaults to an empty string.
 */
using Microsoft.AspNetCore.Components;

namespace PrinterPosBlazorCore.TemplateComponents;

public abstract class PageContainerBase : TemplateContainerBase
{
    [Parameter]
    public string Title { get; set; } = string.Empty;
}
