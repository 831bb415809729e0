/*
 * An HTML print request whose page height and width are floating-point values.
 */
namespace PrinterPosBlazor.Model;

public record PrintHtmlRequest : PrintHtmlRequestBase
{
    public float PageHeight { get; set; }
    public float PageWidth { get; set; }
}
