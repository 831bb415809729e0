/*
 * The print API's native handler: queues HTML and PDF jobs on PrintService for a named printer
 * (the API names no remote path) and lists the installed printers through PrintService. A PDF is
 * queued as a copy in the temp folder, since the API deletes its file as soon as this returns,
 * while the job may still wait in the queue; the worker deletes the copy after printing when
 * DeleteFileAfterPrint is set.
 */
using PrinterPosPrint;

namespace PrinterPosWindows;

public class PrintWindowsHandler : IPrintNativeHandler
{
    public ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName) =>
        PrintService.SilentHtmlPrintAsync(htmlSourceCode, printerName, null);

    public ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName)
    {
        var folder = Directory.CreateDirectory(PrintService.Settings?.TempPath ?? Path.GetTempPath()).FullName;
        var copy = Path.Combine(folder, $"job-{Guid.NewGuid():N}.pdf");
        File.Copy(pdfPathAndFileName, copy);
        return PrintService.SilentPrintAsync(copy, printerName, null);
    }

    public ValueTask<IList<string>> GetPrinterNamesAsync() => PrintService.GetPrinterNamesAsync();
}
