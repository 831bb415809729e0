/*
 * Passes calls through to the ServerHost and PrintService components: it starts and stops the
 * local print host, lists printers, reads the print history and sends silent PDF or HTML prints to
 * a named printer. IsStarted is read from ServerHost, not stored here, so StartAsync and StopAsync
 * raise its change notice after each call to keep bound views current.
 */
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Common;
using PrinterPosBlazor.Model.Services;
using PrinterPosPrint;
using PrinterPosServer;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrinterPosClient.Services;

public class LocalServerAgent : ObservableObjectBase, ILocalServerAgent
{
    public bool IsStarted => ServerHost.IsStarted;

    public void Dispose()
    {
    }

    public ValueTask<IList<string>> GetPrinterNamesAsync() => PrintService.GetPrinterNamesAsync();

    /// <summary>
    /// When LoadHistoryAsync yields no history, the result is null rather than an empty list.
    /// </summary>
    public async ValueTask<IList<PrintJob>?> GetPrintHistoryAsync()
    {
        var history = await PrintService.LoadHistoryAsync();

        return history?.Jobs;
    }

    /// <summary>
    /// Task.Run places the native handler call on a thread-pool thread instead of the caller's
    /// thread, and the handler's task is awaited, so its failure reaches the caller.
    /// </summary>
    public async ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName) =>
       await Task.Run(async () =>
       {
           await ServerHost.PrintNativeHandler.SilentHtmlPrintAsync(htmlSourceCode, printerName);
       });

    public async ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName) =>
        await Task.Run(async () =>
        {
            await ServerHost.PrintNativeHandler.SilentPrintAsync(pdfPathAndFileName, printerName);
        });

    public ValueTask StartAsync()
    {
        ServerHost.StartHost();

        OnPropertyChanged(nameof(IsStarted));

        return ValueTask.CompletedTask;
    }

    public ValueTask StopAsync()
    {
        ServerHost.StopHost();

        OnPropertyChanged(nameof(IsStarted));

        return ValueTask.CompletedTask;
    }
}
