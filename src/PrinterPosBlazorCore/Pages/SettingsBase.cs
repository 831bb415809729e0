/*
 * Settings page base, bound to SettingsViewModel with no added behavior.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages;

public abstract class SettingsBase : CoreComponentViewBase<SettingsViewModel>
{
}
