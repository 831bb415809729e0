// Starts a fresh Firebase stand-in server in-process on a free loopback port and points the
// Firebase settings at it.
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using PrinterPosRemoteAgent;
using PrinterPosRemoteAgent.Services;

namespace PrinterPosTests;

/// <summary>
/// Each instance is a separate emulator with its own port and seed data. Its constructor rewrites
/// process-wide environment variables, so clients reach the most recently created instance, and the
/// assembly therefore disables parallel tests.
/// </summary>
public sealed class EmulatorHost : IAsyncDisposable
{
    public const string BASE_URL = "https://printserver-default-rtdb.example";
    private readonly WebApplication app;

    public EmulatorHost()
    {
        Host = $"127.0.0.1:{FreePort()}";
        var builder = WebApplication.CreateBuilder(["--urls", $"http://{Host}"]);
        // Seeds the database from seed.json in the test output folder.
        app = FirebaseEmulator.EmulatorServer.Build(builder, Path.Combine(AppContext.BaseDirectory, "seed.json"));
        // Blocks in the constructor, so the server is listening before any test code runs.
        app.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("FIREBASE_AUTH_EMULATOR_HOST", Host);
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST", Host);
    }

    public string Host { get; }

    public static int FreePort()
    {
        // Port 0 asks the OS for an unused port. The listener is then stopped, so the emulator can
        // bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>A MonitorAgent over an in-memory user store, as RemoteMonitoring builds one.</summary>
    public static MonitorAgent NewAgent(Func<string, ValueTask<bool>> queue1, Func<string, ValueTask<bool>> queue2, Dictionary<string, string>? store = null)
    {
        // The store keeps the serialized user under the key "user". Passing a store in lets a test
        // read or edit it.
        store ??= new();
        var repository = new DelegateUserRepository(
            value => { store["user"] = value; return Task.CompletedTask; },
            () => Task.FromResult(store.GetValueOrDefault("user")!));
        return new MonitorAgent(BASE_URL, "test-key", "printserver.example", [new Firebase.Auth.Providers.EmailProvider()], repository, queue1, queue2);
    }

    /// <summary>Reads or writes the tree with the token of a signed-in agent, as any REST client would.</summary>
    public async Task<JToken> SendAsync(MonitorAgent agent, HttpMethod method, string path, string? json = null)
    {
        using var client = new HttpClient();
        var token = await agent.GetCurrentUserIdTokenAsync();
        // Addresses the node at path with the namespace and the agent's ID token as auth. A node
        // with no data comes back as a JSON null token.
        using var request = new HttpRequestMessage(method, $"http://{Host}/{path}.json?ns=printserver-default-rtdb&auth={token}");
        if (json != null) request.Content = new StringContent(json);
        using var response = await client.SendAsync(request);
        // A non-success status throws instead of returning a body.
        response.EnsureSuccessStatusCode();
        return JToken.Parse(await response.Content.ReadAsStringAsync());
    }

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
    }
}
