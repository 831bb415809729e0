/*
 * Base for the back button; it injects the navigation service and inherits child content.
 */
using Microsoft.AspNetCore.Components;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazorCore.TemplateComponents;

public abstract class NavNavigateBackBase : TemplateContainerBase
{
    [Inject]
    protected INavigationService? NavigationService { get; init; }
}
