using PrinterPosBlazor.Model;
using PrinterPosPrint;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace PrinterPosServer
{
    public static class ServerHost
    {
        #region Member of class

        /// <summary>
        /// Applicazione web api
        /// </summary>
        static WebApplication? apiApp;

        /// <summary>
        /// Semaforo per lock controllo coda e reperimento stampe da completare.
        /// </summary>
        static SemaphoreSlim? lockCheckQueue;

        /// <summary>
        /// Handler per stampa nativa
        /// </summary>
        public static IPrintNativeHandler? PrintNativeHandler { get; set; }

        /// <summary>
        /// Indica se un server è stato avviato
        /// </summary>
        public static bool IsStarted => apiApp != null;

        /// <summary>
        /// Semaforo per lock controllo coda e reperimento stampe da completare.
        /// </summary>
        public static SemaphoreSlim LockCheckQueue
        {
            get
            {
                if (lockCheckQueue == null)
                {
                    Interlocked.CompareExchange(ref lockCheckQueue, new SemaphoreSlim(1, 1), null);
                }
                return lockCheckQueue;
            }
        }

        #endregion

        #region Methods for class

        /// <summary>
        /// Inizializza e avvia il server api locale e le configurazioni..
        /// </summary>
        public static void StartHost()
        {
            if (!IsStarted)
            {
                try
                {
                    /* Configurazione servizi DI */
                    var builder = WebApplication.CreateBuilder();
                    builder.Services.AddEndpointsApiExplorer();
                    builder.Services.AddSwaggerGen();
                    apiApp = builder.Build();
                    apiApp.UseSwagger();
                    apiApp.UseSwaggerUI();
                    apiApp.Urls.Add("http://127.0.0.1:8888");

                    /* Inizializzazione routes */
                    MapRoutes(apiApp);
                    apiApp.StartAsync().GetAwaiter().GetResult();

                    /* Storico path */
                    PrintService.HistoryPath = Path.Combine(PrintService.Settings.TempPath, "history.json");

                    /* Cloud connection */
                    RemoteMonitoring.StartMonitoringAsync();
                }
                catch (Exception)
                {
                    StopHost();
                }
            }
        }

        /// <summary>
        /// Ferma il server api locale e le configurazioni.
        /// </summary>
        public static void StopHost()
        {
            try
            {
                if (apiApp != null)
                {
                    /* Ferma il server api */
                    WebApplication apiAppOld = apiApp;
                    apiApp.StopAsync().ContinueWith(t =>
                    {
                        apiAppOld?.DisposeAsync();
                    });
                    apiApp = null;
                }

                /* Dispose print service */
                PrintService.PrintWorker.Dispose();

                /* Ferma monitor cloud */
                RemoteMonitoring.StopMonitoring();
            }
            catch (Exception)
            {
                /* Internal error */
            }
        }

        #endregion

        #region Helper function

        /// <summary>
        /// Mappa le route per l'host web server api.
        /// </summary>
        /// <param name="app">Appplicazione webapi</param>
        private static void MapRoutes(WebApplication app)
        {
            /* Exception se non definito il print service */
            if (PrintNativeHandler == null)
            {
                throw new Exception("Missing PrintNativeHandler");
            }

            /* Inizializzazione routes controller */
            PrintApiController printApiController = new PrintApiController(new PrintApiService(PrintNativeHandler,
                PrintService.Settings.TempPath,
                PrintService.Settings.Queue1PrinterName,
                PrintService.Settings.Queue2PrinterName,
                PrintService.Settings.DeleteFileAfterPrint));

            /* POST print html */
            app.MapPost("/print/html/{printerId}", printApiController.PostPrintHtml);

            /* POST print pdf base64 */
            app.MapPost("/print/pdfbase64/{printerId}", printApiController.PostPrintPdfBase64);

            /* POST print pdf */
            app.MapPost("/print/pdf/{printerId}", printApiController.PostPrintPdf);

            /* Redirect a swagger */
            app.MapGet("/api", printApiController.RedirectToSwagger);

            /* Fallback pagina Blazor */
            app.MapFallbackToFile("index.html");
        }

        #endregion
    }
}
