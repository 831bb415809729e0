/*
 * Backs the settings page. On initialization it loads the language list, the stored settings and
 * the printer names from the local server agent at the same time. Stored settings are copied into
 * the bound properties through the mapper, and each property setter validates its new value
 * against its attributes. Every property change re-evaluates whether Save may run, so Save stays
 * disabled while any field has an error. Save maps the properties back to a Settings object,
 * persists it through the repository and navigates back, while Cancel only navigates back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;
using PrinterPosBlazor.ViewModels.Mappers;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace PrinterPosBlazor.ViewModels;

public partial class SettingsViewModel : AuthenticatedBaseViewModel, ISettings
{
    public SettingsViewModel(
        INavigationService navigationService,
        ILogger<SettingsViewModel> loggingService,
        ISettingsRepository settingsRepository,
        ILocalServerAgent localServerAgent,
        IAuthenticationService authenticationService)
        : base(navigationService, loggingService, authenticationService)
    {
        SettingsRepository = settingsRepository;
        LocalServerAgent = localServerAgent;
    }

    /// <summary>
    /// Source of the printer names offered for both queues, set once by the constructor.
    /// </summary>
    protected ILocalServerAgent LocalServerAgent { get; init; }
    
    /// <summary>
    /// Reads and writes the stored Settings that LoadAsync and SaveAsync map to and from the
    /// properties.
    /// </summary>
    protected ISettingsRepository SettingsRepository { get; init; }

    protected override async ValueTask InternalOnViewInitializedAsync()
    {
        // Outside view mode and debug, the page sends the user to the root route.
        if (!NavigationService.IsViewMode && !NavigationService.IsDebug)
        {
            NavigationService.NavigateTo("/");
        }

        PageTitle = Labels.Settings;
        await base.InternalOnViewInitializedAsync();
        // The three loads run concurrently; LoadAsync fills the properties through their setters,
        // so each loaded value is validated as it arrives.
        await Task.WhenAll(LoadLanguageOptionsAsync(), LoadAsync(), LoadPrinterOptionsAsync());
    }

    /// <summary>
    /// Every property notification, not only a change that affects errors, makes the Save command
    /// query SaveCan again.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // Trigger UI refresh on save button
        SaveCommand.NotifyCanExecuteChanged();
    }

    [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(CancelCan))]
    protected Task CancelAsync()
    {
        NavigationService.NavigateBack();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Cancel is disabled when the navigation service reports there is no page to return to.
    /// </summary>
    protected bool CancelCan()
    {
        return NavigationService.CanNavigateBack();
    }

    [RelayCommand(AllowConcurrentExecutions = false)]
    protected async Task LoadAsync()
    {
        var settings = await SettingsRepository.LoadAsync();
        settings.MapToISettings(this);
    }

    [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(SaveCan))]
    protected async Task SaveAsync()
    {
        // Repeats the CanExecute check so a direct call with invalid fields neither saves nor
        // navigates.
        if (!SaveCan())
        {
            return;
        }

        // The mapper reads LanguageString, the stored code, rather than the displayed
        // LanguageLabel.
        var settings = this.MapToSettings();
        await SettingsRepository.SaveAsync(settings);
        NavigationService.NavigateBack();
    }

    protected bool SaveCan()
    {
        return !HasErrors;
    }

    [ObservableProperty]
    private string[] languageOptions;

    [RelayCommand(AllowConcurrentExecutions = false)]
    private Task LoadLanguageOptionsAsync()
    {
        // Options are the localized display labels; selecting one goes through the LanguageLabel
        // setter, which turns it into a language code.
        LanguageOptions = [Labels.English, Labels.Spanish];
        return Task.CompletedTask;
    }

    [ObservableProperty] private IList<string> printerOptions = new List<string>();
    
    [RelayCommand(AllowConcurrentExecutions = false)]
    protected async Task LoadPrinterOptionsAsync()
    {
        // Empties the list before filling it, so reloading replaces the printer names instead of
        // appending duplicates.
        if (PrinterOptions?.Count > 0)
        {
            PrinterOptions.Clear();
        }

        // Names are added in the order the agent returns them.
        var printerNames = await LocalServerAgent.GetPrinterNamesAsync();
        for (var i = 0; i < printerNames.Count; i++)
        {
            PrinterOptions?.Add(printerNames[i]);
        }
    }

     #region Binding Properties

    private string cloudDeviceName;

    [Display(Name = nameof(Labels.CloudDeviceName), ResourceType = typeof(Labels))]
    public string CloudDeviceName
    {
        get => cloudDeviceName;
        set
        {
            // Passing true asks SetProperty to validate the new value against the property's
            // attributes, which feeds HasErrors and so SaveCan.
            if (SetProperty(ref cloudDeviceName, value, true))
            {
                OnPropertyChanged();
            }
        }
    }


    private string cloudRemoteQueue1;

    [Display(Name = nameof(Labels.CloudRemoteQueue1), ResourceType = typeof(Labels))]
    public string CloudRemoteQueue1
    {
        get => cloudRemoteQueue1;
        set
        {
            if (SetProperty(ref cloudRemoteQueue1, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private string cloudRemoteQueue2;

    [Display(Name = nameof(Labels.CloudRemoteQueue2), ResourceType = typeof(Labels))]
    public string CloudRemoteQueue2
    {
        get => cloudRemoteQueue2;
        set
        {
            if (SetProperty(ref cloudRemoteQueue2, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private bool deleteFileAfterPrint;

    [Required(ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate),
        ErrorMessageResourceType = typeof(Labels))]
    [Display(Name = nameof(Labels.DeleteFileAfterPrint), ResourceType = typeof(Labels))]
    public bool DeleteFileAfterPrint
    {
        get => deleteFileAfterPrint;
        set
        {
            if (SetProperty(ref deleteFileAfterPrint, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Holds the language code, such as "en" or "es", and is shared by LanguageLabel and
    /// LanguageString.
    /// </summary>
    private string languageString;

    [Required]
    [Display(Name = nameof(Labels.Language), ResourceType = typeof(Labels))]
    public string LanguageLabel
    {
        // Only "es" shows the Spanish label; "en", null or any other code shows the English label.
        get => languageString == "es" ? Labels.Spanish : Labels.English;
        set
        {
            var lang = value;
            // Matching ignores case under the current culture; for example, choosing the Spanish
            // label stores "es", while text matching neither label is stored unchanged.
            if (string.Compare(lang, Labels.English, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                lang = "en";
            }
            else if (string.Compare(lang, Labels.Spanish, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                lang = "es";
            }

            if (SetProperty(ref languageString, lang, true))
            {
                // Both names are raised because the two properties read the same field, so the
                // code and the label views stay in step.
                OnPropertyChanged(nameof(LanguageString));
                OnPropertyChanged(nameof(LanguageLabel));
            }
        }
    }

    [Display(Name = nameof(Labels.Language), ResourceType = typeof(Labels))]
    public string LanguageString
    {
        get => languageString;
        set
        {
            // Setting the code directly, as the mapper does on load, also refreshes the displayed
            // label.
            if (SetProperty(ref languageString, value, true))
            {
                OnPropertyChanged(nameof(LanguageString));
                OnPropertyChanged(nameof(LanguageLabel));
            }
        }
    }

    private string queue1PrinterName;

    [Required(ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate),
        ErrorMessageResourceType = typeof(Labels))]
    [Display(Name = nameof(Labels.Queue1PrinterName), ResourceType = typeof(Labels))]
    public string Queue1PrinterName
    {
        get => queue1PrinterName;
        set
        {
            if (SetProperty(ref queue1PrinterName, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private string queue1RemotePath;

    [Display(Name = nameof(Labels.Queue1RemotePath), ResourceType = typeof(Labels))]
    public string Queue1RemotePath
    {
        get => queue1RemotePath;
        set
        {
            if (SetProperty(ref queue1RemotePath, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private string queue2PrinterName;

    [Required(ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate),
        ErrorMessageResourceType = typeof(Labels))]
    [Display(Name = nameof(Labels.Queue2PrinterName), ResourceType = typeof(Labels))]
    public string Queue2PrinterName
    {
        get => queue2PrinterName;
        set
        {
            if (SetProperty(ref queue2PrinterName, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private string queue2RemotePath;

    [Display(Name = nameof(Labels.Queue2RemotePath), ResourceType = typeof(Labels))]
    public string Queue2RemotePath
    {
        get => queue2RemotePath;
        set
        {
            if (SetProperty(ref queue2RemotePath, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private string tempPath;

    [Required(ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate),
        ErrorMessageResourceType = typeof(Labels))]
    [Display(Name = nameof(Labels.TempPath), ResourceType = typeof(Labels))]
    public string TempPath
    {
        get => tempPath;
        set
        {
            if (SetProperty(ref tempPath, value, true))
            {
                OnPropertyChanged();
            }
        }
    }

    private bool useCloud;

    [Display(Name = nameof(Labels.UseCloud), ResourceType = typeof(Labels))]
    public bool UseCloud
    {
        get => useCloud;
        set
        {
            if (SetProperty(ref useCloud, value, true))
            {
                OnPropertyChanged();
            }
        }
    }
    
    #endregion
}
