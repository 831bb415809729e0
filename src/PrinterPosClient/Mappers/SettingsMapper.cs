/*
 * Copies the eleven user settings between the generated application settings class and the
 * Settings model, one direction per method. SettingsRepository calls MapToSettings after a reload
 * and MapToAppSettings before a save. A new setting has to be added to both methods, or it will be
 * lost on one side.
 */
using PrinterPosBlazor.Model;

namespace PrinterPosClient.Mappers
{
    internal static class SettingsMapper
    {
        public static Settings MapToSettings(this Properties.Settings appSettings)
        {
            // A null source returns the default of Settings instead of throwing.
            if (appSettings is null)
                return default;

            // The arguments are positional, so their order must follow the parameter order of the
            // Settings constructor.
            return new Settings(
                appSettings.LanguageString,
                appSettings.TempPath,
                appSettings.DeleteFileAfterPrint,
                appSettings.Queue2PrinterName,
                appSettings.Queue1PrinterName,
                appSettings.UseCloud,
                appSettings.CloudRemoteQueue1,
                appSettings.CloudRemoteQueue2,
                appSettings.CloudDeviceName,
                appSettings.Queue1RemotePath,
                appSettings.Queue2RemotePath);
        }
        public static void MapToAppSettings(this Settings settings, Properties.Settings appSettings)
        {
            // A null target is skipped quietly: nothing is written and no error is raised.
            if (appSettings is null)
                return;

            appSettings.LanguageString = settings.LanguageString;
            appSettings.TempPath = settings.TempPath;
            appSettings.DeleteFileAfterPrint = settings.DeleteFileAfterPrint;
            appSettings.Queue1PrinterName = settings.Queue1PrinterName;
            appSettings.Queue2PrinterName = settings.Queue2PrinterName;
            appSettings.UseCloud = settings.UseCloud;
            appSettings.CloudRemoteQueue1 = settings.CloudRemoteQueue1;
            appSettings.CloudRemoteQueue2 = settings.CloudRemoteQueue2;
            appSettings.CloudDeviceName = settings.CloudDeviceName;
            appSettings.Queue1RemotePath = settings.Queue1RemotePath;
            appSettings.Queue2RemotePath = settings.Queue2RemotePath;
        }
    }
}
