// Small fakes for the services of other parts that the view models are given.
using System.ComponentModel;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PrinterPosTests;

/// <summary>
/// Records navigation instead of performing it: visited URIs, back calls and reported exceptions.
/// CanGoBack is whatever the test sets.
/// </summary>
public class FakeNavigation : INavigationService
{
    public List<string> Visited { get; } = new();
    public bool CanGoBack { get; set; }
    public int BackCount { get; private set; }
    /// <summary>
    /// The empty accessors drop handlers, so loading changes are never announced.
    /// </summary>
    public event Action IsLoadingChanged { add { } remove { } }
    public bool IsDebug => true;
    public bool IsLoading { get; set; }
    public bool IsViewMode => true;
    public bool CanNavigateBack() => CanGoBack;
    public void NavigateBack() => BackCount++;
    public void NavigateTo(string uri, bool forceLoad = false, bool replace = false) => Visited.Add(uri);
    public void StartLoadingByProcessName(string processName) { }
    public List<Exception> Reported { get; } = new();
    public Task ReportExceptionAsync(Exception ex) { Reported.Add(ex); return Task.CompletedTask; }
    public void StopLoadingByProcessName(string processName) { }
}

/// <summary>
/// Sign-in succeeds only when Accept approves the credentials, and the default refuses everything.
/// The token and uid are fixed values, and neither event is ever raised.
/// </summary>
public class FakeAuthentication : IAuthenticationService
{
    public Func<string, string, bool> Accept { get; set; } = (_, _) => false;
    public bool IsAuthenticated { get; set; }
    public string RemoteDatabaseName => "test";
    public event EventHandler<bool> SigningStatusChanged { add { } remove { } }
    public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }
    public ValueTask<string> GetCurrentUserIdTokenAsync() => ValueTask.FromResult("token");
    public ValueTask<UserInformation> GetUserInfoAsync() => ValueTask.FromResult(new UserInformation { Uid = "uid" });
    public ValueTask<bool> IsSignInAsync() => ValueTask.FromResult(IsAuthenticated);
    public ValueTask RefreshAuthenticationStateAsync() => ValueTask.CompletedTask;
    /// <summary>
    /// The assignment stores the outcome in IsAuthenticated and also returns it.
    /// </summary>
    public ValueTask<bool> SignInWithEmailAndPasswordAsync(string username, string password) => ValueTask.FromResult(IsAuthenticated = Accept(username, password));
    public ValueTask SignOutAsync() => ValueTask.CompletedTask;
}

/// <summary>
/// Keeps the last saved value in memory and counts saves, so a test can check both what was saved
/// and how often.
/// </summary>
public class FakeSettingsRepository : ISettingsRepository
{
    public Settings Stored { get; set; }
    public int SaveCount { get; private set; }
    public ValueTask<Settings> LoadAsync() => ValueTask.FromResult(Stored);
    public ValueTask SaveAsync(Settings value) { Stored = value; SaveCount++; return ValueTask.CompletedTask; }
}

/// <summary>
/// Reports itself as started and prints nothing. Each print call is recorded in Calls as a
/// kind:content:printer string.
/// </summary>
public class FakeLocalServerAgent : PropertyChangedStub, ILocalServerAgent
{
    public List<string> Printers { get; } = new() { "P1", "P2" };
    public List<string> Calls { get; } = new();
    public IList<PrintJob> History { get; set; } = new List<PrintJob>();
    public bool IsStarted => true;
    public void Dispose() { }
    public ValueTask<IList<PrintJob>> GetPrintHistoryAsync() => ValueTask.FromResult(History);
    public ValueTask<IList<string>> GetPrinterNamesAsync() => ValueTask.FromResult<IList<string>>(Printers);
    public ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName) { Calls.Add($"html:{htmlSourceCode}:{printerName}"); return ValueTask.CompletedTask; }
    public ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName) { Calls.Add($"pdf:{pdfPathAndFileName}:{printerName}"); return ValueTask.CompletedTask; }
    public ValueTask StartAsync() => ValueTask.CompletedTask;
    public ValueTask StopAsync() => ValueTask.CompletedTask;
}

public class FakePrinterUserInfoService : IPrinterUserInfoService
{
    /// <summary>
    /// Two queues by default, each listing two devices, with d1 in both.
    /// </summary>
    public PrintUserInfo? Info { get; set; } = new()
    {
        Queues =
        [
            new PrintQueue { Name = "kitchen", Devices = ["d2", "d1"] },
            new PrintQueue { Name = "bar", Devices = ["d1", "d3"] },
        ]
    };
    /// <summary>
    /// Returns whatever Info holds, including null if a test sets it so.
    /// </summary>
    public ValueTask<PrintUserInfo> GetPrinterUserInfoAsync() => ValueTask.FromResult(Info!);
}

/// <summary>
/// Answers every remote print with Result, whatever the arguments.
/// </summary>
public class FakeRemotePrintService : IRemotePrintService
{
    public bool Result { get; set; }
    public ValueTask<bool> RemotePrintHtmlContentAsync(string queueName, string deviceName, string htmlContent) => ValueTask.FromResult(Result);
}

/// <summary>
/// Fails both print calls with an IOException and reports no printers. Installed as the server's
/// handler, it makes every print an error.
/// </summary>
public class FailingPrintHandler : PrinterPosPrint.IPrintNativeHandler
{
    public ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName) => ValueTask.FromException(new IOException("jammed"));
    public ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName) => ValueTask.FromException(new IOException("jammed"));
    public ValueTask<IList<string>> GetPrinterNamesAsync() => ValueTask.FromResult<IList<string>>([]);
}

/// <summary>
/// Accepts and discards handlers, so deriving fakes satisfy INotifyPropertyChanged without ever
/// notifying.
/// </summary>
public abstract class PropertyChangedStub : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }
}
