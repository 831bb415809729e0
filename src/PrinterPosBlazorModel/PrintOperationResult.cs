/*
 * The outcome of a print operation: a completion flag and an error message.
 */
namespace PrinterPosBlazor.Model;
public class PrintOperationResult
{
    public string Error { get; set; }
    public bool IsOperationCompleted { get; set; }

}
