/*
 * A named print queue and the names of the devices attached to it.
 */
namespace PrinterPosBlazor.Model;
public class PrintQueue
{
    public IList<string> Devices { get; set; }
    public string Name { get; set; }
}
