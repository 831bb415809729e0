/*
 * Settings for the browser host, kept as JSON in local storage; nothing stored gives the defaults.
 */
using Newtonsoft.Json;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazorCore.Repositories;

/// <summary>
/// Both methods use the same key, so a save replaces the whole stored object, and the next load
/// turns that JSON back into Settings with Newtonsoft.Json.
/// </summary>
public class SettingsRepository : ISettingsRepository
{
    private const string SETTINGS_KEY = "Settings";
    private readonly ILocalStorageService localStorageService;

    public SettingsRepository(ILocalStorageService localStorageService)
    {
        this.localStorageService = localStorageService;
    }

    public async ValueTask<Settings> LoadAsync()
    {
        var json = await localStorageService.GetItemAsStringAsync(SETTINGS_KEY);
        // An empty string counts as nothing stored, like the null that localStorage.getItem gives
        // for a missing key.
        return string.IsNullOrEmpty(json) ? new Settings() : JsonConvert.DeserializeObject<Settings>(json);
    }

    public ValueTask SaveAsync(Settings value) => localStorageService.SetItemAsStringAsync(SETTINGS_KEY, JsonConvert.SerializeObject(value));
}
