/*
 * A value record of app settings: language, temp path, the local printer name and remote path for
 * each queue, delete-after-print, and cloud queue and device options. Every setting defaults to
 * null or false.
 */
namespace PrinterPosBlazor.Model;

public record struct Settings(string LanguageString = null, string TempPath = null, bool DeleteFileAfterPrint = false, string Queue2PrinterName = null, string Queue1PrinterName = null, bool UseCloud = false, string CloudRemoteQueue1 = null, string CloudRemoteQueue2 = null, string CloudDeviceName = null, string Queue1RemotePath = null, string Queue2RemotePath = null) : ISettings
{

}
