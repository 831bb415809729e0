/*
 * Gives every page the injected navigation, authentication and JavaScript services, a NavigateTo
 * helper, and a one-time hook, OnFirstRenderAsync, that runs after the first render and passes any
 * exception to ReportException, which hands it to the navigation service, instead of rethrowing
 * it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using PrinterPosBlazor.Model.Services;
using System;
using System.Threading.Tasks;

namespace PrinterPosBlazorCore.Pages;

/// <summary>
/// Base class to add common operations to all pages or component bases.
/// </summary>
public abstract class CoreComponentBase : ComponentBase
{
    [Inject] protected INavigationService NavigationService { get; init; }

    [Inject] protected IAuthenticationService AuthenticationService { get; init; }

    /// <summary>
    /// Change the URL to display.
    /// </summary>
    /// <param name="newPath">URL to go to.</param>
    protected void NavigateTo(string newPath)
    {
        // Null-conditional call: if no navigation service was injected, nothing happens.
        NavigationService?.NavigateTo(newPath, false, false);
    }

    [Inject] protected IJSRuntime JS { get; init; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        try
        {
            // Later renders skip the hook, so an override runs once per component instance and can
            // rely on the component already being in the page.
            if (firstRender)
            {
                await OnFirstRenderAsync();
            }
        }
        catch (Exception ex)
        {
            await ReportException(ex);
        }
    }

    protected async ValueTask ReportException(Exception ex)
    {
        if (NavigationService != null)
        {
            await NavigationService.ReportExceptionAsync(ex);
        }
    }

    protected virtual ValueTask OnFirstRenderAsync()
    {
        return ValueTask.CompletedTask;
    }
}
