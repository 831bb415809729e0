/*
 * Turns a print request into a call on the native print handler. A printer id of "2" selects the
 * second configured printer, and any other id selects the first. The input is checked (non-empty
 * HTML, or an existing file path ending in ".pdf") before the handler is awaited. Exceptions
 * raised in the print and cleanup steps are not rethrown: their messages are appended to Error and
 * IsOperationCompleted is set false. After each attempt the file at the path is deleted when
 * deleteFileAfterPrint is set, and GetNewPdfFullPath supplies the unique temp paths the controller
 * writes uploads to before calling PrintPdfAsync.
 */
using Newtonsoft.Json;
using PrinterPosBlazor.Model;
using PrinterPosPrint;

namespace PrinterPosServer
{
    public class PrintApiService
    {
        #region Member of class

        /// <summary>
        /// Flag per determinare se cancellare il file di stampa al completamento
        /// </summary>
        private readonly bool deleteFileAfterPrint;

        /// <summary>
        /// Handler per stampa nativa
        /// </summary>
        private readonly IPrintNativeHandler printNativeHandler;

        /// <summary>
        /// Nome stampante coda 1
        /// </summary>
        private readonly string queue1PrinterName;

        /// <summary>
        /// Nome stampante coda 2
        /// </summary>
        private readonly string queue2PrinterName;

        /// <summary>
        /// Percorso file temporanei locali
        /// </summary>
        private readonly string tempPath;

        #endregion


        #region Constructor for class instance

        /// <summary>
        /// Inizializza una nuova istanza della classe causando l'inizializzazione di tutte le
        /// datamember.
        /// </summary>
        /// <param name="printNativeHandler">
        /// Handler per stampa nativa
        /// </param>
        /// <param name="tempPath">
        /// Percorso file temporanei locali
        /// </param>
        /// <param name="queue1PrinterName">
        /// Nome stampante coda 1
        /// </param>
        /// <param name="queue2PrinterName">
        /// Nome stampante coda 2
        /// </param>
        /// <param name="deleteFileAfterPrint">
        /// Flag per determinare se cancellare il file di stampa al completamento
        /// </param>
        public PrintApiService(IPrintNativeHandler printNativeHandler, string tempPath, string queue1PrinterName, string queue2PrinterName, bool deleteFileAfterPrint)
        {
            this.printNativeHandler = printNativeHandler;
            this.tempPath = tempPath;
            this.queue1PrinterName = queue1PrinterName;
            this.queue2PrinterName = queue2PrinterName;
            this.deleteFileAfterPrint = deleteFileAfterPrint;
        }

        #endregion


        #region API for class

        /// <summary>
        /// Ottiene il path completo di un nuovo pdf temporaneo
        /// </summary>
        /// <returns></returns>
        public string GetNewPdfFullPath()
        {
            /* Creazione directory */
            if (!Directory.Exists(tempPath))
            {
                // Created on demand, so a configured temp folder that does not exist yet is made
                // on first use. CreateDirectory also builds any missing parent folders.
                Directory.CreateDirectory(tempPath);
            }
            // The name is a local timestamp down to hundredths of a second followed by a 32-digit
            // hex GUID (the N format has no hyphens), so two calls in the same hundredth still
            // differ. "/" is used as the separator on every platform.
            return $"{tempPath}/{DateTime.Now.ToString("yyyyMMdd-HHmmss-ff")}-{Guid.NewGuid():N}.pdf";
        }

        /// <summary>
        /// Gestore stampa HTML.
        /// </summary>
        /// <returns></returns>
        public async ValueTask<PrintOperationResult> PrintHTMLAsync(string printerId, string rawBodyRequest)
        {
            PrintOperationResult printOperationResult = new PrintOperationResult();
            string fileFullPath = GetNewPdfFullPath();
            try
            {
                // Goes through the virtual helper so a subclass can substitute the parse.
                // Newtonsoft returns null for an empty body or the JSON literal null, and
                // malformed JSON throws, which the catch turns into an Error message.
                PrintHtmlRequest? printRequest = DeserializeObject<PrintHtmlRequest?>(rawBodyRequest);

                // Rejects both a missing request and one whose HTMLSource is null or empty;
                // IsOperationCompleted is not set to true here.
                if (printRequest == null || (printRequest != null && string.IsNullOrEmpty(printRequest.HTMLSource)))
                {
                    printOperationResult.Error = "No html found";
                }
                else
                {
                    string? printerName = null;
                    // Ids are compared exactly: "2" picks queue 2, while "1", any other text or
                    // null falls to queue 1. For example, "02" prints on queue 1.
                    switch (printerId)
                    {
                        case "2":
                            printerName = queue2PrinterName;
                            break;
                        case "1":
                        default:
                            printerName = queue1PrinterName;
                            break;
                    }

                    /* Print */
                    await printNativeHandler.SilentHtmlPrintAsync(printRequest?.HTMLSource, printerName);
                    // Only reached when the handler returned without throwing.
                    printOperationResult.IsOperationCompleted = true;
                }
            }
            catch (Exception ex)
            {
                // Appends rather than assigns, so messages from this step and the cleanup below
                // build up in one string.
                printOperationResult.Error += ex.Message;
                printOperationResult.IsOperationCompleted = false;
            }

            /* Remove pdf file */
            try
            {
                // Cleanup runs whether printing succeeded or not. A failed delete marks the whole
                // operation not completed even after a successful print.
                if (deleteFileAfterPrint && File.Exists(fileFullPath))
                {
                    File.Delete(fileFullPath);
                }
            }
            catch (Exception ex)
            {
                printOperationResult.Error += ex.Message;
                printOperationResult.IsOperationCompleted = false;
            }

            return printOperationResult;
        }

        /// <summary>
        /// Gestore stampa pdf.
        /// </summary>
        /// <returns></returns>
        public async ValueTask<PrintOperationResult> PrintPdfAsync(string printerId, string fileFullPath)
        {
            PrintOperationResult printOperationResult = new PrintOperationResult();
            try
            {
                // A blank path, or a file that is not on disk, gives "No file found" without
                // calling the handler.
                if (!string.IsNullOrWhiteSpace(fileFullPath) && File.Exists(fileFullPath))
                {
                    // EndsWith here is case-sensitive, so "scan.PDF" is refused. Paths from
                    // GetNewPdfFullPath always end in lower-case ".pdf".
                    if (fileFullPath.EndsWith(".pdf"))
                    {
                        string? printerName = null;
                        // Same id mapping as in PrintHTMLAsync.
                        switch (printerId)
                        {
                            case "2":
                                printerName = queue2PrinterName;
                                break;
                            case "1":
                            default:
                                printerName = queue1PrinterName;
                                break;
                        }

                        /* Print */
                        await printNativeHandler.SilentPrintAsync(fileFullPath, printerName);
                        printOperationResult.IsOperationCompleted = true;
                    }
                    else
                    {
                        printOperationResult.Error = "The only format supported is PDF";
                    }
                }
                else
                {
                    printOperationResult.Error = "No file found";
                }
            }
            catch (Exception ex)
            {
                printOperationResult.Error += ex.Message;
                printOperationResult.IsOperationCompleted = false;
            }

            /* Remove pdf file */
            try
            {
                // The file is deleted whenever the flag is set, even when it was refused for its
                // extension or the print failed.
                if (deleteFileAfterPrint && File.Exists(fileFullPath))
                {
                    File.Delete(fileFullPath);
                }
            }
            catch (Exception ex)
            {
                printOperationResult.Error += ex.Message;
                printOperationResult.IsOperationCompleted = false;
            }

            return printOperationResult;
        }

        #endregion

        #region Helper function

        /// <summary>
        /// Metodo mockable per deserializzazione
        /// </summary>
        protected virtual T? DeserializeObject<T>(string jsonString)
        {
            // Virtual so a subclass can replace parsing; it uses Newtonsoft.Json's default
            // settings.
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        #endregion
    }
}
