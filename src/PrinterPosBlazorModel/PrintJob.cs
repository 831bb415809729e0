/*
 * The base print job: print date, printer name and remote target. Newtonsoft reads it through
 * PrintJobConverter, which chooses the concrete subtype.
 */
using Newtonsoft.Json;

namespace PrinterPosBlazor.Model;

[JsonConverter(typeof(PrintJobConverter))]
public record PrintJob
{
    public System.DateTime PrintDate { get; set; }

    public string PrinterName { get; set; }

    public string RemotePath { get; set; }

    public bool RemotePrint { get; set; }
}
