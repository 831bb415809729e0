// Sets up printing as FormStatus does: settings, PrintService callbacks, a PrintWorkerWindows and
// a PrintWindowsHandler, over stand-in printers "Kitchen" and "Bar" in a fresh spool folder.
using System.Collections.Concurrent;
using PrinterPosPrint;
using PrinterPosServer;
using PrinterPosWindows;
using Xunit;

namespace PrinterPosTests;

/// <summary>
/// Load and SaveAsync do nothing, so values set in code live only in memory.
/// </summary>
public class TestSettings : PrintSettingsManager
{
    public override Task Load() => Task.CompletedTask;
    public override Task SaveAsync() => Task.CompletedTask;
}

/// <summary>
/// Installs its settings, worker and delegates into the static PrintService and ServerHost, so
/// creating a station replaces whatever an earlier one installed.
/// </summary>
public sealed class PrintStation : IDisposable
{
    public const string SERVER = "http://127.0.0.1:8888";
    public string Folder { get; } = Directory.CreateTempSubdirectory().FullName;
    public ConcurrentQueue<string> Events { get; } = new();
    public PrintWorkerWindows Worker { get; } = new();

    public PrintStation(PrintSettingsManager? settings = null)
    {
        Environment.SetEnvironmentVariable("PRINTERPOS_SPOOL", Path.Combine(Folder, "spool"));
        // Printed lists these directories, and Directory.GetFiles throws for a missing one, so
        // both are created before anything prints.
        Directory.CreateDirectory(Spool("Kitchen"));
        Directory.CreateDirectory(Spool("Bar"));
        // Without given settings, Kitchen is queue 1, Bar is queue 2, and printed files are
        // deleted afterwards.
        PrintService.Settings = settings ?? new TestSettings
        {
            TempPath = Path.Combine(Folder, "temp"),
            Queue1PrinterName = "Kitchen",
            Queue2PrinterName = "Bar",
            DeleteFileAfterPrint = true,
        };
        PrintService.HistoryPath = Path.Combine(Folder, "history.json");
        PrintService.MainThreadDelegate = action => action();
        // Each callback appends a tagged entry to Events, giving tests the order of queued,
        // started, completed and not-found notices.
        PrintService.PrintQueuedDelegate = name => Events.Enqueue("queued:" + name);
        PrintService.PrinterCompletedDelegate = name => Events.Enqueue("completed:" + name);
        PrintService.PrinterNotFoundDelegate = name => Events.Enqueue("notfound:" + name);
        Worker.Init();
        Worker.PrintStartedDelegate = name => Events.Enqueue("started:" + name);
        // The worker reuses the service's delegates, so both report into the same queue.
        Worker.PrinterCompletedDelegate = PrintService.PrinterCompletedDelegate;
        Worker.PrinterNotFoundDelegate = PrintService.PrinterNotFoundDelegate;
        PrintService.PrintWorker = Worker;
        ServerHost.PrintNativeHandler = new PrintWindowsHandler();
    }

    public string Spool(string printer) => Path.Combine(Folder, "spool", printer);

    /// <summary>
    /// Sorted by path, so index 0 stays the same between calls.
    /// </summary>
    public string[] Printed(string printer) => Directory.GetFiles(Spool(printer)).Order().ToArray();

    public static async Task<bool> AnswersAsync()
    {
        using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
        // Any HTTP response, success or not, counts as answering. Only an HttpRequestException
        // counts as no answer.
        try { await client.GetAsync(SERVER + "/api"); return true; } catch (HttpRequestException) { return false; }
    }

    public static async Task StartServerAsync()
    {
        ServerHost.StartHost();
        await PrintServiceTests.WaitUntil(() => AnswersAsync().Result);
    }

    public static async Task StopServerAsync()
    {
        ServerHost.StopHost();
        await PrintServiceTests.WaitUntil(() => !AnswersAsync().Result);
    }

    public void Dispose()
    {
        // Stops the server only if it is running and waits until it no longer answers, then clears
        // the spool variable.
        if (ServerHost.IsStarted) StopServerAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("PRINTERPOS_SPOOL", null);
    }
}
