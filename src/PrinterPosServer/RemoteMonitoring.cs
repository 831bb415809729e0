/*
 * Links a cloud-backed MonitorAgent to local printing. The agent is built lazily, once, with a
 * token store backed by the Blazor local storage and with two callbacks, one per remote queue,
 * that both funnel into PrintRemoteAsync with a queue id. That method decodes a base64 JSON
 * request and prints its HTML on the queue's configured printer while holding PrintService's print
 * lock. StartMonitoringAsync starts both queues only when settings, storage and a stored token
 * allow it. Every property change of the agent is re-raised as a change of IsStarted.
 */
using Newtonsoft.Json;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Common;
using PrinterPosBlazor.Model.Services;
using PrinterPosPrint;
using PrinterPosRemoteAgent;
using PrinterPosRemoteAgent.Services;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Text;

namespace PrinterPosServer
{
    public static class RemoteMonitoring
    {
        #region Delegate per lavorazione stampe Cloud

        /// <summary>
        /// Delegato lavorazione stampa remote code 1
        /// </summary>
        private static ValueTask<bool> PrintRemoteQueue1Async(string remoteRequest)
        {
            // Bound to the agent's first queue; the id string must match a case in
            // PrintRemoteAsync.
            return PrintRemoteAsync(remoteRequest, "1");
        }

        /// <summary>
        /// Delegato lavorazione stampa remote code 2
        /// </summary>
        private static ValueTask<bool> PrintRemoteQueue2Async(string remoteRequest)
        {
            // "2" is the only id that selects the second printer's settings.
            return PrintRemoteAsync(remoteRequest, "2");
        }

        #endregion

        #region Member if class

        #region Const

        /// <summary>
        /// API Key DB Printer su Cloud
        /// </summary>
        const string REMOTE_API_KEY = "YOUR_FIREBASE_API_KEY";

        /// <summary>
        /// Url DB su Cloud
        /// </summary>
        const string REMOTE_BASE_URL = "https://printserver-default-rtdb.example";

        /// <summary>
        /// Auth domain autenticazione email password
        /// </summary>
        const string REMOTE_AUTH_DOMAIN = "printserver.example";

        #endregion

        /// <summary>
        /// Istanza Monitor agent remoto
        /// </summary>
        static MonitorAgent? monitorAgent;

        /// <summary>
        /// Servizio local storage Blazor
        /// </summary>
        public static ILocalStorageService? LocalStorageService { get; set; }

        /// <summary>
        /// Indica se un monitor agent è stato avviato
        /// </summary>
        public static bool IsStarted => MonitorAgent.IsMonitoringQueue1 || MonitorAgent.IsMonitoringQueue2;

        #endregion

        #region Property for class

        /// <summary>
        /// Proprietà istanza Monitor agent remoto
        /// </summary>
        public static MonitorAgent MonitorAgent
        {
            // The first access builds the agent, wires its callbacks and subscribes to its
            // changes. Later accesses return the same instance, so the subscription is made once.
            get
            {
                if (monitorAgent == null)
                {
                    // The writer stores the new token under the agent's key, and the reader
                    // returns it, or null when no storage service is set. Without
                    // LocalStorageService, tokens are neither kept nor found.
                    DelegateUserRepository userRepository = new DelegateUserRepository(
                        async (newValue) =>
                        {
                            if (LocalStorageService != null)
                            {
                                await LocalStorageService.SetItemAsStringAsync(MonitorAgent.LOCAL_STORAGE_TOKEN_KEY, newValue);
                            }
                        },
                        async () =>
                        {
                            if (LocalStorageService != null)
                            {
                                return await LocalStorageService.GetItemAsStringAsync(MonitorAgent.LOCAL_STORAGE_TOKEN_KEY);
                            }
                            return null;
                        });

                    /* Inizializzazione agent */
                    monitorAgent = new MonitorAgent(
                        REMOTE_BASE_URL,
                        REMOTE_API_KEY,
                        REMOTE_AUTH_DOMAIN,
                        [new Firebase.Auth.Providers.EmailProvider()],
                        userRepository,
                        PrintRemoteQueue1Async,
                        PrintRemoteQueue2Async,
                        false);

                    /* Subscribe eventi monitor agent */
                    monitorAgent.PropertyChanged += MonitorAgent_PropertyChanged;
                }
                return monitorAgent;
            }
        }

        #endregion

        #region Event for class

        /// <summary>
        /// Evento Cambio proprietà
        /// </summary>
        public static event PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region API for class

        /// <summary>
        /// Metodo avvio monitor agent remoto
        /// </summary>
        public static async Task StartMonitoringAsync()
        {
            // Touching MonitorAgent here creates the agent if needed. The token is read before the
            // settings are checked, even when cloud use is off.
            string? currentUserToken = await MonitorAgent.GetCurrentUserIdTokenAsync();

            /* Token preesistente */
            if (PrintService.Settings.UseCloud && LocalStorageService != null && !IsStarted && !string.IsNullOrWhiteSpace(currentUserToken) && string.Compare(PrintService.Settings.CloudRemoteQueue1, PrintService.Settings.CloudRemoteQueue2) != 0)
            {
                // Reached only when cloud use is on, storage is set, neither queue is being
                // monitored, a non-blank token exists and the two queue names differ. If both
                // names are "orders", for example, nothing starts.
                try
                {
                    // Queue 1 starts first. If either start throws, the catch stops both, so a
                    // queue 1 left running after a queue 2 failure is shut down.
                    await MonitorAgent.StartMonitoringQueue1Async(PrintService.Settings.CloudDeviceName, PrintService.Settings.CloudRemoteQueue1);
                    await MonitorAgent.StartMonitoringQueue2Async(PrintService.Settings.CloudDeviceName, PrintService.Settings.CloudRemoteQueue2);
                }
                catch (Exception)
                {
                    StopMonitoring();
                }
            }
        }

        /// <summary>
        /// Metodo stop monitor agent remoto
        /// </summary>
        public static void StopMonitoring()
        {
            try
            {
                // Exceptions are swallowed so this can be called from catch blocks and shutdown
                // paths without throwing again.
                MonitorAgent.StopMonitoringQueue1();
                MonitorAgent.StopMonitoringQueue2();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gestione evento Cambiamento proprietà monitor agivo
        /// </summary>
        private static void MonitorAgent_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Every agent property change, whichever property it is, is reported as a change of
            // IsStarted, which subscribers then re-read.
            OnPropertyChanged(nameof(IsStarted));
        }

        #endregion

        #region Event processing

        /// <summary>
        /// Gestore evento Cambio proprietà
        /// </summary>
        private static void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            // Wraps the name in event args; CallerMemberName supplies the caller's name only when
            // none is passed.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gestore evento Cambio proprietà
        /// </summary>
        private static void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            ArgumentNullException.ThrowIfNull(e);
            // The agent instance is the sender, since this class is static and has no instance of
            // its own.
            PropertyChanged?.Invoke(monitorAgent, e);
        }

        #endregion

        #region Helper function

        /// <summary>
        /// Metodo impostazione stampa tramite http locale
        /// </summary>
        private static async ValueTask<bool> PrintRemoteAsync(string remoteRequest, string printerId)
        {
            // Returns false when the input is blank, decodes to blank text, lacks the HTMLSource
            // name or deserializes to null. Decoding and printing errors are not caught here and
            // reach the agent.
            bool isValid = false;

            /* Non deve essere nullo il contenuto remoto */
            if (!string.IsNullOrWhiteSpace(remoteRequest))
            {
                // The queue carries base64 of UTF-8 JSON; text that is not valid base64 throws
                // FormatException.
                string jsonRequest = Encoding.UTF8.GetString(Convert.FromBase64String(remoteRequest));

                /* Non deve essere nullo il contenuto remoto convertito da base64 */
                if (!string.IsNullOrWhiteSpace(jsonRequest) && jsonRequest.Contains(nameof(PrintHtmlRequestBase.HTMLSource)))
                {
                    // The text was first checked for the literal "HTMLSource", and that check is
                    // case-sensitive. A body using "htmlSource" therefore returns false, even
                    // though Newtonsoft would match it.
                    PrintHtmlRequestBase? remoteRequestObject = JsonConvert.DeserializeObject<PrintHtmlRequestBase>(jsonRequest);
                    if (remoteRequestObject != null)
                    {
                        string printerName;
                        string remotePath = string.Empty;

                        /* Lettura configurazione stampante */
                        switch (printerId)
                        {
                            // Each queue has its own printer name and remote path in
                            // PrintService.Settings, and any id other than "2" uses queue 1's.
                            case "2":
                                printerName = PrintService.Settings.Queue2PrinterName;
                                remotePath = PrintService.Settings.Queue2RemotePath;
                                break;
                            case "1":
                            default:
                                printerName = PrintService.Settings.Queue1PrinterName;
                                remotePath = PrintService.Settings.Queue1RemotePath;
                                break;
                        }

                        /* Stampa silenziosa */
                        try
                        {
                            // Awaiting the lock serialises this print with other users of
                            // PrintService.LockSilentPrint, and the finally releases it even when
                            // printing throws.
                            await PrintService.LockSilentPrint.WaitAsync();
                            await PrintService.SilentHtmlPrintAsync(remoteRequestObject.HTMLSource, printerName, remotePath);
                        }
                        finally
                        {
                            PrintService.LockSilentPrint.Release();
                        }

                        // Set only after the print returned; a print that throws leaves the method
                        // by exception instead of returning false.
                        isValid = true;
                    }
                }
            }
            return isValid;
        }

        #endregion
    }
}
