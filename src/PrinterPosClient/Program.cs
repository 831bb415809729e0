/*
 * Entry point: sets visual styles, hooks application exit to stop the print server, applies the
 * saved UI language and sets up the local storage service before running the status form.
 */
using PrinterPosClient.Properties;
using PrinterPosClient.Services;
using PrinterPosRemoteAgent.Services;
using PrinterPosServer;
using System.Globalization;
using System.Threading;

namespace PrinterPosClient
{
    internal static class Program
    {
        /// <summary>
        /// Culture names for the two supported interface languages.
        /// </summary>
        public const string LANGUAGE_STRING_EN = "en-US";
        public const string LANGUAGE_STRING_ES = "es-CO";

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Registered before Run, so the server is stopped however the message loop ends.
            Application.ApplicationExit += Application_ApplicationExit;

            // A null or unknown culture name makes this throw, and the UI then falls back to
            // English.
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.LanguageString);
            }
            catch (Exception)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }
            // Must come before constructing FormStatus, because its Blazor container registers
            // this static instance.
            RemoteMonitoring.LocalStorageService = new LocalStorageService();
            
            Application.Run(new FormStatus());

        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            ServerHost.StopHost();
        }
    }
}
