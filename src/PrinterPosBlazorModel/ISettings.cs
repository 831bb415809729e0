/*
 * Contract for the stored printer settings. It holds two queues, each with a local printer name
 * and a remote path, plus cloud device and queue names, a temp path, a language string and flags
 * for cloud use and for deleting files after printing.
 */
namespace PrinterPosBlazor.Model {
    /// <summary>
    /// Definition of Settings class
    /// </summary>
    public interface ISettings {

        #region Public Properties

        string CloudDeviceName { get; set; }
        string CloudRemoteQueue1 { get; set; }
        string CloudRemoteQueue2 { get; set; }
        bool DeleteFileAfterPrint { get; set; }
        string LanguageString { get; set; }
        string Queue1PrinterName { get; set; }
        string Queue1RemotePath { get; set; }
        string Queue2PrinterName { get; set; }
        string Queue2RemotePath { get; set; }
        string TempPath { get; set; }
        bool UseCloud { get; set; }

        #endregion
    }
}
