/*
 * Backs the cloud settings page. On initialization it loads the signed-in user's print info
 * through the base class and the stored settings. Devices come from every queue of the print info,
 * and the queue choices are the queues that list the chosen device. The two cloud queues must
 * differ, since cloud monitoring starts nothing when they are equal. Save writes the four cloud
 * fields into the stored settings, keeping the others, and navigates back.
 */
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazor.ViewModels;

public partial class SettingsCloudViewModel : PrintUserInfoBaseViewModel
{
    private string? cloudDeviceName;
    private string? cloudRemoteQueue1;
    private string? cloudRemoteQueue2;
    private bool useCloud;

    public SettingsCloudViewModel(INavigationService navigationService, ILogger<SettingsCloudViewModel> loggingService,
        IAuthenticationService authenticationService, IPrinterUserInfoService printerUserInfoService, ISettingsRepository settingsRepository)
        : base(navigationService, loggingService, authenticationService, printerUserInfoService)
    {
        SettingsRepository = settingsRepository ?? throw new ArgumentNullException(nameof(settingsRepository));
    }

    protected ISettingsRepository SettingsRepository { get; init; }

    protected override async ValueTask InternalOnViewInitializedAsync()
    {
        PageTitle = Labels.CloudSettings;
        await base.InternalOnViewInitializedAsync();
        await LoadAsync();
    }

    /// <summary>
    /// Always filters by the current CloudDeviceName, so the base class's parameterless call
    /// during loading also uses the selected device.
    /// </summary>
    protected override void PopulateQueueOptions(string cloudDeviceName = "")
    {
        base.PopulateQueueOptions(CloudDeviceName);
    }

    [Display(ResourceType = typeof(Labels), Name = nameof(Labels.UseCloud))]
    public bool UseCloud
    {
        get => useCloud;
        set => SetProperty(ref useCloud, value, true);
    }

    [Display(ResourceType = typeof(Labels), Name = nameof(Labels.CloudDeviceName))]
    public string? CloudDeviceName
    {
        get => cloudDeviceName;
        set
        {
            if (SetProperty(ref cloudDeviceName, value, true))
            {
                PopulateQueueOptions();
            }
        }
    }

    [CustomValidation(typeof(SettingsCloudViewModel), nameof(ValidateRemoteQueues))]
    [Display(ResourceType = typeof(Labels), Name = nameof(Labels.CloudRemoteQueue1))]
    public string? CloudRemoteQueue1
    {
        get => cloudRemoteQueue1;
        set
        {
            if (SetProperty(ref cloudRemoteQueue1, value, true))
            {
                ValidateProperty(CloudRemoteQueue2, nameof(CloudRemoteQueue2));
                SaveCommand.NotifyCanExecuteChanged();
            }
        }
    }

    [CustomValidation(typeof(SettingsCloudViewModel), nameof(ValidateRemoteQueues))]
    [Display(ResourceType = typeof(Labels), Name = nameof(Labels.CloudRemoteQueue2))]
    public string? CloudRemoteQueue2
    {
        get => cloudRemoteQueue2;
        set
        {
            if (SetProperty(ref cloudRemoteQueue2, value, true))
            {
                ValidateProperty(CloudRemoteQueue1, nameof(CloudRemoteQueue1));
                SaveCommand.NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Refuses a queue equal to the other one; blank queues are not compared.
    /// </summary>
    public static ValidationResult? ValidateRemoteQueues(string? queue, ValidationContext context)
    {
        var viewModel = (SettingsCloudViewModel)context.ObjectInstance;
        bool equal = !string.IsNullOrEmpty(queue)
            && string.Compare(viewModel.CloudRemoteQueue1, viewModel.CloudRemoteQueue2) == 0;
        return equal ? new ValidationResult(Labels.CloudRemoteQueuesDifferentMessage, [context.MemberName!]) : ValidationResult.Success;
    }

    [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(CancelCan))]
    protected Task CancelAsync()
    {
        NavigationService.NavigateBack();
        return Task.CompletedTask;
    }

    protected bool CancelCan() => NavigationService.CanNavigateBack();

    protected async Task LoadAsync()
    {
        var settings = await SettingsRepository.LoadAsync();
        UseCloud = settings.UseCloud;
        CloudDeviceName = settings.CloudDeviceName;
        CloudRemoteQueue1 = settings.CloudRemoteQueue1;
        CloudRemoteQueue2 = settings.CloudRemoteQueue2;
    }

    [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(SaveCan))]
    protected async Task SaveAsync()
    {
        if (!SaveCan())
        {
            return;
        }

        var settings = await SettingsRepository.LoadAsync();
        settings.UseCloud = UseCloud;
        settings.CloudDeviceName = CloudDeviceName;
        settings.CloudRemoteQueue1 = CloudRemoteQueue1;
        settings.CloudRemoteQueue2 = CloudRemoteQueue2;
        await SettingsRepository.SaveAsync(settings);
        NavigationService.NavigateBack();
    }

    protected bool SaveCan() => !HasErrors;
}
