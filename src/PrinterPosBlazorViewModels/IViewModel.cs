/*
 * Contract for view models: a page title, render and initialization hooks, change notification and
 * disposal.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PrinterPosBlazor.ViewModels;

public interface IViewModel : INotifyPropertyChanged, IDisposable
{
    public string PageTitle { get; }
    ValueTask OnAfterRenderAsync();
    ValueTask OnFirstRenderAsync();
    ValueTask OnViewInitializedAsync();
}
