/*
 * Binds a page to an injected view model: after base initialization it subscribes to the view
 * model's PropertyChanged and calls OnViewInitializedAsync, re-renders the page on every property
 * change, passes the first render to the view model's OnFirstRenderAsync and each render to its
 * OnAfterRenderAsync after that, and on Dispose unsubscribes and disposes the view model.
 */
using Microsoft.AspNetCore.Components;
using PrinterPosBlazor.ViewModels;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PrinterPosBlazorCore.Pages;

/// <summary>
/// Base class to add common operations to all pages or component bases with view models.
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class CoreComponentViewBase<T> : CoreComponentBase, IDisposable where T : class, IViewModel
{
    private bool disposedValue;

    [Inject]
    public T ViewModel { get; init; }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                if (ViewModel is not null)
                {
                    ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    ViewModel.Dispose();
                }
            }

            disposedValue = true;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs first so that, on the first render, OnFirstRenderAsync finishes before the view
        // model's render callback.
        await base.OnAfterRenderAsync(firstRender);

        if (ViewModel is not null)
        {
            await ViewModel.OnAfterRenderAsync();
        }
    }

    /// <summary>
    /// Passes the page's first render on to the view model's hook.
    /// </summary>
    protected override async ValueTask OnFirstRenderAsync()
    {
        await base.OnFirstRenderAsync();

        if (ViewModel is not null)
        {
            await ViewModel.OnFirstRenderAsync();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (ViewModel is not null)
        {
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            await ViewModel.OnViewInitializedAsync();
        }
    }

    protected virtual void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        StateHasChanged();
    }
}
