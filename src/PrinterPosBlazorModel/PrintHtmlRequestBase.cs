/*
 * The HTML source to print, with an integer page width and height that both default to 300.
 */
namespace PrinterPosBlazor.Model;
public record PrintHtmlRequestBase
{
    public string HTMLSource { get; set; }
    public int PageWidth { get; set; } = 300;
    public int PageHeight { get; set; } = 300;
}
