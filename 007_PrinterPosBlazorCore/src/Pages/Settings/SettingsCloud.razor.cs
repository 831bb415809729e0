/*
 * Code-behind for the cloud settings page, which exposes its view model as a required property.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages.Settings;

public partial class SettingsCloud
{
    public required SettingsCloudViewModel ViewModel { get; init; }
}
