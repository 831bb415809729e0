/*
 * Drives the dashboard. Two boolean properties mirror and toggle the local and cloud server
 * agents, and two commands send a test page through the local agent to the printers set for queue
 * 1 and queue 2. On first render the view model may redirect, then subscribes to both agents'
 * change events so the toggles refresh when an agent changes on its own. It also sets the title
 * and refreshes authentication. The managed dispose hook removes those subscriptions again.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;
using System;
using System.Threading.Tasks;
using PrinterPosBlazor.Model.Globalization;
using System.IO;
using System.ComponentModel;

namespace PrinterPosBlazor.ViewModels
{
    /// <summary>
    /// Clase ViewModel para el dashboard
    /// </summary>
    public partial class DashboardViewModel : SettingsViewModel
    {
        /// <summary>
        /// A relative file name, passed as-is to the local agent for the queue 2 test page.
        /// </summary>
        private const string TEST_PATH = "Printtestpage.pdf";

        /// <summary>
        /// Get o set a value that indicates the local server has been started or stopped.
        /// </summary>
        [Display(Name = nameof(Labels.LocalServer), ResourceType = typeof(Labels))]
        public bool LocalServerActive
        {
            // Read live from the agent, so the value reflects the agent's state rather than a
            // stored field.
            get => LocalServerAgent.IsStarted;
            set
            {
                // Only a real change starts or stops the agent; setting true while it is already
                // started does nothing.
                if(LocalServerAgent.IsStarted != value)
                {
                    // The start or stop call is not awaited, so IsStarted may still hold the old
                    // value when the notification below fires. The agent's own PropertyChanged
                    // later raises this property again through LocalServerAgent_PropertyChanged.
                    if (value)
                        LocalServerAgent.StartAsync();
                    else
                        LocalServerAgent.StopAsync();
                    OnPropertyChanged(nameof(LocalServerActive));
                }
            }
        }

        /// <summary>
        /// Get o set a value that indicates the cloud server has been started or stopped.
        /// </summary>
        [Display(Name = nameof(Labels.CloudServer), ResourceType = typeof(Labels))]
        public bool CloudServerActive
        {
            get => CloudServerAgent.IsStarted;
            set
            {
                // Same pattern as LocalServerActive, driving the cloud agent instead.
                if (CloudServerAgent.IsStarted != value)
                {
                    if (value)
                        CloudServerAgent.StartAsync();
                    else
                        CloudServerAgent.StopAsync();
                    
                    OnPropertyChanged(nameof(CloudServerActive));
                }
            }
        }

        /// <summary>
        /// Constructor para ViewModel de Dashboard
        /// </summary>
        /// <param name="navigationService">Servicio navegacion</param>
        /// <param name="settingsRepository">Repositorio de configuración</param>
        /// <param name="localServerAgent">Agente de servidor local</param>
        /// <param name="cloudServerAgent">Agente de servidor en nube</param>
        public DashboardViewModel(INavigationService navigationService,
            ILogger<DashboardViewModel> loggingService,
            ISettingsRepository settingsRepository,
            ILocalServerAgent localServerAgent,
            IAuthenticationService authenticationService,
            ICloudServerAgent cloudServerAgent) 
            : base(navigationService, loggingService, settingsRepository, localServerAgent, authenticationService)
        {
            this.LocalServerAgent = localServerAgent;
            this.CloudServerAgent = cloudServerAgent;
        }

        /// <summary>
        /// Cloud server agent instance
        /// </summary>
        protected ICloudServerAgent CloudServerAgent { get; private set; }

        /// <summary>
        /// Imprimir pagina de prueba HTML en la impresora de la cola 1
        /// </summary>
        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(PrintTestQueue1Can))]
        private async Task PrintTestQueue1Async()
        {
            try
            {
                // The HTML is read from a relative path on each run. A missing file throws and
                // ends in ManageExceptions, so nothing prints and the error is only logged.
                var content = await File.ReadAllTextAsync("htmltest.html");

                // Empty HTML or an unset queue 1 printer skips printing without an error.
                if (!string.IsNullOrEmpty(Queue1PrinterName) && !string.IsNullOrEmpty(content))
                    await LocalServerAgent.SilentHtmlPrintAsync(content, Queue1PrinterName);
            }
            catch (Exception ex)
            {
                ManageExceptions(ex);
            }
        }

        /// <summary>
        /// Enabled only while the local agent runs and a queue 1 printer is named. With
        /// AllowConcurrentExecutions false, the generated command also reports itself disabled
        /// while a print is running, so repeated clicks do not print twice.
        /// </summary>
        private bool PrintTestQueue1Can() => LocalServerAgent.IsStarted && !string.IsNullOrEmpty(Queue1PrinterName);

        /// <summary>
        /// Imprimir pagina de prueba PDF en la impresora de la cola 2
        /// </summary>
        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(PrintTestQueue2Can))]
        private async Task PrintTestQueue2Async()
        {
            try
            {
                if (!string.IsNullOrEmpty(Queue2PrinterName))
                    await LocalServerAgent.SilentPrintAsync(TEST_PATH, Queue2PrinterName);
            }
            catch (Exception ex)
            {
                ManageExceptions(ex);
            }
        }

        private bool PrintTestQueue2Can() => LocalServerAgent.IsStarted && !string.IsNullOrEmpty(Queue2PrinterName);

        /// <inheritdoc />
        protected override void InternalDisposeManaged()
        {
            // These removals pair with the subscriptions made in OnFirstRenderAsync, so a disposed
            // dashboard no longer receives agent events.
            base.InternalDisposeManaged();

            LocalServerAgent.PropertyChanged -= LocalServerAgent_PropertyChanged;
            CloudServerAgent.PropertyChanged -= CloudServerAgent_PropertyChanged;
            
        }

        /// <inheritdoc />
        public override async ValueTask OnFirstRenderAsync()
        {
            // The redirect check runs first, then both agents' change events are hooked.
            await base.OnFirstRenderAsync();

            // No esta en modo develop, entonces redirecciona a dashboard
            if (!NavigationService.IsViewMode && !NavigationService.IsDebug)
                NavigationService.NavigateTo("/", false, false);

            LocalServerAgent.PropertyChanged += LocalServerAgent_PropertyChanged;
            CloudServerAgent.PropertyChanged += CloudServerAgent_PropertyChanged;

            PageTitle = Labels.Dashboard;

            // Base initialization
            await base.InternalOnViewInitializedAsync();

            try
            {
                // A refresh failure is passed to the navigation service's ReportExceptionAsync
                // instead of escaping the render callback.
                await AuthenticationService.RefreshAuthenticationStateAsync();
            }
            catch (Exception ex)
            {
                await NavigationService.ReportExceptionAsync(ex);
            }
        }

        private void CloudServerAgent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the agent, whatever its name, raises CloudServerActive again
            // so the toggle re-reads IsStarted.
            OnPropertyChanged(nameof(CloudServerActive));
        }

        private void LocalServerAgent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(LocalServerActive));
        }
    }
}
