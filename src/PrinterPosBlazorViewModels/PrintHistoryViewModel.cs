/*
 * Lists the print jobs returned by the local server agent and reprints one of them silently to a
 * printer name taken from saved settings. On view initialization the history is fetched first,
 * then the printer choices are rebuilt from the two configured queue printer names. Picking a job
 * through SelectPrintJobCommand or a printer through SelectedQueue re-queries
 * PrintSelectedJobCommand. That command repeats its CanExecute check before sending anything.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;
using PrinterPosBlazor.Model;
using Labels = PrinterPosBlazor.Model.Globalization.Labels;
using System.ComponentModel.DataAnnotations;

namespace PrinterPosBlazor.ViewModels
{
    public partial class PrintHistoryViewModel : BaseViewModel
    {
        public PrintHistoryViewModel(INavigationService navigationService, ILogger<PrintHistoryViewModel> loggingService,
            ILocalServerAgent localServerAgent, ISettingsRepository settingsRepository) : base(navigationService, loggingService)
        {
            LocalServerAgent = localServerAgent ?? throw new ArgumentNullException(nameof(localServerAgent));
            SettingsRepository = settingsRepository ?? throw new ArgumentNullException(nameof(settingsRepository));
        }

        protected override async ValueTask InternalOnViewInitializedAsync()
        {
            // Redirects to the root unless the navigation service reports view mode or debug; the
            // loading steps below still run after this call.
            if (!NavigationService.IsViewMode && !NavigationService.IsDebug)
            {
                NavigationService.NavigateTo("/", forceLoad: false, replace: false);
            }

            PageTitle = Labels.PrintHistory;
            await base.InternalOnViewInitializedAsync();
            await LoadPrintHistoryAsync();
            await LoadPrinterOptionsAsync();
        }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PrintHistoryQueryable))]
        private IList<PrintJob>? printHistory;

        /// <summary>
        /// Every read wraps each PrintJob in a new PrintJobViewModel. A null history gives an empty
        /// list rather than null.
        /// </summary>
        public IList<PrintJobViewModel> PrintHistoryQueryable => PrintHistory?.Select(p => new PrintJobViewModel(p)).ToList() ?? new List<PrintJobViewModel>();

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(PrintSelectedJobCommand))]
        private PrintJobViewModel? selectedPrintJob;

        [ObservableProperty]
        private IList<string> queueOptions = new List<string>();

        private string? selectedQueue;

        [Required(ErrorMessageResourceType = typeof(Labels), ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate))]
        [Display(ResourceType = typeof(Labels), Name = nameof(Labels.SelectedQueue))]
        public string? SelectedQueue
        {
            get => selectedQueue;
            set
            {
                // Passing true validates the new value against the Required attribute, so a null
                // or empty queue is recorded as an error.
                if (SetProperty(ref selectedQueue, value, true))
                {
                    OnPropertyChanged(nameof(SelectedQueue));
                    PrintSelectedJobCommand.NotifyCanExecuteChanged();
                }
            }
        }

        protected ILocalServerAgent LocalServerAgent { get; init; }

        protected ISettingsRepository SettingsRepository { get; init; }

        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(CancelCan))]
        protected Task CancelAsync()
        {
            NavigationService.NavigateBack();
            return Task.CompletedTask;
        }

        protected bool CancelCan() => NavigationService.CanNavigateBack();

        [RelayCommand(AllowConcurrentExecutions = false)]
        protected async Task LoadPrinterOptionsAsync()
        {
            // Clears the list first, so running the command again never leaves entries from an
            // earlier load.
            if (QueueOptions?.Count > 0)
            {
                QueueOptions.Clear();
            }

            var settings = await SettingsRepository.LoadAsync();
            if (!string.IsNullOrWhiteSpace(settings.Queue1PrinterName))
            {
                QueueOptions?.Add(settings.Queue1PrinterName);
            }

            // The second printer is skipped when it matches the first ignoring case: Queue1
            // "Kitchen" and Queue2 "KITCHEN" give one option. A blank first name never matches a
            // non-empty second, so Queue2 alone is still offered.
            if (!string.IsNullOrWhiteSpace(settings.Queue2PrinterName) && string.Compare(settings.Queue1PrinterName, settings.Queue2PrinterName, true) != 0)
            {
                QueueOptions?.Add(settings.Queue2PrinterName);
            }
        }

        [RelayCommand(AllowConcurrentExecutions = false)]
        protected async Task LoadPrintHistoryAsync()
        {
            PrintHistory = await LocalServerAgent.GetPrintHistoryAsync();
        }

        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(PrintSelectedJobCan))]
        protected async Task PrintSelectedJobAsync()
        {
            if (!PrintSelectedJobCan())
            {
                return;
            }

            // The job type decides the call: HTML jobs send their source text, file jobs send
            // their path, and any other type sends nothing.
            if (SelectedPrintJob?.Job is PrintHtmlJob htmlJob)
            {
                await LocalServerAgent.SilentHtmlPrintAsync(htmlJob.HtmlSourceCode, SelectedQueue!);
            }
            else if (PrintSelectedJobCan() && SelectedPrintJob?.Job is PrintFileJob fileJob)
            {
                await LocalServerAgent.SilentPrintAsync(fileJob.PathAndFileName, SelectedQueue!);
            }
        }

        /// <summary>
        /// True only when a job is selected, the queue name is non-empty, and the job is an HTML
        /// job with non-blank source or a file job with non-blank path. A whitespace-only queue
        /// name still passes.
        /// </summary>
        protected bool PrintSelectedJobCan() =>
            SelectedPrintJob != null &&
            !string.IsNullOrEmpty(SelectedQueue) &&
            (
                (SelectedPrintJob?.Job is PrintHtmlJob htmlJob && !string.IsNullOrWhiteSpace(htmlJob.HtmlSourceCode))
                ||
                (SelectedPrintJob?.Job is PrintFileJob fileJob && !string.IsNullOrWhiteSpace(fileJob.PathAndFileName))
            );

        [RelayCommand(AllowConcurrentExecutions = false)]
        protected Task SelectPrintJobAsync(PrintJobViewModel printJobViewModel)
        {
            // Assigning the property re-queries PrintSelectedJobCommand through its
            // NotifyCanExecuteChangedFor attribute.
            SelectedPrintJob = printJobViewModel;
            return Task.CompletedTask;
        }
    }

}
