/*
 * Contract for the agent that prints on this machine. It lists the installed printer names, prints
 * HTML source or a PDF file to a named printer without user interaction, and returns past jobs as
 * a list of PrintJob. Starting and stopping are asynchronous, and the ISettings queue printer
 * names are the kind of value passed as printerName. PropertyChanged is the only notification the
 * interface offers.
 */
namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for local server agent.
    /// </summary>
    public interface ILocalServerAgent : System.ComponentModel.INotifyPropertyChanged {
        #region Properties

        /// <summary>
        /// Read-only to callers; changes are reported through PropertyChanged.
        /// </summary>
        bool IsStarted { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Declared directly rather than through IDisposable, so the agent must be disposed with an
        /// explicit call; a using statement on this interface type does not compile.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets the print history asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the print job list.</returns>
        System.Threading.Tasks.ValueTask<System.Collections.Generic.IList<PrintJob>> GetPrintHistoryAsync();

        /// <summary>
        /// Gets the printer names asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the list of printer names.</returns>
        System.Threading.Tasks.ValueTask<System.Collections.Generic.IList<string>> GetPrinterNamesAsync();

        /// <summary>
        /// Silently prints HTML content to the specified printer asynchronously.
        /// </summary>
        /// <param name="htmlSourceCode">The HTML source code to print.</param>
        /// <param name="printerName">The name of the printer.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask SilentHtmlPrintAsync(string htmlSourceCode, string printerName);

        /// <summary>
        /// Silently prints a PDF file to the specified printer asynchronously.
        /// </summary>
        /// <param name="pdfPathAndFileName">The path and file name of the PDF file to print.</param>
        /// <param name="printerName">The name of the printer.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask SilentPrintAsync(string pdfPathAndFileName, string printerName);

        /// <summary>
        /// Starts the local server agent asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask StartAsync();

        /// <summary>
        /// Stops the local server agent asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask StopAsync();

        #endregion
    }
}
