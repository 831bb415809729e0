/*
 * Copies values between a settings view model and the Settings model in both directions: loading
 * uses MapToISettings and saving uses MapToSettings. Only members of ISettings are read or
 * written.
 */
using PrinterPosBlazor.Model;

namespace PrinterPosBlazor.ViewModels.Mappers;

internal static class SettingsMapper
{
    public static void MapToDashboardViewModel(this Settings settings, DashboardViewModel viewModel)
    {
    }

    public static Settings MapToSettings(this ISettings viewModel)
    {
        // A null view model yields default instead of a Settings object.
        if (viewModel == null)
        {
            return default;
        }

        // Arguments are positional, so their order must match the Settings constructor's parameter
        // order exactly.
        return new Settings(
            viewModel.LanguageString,
            viewModel.TempPath,
            viewModel.DeleteFileAfterPrint,
            viewModel.Queue2PrinterName,
            viewModel.Queue1PrinterName,
            viewModel.UseCloud,
            viewModel.CloudRemoteQueue1,
            viewModel.CloudRemoteQueue2,
            viewModel.CloudDeviceName,
            viewModel.Queue1RemotePath,
            viewModel.Queue2RemotePath);
    }

    public static void MapToISettings(this Settings settings, ISettings viewModel)
    {
        // A null view model is left untouched and nothing is copied.
        if (viewModel == null)
        {
            return;
        }

        // Each assignment goes through the view model's property setter, so the value is validated
        // and change notification is raised per field.
        viewModel.LanguageString = settings.LanguageString;
        viewModel.TempPath = settings.TempPath;
        viewModel.DeleteFileAfterPrint = settings.DeleteFileAfterPrint;

        viewModel.Queue1PrinterName = settings.Queue1PrinterName;
        viewModel.Queue2PrinterName = settings.Queue2PrinterName;
        viewModel.Queue1RemotePath = settings.Queue1RemotePath;
        viewModel.Queue2RemotePath = settings.Queue2RemotePath;

        viewModel.UseCloud = settings.UseCloud;
        viewModel.CloudRemoteQueue1 = settings.CloudRemoteQueue1;
        viewModel.CloudRemoteQueue2 = settings.CloudRemoteQueue2;
        viewModel.CloudDeviceName = settings.CloudDeviceName;
    }
}
