/*
 * Main window of the tray application, which starts the local print server, turns print events
 * into tray balloon tips and hosts the Blazor settings view. The constructor points PrintService
 * at this form's UI-thread marshaller and, on Windows 7 or later, builds the Blazor service
 * container. Load then reads settings, attaches the same four callbacks to PrintService and to a
 * PrintWorkerWindows, starts ServerHost, shows the file version and starts cloud monitoring when
 * allowed. Every callback reaches the UI through InvokeMainThread, and the Exit items stop the
 * host and monitoring before ending the application.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using PrinterPosBlazorCore;
using PrinterPosBlazorCore.Services;
using PrinterPosClient.Properties;
using PrinterPosClient.Services;
using PrinterPosBlazor.Model.Services;
using PrinterPosPrint;
using PrinterPosRemoteAgent;
using PrinterPosRemoteAgent.Services;
using PrinterPosServer;
using PrinterPosWindows;
using System;
using System.Reflection;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Net.Http;
using Microsoft.AspNetCore.Components.WebView.WindowsForms;

namespace PrinterPosClient
{
    public partial class FormStatus : Form
    {
        /// <summary>
        /// The guard attribute lets the platform analyzer treat code inside `if (isWindows)` as
        /// Windows 7+ only, so the calls to Windows-specific APIs there raise no warnings.
        /// </summary>
        [SupportedOSPlatformGuard("windows7.0")]
        private readonly bool isWindows = OperatingSystem.IsWindowsVersionAtLeast(7);
        /// <summary>
        /// Window class style that disables the close button, so the user leaves through the Exit
        /// menu items rather than by closing the window.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;
        private const string TEST_PATH = "Print test page.pdf";
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                // OR-ing the bit in keeps every class style the base form already set.
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }

        public FormStatus()
        {
            InitializeComponent();
            // Set before any printing starts, so PrintService has a way to run work on the UI
            // thread from the first job onward.
            PrintService.MainThreadDelegate = InvokeMainThread;
            if (isWindows)
            {
                PrepareBlazorView();
            }
        }

        /// <summary>
        /// Returns the AssemblyFileVersionAttribute value of the assembly that defines the type, or
        /// an empty string when the type is null or the assembly has no such attribute.
        /// </summary>
        public static string GetFileVersion(Type assemblyType)
        {
            string fileVersion = string.Empty;
            if (assemblyType != null)
            {
                // The first comma-separated element is the type's full name; the elements after it
                // (assembly name, Version, Culture, PublicKeyToken) are rejoined to form the
                // assembly display name that is loaded.
                System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>(assemblyType.AssemblyQualifiedName.Split(new char[] { ',' }));
                parts.RemoveAt(0);
                Assembly assembly = Assembly.Load(new AssemblyName(string.Join(", ", parts)));
                if (assembly != null)
                {
                    foreach (object obAtt in assembly.GetCustomAttributes(true))
                    {
                        AssemblyFileVersionAttribute attFileVer = obAtt as AssemblyFileVersionAttribute;
                        if (attFileVer != null)
                        {
                            fileVersion = attFileVer.Version;
                            break;
                        }
                    }
                }
            }
            return fileVersion;
        }

        /// <summary>
        /// Builds the container the Blazor settings view resolves from.
        /// </summary>
        private void ConfigureBlazorServices(ServiceCollection services, string baseAddress)
        {
            services.AddLogging(builder => builder.AddConsole());
            // This single HttpClient is handed only to RemotePrintService; other components get
            // the separate scoped HttpClient registered next.
            var httpClientFirebase = new HttpClient();
            services.AddScoped<HttpClient>(sp => new HttpClient());
            // Registered as scoped, but every scope receives the same static instance, so
            // Program.Main must assign RemoteMonitoring.LocalStorageService before this form is
            // constructed.
            services.AddScoped<ILocalStorageService>(container => RemoteMonitoring.LocalStorageService);
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddScoped<IErrorBoundaryLogger, MyErrorBoundaryLogger>();
            services.AddScoped<INavigationService, PrinterPosBlazorCore.Services.NavigationService>();
            services.AddSingleton<IMonitorAgent>(RemoteMonitoring.MonitorAgent);
            services.AddSingleton<ILocalServerAgent, LocalServerAgent>();
            services.AddSingleton<ICloudServerAgent, CloudServerAgent>();
            services.AddSingleton<IPrinterUserInfoService, PrinterUserInfoService>();
            services.AddSingleton<IRemotePrintService, RemotePrintService>(container =>
                new RemotePrintService(
                    container.GetRequiredService<IAuthenticationService>(),
                    container.GetRequiredService<IMonitorAgent>(),
                    httpClientFirebase));
            // These registrations come after the earlier INavigationService and
            // ILocalStorageService ones, and Microsoft DI resolves the last registration for a
            // single service, so Config's versions are the ones injected.
            Config.ConfigureServices(services, baseAddress, RemoteMonitoring.LocalStorageService);
            PrinterPosBlazorCore.Config.ConfigureViewModels(services);
        }

        private void FormStatus_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: settings must be loaded and the worker and callbacks attached before
        /// StartHost, so that the first incoming job finds a configured queue and notifiers.
        /// </summary>
        private async void FormStatus_Load(object sender, EventArgs e)
        {
            PrintService.Settings = new PrintSettingsManagerWindows();
            // Blocking with Wait returns at once here, because the Windows settings manager
            // completes its Load synchronously.
            PrintService.Settings.Load().Wait();
            PrintService.PrinterCompletedDelegate = PrintedCompleted;
            PrintService.PrintStartedDelegate = PrintStarted;
            PrintService.PrintQueuedDelegate = PrintQueued;
            PrintService.PrinterNotFoundDelegate = PrinterNotFound;

            var printWorker = new PrintWorkerWindows();
            if (isWindows)
            {
                // Init runs only on Windows 7 or later; the worker's callbacks are assigned either
                // way.
                printWorker.Init();
            }
            printWorker.PrinterCompletedDelegate = PrintedCompleted;
            printWorker.PrintStartedDelegate = PrintStarted;
            printWorker.PrinterNotFoundDelegate = PrinterNotFound;
            PrintService.PrintWorker = printWorker;
            ServerHost.PrintNativeHandler = new PrintWindowsHandler();
            ServerHost.StartHost();

            // GetType() is FormStatus, so the version shown comes from this client assembly.
            string fileVersion = GetFileVersion(GetType());
            toolStripStatusLabelVersion.Text = fileVersion;

            //Cloud monitoring
            var isSignIn = await RemoteMonitoring.MonitorAgent.IsSignInAsync();
            // The sign-in state is queried even when UseCloud is off, but monitoring starts only
            // when both are true.
            if (PrintService.Settings.UseCloud && isSignIn)
            {
                await RemoteMonitoring.StartMonitoringAsync();
            }
        }

        /// <summary>
        /// Minimizing removes the taskbar button so the app stays in the tray, and restoring to
        /// Normal brings it back; Maximized leaves ShowInTaskbar unchanged.
        /// </summary>
        private void FormStatus_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == WindowState)
            {
                if (ShowInTaskbar)
                {
                    ShowInTaskbar = false;
                }
            }
            else if (WindowState == FormWindowState.Normal)
            {
                if (!ShowInTaskbar)
                {
                    ShowInTaskbar = true;
                }
            }
        }

        private void ManageExceptions(Exception? ex)
        {
            // A null exception shows nothing; any other shows one generic message without its
            // details.
            if (ex != null)
            {
                MessageBox.Show(Resources.UnexpectedErrorMessage);
            }
        }

        private void menuStripApp_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        /// <summary>
        /// Restores and shows the window from the tray icon; running through InvokeMainThread keeps
        /// it on the UI thread.
        /// </summary>
        private void NotifyIconApp_DoubleClick(object sender, EventArgs e)
        {
            InvokeMainThread(() =>
            {
                WindowState = FormWindowState.Normal;
                Show();
            });
        }

        /// <summary>
        /// Control.Invoke blocks the caller until the action has run on the thread that owns the
        /// Blazor view; when bwvSettings is null the action is skipped silently.
        /// </summary>
        public void InvokeMainThread(Action newAction)
        {
            bwvSettings?.Invoke(newAction);
        }

        [SupportedOSPlatform("windows7.0")]
        private void PrepareBlazorView()
        {
            // All registrations must be made before BuildServiceProvider, because the provider
            // assigned to the view does not see later additions.
            var services = new ServiceCollection();
            services.AddBlazorWebView();
            services.AddWindowsFormsBlazorWebView();
            ConfigureBlazorServices(services, "wwwroot");
            bwvSettings.HostPage = "wwwroot\\index.html";
            bwvSettings.Services = services.BuildServiceProvider();
            // "app" and "head::after" are the selectors in index.html where the router and the
            // head outlet are mounted.
            bwvSettings.RootComponents.Add<App>("app");
            bwvSettings.RootComponents.Add<HeadOutlet>("head::after");
        }

        private void PrintedCompleted(string printerName)
        {
            // Print events can come from worker threads, so each balloon tip is marshalled to the
            // UI thread; the four notifier methods differ only in title, message format and icon.
            InvokeMainThread(() =>
            {
                notifyIconApp.ShowBalloonTip(4000, Resources.PrintCompleteTitle, string.Format(Resources.PrintCompleteMessageFormat, printerName), ToolTipIcon.Info);
            });
        }

        private void PrinterNotFound(string printerName)
        {
            InvokeMainThread(() =>
            {
                notifyIconApp.ShowBalloonTip(4000, Resources.PrinterNotFoundTitle, string.Format(Resources.PrinterNotFountMessageFormat, printerName), ToolTipIcon.Error);
            });
        }

        private void PrintQueued(string printerName)
        {
            InvokeMainThread(() =>
            {
                notifyIconApp.ShowBalloonTip(4000, Resources.PrintQueueTitle, string.Format(Resources.PrintQueueMessageFormat, printerName), ToolTipIcon.Info);
            });
        }

        private void PrintStarted(string printerName)
        {
            InvokeMainThread(() =>
            {
                notifyIconApp.ShowBalloonTip(4000, Resources.PrintStartTitle, string.Format(Resources.PrintStartMessageFormat, printerName), ToolTipIcon.Info);
            });
        }

        private void ToolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            InvokeMainThread(() =>
            {
                // ServerHost.StopHost also runs from Program's ApplicationExit handler, so it runs
                // twice on this path.
                ServerHost.StopHost();
                RemoteMonitoring.StopMonitoring();
                Application.Exit();
            });
        }

        private void ToolStripMenuItemSettings_Click(object sender, EventArgs e)
        {
        }

        private void ToolStripMenuItemSettingsCloud_Click(object sender, EventArgs e)
        {
        }

        private void toolStripMenuPrintHistory_Click(object sender, EventArgs e)
        {
        }

        private void toolStripPrintHistory_Click(object sender, EventArgs e)
        {
        }
    }
}
