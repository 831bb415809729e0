/*
 * Flattens a print job into a display record, deriving a capped detail text from the job's
 * concrete type.
 */
namespace PrinterPosBlazor.Model;

public record struct PrintJobViewModel
{
    private const int maxDetailLength = 90;

    public PrintJobViewModel(PrintJob printJob)
    {
        PrintDate = printJob.PrintDate;
        PrinterName = printJob.PrinterName;
        RemotePath = printJob.RemotePath;
        RemotePrint = printJob.RemotePrint;
        string? detail = null;
        Job = printJob;
        if (printJob is PrintHtmlJob)
        {
            detail = string.Empty;
        }
        else if (printJob is PrintFileJob printFileJob)
        {
            detail = printFileJob.PathAndFileName;
        }
        // File jobs keep up to 90 characters of the path, so a 120-character path shows its first
        // 90; HTML and other jobs give an empty string.
        Detail = detail?[..Math.Min(detail.Length, maxDetailLength)] ?? string.Empty;
    }

    public PrintJob Job { get; init; }
    public DateTime PrintDate { get; init; }
    public string PrinterName { get; init; }
    public string RemotePath { get; init; }
    public string Detail { get; init; }
    public bool RemotePrint { get; init; }
}
