/*
 * A print job that also carries the raw HTML source to print.
 */
namespace PrinterPosBlazor.Model;

public record PrintHtmlJob : PrintJob
{
    public string HtmlSourceCode { get; set; }
}
