/*
 * Tests PrintService's static job queue and history file, with a recording worker in place of a
 * printer. The constructor points the static HistoryPath, PrintWorker and MainThreadDelegate at
 * per-test values, and Dispose clears the worker. Because this state is static, tests touching
 * PrintService run one at a time. WaitUntil is the polling helper the other test classes share.
 */
using Newtonsoft.Json;
using PrinterPosBlazor.Model;
using PrinterPosPrint;
using Xunit;

namespace PrinterPosTests;

public class PrintServiceTests : IDisposable
{
    /// <summary>Records the jobs it is given and reports IsWorking for a short while per job.</summary>
    private class RecordingWorker : IPrintWorker
    {
        public List<PrintJob> Printed { get; } = new();
        public int Overlaps { get; private set; }
        private int busy;
        public bool IsWorking => busy > 0;
        public async ValueTask Print(PrintJob job)
        {
            // Counts an overlap whenever a job enters while another is still inside Print. The 100
            // ms delay keeps each job busy long enough for concurrent dispatch to show up.
            if (Interlocked.Increment(ref busy) > 1) Overlaps++;
            Printed.Add(job);
            await Task.Delay(100);
            Interlocked.Decrement(ref busy);
        }
        public ValueTask<IList<string>> GetPrinterNamesAsync() => ValueTask.FromResult<IList<string>>(["P1"]);
        public void Dispose() { }
    }

    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly RecordingWorker worker = new();

    public PrintServiceTests()
    {
        PrintService.HistoryPath = Path.Combine(folder, "history.json");
        PrintService.PrintWorker = worker;
        PrintService.MainThreadDelegate = action => action();
    }

    public void Dispose() => PrintService.PrintWorker = null;

    internal static async Task WaitUntil(Func<bool> condition, int seconds = 10)
    {
        // Polls every 50 ms, so the default 10 seconds allows 200 checks. The final Assert turns a
        // timeout into a test failure.
        for (var i = 0; i < seconds * 20 && !condition(); i++) await Task.Delay(50);
        Assert.True(condition());
    }

    [Fact]
    public async Task QueuedJobsReachTheWorkerOneAtATimeInOrderAndStayInHistory()
    {
        await PrintService.SilentHtmlPrintAsync("<p>1</p>", "P1", null);
        await PrintService.SilentPrintAsync("a.pdf", "P2", null);
        await PrintService.SilentHtmlPrintAsync("<p>3</p>", "P1", null);

        await WaitUntil(() => worker.Printed.Count == 3);
        Assert.Equal(0, worker.Overlaps);
        Assert.Equal("<p>1</p>", ((PrintHtmlJob)worker.Printed[0]).HtmlSourceCode);
        Assert.Equal("a.pdf", ((PrintFileJob)worker.Printed[1]).PathAndFileName);

        var history = await PrintService.LoadHistoryAsync();
        // History lists the newest job first and keeps each job's concrete type through the JSON
        // file.
        Assert.Equal(3, history!.Jobs.Count);
        Assert.IsType<PrintHtmlJob>(history.Jobs[0]);
        Assert.Equal("<p>3</p>", ((PrintHtmlJob)history.Jobs[0]).HtmlSourceCode);
        Assert.IsType<PrintFileJob>(history.Jobs[1]);
        Assert.Equal("P2", history.Jobs[1].PrinterName);
    }

    [Fact]
    public async Task HistoryDropsJobsOlderThanThreeDays()
    {
        // One job four days old and one two days old, both dated from midnight.
        var old = new PrintHistory
        {
            Jobs = [new PrintHtmlJob { HtmlSourceCode = "old", PrinterName = "P1", PrintDate = DateTime.Now.Date.AddDays(-4) },
                    new PrintFileJob { PathAndFileName = "recent.pdf", PrinterName = "P1", PrintDate = DateTime.Now.Date.AddDays(-2) }]
        };
        File.WriteAllText(PrintService.HistoryPath, JsonConvert.SerializeObject(old));

        await PrintService.SilentHtmlPrintAsync("new", "P1", null);

        var jobs = (await PrintService.LoadHistoryAsync())!.Jobs;
        // Saving a new job drops the four-day-old one and puts the new job ahead of the
        // two-day-old one.
        Assert.Equal(["new", "recent.pdf"], jobs.Select(j => j is PrintHtmlJob h ? h.HtmlSourceCode : ((PrintFileJob)j).PathAndFileName));
    }

    [Fact]
    public async Task MissingOrBrokenHistoryFileGivesAFreshHistory()
    {
        // A history file that does not exist yet loads as null.
        Assert.Null(await PrintService.LoadHistoryAsync());

        File.WriteAllText(PrintService.HistoryPath, "{ not json");
        // A corrupt file is replaced by a history that holds only the new job.
        await PrintService.SilentHtmlPrintAsync("x", "P1", null);

        Assert.Single((await PrintService.LoadHistoryAsync())!.Jobs);
    }

    [Fact]
    public async Task BlankHtmlOrPrinterIsRefused()
    {
        // Whitespace or empty HTML and printer names throw ArgumentNullException before anything
        // is queued, so no history file is written.
        await Assert.ThrowsAsync<ArgumentNullException>(async () => await PrintService.SilentHtmlPrintAsync(" ", "P1", null));
        await Assert.ThrowsAsync<ArgumentNullException>(async () => await PrintService.SilentHtmlPrintAsync("<p/>", "", null));
        await Assert.ThrowsAsync<ArgumentNullException>(async () => await PrintService.SilentPrintAsync("a.pdf", " ", null));
        Assert.False(File.Exists(PrintService.HistoryPath));
    }
}
