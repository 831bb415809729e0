/*
 * Code-behind for the settings page, which exposes its view model as a required property.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages.Settings;

public partial class Settings
{
    public required SettingsViewModel ViewModel { get; init; }
}
