/*
 * Local storage for the browser host: the browser's localStorage through JavaScript interop.
 */
using Microsoft.JSInterop;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazorCore.Services;

/// <summary>
/// Each call is passed through IJSRuntime to localStorage.getItem or setItem, so values live as
/// strings under the given key.
/// </summary>
public class LocalStorageService : ILocalStorageService
{
    private readonly IJSRuntime jsRuntime;

    public LocalStorageService(IJSRuntime jsRuntime)
    {
        this.jsRuntime = jsRuntime;
    }

    /// <summary>
    /// A null token becomes the default token, which never cancels.
    /// </summary>
    public ValueTask<string?> GetItemAsStringAsync(string key, CancellationToken? cancellationToken = null) =>
        jsRuntime.InvokeAsync<string?>("localStorage.getItem", cancellationToken.ValueOrDefault(), key);

    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken? cancellationToken = null) =>
        jsRuntime.InvokeVoidAsync("localStorage.setItem", cancellationToken.ValueOrDefault(), key, data);
}
