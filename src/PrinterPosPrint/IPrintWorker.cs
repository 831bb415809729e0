/*
 * Platform print worker: Print starts a job, and CheckQueueAsync polls IsWorking until it
 * completes.
 */
using PrinterPosBlazor.Model;
using System.Threading.Tasks;

namespace PrinterPosPrint;

public interface IPrintWorker : IDisposable
{
    ValueTask Print(PrintJob job);

    ValueTask<IList<string>> GetPrinterNamesAsync();

    bool IsWorking { get; }
}
