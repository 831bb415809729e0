/*
 * Cloud settings page base, bound to SettingsCloudViewModel, adding no behavior.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages
{
    public abstract class SettingsCloudBase : CoreComponentViewBase<SettingsCloudViewModel>
    {
    }
}
