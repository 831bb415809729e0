/*
 * Drives the print HTTP server end to end. Each test starts the server through PrintStation. It
 * then posts HTML, multipart PDFs or a base64 PDF to the /print routes, using a client pointed at
 * PrintStation.SERVER. Finally it checks the printed files and the "kind:name" event strings the
 * station records. Printing finishes after the HTTP answer, so results are polled with
 * PrintServiceTests.WaitUntil rather than read at once. Settings and the server host are static
 * and shared, so each test gets a fresh station and client and disposes both.
 */
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using PrinterPosPrint;
using Xunit;

namespace PrinterPosTests;

public class ServerTests : IDisposable
{
    /// <summary>
    /// Fixed PDF bytes; printed PDF files are compared byte for byte with this array, so every PDF
    /// endpoint must pass the content through unchanged.
    /// </summary>
    private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4 test\n%%EOF");
    private readonly PrintStation station = new();
    /// <summary>
    /// Redirects are not followed, so the /api test can see the 302 status and its Location header
    /// itself.
    /// </summary>
    private readonly HttpClient client = new(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(PrintStation.SERVER) };

    public void Dispose()
    {
        client.Dispose();
        station.Dispose();
    }

    /// <summary>
    /// The body is parsed as a JSON object whatever the status code, so error answers can be read
    /// for their isOperationCompleted and error fields.
    /// </summary>
    private async Task<JObject> PostAsync(string path, HttpContent content)
    {
        using var response = await client.PostAsync(path, content);
        return JObject.Parse(await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// All parts share the form field "files" and are named doc0.pdf, doc1.pdf and so on; Files(2)
    /// yields two copies of Pdf.
    /// </summary>
    private static MultipartFormDataContent Files(int count)
    {
        var form = new MultipartFormDataContent();
        for (var i = 0; i < count; i++) form.Add(new ByteArrayContent(Pdf), "files", $"doc{i}.pdf");
        return form;
    }

    [Fact]
    public async Task EachEndpointPrintsOnItsQueuePrinterAndListsTheJobsInHistory()
    {
        await PrintStation.StartServerAsync();

        // Route id 1 lands on the "Kitchen" printer and id 2 on "Bar", as the later asserts on
        // station.Printed show.
        var html = await PostAsync("/print/html/1", JsonContent.Create(new { HTMLSource = "<p>kitchen</p>" }));
        Assert.True((bool)html["isOperationCompleted"]!);
        Assert.True((bool)(await PostAsync("/print/html/2", JsonContent.Create(new { HTMLSource = "<p>bar</p>" })))["isOperationCompleted"]!);
        Assert.True((bool)(await PostAsync("/print/pdf/1", Files(2)))["isOperationCompleted"]!);
        Assert.True((bool)(await PostAsync("/print/pdfbase64/2", new StringContent(Convert.ToBase64String(Pdf))))["isOperationCompleted"]!);

        // Kitchen gets html/1 plus the two PDFs from pdf/1, so 3; Bar gets html/2 plus one
        // pdfbase64, so 2. These five jobs are why five completed events and five history entries
        // are expected.
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 3 && station.Printed("Bar").Length == 2);
        var kitchen = station.Printed("Kitchen");
        Assert.Equal("<p>kitchen</p>", File.ReadAllText(kitchen[0]));
        Assert.Equal(Pdf, File.ReadAllBytes(kitchen[1]));
        Assert.Equal(Pdf, File.ReadAllBytes(kitchen[2]));
        Assert.Equal("<p>bar</p>", File.ReadAllText(station.Printed("Bar")[0]));
        Assert.Equal(Pdf, File.ReadAllBytes(station.Printed("Bar")[1]));
        // No .pdf may remain in TempPath once the jobs are printed.
        Assert.Empty(Directory.GetFiles(PrintService.Settings!.TempPath!, "*.pdf"));
        Assert.Contains("started:Kitchen", station.Events);
        Assert.Equal(5, station.Events.Count(e => e.StartsWith("completed:")));

        var history = await PrintService.LoadHistoryAsync();
        Assert.Equal(5, history!.Jobs.Count);
        Assert.Equal(Path.Combine(PrintService.Settings.TempPath!, "history.json"), PrintService.HistoryPath);
    }

    [Fact]
    public async Task MissingHtmlOrFilesAreAnsweredWithAnError()
    {
        await PrintStation.StartServerAsync();

        // A JSON body without HTMLSource is refused with "No html found"; a form holding only a
        // text field named "note" gets "No files found.".
        var noHtml = await PostAsync("/print/html/1", JsonContent.Create(new { PageWidth = 80 }));
        Assert.False((bool)noHtml["isOperationCompleted"]!);
        Assert.Equal("No html found", (string)noHtml["error"]!);

        var form = new MultipartFormDataContent { { new StringContent("x"), "note" } };
        Assert.Equal("No files found.", (string)(await PostAsync("/print/pdf/1", form))["error"]!);
    }

    [Fact]
    public async Task ApiRedirectsToSwaggerWhichDocumentsThePrintRoutes()
    {
        await PrintStation.StartServerAsync();

        using var redirect = await client.GetAsync("/api");
        Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
        Assert.Equal("/swagger", redirect.Headers.Location!.OriginalString);

        // The generated document must list a post operation for each of the three print routes,
        // keyed by its {printerId} template.
        var paths = (JObject)JObject.Parse(await client.GetStringAsync("/swagger/v1/swagger.json"))["paths"]!;
        foreach (var route in new[] { "/print/html/{printerId}", "/print/pdf/{printerId}", "/print/pdfbase64/{printerId}" })
        {
            Assert.NotNull(paths[route]!["post"]);
        }
    }

    [Fact]
    public async Task AnUnknownPrinterRaisesPrinterNotFoundAndPrintsNothing()
    {
        // Queue 2 is pointed at a printer name the station does not know before the server starts,
        // so the job must end in a notfound event with no spool directory and no completion.
        PrintService.Settings!.Queue2PrinterName = "Ghost";
        await PrintStation.StartServerAsync();

        await PostAsync("/print/html/2", JsonContent.Create(new { HTMLSource = "<p>lost</p>" }));

        await PrintServiceTests.WaitUntil(() => station.Events.Contains("notfound:Ghost"));
        Assert.False(Directory.Exists(station.Spool("Ghost")));
        Assert.DoesNotContain("completed:Ghost", station.Events);
    }

    [Fact]
    public async Task RemoteJobsAreForwardedAndPrintedLocallyWhenTheForwardFails()
    {
        var received = new List<string>();
        // A second web app on a free loopback port answers the forwarded posts; it records each
        // body and returns 500 for printer id 2, 200 otherwise.
        var port = EmulatorHost.FreePort();
        var builder = WebApplication.CreateBuilder(["--urls", $"http://127.0.0.1:{port}"]);
        await using var other = builder.Build();
        other.MapPost("/print/html/{printerId}", async (HttpRequest request, string printerId) =>
        {
            received.Add(await new StreamReader(request.Body).ReadToEndAsync());
            return printerId == "2" ? Results.StatusCode(500) : Results.Ok();
        });
        await other.StartAsync();

        var remotePath = $"http://127.0.0.1:{port}/print/html/1";
        // A forward that succeeds reports completion under the remote URL and prints nothing on
        // the local Kitchen printer.
        await PrintService.SilentHtmlPrintAsync("<p>far</p>", "Kitchen", remotePath);
        await PrintServiceTests.WaitUntil(() => received.Count == 1);
        Assert.Equal("<p>far</p>", (string)JObject.Parse(received[0])["HTMLSource"]!);
        await PrintServiceTests.WaitUntil(() => station.Events.Contains("completed:" + remotePath));
        Assert.Empty(station.Printed("Kitchen"));

        // Nothing listens on this fresh port, so the forward fails; a notfound event is recorded
        // for the URL and the job falls back to the local Kitchen printer.
        var unreachable = $"http://127.0.0.1:{EmulatorHost.FreePort()}/print/html/1";
        await PrintService.SilentHtmlPrintAsync("<p>near</p>", "Kitchen", unreachable);
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 1);
        Assert.Contains("notfound:" + unreachable, station.Events);
        Assert.Equal("<p>near</p>", File.ReadAllText(station.Printed("Kitchen")[0]));

        // A 500 from the remote counts as a failed forward: notfound is logged, no completion, and
        // the job prints locally on Bar.
        var refusing = $"http://127.0.0.1:{port}/print/html/2";
        await PrintService.SilentHtmlPrintAsync("<p>refused</p>", "Bar", refusing);
        await PrintServiceTests.WaitUntil(() => station.Printed("Bar").Length == 1);
        Assert.Contains("notfound:" + refusing, station.Events);
        Assert.DoesNotContain("completed:" + refusing, station.Events);
    }

    [Fact]
    public async Task AStoppedServerStopsAnsweringAndPrintsAgainAfterARestart()
    {
        // Holding loopback port 8888 makes StartHost fail to start, and IsStarted must stay false;
        // the port is released before the real start.
        var busy = new TcpListener(IPAddress.Loopback, 8888);
        busy.Start();
        PrinterPosServer.ServerHost.StartHost();
        Assert.False(PrinterPosServer.ServerHost.IsStarted);
        busy.Stop();

        await PrintStation.StartServerAsync();
        // Stopping clears IsStarted, and a later start must serve requests and print again.
        await PrintStation.StopServerAsync();
        Assert.False(PrinterPosServer.ServerHost.IsStarted);

        await PrintStation.StartServerAsync();
        await PostAsync("/print/html/1", JsonContent.Create(new { HTMLSource = "<p>again</p>" }));
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 1);
    }
}
