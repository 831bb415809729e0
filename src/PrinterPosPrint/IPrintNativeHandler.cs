/*
 * Declares native operations that print HTML source or a PDF file to a named printer and list the
 * installed printers.
 */
namespace PrinterPosPrint;

public interface IPrintNativeHandler
{
    ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName);

    ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName);

    ValueTask<IList<string>> GetPrinterNamesAsync();
}
