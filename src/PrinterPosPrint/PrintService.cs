/*
 * Queues print jobs in a static in-memory queue, records each one in a JSON history file trimmed
 * to recent days, and hands them one at a time to the configured IPrintWorker. The SilentPrint
 * methods build a job and pass it to AddJobToHistoryAsync, which saves the history and enqueues
 * the job. Enqueuing calls StartQueueCheck, which uses MainThreadDelegate to start CheckQueueAsync
 * only when no earlier run is still active. All state is static, so PrintWorker and
 * MainThreadDelegate must be set before jobs arrive, or queued jobs wait for a later enqueue.
 * Remote HTML jobs are posted as JSON, and a failed post is re-added as a local job.
 */
using Newtonsoft.Json;
using PrinterPosBlazor.Model;

using System.Net.Http.Headers;
using System.Text;

namespace PrinterPosPrint;

public class PrintService
{
    public static string HistoryPath { get; set; } = "history.json";
    /// <summary>
    /// Pending jobs in arrival order; Enqueue and Dequeue run under printQueueLock.
    /// </summary>
    private static Queue<PrintJob> printQueue = new();
    /// <summary>
    /// Serializes reads and writes of the history file.
    /// </summary>
    private static readonly SemaphoreSlim printQueueHistoryLock = new(1);
    private static readonly SemaphoreSlim printQueueLock = new(1);
    /// <summary>
    /// Held for a whole print, from dequeue until the worker stops reporting IsWorking, so only one
    /// job prints at a time.
    /// </summary>
    private static readonly SemaphoreSlim printingQueueLock = new(1);
    private static SemaphoreSlim? lockSilentPrint;
    /// <summary>
    /// The CheckQueueAsync run in progress; a default ValueTask counts as completed, so the first
    /// StartQueueCheck call starts a run.
    /// </summary>
    private static ValueTask runningAgent;

    public static SemaphoreSlim LockSilentPrint
    {
        get
        {
            // Created lazily on first read, with a single slot.
            lockSilentPrint ??= new SemaphoreSlim(1);
            return lockSilentPrint;
        }
    }

    /// <summary>
    /// Receives the action that starts the queue run; while it is null, StartQueueCheck does
    /// nothing and queued jobs are not printed.
    /// </summary>
    public static Action<Action>? MainThreadDelegate { get; set; }
    public static Action<string>? PrinterCompletedDelegate { get; set; }
    public static Action<string>? PrinterNotFoundDelegate { get; set; }

    public static Action<string>? PrintQueuedDelegate { get; set; }

    public static Action<string>? PrintStartedDelegate { get; set; }

    public static IPrintWorker? PrintWorker { get; set; }

    public static PrintSettingsManager? Settings { get; set; }

    public async static ValueTask AddJobToHistoryAsync(PrintJob printJob)
    {
        if (printJob != null)
        {
            var history = await LoadHistoryAsync();
            if (history == null)
            {
                history = new PrintHistory()
                {
                    Jobs = [],
                };
            }

            // Stamped at record time; the pruning below relies on this date.
            printJob.PrintDate = DateTime.Now;

            history.Jobs.Add(printJob);

            // Not awaited, so the job can reach the queue and start printing while the history is
            // still being written.
            EnqueueJobAsync(printJob);

            // Keeps jobs dated after midnight three days back, newest first; a call at 10:00 drops
            // anything before 00:00 three days earlier, so nearly four calendar days remain.
            history.Jobs = [.. history.Jobs
                .Where(job => job.PrintDate > DateTime.Now.Date.AddDays(-3))
                .OrderByDescending(job => job.PrintDate)];

            // Any failure creating the folder or writing the file is swallowed, so the job is
            // still queued even when the history can't be saved.
            try
            {
                await printQueueHistoryLock.WaitAsync();

                var fileInfo = new FileInfo(HistoryPath);

                fileInfo.Directory!.Create();

                await File.WriteAllTextAsync(HistoryPath, JsonConvert.SerializeObject(history));
            }
            catch
            {
            }
            finally
            {
                printQueueHistoryLock.Release();
            }
        }
    }

    public async static ValueTask CheckQueueAsync()
    {
        // Rechecks the queue after each job, so jobs added during a print are handled by this same
        // run.
        while (PrintWorker != null && printQueue.Count > 0)
        {
            try
            {
                await printingQueueLock.WaitAsync();

                // Another run may have taken the last job while this one waited.
                if (printQueue.Count == 0) continue;

                var currentJob = await DequeueJobAsync();
                await PrintWorker.Print(currentJob);

                // The first pause gives the worker time to report IsWorking; the loop then polls
                // every quarter second until it finishes.
                await Task.Delay(TimeSpan.FromSeconds(0.25));
                while (PrintWorker.IsWorking)
                {
                    await Task.Delay(TimeSpan.FromSeconds(0.25));
                }
            }
            finally
            {
                printingQueueLock.Release();
            }
        }
    }

    public async static ValueTask<PrintJob> DequeueJobAsync()
    {
        try
        {
            await printQueueLock.WaitAsync();

            return printQueue.Dequeue();
        }
        finally
        {
            printQueueLock.Release();
        }
    }

    public async static ValueTask EnqueueJobAsync(PrintJob printJob)
    {
        try
        {
            await printQueueLock.WaitAsync();

            printQueue.Enqueue(printJob);
        }
        finally
        {
            printQueueLock.Release();
        }

        StartQueueCheck();
    }

    public static ValueTask<IList<string>> GetPrinterNamesAsync()
    {
        // Throws if PrintWorker was never set.
        return PrintWorker!.GetPrinterNamesAsync();
    }

    /// <summary>
    /// Returns null when the file is missing, unreadable or can't be parsed; callers then start a
    /// fresh history.
    /// </summary>
    public async static ValueTask<PrintHistory?> LoadHistoryAsync()
    {
        PrintHistory? history = null;
        try
        {
            await printQueueHistoryLock.WaitAsync();

            var jsonText = await File.ReadAllTextAsync(HistoryPath);

            history = JsonConvert.DeserializeObject<PrintHistory>(jsonText);
        }
        catch
        {
        }
        finally
        {
            printQueueHistoryLock.Release();
        }

        return history;
    }

    public async static ValueTask RemotePrintAsync(PrintHtmlJob job)
    {
        if (job != null)
        {
            if (job.RemotePrint)
            {
                if (string.IsNullOrWhiteSpace(job.RemotePath))
                {
                    // Remote printing was requested without a target; the literal NULL is reported
                    // and nothing is queued.
                    PrinterNotFoundDelegate?.Invoke("NULL");
                }
                else
                {
                    try
                    {
                        var source = new PrintHtmlRequestBase
                        {
                            HTMLSource = job.HtmlSourceCode
                        };
                        using (HttpClient httpClient = new())
                        {
                            {
                                httpClient.DefaultRequestHeaders.Accept.Clear();
                                httpClient.DefaultRequestHeaders.Accept.Add(
                                new MediaTypeWithQualityHeaderValue("application/json"));

                                HttpContent content = new StringContent(JsonConvert.SerializeObject(source), Encoding.UTF8, "application/json");//CONTENT-TYPE header  

                                HttpRequestMessage request = new(HttpMethod.Post, new Uri(job.RemotePath))
                                {
                                    Content = content,
                                };

                                // Completion is reported once a success response is read; an
                                // error status, like transport and URI errors, reaches the catch.
                                (await httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead)).EnsureSuccessStatusCode();

                                PrinterCompletedDelegate?.Invoke(job.RemotePath);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        PrinterNotFoundDelegate?.Invoke(job.RemotePath);
                        // Clearing the remote fields and re-adding the job turns it into a local
                        // job for its own printer name.
                        job.RemotePath = String.Empty;
                        job.RemotePrint = false;
                        await AddJobToHistoryAsync(job);
                    }
                }
            }
        }
    }

    public static ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName, string remotePath)
    {
        // Blank or whitespace-only input also throws ArgumentNullException.
        if (string.IsNullOrWhiteSpace(htmlSourceCode)) throw new ArgumentNullException(nameof(htmlSourceCode));
        if (string.IsNullOrWhiteSpace(printerName)) throw new ArgumentNullException(nameof(printerName));
        if (PrintQueuedDelegate != null)
        {
            PrintQueuedDelegate(printerName);
        }

        // RemotePrint follows whether remotePath holds text, so a null or blank path means local
        // printing only.
        PrintHtmlJob job = new()
        {
            HtmlSourceCode = htmlSourceCode,
            PrinterName = printerName,
            RemotePath = remotePath,
            RemotePrint = !string.IsNullOrWhiteSpace(remotePath),
        };

        return AddJobToHistoryAsync(job);
    }

    public static ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName, string remotePath)
    {
        if (string.IsNullOrWhiteSpace(pdfPathAndFileName)) throw new ArgumentNullException(nameof(pdfPathAndFileName));
        if (string.IsNullOrWhiteSpace(printerName)) throw new ArgumentNullException(nameof(printerName));
        if (PrintQueuedDelegate != null)
        {
            PrintQueuedDelegate(printerName);
        }

        // Built like the HTML job, but it holds a file path instead of markup.
        PrintFileJob job = new()
        {
            PathAndFileName = pdfPathAndFileName,
            PrinterName = printerName,
            RemotePath = remotePath,
            RemotePrint = !string.IsNullOrWhiteSpace(remotePath),
        };

        return AddJobToHistoryAsync(job);
    }

    private static void StartQueueCheck()
    {
        // Skips when a run is still active, since that run's loop will pick up the new job.
        if (MainThreadDelegate == null || !runningAgent.IsCompleted)
        {
            return;
        }

        MainThreadDelegate(() =>
        {
            runningAgent = CheckQueueAsync();
        });
    }
}
