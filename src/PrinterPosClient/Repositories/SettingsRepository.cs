/*
 * Loads and saves the Settings model through the per-user application settings, converting between
 * them with the SettingsMapper extension methods. A save also reloads PrintService.Settings.
 */
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosClient.Mappers;
using System.Threading.Tasks;

namespace PrinterPosClient.Repositories;

public class SettingsRepository : ISettingsRepository
{
    public ValueTask<Settings> LoadAsync()
    {
        // Reload comes first, so a load returns the stored values and not unsaved in-memory edits.
        PrinterPosClient.Properties.Settings.Default.Reload();

        var settings = PrinterPosClient.Properties.Settings.Default.MapToSettings();
        return ValueTask.FromResult(settings);
    }

    public ValueTask SaveAsync(Settings value)
    {
        value.MapToAppSettings(PrinterPosClient.Properties.Settings.Default);
        
        PrinterPosClient.Properties.Settings.Default.Save();

        // The running server and cloud monitor read PrintService.Settings, the copy loaded at start.
        PrinterPosPrint.PrintService.Settings?.Load();
        return ValueTask.CompletedTask;
    }
}
