/*
 * Exercises the client-side services and Blazor pages against the local print path. Each test gets
 * its own emulator server, settings saved through the repository, and a PrintStation built from a
 * PrintSettingsManagerWindows loaded from those settings. Pages() builds a bUnit context with the
 * app's services and keeps it in a field. Open, SignInAsync and the page tests therefore depend on
 * it having run, and DisposeAsync can dispose it. Printing is checked by polling the station's
 * spool folders, where queue 1 prints on Kitchen and queue 2 on Bar.
 */
using System.Globalization;
using System.Net.Http.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Services;
using PrinterUserInfoService = PrinterPosBlazorCore.Services.PrinterUserInfoService;
using PrinterPosClient;
using PrinterPosClient.Repositories;
using PrinterPosClient.Services;
using LocalStorageService = PrinterPosClient.Services.LocalStorageService;
using PrinterPosPrint;
using PrinterPosRemoteAgent.Services;
using PrinterPosServer;
using Xunit;

namespace PrinterPosTests;

public class ClientTests : IAsyncLifetime
{
    /// <summary>
    /// Constructed with the test class, so the emulator is already running and the Firebase host
    /// variables point at it before InitializeAsync runs.
    /// </summary>
    private readonly EmulatorHost emulator = new();
    private readonly SettingsRepository settingsRepository = new();
    private PrintStation station = null!;
    /// <summary>
    /// Set only by Pages(). It stays null in tests that never render, which DisposeAsync allows
    /// for.
    /// </summary>
    private BunitContext? context;

    public async Task InitializeAsync()
    {
        // Fixes the UI culture to English, so the Labels texts the tests look for in the markup
        // match the same culture on every machine.
        CultureInfo.CurrentUICulture = new CultureInfo("en");
        RemoteMonitoring.LocalStorageService = new LocalStorageService();
        await RemoteMonitoring.LocalStorageService.SetItemAsStringAsync("PrintServerAuthToken", "");
        var folder = Directory.CreateTempSubdirectory().FullName;
        // The arguments are, in order: language, temp path, delete-after-print, queue 2 printer,
        // queue 1 printer, use-cloud, cloud queues 1 and 2, device name, and the two remote paths.
        // The manager round-trip below confirms this order. So queue 1 prints on Kitchen, queue 2
        // on Bar, and cloud queue1 jobs are taken for device frontdesk.
        await settingsRepository.SaveAsync(new Settings("en", folder, false, "Bar", "Kitchen", true, "queue1", "queue2", "frontdesk", "", ""));
        // Loaded after the save, so the station, which installs this manager as
        // PrintService.Settings, starts from the values just written.
        var settings = new PrintSettingsManagerWindows();
        await settings.Load();
        station = new PrintStation(settings);
    }

    public async Task DisposeAsync()
    {
        if (context != null) await context.DisposeAsync();
        // Monitoring stops and the station is disposed, which stops its server if it was started,
        // before the emulator they talk to goes away.
        RemoteMonitoring.StopMonitoring();
        station.Dispose();
        await emulator.DisposeAsync();
    }

    /// <summary>The pages' services, registered as FormStatus.ConfigureBlazorServices registers them.</summary>
    private BunitContext Pages()
    {
        context = new BunitContext();
        // Loose mode makes JS interop calls that the test did not set up return defaults instead
        // of failing the render.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        var services = context.Services;
        // One HttpClient is shared by the singleton RemotePrintService, while other consumers get
        // a new client per scope.
        var httpClientFirebase = new HttpClient();
        services.AddScoped<HttpClient>(sp => new HttpClient());
        services.AddScoped<ILocalStorageService>(container => RemoteMonitoring.LocalStorageService);
        services.AddSingleton<IAuthenticationService, AuthenticationService>();
        services.AddScoped<IErrorBoundaryLogger, MyErrorBoundaryLogger>();
        services.AddScoped<INavigationService, PrinterPosBlazorCore.Services.NavigationService>();
        // The static MonitorAgent instance is registered itself, so the pages and the emulator
        // helper share its signed-in user.
        services.AddSingleton<IMonitorAgent>(RemoteMonitoring.MonitorAgent);
        services.AddSingleton<ILocalServerAgent, LocalServerAgent>();
        services.AddSingleton<ICloudServerAgent, CloudServerAgent>();
        services.AddSingleton<IPrinterUserInfoService, PrinterUserInfoService>();
        services.AddSingleton<IRemotePrintService, RemotePrintService>(container =>
            new RemotePrintService(container.GetRequiredService<IAuthenticationService>(), container.GetRequiredService<IMonitorAgent>(), httpClientFirebase));
        Config.ConfigureServices(services, "wwwroot", RemoteMonitoring.LocalStorageService);
        PrinterPosBlazorCore.Config.ConfigureViewModels(services);
        return context;
    }

    /// <summary>
    /// Renders the whole app first and then navigates, so the router switches to the page at uri.
    /// It needs Pages() to have set context.
    /// </summary>
    private IRenderedComponent<App> Open(string uri)
    {
        var app = context!.Render<App>();
        context.Services.GetRequiredService<NavigationManager>().NavigateTo(uri);
        return app;
    }

    /// <summary>
    /// Matches the trimmed text exactly and takes the last match in document order. It throws when
    /// no button has that text.
    /// </summary>
    private static AngleSharp.Dom.IElement Button(IRenderedComponent<App> app, string text) =>
        app.FindAll("button").Last(b => b.TextContent.Trim() == text);

    /// <summary>
    /// Creates the page context as a side effect and signs in through its singleton
    /// AuthenticationService. Pages and services resolved from that context afterwards see the
    /// signed-in user.
    /// </summary>
    private Task SignInAsync() => Pages().Services.GetRequiredService<IAuthenticationService>().SignInWithEmailAndPasswordAsync("ana@example.com", "ana-secret").AsTask();

    [Fact]
    public async Task LocalStorageAndSettingsKeepEveryValue()
    {
        await RemoteMonitoring.LocalStorageService!.SetItemAsStringAsync("key", "value");
        // A second LocalStorageService instance reads what the static one wrote, so stored values
        // outlive the instance that wrote them.
        Assert.Equal("value", await new LocalStorageService().GetItemAsStringAsync("key"));
        await ((LocalStorageService)RemoteMonitoring.LocalStorageService).SetItemAsync("count", 3);
        var restarted = new LocalStorageService();
        Assert.Equal(3, await restarted.GetItemAsync<int>("count"));
        // A key that was never written reads back as null for a reference type.
        Assert.Null(await restarted.GetItemAsync<string>("missing"));

        var all = new Settings("es", "T", true, "Q2", "Q1", true, "c1", "c2", "dev", "http://r1", "http://r2");
        await settingsRepository.SaveAsync(all);
        // Settings compares by value, so this checks that every field survived the save and load.
        Assert.Equal(all, await settingsRepository.LoadAsync());
        // The repository save is expected to reach the settings the station installed in
        // PrintService.
        Assert.Equal("Q1", PrintService.Settings!.Queue1PrinterName);

        var manager = new PrintSettingsManagerWindows();
        await manager.Load();
        // Rebuilds a Settings from the manager's properties in constructor order, which shows that
        // Load fills each of them.
        Assert.Equal(all, new Settings(manager.LanguageString, manager.TempPath, manager.DeleteFileAfterPrint, manager.Queue2PrinterName,
            manager.Queue1PrinterName, manager.UseCloud, manager.CloudRemoteQueue1, manager.CloudRemoteQueue2, manager.CloudDeviceName,
            manager.Queue1RemotePath, manager.Queue2RemotePath));
        manager.CloudDeviceName = "other";
        manager.Queue2RemotePath = "http://r3";
        await manager.SaveAsync();
        // After the manager saves back through the repository, only the two edited fields differ.
        Assert.Equal(all with { CloudDeviceName = "other", Queue2RemotePath = "http://r3" }, await settingsRepository.LoadAsync());
    }

    [Fact]
    public async Task LocalServerAgentRunsTheServerAndPrints()
    {
        var agent = new LocalServerAgent();
        var changes = new List<string?>();
        // Collects property names, so the end of the test can check exactly which notifications
        // were raised.
        agent.PropertyChanged += (_, e) => changes.Add(e.PropertyName);

        await agent.StartAsync();
        Assert.True(agent.IsStarted);
        // The server starts asynchronously, and polling its API until it answers keeps the prints
        // below from racing it.
        await PrintServiceTests.WaitUntil(() => PrintStation.AnswersAsync().Result);
        Assert.Equal(["Bar", "Kitchen"], await agent.GetPrinterNamesAsync());

        await agent.SilentHtmlPrintAsync("<p>agent</p>", "Kitchen");
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 1);
        await agent.SilentPrintAsync("Printtestpage.pdf", "Bar");
        await PrintServiceTests.WaitUntil(() => station.Printed("Bar").Length == 1);
        // The PDF reaches the Bar spool byte for byte.
        Assert.Equal(File.ReadAllBytes("Printtestpage.pdf"), File.ReadAllBytes(station.Printed("Bar")[0]));
        Assert.Equal(2, (await agent.GetPrintHistoryAsync()).Count);
        // With the server's native handler swapped for one that fails, the IOException is expected
        // to surface from each agent call.
        ServerHost.PrintNativeHandler = new FailingPrintHandler();
        await Assert.ThrowsAsync<IOException>(() => agent.SilentHtmlPrintAsync("<p>agent</p>", "Kitchen").AsTask());
        await Assert.ThrowsAsync<IOException>(() => agent.SilentPrintAsync("Printtestpage.pdf", "Bar").AsTask());

        await agent.StopAsync();
        Assert.False(agent.IsStarted);
        // Exactly two IsStarted notifications, one from start and one from stop. The failed prints
        // add none.
        Assert.Equal(["IsStarted", "IsStarted"], changes);
    }

    [Fact]
    public async Task CloudJobsPrintOnQueue1sPrinterWhileTheCloudAgentRuns()
    {
        // Also creates context, which the next assertion uses to resolve IRemotePrintService.
        await SignInAsync();
        var cloud = new CloudServerAgent();

        await cloud.StartAsync();
        Assert.True(cloud.IsStarted);
        // queue1 and frontdesk match the cloud queue and device saved in InitializeAsync, so the
        // running agent picks this job up.
        Assert.True(await context!.Services.GetRequiredService<IRemotePrintService>().RemotePrintHtmlContentAsync("queue1", "frontdesk", "<p>cloud</p>"));

        // Cloud jobs for queue1 are printed on Queue1PrinterName, which is Kitchen here.
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 1);
        Assert.Equal("<p>cloud</p>", File.ReadAllText(station.Printed("Kitchen")[0]));
        // Polls the emulator until every job under the user's queue1/frontdesk node carries
        // printed = true.
        await PrintServiceTests.WaitUntil(() => emulator.SendAsync(RemoteMonitoring.MonitorAgent, HttpMethod.Get, "printqueues/uid-ana/queue1/frontdesk").Result
            .Children<Newtonsoft.Json.Linq.JProperty>().All(job => (bool)job.Value["printed"]!));

        await cloud.StopAsync();
        Assert.False(cloud.IsStarted);
        cloud.Dispose();
    }

    [Fact]
    public async Task DashboardShowsThePrintersTogglesTheServerAndPrintsATestPage()
    {
        var app = Pages().Render<App>();
        // Printers load asynchronously after the first render. Waiting up to ten seconds for the
        // Queue 1 test label means the dashboard is filled.
        app.WaitForAssertion(() => Assert.Contains(Labels.TestQueue1, app.Markup), TimeSpan.FromSeconds(10));
        Assert.Contains("Kitchen", app.Markup);
        Assert.Contains("Bar", app.Markup);
        // Nobody signs in during this test, so the not-authenticated message is expected.
        Assert.Contains(Labels.NotAuthenticatedMessage, app.Markup);

        // Ticking the checkbox starts the local server through the page.
        await app.InvokeAsync(() => app.Find("#LocalServerActive").Change(true));
        await PrintServiceTests.WaitUntil(() => PrintStation.AnswersAsync().Result);
        // The test button stays disabled until the page sees the server running.
        app.WaitForAssertion(() => Assert.False(Button(app, Labels.TestQueue1).HasAttribute("disabled")));
        await app.InvokeAsync(() => Button(app, Labels.TestQueue1).Click());
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 1);
        // The Queue 1 test prints htmltest.html unchanged on Kitchen.
        Assert.Equal(File.ReadAllText("htmltest.html"), File.ReadAllText(station.Printed("Kitchen")[0]));

        await app.InvokeAsync(() => app.Find("#LocalServerActive").Change(false));
        Assert.False(ServerHost.IsStarted);
    }

    [Fact]
    public async Task SettingsSavesTheChosenPrinterForTheServer()
    {
        var app = Pages().Render<App>();
        app.WaitForAssertion(() => Assert.Contains(Labels.TestQueue1, app.Markup), TimeSpan.FromSeconds(10));
        await app.InvokeAsync(() => Button(app, Labels.Settings).Click());
        // Waits until the printer select has loaded its three options.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("#Queue1PrinterName option").Count));

        await app.InvokeAsync(() => app.Find("#Queue1PrinterName").Change("Bar"));
        await app.InvokeAsync(() => app.Find("form").Submit());

        // Submitting is expected to update PrintService.Settings and the repository.
        app.WaitForAssertion(() => Assert.Equal("Bar", PrintService.Settings!.Queue1PrinterName));
        Assert.Equal("Bar", (await settingsRepository.LoadAsync()).Queue1PrinterName);
        // Posting HTML to queue route 1 after the change must print on Bar. This shows the server
        // takes queue 1's printer from the saved settings.
        await PrintStation.StartServerAsync();
        using var client = new HttpClient();
        await client.PostAsync(PrintStation.SERVER + "/print/html/1", JsonContent.Create(new { HTMLSource = "<p>moved</p>" }));
        await PrintServiceTests.WaitUntil(() => station.Printed("Bar").Length == 1);
    }

    [Fact]
    public async Task CloudSettingsOffersTheUsersDevicesAndRefusesEqualQueues()
    {
        // Signing in first lets the cloud settings page load the user's queues and devices.
        await SignInAsync();
        var app = Open("/settingscloud");
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("#CloudRemoteQueue1 option").Count), TimeSpan.FromSeconds(10));
        // The device list starts with an empty value, followed by the user's devices.
        Assert.Equal(["", "frontdesk", "kitchen"], app.FindAll("#CloudDeviceName option").Select(o => o.GetAttribute("value")));

        // Setting queue 2 equal to queue 1 is expected to show the mismatch message and disable
        // Save.
        await app.InvokeAsync(() => app.Find("#CloudRemoteQueue2").Change("queue1"));
        app.WaitForAssertion(() => Assert.Contains(Labels.CloudRemoteQueuesDifferentMessage, app.Markup));
        Assert.True(Button(app, Labels.Save).HasAttribute("disabled"));

        // Moving queue 1 to queue2 makes the two queues differ again, so the form can be
        // submitted.
        await app.InvokeAsync(() => app.Find("#CloudRemoteQueue1").Change("queue2"));
        await app.InvokeAsync(() => app.Find("#CloudDeviceName").Change("kitchen"));
        await app.InvokeAsync(() => app.Find("form").Submit());
        app.WaitForAssertion(() => Assert.Equal("kitchen", PrintService.Settings!.CloudDeviceName));
        // Both cloud queues are saved, and the local Queue 1 printer stays Kitchen.
        Assert.Equal(("queue2", "queue1", "Kitchen"), (PrintService.Settings.CloudRemoteQueue1, PrintService.Settings.CloudRemoteQueue2, PrintService.Settings.Queue1PrinterName));
    }

    [Fact]
    public void AboutShowsItsViewModelsTitleAndText()
    {
        // Called only to create context, which Open renders from.
        Pages();
        var app = Open("/about");
        app.WaitForAssertion(() => Assert.Equal("About", app.Find("main h1").TextContent), TimeSpan.FromSeconds(10));
        Assert.Equal("About desc", app.Find("main section").TextContent);
    }

    [Fact]
    public async Task PrintHistoryListsJobsAndReprintsTheSelectedOne()
    {
        // A direct print puts one Kitchen job into the history before the page renders.
        await PrintService.SilentHtmlPrintAsync("<p>history</p>", "Kitchen", null);
        await PrintServiceTests.WaitUntil(() => station.Printed("Kitchen").Length == 1);

        var app = Pages().Render<App>();
        app.WaitForAssertion(() => Assert.Contains(Labels.TestQueue1, app.Markup), TimeSpan.FromSeconds(10));
        await app.InvokeAsync(() => Button(app, Labels.PrintHistory).Click());
        app.WaitForAssertion(() => Assert.Single(app.FindAll("tbody tr")));
        Assert.Contains("Kitchen", app.Find("tbody tr").TextContent);

        // Preview opens the job, the queue select picks Bar, and Print sends the same HTML there.
        await app.InvokeAsync(() => Button(app, Labels.PreviewButton).Click());
        await app.InvokeAsync(() => app.Find("#SelectedQueue").Change("Bar"));
        await app.InvokeAsync(() => Button(app, Labels.PrintButton).Click());
        await PrintServiceTests.WaitUntil(() => station.Printed("Bar").Length == 1);
        Assert.Equal("<p>history</p>", File.ReadAllText(station.Printed("Bar")[0]));
        // Expects changeIframeContent to have been invoked exactly twice during these steps.
        context!.JSInterop.VerifyInvoke("changeIframeContent", 2);
    }

    [Fact]
    public async Task LoginSignsTheUserInAndShowsARefusal()
    {
        var app = Pages().Render<App>();
        app.WaitForAssertion(() => Assert.Contains(Labels.Signin, app.Markup), TimeSpan.FromSeconds(10));
        await app.InvokeAsync(() => Button(app, Labels.Signin).Click());
        // Waiting for #Username means the login form has rendered.
        app.WaitForAssertion(() => app.Find("#Username"));

        await app.InvokeAsync(() => app.Find("#Username").Input("ana@example.com"));
        await app.InvokeAsync(() => app.Find("#Password").Input("wrong"));
        await app.InvokeAsync(() => app.Find("form").Submit());
        // The wrong password is expected to produce the login error message.
        app.WaitForAssertion(() => Assert.Contains(Labels.LoginErrorMessage, app.Markup), TimeSpan.FromSeconds(10));

        // Only the password is retyped, and the username from the first attempt is reused.
        await app.InvokeAsync(() => app.Find("#Password").Input("ana-secret"));
        await app.InvokeAsync(() => app.Find("form").Submit());
        var authentication = context!.Services.GetRequiredService<IAuthenticationService>();
        // After success the service reports the user signed in, and the cloud settings entry
        // appears.
        app.WaitForAssertion(() => Assert.True(authentication.IsAuthenticated), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => Assert.Contains(Labels.CloudSettings, app.Markup), TimeSpan.FromSeconds(10));
    }
}
