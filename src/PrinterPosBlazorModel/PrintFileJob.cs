/*
 * A print job that also carries the path and file name of the file to print.
 */
namespace PrinterPosBlazor.Model;

public record PrintFileJob : PrintJob
{
    public string PathAndFileName { get; set; }
}
