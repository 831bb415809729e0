/*
 * Checks the Blazor view models against recording collaborators. Navigation keeps visited routes
 * and a back count. Authentication accepts one username and password pair, and the repository
 * holds one Settings record and counts saves. The agent returns a job history and logs print
 * calls, while userInfo supplies devices d1 to d3 and their queues. Each test builds a view model
 * and awaits OnViewInitializedAsync to load data. It then sets properties and runs commands,
 * checking CanExecute, the stored Settings and the recorded calls.
 */
using System.Globalization;
using Microsoft.Extensions.Logging.Abstractions;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.ViewModels;
using Xunit;

namespace PrinterPosTests;

public class ViewModelTests
{
    private readonly FakeNavigation navigation = new();
    private readonly FakeAuthentication authentication = new() { Accept = (u, p) => u == "ana@example.com" && p == "secret" };
    /// <summary>
    /// Positional fields, as the save asserts show: language, temp path, a flag, queue 2 printer,
    /// queue 1 printer, UseCloud, cloud queue 1, cloud queue 2, cloud device, queue 1 remote path,
    /// queue 2 remote path.
    /// </summary>
    private readonly FakeSettingsRepository repository = new()
    {
        Stored = new Settings("es", "Temp", true, "P2", "P1", true, "kitchen", "bar", "d1", "http://q1", "http://q2")
    };
    private readonly FakeLocalServerAgent agent = new();
    private readonly FakePrinterUserInfoService userInfo = new();

    /// <summary>
    /// The UI culture is set to English for each test instance, because label asserts compare
    /// localized text; the last test switches it to Spanish.
    /// </summary>
    public ViewModelTests() => CultureInfo.CurrentUICulture = new CultureInfo("en");

    [Fact]
    public async Task LoginNavigatesOnSuccessAndFlagsARefusal()
    {
        var vm = new LoginViewModel(navigation, NullLogger<LoginViewModel>.Instance, authentication);
        await vm.OnViewInitializedAsync();
        // With empty credentials the login command stays disabled.
        Assert.False(vm.LoginCommand.CanExecute(null));

        vm.Username = "ana@example.com";
        vm.Password = "wrong";
        Assert.True(vm.LoginCommand.CanExecute(null));
        // A refused password sets HasLoginError and leaves navigation untouched.
        await vm.LoginCommand.ExecuteAsync(null);
        Assert.True(vm.HasLoginError);
        Assert.Empty(navigation.Visited);

        vm.Password = "secret";
        await vm.LoginCommand.ExecuteAsync(null);
        Assert.False(vm.HasLoginError);
        // A success clears the error and navigates exactly once, to "/".
        Assert.Equal("/", navigation.Visited.Single());

        // A whitespace-only username disables login again.
        vm.Username = "  ";
        Assert.False(vm.LoginCommand.CanExecute(null));
    }

    [Fact]
    public async Task SettingsLoadsStoredValuesAndPrintersAndSavesEveryField()
    {
        var vm = new SettingsViewModel(navigation, NullLogger<SettingsViewModel>.Instance, repository, agent, authentication);
        await vm.OnViewInitializedAsync();

        // Stored "es" is shown as the Spanish label, and the printer list comes from the agent as
        // P1, P2.
        Assert.Equal(Labels.Spanish, vm.LanguageLabel);
        Assert.Equal("P1", vm.Queue1PrinterName);
        Assert.Equal(["P1", "P2"], vm.PrinterOptions);
        Assert.Equal([Labels.English, Labels.Spanish], vm.LanguageOptions);

        // An empty TempPath disables Save, and running the command anyway stores nothing
        // (SaveCount stays 0).
        vm.TempPath = "";
        Assert.False(vm.SaveCommand.CanExecute(null));
        await vm.SaveCommand.ExecuteAsync(null);
        Assert.Equal(0, repository.SaveCount);

        vm.TempPath = "Other";
        vm.LanguageLabel = Labels.English;
        vm.Queue2PrinterName = "P1";
        vm.Queue1RemotePath = "http://r1";
        await vm.SaveCommand.ExecuteAsync(null);

        // Only the edited fields change: language "en", temp "Other", queue 2 printer "P1"
        // (fourth) and queue 1 remote path (tenth). Saving then navigates back once.
        Assert.Equal(new Settings("en", "Other", true, "P1", "P1", true, "kitchen", "bar", "d1", "http://r1", "http://q2"), repository.Stored);
        Assert.Equal(1, navigation.BackCount);

        // LanguageString and LanguageLabel stay in step both ways; the upper-case "SPANISH" still
        // maps to "es".
        vm.LanguageString = "es";
        Assert.Equal(Labels.Spanish, vm.LanguageLabel);
        vm.LanguageLabel = "SPANISH";
        Assert.Equal("es", vm.LanguageString);
    }

    [Fact]
    public async Task PrintHistoryOffersBothPrintersOnceAndReprintsTheSelectedJob()
    {
        // Both queues name the same printer in different case, so QueueOptions lists "Kitchen"
        // only once.
        repository.Stored = repository.Stored with { Queue1PrinterName = "Kitchen", Queue2PrinterName = "KITCHEN" };
        var html = new PrintHtmlJob { HtmlSourceCode = "<p>x</p>", PrinterName = "Kitchen" };
        var file = new PrintFileJob { PathAndFileName = "a.pdf", PrinterName = "Kitchen" };
        agent.History = [html, file];
        var vm = new PrintHistoryViewModel(navigation, NullLogger<PrintHistoryViewModel>.Instance, agent, repository);
        await vm.OnViewInitializedAsync();

        Assert.Equal(["Kitchen"], vm.QueueOptions);
        Assert.Equal(2, vm.PrintHistoryQueryable.Count);
        Assert.Equal(Labels.PrintHistory, vm.PageTitle);
        // Reprinting needs both a selected job and a selected queue; selecting only the job keeps
        // it disabled.
        Assert.False(vm.PrintSelectedJobCommand.CanExecute(null));

        await vm.SelectPrintJobCommand.ExecuteAsync(vm.PrintHistoryQueryable[0]);
        Assert.False(vm.PrintSelectedJobCommand.CanExecute(null));
        vm.SelectedQueue = "Kitchen";
        await vm.PrintSelectedJobCommand.ExecuteAsync(null);
        await vm.SelectPrintJobCommand.ExecuteAsync(vm.PrintHistoryQueryable[1]);
        await vm.PrintSelectedJobCommand.ExecuteAsync(null);

        // HTML jobs are reprinted by their source and PDF jobs by their path, each on the chosen
        // queue.
        Assert.Equal(["html:<p>x</p>:Kitchen", "pdf:a.pdf:Kitchen"], agent.Calls);

        repository.Stored = repository.Stored with { Queue2PrinterName = "Bar" };
        // After the repository changes, reloading the options lists both distinct printers in
        // queue order.
        await vm.LoadPrinterOptionsCommand.ExecuteAsync(null);
        Assert.Equal(["Kitchen", "Bar"], vm.QueueOptions);
    }

    [Fact]
    public async Task PrintRemoteOffersSortedDistinctOptionsAndReportsTheResult()
    {
        authentication.IsAuthenticated = true;
        var remote = new FakeRemotePrintService();
        var vm = new PrintRemoteViewModel(navigation, NullLogger<PrintRemoteViewModel>.Instance, authentication, userInfo, remote);
        await vm.OnViewInitializedAsync();

        // Devices load at once, but queues stay empty until a device is chosen; printing with
        // nothing chosen raises no error flag.
        Assert.Equal(["d1", "d2", "d3"], vm.DevicesOptions);
        Assert.Empty(vm.QueueOptions!);
        await vm.PrintCommand.ExecuteAsync(null);
        Assert.False(vm.HasPrintError);
        Assert.False(vm.PrintCommand.CanExecute(null));
        vm.CloudDeviceName = "d1";
        // Queue options are sorted ("bar" before "kitchen") and filtered by device: d3 offers only
        // "bar".
        Assert.Equal(["bar", "kitchen"], vm.QueueOptions);
        vm.CloudDeviceName = "d3";
        Assert.Equal(["bar"], vm.QueueOptions);

        var requeried = 0;
        // Setting PrintQueue must raise CanExecuteChanged exactly once so the button re-queries.
        vm.PrintCommand.CanExecuteChanged += (_, _) => requeried++;
        vm.PrintQueue = "bar";
        Assert.Equal(1, requeried);
        vm.DocumentContent = "<p>hi</p>";
        // The remote service reports failure by default, which sets HasPrintError.
        await vm.PrintCommand.ExecuteAsync(null);
        Assert.True(vm.HasPrintError);

        // A successful print sets the success flag, clears the error and stays on the page.
        remote.Result = true;
        await vm.PrintCommand.ExecuteAsync(null);
        Assert.True(vm.HasPrintSucess);
        Assert.False(vm.HasPrintError);
        Assert.Empty(navigation.Visited);

        // Content of 8001 characters disables printing, so the length limit lies below that.
        vm.DocumentContent = new string('x', 8001);
        Assert.False(vm.PrintCommand.CanExecute(null));
    }

    [Fact]
    public async Task SettingsCloudRefusesEqualQueuesAndSaveKeepsOtherSettings()
    {
        var vm = new SettingsCloudViewModel(navigation, NullLogger<SettingsCloudViewModel>.Instance, authentication, userInfo, repository);
        await vm.OnViewInitializedAsync();

        Assert.Equal("d1", vm.CloudDeviceName);
        Assert.Equal(["d1", "d2", "d3"], vm.DevicesOptions);
        Assert.Equal(["bar", "kitchen"], vm.QueueOptions);

        // Equal cloud queues put the "different" error on CloudRemoteQueue2 and disable Save until
        // queue 2 changes.
        vm.CloudRemoteQueue1 = "bar";
        Assert.True(vm.HasErrors);
        Assert.Equal(Labels.CloudRemoteQueuesDifferentMessage, vm.GetErrors(nameof(vm.CloudRemoteQueue2)).Single().ErrorMessage);
        Assert.False(vm.SaveCommand.CanExecute(null));

        vm.CloudRemoteQueue2 = "kitchen";
        Assert.False(vm.HasErrors);
        vm.UseCloud = false;
        vm.CloudDeviceName = "d2";
        // Device d2 offers only "kitchen".
        Assert.Equal(["kitchen"], vm.QueueOptions);
        await vm.SaveCommand.ExecuteAsync(null);

        // Only the cloud fields change: UseCloud false, queues "bar" and "kitchen", device "d2";
        // all other stored values are kept.
        Assert.Equal(new Settings("es", "Temp", true, "P2", "P1", false, "bar", "kitchen", "d2", "http://q1", "http://q2"), repository.Stored);
        Assert.Equal(1, navigation.BackCount);
    }

    [Fact]
    public void LabelsAreLookedUpInSpanishAndEnglish()
    {
        // Lookups fall back to the neutral culture, so en-US yields English text and es-CO yields
        // Spanish. The static property then follows CurrentUICulture.
        Assert.Equal("Save", Labels.ResourceManager.GetString(nameof(Labels.Save), new CultureInfo("en-US")));
        Assert.Equal("Guardar", Labels.ResourceManager.GetString(nameof(Labels.Save), new CultureInfo("es-CO")));
        CultureInfo.CurrentUICulture = new CultureInfo("es");
        Assert.Equal("Las colas remotas deben ser diferentes.", Labels.CloudRemoteQueuesDifferentMessage);
    }
}
