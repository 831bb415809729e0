/*
 * Collects a cloud device, a queue and HTML content from a signed-in user and asks the remote
 * print service to print them, then shows success or failure flags. Device and queue choices come
 * from the base class. Choosing a device rebuilds the queue choices for that device and re-queries
 * the print command. Each input is validated on assignment, and the print command stays enabled
 * only while no validation errors are recorded. Unauthenticated visitors are sent to the root
 * after the base load runs.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Services;
using PrinterPosBlazor.Model;
using Labels = PrinterPosBlazor.Model.Globalization.Labels;
using System.ComponentModel.DataAnnotations;

namespace PrinterPosBlazor.ViewModels
{
    public partial class PrintRemoteViewModel : PrintUserInfoBaseViewModel
    {
        private string? cloudDeviceName;
        private string? documentContent;
        private string? printQueue;

        [ObservableProperty]
        private bool hasPrintError;

        [ObservableProperty]
        private bool hasPrintSucess;

        public PrintRemoteViewModel(INavigationService navigationService, ILogger<PrintRemoteViewModel> loggingService,
            IAuthenticationService authenticationService, IPrinterUserInfoService printerUserInfoService, IRemotePrintService remotePrintService)
            : base(navigationService, loggingService, authenticationService, printerUserInfoService)
        {
            RemotePrintService = remotePrintService ?? throw new ArgumentNullException(nameof(remotePrintService));
        }

        protected IRemotePrintService RemotePrintService { get; init; }

        protected override async ValueTask InternalOnViewInitializedAsync()
        {
            PageTitle = Labels.PrintTitle;
            await base.InternalOnViewInitializedAsync();
            if (!AuthenticationService.IsAuthenticated)
            {
                NavigationService.NavigateTo("/", forceLoad: false, replace: false);
            }
        }

        /// <summary>
        /// Ignores its argument and always filters by the current CloudDeviceName, so the base
        /// class's parameterless call during loading also uses the selected device.
        /// </summary>
        protected override void PopulateQueueOptions(string cloudDeviceName = "")
        {
            base.PopulateQueueOptions(CloudDeviceName);
            PrintCommand.NotifyCanExecuteChanged();
        }

        [Required(ErrorMessageResourceType = typeof(Labels), ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate))]
        [Display(ResourceType = typeof(Labels), Name = nameof(Labels.CloudDeviceName))]
        public string? CloudDeviceName
        {
            get => cloudDeviceName;
            set
            {
                if (SetProperty(ref cloudDeviceName, value, true))
                {
                    OnPropertyChanged(nameof(CloudDeviceName));
                    // Reaches the override above, which filters queues by the newly chosen device.
                    PopulateQueueOptions();
                }
            }
        }

        /// <summary>
        /// Required, with at most 8000 characters; a longer value records a validation error that
        /// disables PrintCommand through PrintCan.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Labels), ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate))]
        [StringLength(8000, ErrorMessageResourceType = typeof(Labels), ErrorMessageResourceName = nameof(Labels.DocumentMaxLength))]
        [Display(ResourceType = typeof(Labels), Name = nameof(Labels.DocumentContent))]
        public string? DocumentContent
        {
            get => documentContent;
            set
            {
                if (SetProperty(ref documentContent, value, true))
                {
                    OnPropertyChanged(nameof(DocumentContent));
                    PrintCommand.NotifyCanExecuteChanged();
                }
            }
        }

        [Required(ErrorMessageResourceType = typeof(Labels), ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate))]
        [Display(ResourceType = typeof(Labels), Name = nameof(Labels.SelectedQueue))]
        public string? PrintQueue
        {
            get => printQueue;
            set
            {
                if (SetProperty(ref printQueue, value, true))
                {
                    OnPropertyChanged(nameof(PrintQueue));
                    PrintCommand.NotifyCanExecuteChanged();
                }
            }
        }

        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(CancelCan))]
        protected Task CancelAsync()
        {
            NavigationService.NavigateBack();
            return Task.CompletedTask;
        }

        protected bool CancelCan() => NavigationService.CanNavigateBack();

        /// <summary>
        /// CanExecute for PrintCommand, driven by HasErrors, which the validating setters update on
        /// each assignment.
        /// </summary>
        protected bool PrintCan() => !HasErrors;

        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(PrintCan))]
        protected async Task PrintAsync()
        {
            // Both flags are cleared before the request, so a result from an earlier attempt is
            // not shown while this one is pending.
            HasPrintError = false;
            HasPrintSucess = false;
            // Fields never set have not been validated yet, so all are validated before sending.
            ValidateAllProperties();
            if (HasErrors)
            {
                return;
            }
            // The null-forgiving operators rely on the Required validation above. A false return
            // sets HasPrintError and clears HasPrintSucess.
            bool requestSuccess = await RemotePrintService.RemotePrintHtmlContentAsync(PrintQueue!, CloudDeviceName!, DocumentContent!);
            HasPrintSucess = requestSuccess;
            HasPrintError = !HasPrintSucess;
        }
    }

}
