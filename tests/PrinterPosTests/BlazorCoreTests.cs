/*
 * Checks three pieces of the Blazor core against local fakes. The first shows that
 * PrinterUserInfoService gives null before sign-in, and after signing in to a seeded EmulatorHost
 * gives the user's print token, time and queues. The second shows that an exception from the
 * initIframe JavaScript call during PrintHistory's first render reaches the INavigationService.
 * The third shows that NavigationService steps back through visited addresses and stays loading
 * until every named process has stopped. Each test builds its own emulator, bUnit context or
 * navigation manager.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using PrinterPosBlazor.Model.Services;
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazorCore.Pages;
using Microsoft.Extensions.Logging.Abstractions;
using PrinterPosBlazorCore.Services;
using PrinterPosRemoteAgent.Services;
using Xunit;

namespace PrinterPosTests;

public class BlazorCoreTests
{
    /// <summary>
    /// NavigationManager needs Initialize before use. Here NavigateToCore only updates Uri and
    /// raises LocationChanged, so navigation can be checked without a browser.
    /// </summary>
    private class TestNavigationManager : NavigationManager
    {
        public TestNavigationManager() => Initialize("http://localhost/", "http://localhost/");

        protected override void NavigateToCore(string uri, bool forceLoad)
        {
            Uri = ToAbsoluteUri(uri).ToString();
            NotifyLocationChanged(false);
        }
    }

    [Fact]
    public async Task PrinterUserInfoServiceReadsTheSignedInUsersQueues()
    {
        await using var emulator = new EmulatorHost();
        var service = new AuthenticationService(EmulatorHost.NewAgent(_ => ValueTask.FromResult(true), _ => ValueTask.FromResult(true)));
        var userInfo = new PrinterUserInfoService(service);
        // No user is signed in yet, so the service has nothing to read.
        Assert.Null(await userInfo.GetPrinterUserInfoAsync());

        await service.SignInWithEmailAndPasswordAsync("ana@example.com", "ana-secret");
        var info = await userInfo.GetPrinterUserInfoAsync();

        Assert.Equal("ana-print-token", info.PrintToken);
        Assert.Equal(new DateTime(2025, 10, 9, 8, 53, 20), info.TimestampDate);
        Assert.Equal(["queue1", "queue2"], info.Queues.Select(q => q.Name));
        Assert.Equal(["frontdesk", "kitchen"], info.Queues[0].Devices);
        Assert.Equal(["frontdesk"], info.Queues[1].Devices);
    }

    [Fact]
    public async Task AFailingFirstRenderIsReportedToTheNavigationService()
    {
        await using var context = new BunitContext();
        // The matcher accepts every call, so each initIframe invocation throws
        // InvalidOperationException("no preview"), the message checked below.
        context.JSInterop.SetupVoid("initIframe", _ => true).SetException(new InvalidOperationException("no preview"));
        var navigation = new FakeNavigation();
        context.Services.AddSingleton<INavigationService>(navigation);
        context.Services.AddSingleton<IAuthenticationService>(new FakeAuthentication());
        context.Services.AddSingleton(new PrintHistoryViewModel(navigation, NullLogger<PrintHistoryViewModel>.Instance, new FakeLocalServerAgent(),
            new FakeSettingsRepository { Stored = new PrinterPosBlazor.Model.Settings("en", "Temp", true, "Bar", "Kitchen", false, "", "", "", "", "") }));

        context.Render<PrintHistory>();

        // The report can arrive after Render returns, so the test waits until exactly one report
        // is recorded rather than asserting at once.
        await PrintServiceTests.WaitUntil(() => navigation.Reported.Count == 1);
        Assert.Equal("no preview", navigation.Reported[0].Message);
    }

    [Fact]
    public void NavigationServiceGoesBackAndLoadsUntilEveryProcessStops()
    {
        var manager = new TestNavigationManager();
        var navigation = new NavigationService(manager, NullLogger<NavigationService>.Instance);
        Assert.False(navigation.CanNavigateBack());

        navigation.NavigateTo("settings");
        navigation.NavigateTo("printhistory");
        Assert.True(navigation.CanNavigateBack());
        // Going back leaves printhistory for settings, then settings for the initial address;
        // after that nothing is left to go back to.
        navigation.NavigateBack();
        Assert.Equal("http://localhost/settings", manager.Uri);
        navigation.NavigateBack();
        Assert.Equal("http://localhost/", manager.Uri);
        Assert.False(navigation.CanNavigateBack());

        // Counts IsLoading changes to show that only the edges fire the event.
        var changes = 0;
        navigation.IsLoadingChanged += () => changes++;
        navigation.StartLoadingByProcessName("login");
        navigation.StartLoadingByProcessName("save");
        navigation.StopLoadingByProcessName("login");
        Assert.True(navigation.IsLoading);
        navigation.StopLoadingByProcessName("save");
        Assert.False(navigation.IsLoading);
        // Starting login turns loading on (1) and stopping save turns it off (2). Starting save
        // while login runs, and stopping login while save runs, raise no change.
        Assert.Equal(2, changes);
    }
}
