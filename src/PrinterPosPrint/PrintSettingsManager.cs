/*
 * Holds two printer queues, each with a printer name and a remote path, plus cloud, language,
 * temp-path and delete-after-print options; subclasses decide how Load and SaveAsync store them.
 */
namespace PrinterPosPrint;

public abstract class PrintSettingsManager
{
    public string? CloudDeviceName { get; set; }
    public string? CloudRemoteQueue1 { get; set; }
    public string? CloudRemoteQueue2 { get; set; }
    public bool DeleteFileAfterPrint { get; set; }
    public string? LanguageString { get; set; }
    public string? Queue1PrinterName { get; set; }
    public string? Queue1RemotePath { get; set; }
    public string? Queue2PrinterName { get; set; }
    public string? Queue2RemotePath { get; set; }
    public string? TempPath { get; set; }
    public bool UseCloud { get; set; }

    public abstract Task Load();

    public abstract Task SaveAsync();
}
