/*
 * A print history that holds a list of jobs, which may be of any PrintJob subtype.
 */
namespace PrinterPosBlazor.Model;

public class PrintHistory
{
    public List<PrintJob> Jobs { get; set; }
}
