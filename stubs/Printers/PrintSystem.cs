/*
 * Stand-in for the Windows print system and the page renderer (WebView2), which do not exist
 * here. Each printer is a folder under the spool folder that the setting PRINTERPOS_SPOOL names
 * (by default PrinterPosSpool in the temp folder); the installed printers are those folders.
 * Printing HTML writes the page into the printer's folder, printing a PDF writes the document
 * there. An unknown printer throws PrinterNotFoundException.
 */
namespace Printers;

public class PrinterNotFoundException : Exception
{
    public PrinterNotFoundException(string printerName) : base($"Printer not found: {printerName}")
    {
    }
}

public static class PrintSystem
{
    private static int printedCount;

    public static string SpoolFolder =>
        Environment.GetEnvironmentVariable("PRINTERPOS_SPOOL") is string folder && folder.Length > 0
            ? folder
            : Path.Combine(Path.GetTempPath(), "PrinterPosSpool");

    public static IList<string> GetInstalledPrinters() =>
        Directory.Exists(SpoolFolder)
            ? Directory.GetDirectories(SpoolFolder).Select(Path.GetFileName).Order().ToList()!
            : new List<string>();

    public static Task PrintPdfAsync(byte[] document, string printerName) =>
        SpoolAsync(printerName, ".pdf", part => File.WriteAllBytesAsync(part, document));

    /// <summary>
    /// Writes a job beside the printers' folders and then moves it into the printer's folder
    /// whole, so a printer never holds a half-written job.
    /// </summary>
    internal static async Task SpoolAsync(string printerName, string extension, Func<string, Task> write)
    {
        var file = NewSpoolFile(printerName, extension);
        var part = Path.Combine(SpoolFolder, Path.GetFileName(file) + ".part");
        await write(part);
        File.Move(part, file);
    }

    /// <summary>A new file in the printer's folder, named in print order.</summary>
    internal static string NewSpoolFile(string printerName, string extension)
    {
        var folder = Path.Combine(SpoolFolder, printerName ?? string.Empty);
        if (string.IsNullOrWhiteSpace(printerName) || !Directory.Exists(folder))
        {
            throw new PrinterNotFoundException(printerName);
        }
        return Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref printedCount):D6}{extension}");
    }
}

/// <summary>Stands in for the WebView2 page renderer: renders a page and sends it to a printer.</summary>
public sealed class PageRenderer : IDisposable
{
    private bool disposed;

    public Task PrintHtmlAsync(string htmlSourceCode, string printerName)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        return PrintSystem.SpoolAsync(printerName, ".html", part => File.WriteAllTextAsync(part, htmlSourceCode));
    }

    public void Dispose() => disposed = true;
}
