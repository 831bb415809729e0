/*
 * Navigation for the pages over Blazor's NavigationManager. It keeps the pages visited so
 * NavigateBack can return to the previous one, and shows loading while any process that called
 * StartLoadingByProcessName has not yet called StopLoadingByProcessName. Exceptions are logged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazorCore.Services;

public class NavigationService : INavigationService, IDisposable
{
    private readonly List<string> history = new();
    private readonly HashSet<string> loadingProcesses = new();
    private readonly ILogger<NavigationService> logger;
    private readonly NavigationManager navigationManager;
    private string currentUri;
    private bool isLoading;
    private bool navigatingBack;

    public NavigationService(NavigationManager navManager, ILogger<NavigationService> logger)
    {
        navigationManager = navManager;
        this.logger = logger;
        currentUri = navManager.Uri;
        navManager.LocationChanged += NavigationManager_LocationChanged;
    }

    public event Action IsLoadingChanged;

#if DEBUG
    public bool IsDebug => true;
#else
    public bool IsDebug => false;
#endif

    public bool IsLoading
    {
        get => isLoading;
        set
        {
            if (isLoading != value)
            {
                isLoading = value;
                IsLoadingChanged?.Invoke();
            }
        }
    }

    public virtual bool IsViewMode => false;

    public bool CanNavigateBack() => history.Count > 0;

    public void NavigateBack()
    {
        if (CanNavigateBack())
        {
            var previous = history[^1];
            history.RemoveAt(history.Count - 1);
            navigatingBack = true;
            navigationManager.NavigateTo(previous);
        }
    }

    public void NavigateTo(string uri, bool forceLoad = false, bool replace = false) => navigationManager.NavigateTo(uri, forceLoad, replace);

    public Task ReportExceptionAsync(Exception ex)
    {
        logger.LogError(ex, ex.Message);
        return Task.CompletedTask;
    }

    public void StartLoadingByProcessName(string processName)
    {
        loadingProcesses.Add(processName);
        IsLoading = true;
    }

    public void StopLoadingByProcessName(string processName)
    {
        loadingProcesses.Remove(processName);
        IsLoading = loadingProcesses.Count > 0;
    }

    public void Dispose() => navigationManager.LocationChanged -= NavigationManager_LocationChanged;

    private void NavigationManager_LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        if (!navigatingBack && e.Location != currentUri)
        {
            history.Add(currentUri);
        }
        navigatingBack = false;
        currentUri = e.Location;
    }
}
