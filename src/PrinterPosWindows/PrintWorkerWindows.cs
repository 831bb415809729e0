/*
 * Prints the jobs that PrintService hands over, one at a time, on the installed printers: HTML
 * through the page renderer and PDF files as they are. IsWorking is true while a job prints. A job
 * marked RemotePrint goes to PrintService.RemotePrintAsync instead. An unknown printer raises
 * PrinterNotFoundDelegate. A PDF is read, and deleted when DeleteFileAfterPrint is set, before
 * the first await. Dispose releases the renderer; the next job makes a new one.
 */
using PrinterPosBlazor.Model;
using PrinterPosPrint;
using Printers;

namespace PrinterPosWindows;

public class PrintWorkerWindows : IPrintWorker
{
    private PageRenderer? renderer;

    public Action<string>? PrinterCompletedDelegate { get; set; }
    public Action<string>? PrinterNotFoundDelegate { get; set; }
    public Action<string>? PrintStartedDelegate { get; set; }

    public bool IsWorking { get; private set; }

    public void Init()
    {
        renderer ??= new PageRenderer();
    }

    public ValueTask<IList<string>> GetPrinterNamesAsync() => ValueTask.FromResult(PrintSystem.GetInstalledPrinters());

    public async ValueTask Print(PrintJob job)
    {
        if (job is PrintHtmlJob remoteJob && remoteJob.RemotePrint)
        {
            await PrintService.RemotePrintAsync(remoteJob);
            return;
        }

        IsWorking = true;
        try
        {
            // Read before the first await: the print API deletes its temporary PDF once the job
            // is queued.
            var document = job is PrintFileJob fileJob ? File.ReadAllBytes(fileJob.PathAndFileName) : null;
            if (document != null && PrintService.Settings?.DeleteFileAfterPrint == true)
            {
                File.Delete(((PrintFileJob)job).PathAndFileName);
            }
            if (!PrintSystem.GetInstalledPrinters().Contains(job.PrinterName))
            {
                throw new PrinterNotFoundException(job.PrinterName);
            }
            PrintStartedDelegate?.Invoke(job.PrinterName);
            if (job is PrintHtmlJob htmlJob)
            {
                Init();
                await renderer!.PrintHtmlAsync(htmlJob.HtmlSourceCode, job.PrinterName);
            }
            else if (document != null)
            {
                await PrintSystem.PrintPdfAsync(document, job.PrinterName);
            }
            PrinterCompletedDelegate?.Invoke(job.PrinterName);
        }
        catch (PrinterNotFoundException)
        {
            PrinterNotFoundDelegate?.Invoke(job.PrinterName);
        }
        finally
        {
            IsWorking = false;
        }
    }

    public void Dispose()
    {
        renderer?.Dispose();
        renderer = null;
    }
}
