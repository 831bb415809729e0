/*
 * Renders a back button only when navigation back is possible, and navigates back when it is
 * clicked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazorCore.TemplateComponents;

public class NavNavigateBack : NavNavigateBackBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Renders nothing if the service was not injected or there is no earlier page, so pages
        // can include it without conditions.
        if (this.NavigationService != null && this.NavigationService.CanNavigateBack())
        {
            __builder.OpenElement(0, "button");
            __builder.AddAttribute(1, "type", "button");
            // The callback's receiver is this component, so Blazor re-renders it after the click
            // and the button's visibility is checked again.
            __builder.AddAttribute(2, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
            {
                this.NavigationService.NavigateBack();
            }));
            __builder.AddAttribute(3, "class", "btn--back");
            __builder.AddMarkupContent(4, "<span class=\"icon\"></span>");
            __builder.CloseElement();
        }
    }
}
