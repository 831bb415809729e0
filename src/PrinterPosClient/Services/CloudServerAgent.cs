/*
 * Exposes the RemoteMonitoring component as an observable service whose IsStarted always reads
 * that component's own state and raises a change notice whenever it may have changed.
 */
using PrinterPosBlazor.Model.Common;
using PrinterPosBlazor.Model.Services;
using PrinterPosServer;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PrinterPosClient.Services;

public class CloudServerAgent : ObservableObjectBase, ICloudServerAgent
{
    /// <summary>
    /// Dispose detaches this handler, so after Dispose this instance no longer hears the monitor's
    /// change events.
    /// </summary>
    public CloudServerAgent()
    {
        // Listener di sistema
        RemoteMonitoring.PropertyChanged += RemoteMonitoring_PropertyChanged;
    }

    public bool IsStarted => RemoteMonitoring.IsStarted;

    public void Dispose()
    {
        RemoteMonitoring.PropertyChanged -= RemoteMonitoring_PropertyChanged;
    }

    public async ValueTask StartAsync()
    {
        await RemoteMonitoring.StartMonitoringAsync();

        // Raised only after the awaited start, so listeners reading IsStarted see the new state.
        OnPropertyChanged(nameof(IsStarted));
    }

    public ValueTask StopAsync()
    {
        RemoteMonitoring.StopMonitoring();

        OnPropertyChanged(nameof(IsStarted));

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Every property change the monitor reports is passed on as IsStarted, whichever property it
    /// named.
    /// </summary>
    private void RemoteMonitoring_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(IsStarted));
    }
}
