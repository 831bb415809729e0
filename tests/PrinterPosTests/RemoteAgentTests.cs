/*
 * Runs MonitorAgent, AuthenticationService, RemotePrintService and DelegateUserRepository against
 * the in-process emulator. The shared agent's queue1 delegate records each request and reports
 * success, while its queue2 delegate records and reports failure. A user is signed in before each
 * test, and both slots are stopped afterwards. The tests cover job delivery and the printed flag,
 * deletion of week-old printed jobs, the sign-in requirement, token refresh, queue/device
 * validation, sign-in events, refused remote prints and the stored user format.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Firebase.Auth;
using Newtonsoft.Json;
using PrinterPosBlazor.Model;
using PrinterPosRemoteAgent;
using PrinterPosRemoteAgent.Services;
using Xunit;

namespace PrinterPosTests;

public class RemoteAgentTests : IAsyncLifetime
{
    private readonly EmulatorHost emulator = new();
    private readonly ConcurrentQueue<string> queue1Requests = new();
    private readonly ConcurrentQueue<string> queue2Requests = new();
    private MonitorAgent agent = null!;
    private AuthenticationService authentication = null!;

    public async Task InitializeAsync()
    {
        agent = EmulatorHost.NewAgent(
            request => { queue1Requests.Enqueue(request); return ValueTask.FromResult(true); },
            request => { queue2Requests.Enqueue(request); return ValueTask.FromResult(false); });
        authentication = new AuthenticationService(agent);
        Assert.True(await authentication.SignInWithEmailAndPasswordAsync("ana@example.com", "ana-secret"));
    }

    public async Task DisposeAsync()
    {
        agent.StopMonitoringQueue1();
        agent.StopMonitoringQueue2();
        await emulator.DisposeAsync();
    }

    /// <summary>
    /// A request is base64 of UTF-8 JSON for a PrintHtmlRequestBase, so decoding both layers
    /// recovers the HTML.
    /// </summary>
    private static string Html(string request) =>
        JsonConvert.DeserializeObject<PrintHtmlRequestBase>(Encoding.UTF8.GetString(Convert.FromBase64String(request)))!.HTMLSource;

    [Fact]
    public async Task PostedJobsArePrintedByTheirOwnSlotAndMarkedPrintedOnlyOnSuccess()
    {
        // The HttpClient argument is null here.
        var remote = new RemotePrintService(authentication, agent, null);
        Assert.True(await remote.RemotePrintHtmlContentAsync("queue1", "frontdesk", "<p>one</p>"));
        Assert.True(await remote.RemotePrintHtmlContentAsync("queue2", "frontdesk", "<p>two</p>"));

        await agent.StartMonitoringQueue1Async("frontdesk", "queue1");
        await agent.StartMonitoringQueue2Async("frontdesk", "queue2");
        Assert.True(agent.IsMonitoringQueue1 && agent.IsMonitoringQueue2);

        await PrintServiceTests.WaitUntil(() => queue1Requests.Count == 1 && queue2Requests.Count == 1);
        Assert.Equal("<p>one</p>", Html(queue1Requests.Single()));
        Assert.Equal("<p>two</p>", Html(queue2Requests.Single()));

        // The job whose delegate returned true is marked printed.
        await PrintServiceTests.WaitUntil(() => emulator.SendAsync(agent, HttpMethod.Get, "printqueues/uid-ana/queue1/frontdesk").Result
            .Children<Newtonsoft.Json.Linq.JProperty>().All(job => (bool)job.Value["printed"]!));
        // The queue2 delegate returned false, so its job keeps printed = false, with a millisecond
        // timestamp from the last five minutes.
        var failed = (await emulator.SendAsync(agent, HttpMethod.Get, "printqueues/uid-ana/queue2/frontdesk")).First!.First!;
        Assert.False((bool)failed["printed"]!);
        Assert.True((long)failed["timestamp"]! > DateTimeOffset.UtcNow.AddMinutes(-5).ToUnixTimeMilliseconds());

        // Waits past the first pickup to show that neither job is delivered a second time.
        await Task.Delay(1200);
        Assert.Single(queue1Requests);
        Assert.Single(queue2Requests);

        // The printed job has left the watched set; the slot still takes new jobs.
        Assert.True(await remote.RemotePrintHtmlContentAsync("queue1", "frontdesk", "<p>three</p>"));
        await PrintServiceTests.WaitUntil(() => queue1Requests.Count == 2);

        // A delegate that throws stops its slot instead of ending the process.
        var failing = EmulatorHost.NewAgent(_ => throw new FormatException("bad request"), _ => ValueTask.FromResult(true));
        await failing.AuthClient!.SignInWithEmailAndPasswordAsync("ana@example.com", "ana-secret");
        await failing.StartMonitoringQueue1Async("kitchen", "queue1");
        Assert.True(await remote.RemotePrintHtmlContentAsync("queue1", "kitchen", "<p>four</p>"));
        await PrintServiceTests.WaitUntil(() => !failing.IsMonitoringQueue1);
    }

    [Fact]
    public async Task PrintedJobsAWeekOldAreDeleted()
    {
        // Unix milliseconds for the given number of days before now, the unit the timestamp field
        // uses.
        long DaysAgo(int days) => DateTimeOffset.Now.AddDays(-days).ToUnixTimeMilliseconds();
        // Writes two printed jobs into queue1/kitchen, one 8 and one 3 days old.
        await emulator.SendAsync(agent, HttpMethod.Put, "printqueues/uid-ana/queue1/kitchen",
            $"{{\"old\":{{\"printed\":true,\"timestamp\":{DaysAgo(8)}}},\"recent\":{{\"printed\":true,\"timestamp\":{DaysAgo(3)}}}}}");

        async Task<bool> GoneAsync(string job) => (await emulator.SendAsync(agent, HttpMethod.Get, "printqueues/uid-ana/" + job)).Type == Newtonsoft.Json.Linq.JTokenType.Null;
        Task PutOldAsync(string job) => emulator.SendAsync(agent, HttpMethod.Put, "printqueues/uid-ana/" + job, $"{{\"printed\":true,\"timestamp\":{DaysAgo(9)}}}");

        await agent.StartMonitoringQueue1Async("kitchen", "queue1");
        await agent.StartMonitoringQueue2Async("kitchen", "queue2");

        // The 8-day-old job is deleted, the 3-day-old one stays, and neither is printed again.
        await PrintServiceTests.WaitUntil(() => GoneAsync("queue1/kitchen/old").Result);
        Assert.True((bool)(await emulator.SendAsync(agent, HttpMethod.Get, "printqueues/uid-ana/queue1/kitchen/recent"))["printed"]!);
        Assert.Empty(queue1Requests);

        // The deleted job has left the range; later old jobs are deleted too.
        await PutOldAsync("queue1/kitchen/older");
        await PrintServiceTests.WaitUntil(() => GoneAsync("queue1/kitchen/older").Result);

        // A stopped slot and a disposed agent delete nothing more.
        agent.StopMonitoringQueue1();
        agent.Dispose();
        await PutOldAsync("queue1/kitchen/after-stop");
        await PutOldAsync("queue2/kitchen/after-dispose");
        // Gives any remaining cleanup time to act before checking that both jobs are still there.
        await Task.Delay(1500);
        Assert.False(await GoneAsync("queue1/kitchen/after-stop"));
        Assert.False(await GoneAsync("queue2/kitchen/after-dispose"));
    }

    [Fact]
    public async Task StartingWithoutASignedInUserThrows()
    {
        var signedOut = EmulatorHost.NewAgent(_ => ValueTask.FromResult(true), _ => ValueTask.FromResult(true));
        await Assert.ThrowsAsync<ApplicationException>(() => signedOut.StartMonitoringQueue1Async("frontdesk", "queue1"));
        Assert.False(signedOut.IsMonitoringQueue1);
    }

    [Fact]
    public async Task TheFirstTokenIsRefreshedAndARefusedRefreshForgetsTheUser()
    {
        // getTokenCount is static, so it is reset through reflection to make this agent's first
        // token request behave like the first one in the process.
        typeof(MonitorAgent).GetField("getTokenCount", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, 0);
        var store = new Dictionary<string, string>();
        var fresh = EmulatorHost.NewAgent(_ => ValueTask.FromResult(true), _ => ValueTask.FromResult(true), store);
        var user = await fresh.AuthClient!.SignInWithEmailAndPasswordAsync("bob@example.com", "bob-secret");

        var first = await fresh.GetCurrentUserIdTokenAsync();
        // The first token is expected to differ from the sign-in token, and the next call returns
        // it unchanged.
        Assert.NotEqual(user.Credential.IdToken, first);
        Assert.Equal(first, await fresh.GetCurrentUserIdTokenAsync());

        var stored = JsonConvert.DeserializeObject<PrinterPosRemoteAgent.Model.UserDal>(store["user"])!;
        // A rejected refresh token and an expiry of zero force a refresh that the emulator
        // refuses.
        stored.Credential.RefreshToken = "revoked";
        stored.Credential.ExpiresIn = 0;
        store["user"] = JsonConvert.SerializeObject(stored);

        // The refused refresh yields no token and leaves the agent signed out.
        Assert.Null(await fresh.GetCurrentUserIdTokenAsync());
        Assert.False(await fresh.IsSignInAsync());
    }

    [Fact]
    public async Task ConfigDataValidAcceptsExactEntriesOnly()
    {
        // Adds a queue whose device value is "front, kitchen".
        await emulator.SendAsync(agent, HttpMethod.Put, "userInfo/uid-ana/queues/spaced", "\"front, kitchen\"");

        Assert.True(await agent.ConfigDataValid("queue1", "kitchen"));
        // "front" is accepted, while "kitchen", which follows the comma and space, is refused, as
        // is an unknown queue.
        Assert.True(await agent.ConfigDataValid("spaced", "front"));
        Assert.False(await agent.ConfigDataValid("spaced", "kitchen"));
        Assert.False(await agent.ConfigDataValid("missing", "front"));
    }

    [Fact]
    public async Task AuthenticationServiceSignsInAndOut()
    {
        var other = EmulatorHost.NewAgent(_ => ValueTask.FromResult(true), _ => ValueTask.FromResult(true));
        var service = new AuthenticationService(other);
        var changes = new List<bool>();
        service.SigningStatusChanged += (_, signedIn) => changes.Add(signedIn);

        // A failed sign-in raises no SigningStatusChanged event.
        Assert.False(await service.SignInWithEmailAndPasswordAsync("bob@example.com", "wrong"));
        Assert.False(service.IsAuthenticated);
        Assert.Empty(changes);

        Assert.True(await service.SignInWithEmailAndPasswordAsync("bob@example.com", "bob-secret"));
        Assert.True(service.IsAuthenticated);
        Assert.Equal("uid-bob", (await service.GetUserInfoAsync()).Uid);
        Assert.Equal("bob@example.com", (await other.GetUserInfoAsync())!.Email);
        Assert.Equal(await other.GetCurrentUserIdTokenAsync(), await service.GetCurrentUserIdTokenAsync());
        Assert.Equal("printserver-default-rtdb", service.RemoteDatabaseName);

        await service.SignOutAsync();
        Assert.False(service.IsAuthenticated);
        Assert.False(await other.IsSignInAsync());
        // One true for the sign-in and one false for the sign-out.
        Assert.Equal([true, false], changes);
    }

    [Fact]
    public async Task RemotePrintServiceRefusesWithoutWriting()
    {
        var signedOut = EmulatorHost.NewAgent(_ => ValueTask.FromResult(true), _ => ValueTask.FromResult(true));
        // A signed-out service refuses to print.
        Assert.False(await new RemotePrintService(new AuthenticationService(signedOut), signedOut, null).RemotePrintHtmlContentAsync("queue1", "frontdesk", "<p/>"));

        var remote = new RemotePrintService(authentication, agent, null);
        // Empty HTML, an empty queue name, and queue2 with device kitchen are each refused as
        // well.
        Assert.False(await remote.RemotePrintHtmlContentAsync("queue1", "frontdesk", ""));
        Assert.False(await remote.RemotePrintHtmlContentAsync("", "frontdesk", "<p/>"));
        Assert.False(await remote.RemotePrintHtmlContentAsync("queue2", "kitchen", "<p/>"));

        // The printqueues node is still null, so none of the refusals wrote a job.
        Assert.Equal(Newtonsoft.Json.Linq.JTokenType.Null, (await emulator.SendAsync(agent, HttpMethod.Get, "printqueues")).Type);
    }

    [Fact]
    public async Task DelegateUserRepositoryStoresEnumsByNameAndAnEmptyStoreHasNoUser()
    {
        // An empty stored string counts as no user.
        string stored = string.Empty;
        var repository = new DelegateUserRepository(value => { stored = value; return Task.CompletedTask; }, () => Task.FromResult(stored));
        Assert.False(await repository.UserExistsAsync());
        // The manager's view of an empty store is a pair of nulls.
        Assert.Equal((null, null), await new UserManager(repository).GetUserAsync());

        await repository.SaveUserAsync(new User(new UserInfo { Uid = "u1" }, new FirebaseCredential { IdToken = "t", ProviderType = FirebaseProviderType.EmailAndPassword }));
        // The provider type enum is written by name rather than by number.
        Assert.Contains("\"EmailAndPassword\"", stored);
        var (info, credential) = await repository.ReadUserAsync();
        Assert.Equal("u1", info.Uid);
        Assert.Equal(FirebaseProviderType.EmailAndPassword, credential.ProviderType);

        await repository.DeleteUserAsync();
        Assert.False(await repository.UserExistsAsync());
    }
}
