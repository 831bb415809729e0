/*
 * Serves the local HTTP print endpoints. Each print handler first adds permissive CORS headers,
 * then reads the request body in one of three shapes: a raw JSON string, multipart form files, or
 * base64 text. PDF input is written to temp paths obtained from PrintApiService, and printing is
 * handed to that service. The service's PrintOperationResult is returned as the response, and an
 * exception falls back to one shared result whose Error reads "Unexpected error."
 * RedirectToSwagger neither adds headers nor prints.
 */
using PrinterPosBlazor.Model;
using PrinterPosPrint;
using Microsoft.AspNetCore.Http;

namespace PrinterPosServer
{
    internal class PrintApiController
    {
        #region Member of class

        /// <summary>
        /// Servizio stampa api
        /// </summary>
        private readonly PrintApiService printApiService;

        /// <summary>
        /// Risultato di un errore generico stampa
        /// </summary>
        private readonly PrintOperationResult unexpectedErrorPrintOperationResult = new()
        {
            Error = "Unexpected error."
        };

        #endregion

        #region Constructor for class instance

        /// <summary>
        /// Inizializza una nuova istanza della classe.
        /// </summary>
        /// <param name="printApiService">
        /// Servizio stampa api
        /// </param>
        public PrintApiController(PrintApiService printApiService)
        {
            this.printApiService = printApiService;
        }

        #endregion

        #region API for class

        /// <summary>
        /// End point per stamapa html.
        /// </summary>
        public async Task<PrintOperationResult> PostPrintHtml(HttpContext context, string printerId)
        {
            // Preset to the shared error result so that a throw before the service answers, such
            // as a duplicate header in AddDefaultHeaders, still returns a result. The same
            // instance is returned to every failing call.
            PrintOperationResult printOperationResult = unexpectedErrorPrintOperationResult;
            try
            {
                /* Default add headers */
                AddDefaultHeaders(context.Response);

                /* Read json body with header definition */
                using (var reader = new StreamReader(context.Request.Body, System.Text.Encoding.UTF8, false))
                {
                    /* Read body */
                    string rawContent = await reader.ReadToEndAsync();

                    /* Print */
                    printOperationResult = await printApiService.PrintHTMLAsync(printerId, rawContent);
                }
            }
            catch (Exception)
            {
                printOperationResult = unexpectedErrorPrintOperationResult;
            }
            return printOperationResult;
        }

        /// <summary>
        /// End point per stamapa pdf.
        /// </summary>
        public async Task<PrintOperationResult> PostPrintPdf(HttpContext context, string printerId)
        {
            PrintOperationResult operationResult = unexpectedErrorPrintOperationResult;
            try
            {
                /* Default add headers */
                AddDefaultHeaders(context.Response);

                // ReadFormAsync parses a form body. A request whose content type is not a form
                // makes it throw, and the catch then returns the generic error.
                IFormFileCollection? files = (await context.Request.ReadFormAsync()).Files;

                if (files != null && files.Count > 0)
                {
                    // Each file gets its own temp path and is printed in order, and the loop stops
                    // at the first failed print. With three files where the second fails, the
                    // third is never written and the second's error is returned.
                    foreach (var file in files)
                    {
                        string fileFullPath = printApiService.GetNewPdfFullPath();
                        // The uploaded length is used as the buffer size. The using block closes
                        // the stream before printing, so the whole file is on disk when the
                        // service reads it.
                        using (var fileStream = File.Create(fileFullPath, (int)file.Length))
                        {
                            await file.CopyToAsync(fileStream);
                        }

                        /* Print */
                        operationResult = await printApiService.PrintPdfAsync(printerId, fileFullPath);
                        if (!operationResult.IsOperationCompleted)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Reached when the form has no file parts, for example a form with only text
                    // fields.
                    operationResult = new PrintOperationResult()
                    {
                        Error = "No files found."
                    };
                }
            }
            catch (Exception)
            {
                operationResult = unexpectedErrorPrintOperationResult;
            }
            return operationResult;
        }

        /// <summary>
        /// End point per stamapa pdf base 64.
        /// </summary>
        public async Task<PrintOperationResult?> PostPrintPdfBase64(HttpContext context, string printerId)
        {
            // Unlike the other handlers, the catch below leaves this value untouched, so a failure
            // still returns the preset error result.
            PrintOperationResult? operationResult = unexpectedErrorPrintOperationResult;
            try
            {
                /* Default add headers */
                AddDefaultHeaders(context.Response);

                /* Obtaining the new created pdf path */
                string fileFullPath = printApiService.GetNewPdfFullPath();

                /* Read json body with header definition */
                using (var reader = new StreamReader(context.Request.Body, System.Text.Encoding.UTF8, false))
                {
                    /* Read body */
                    string base64PdfContent = await reader.ReadToEndAsync();

                    // The whole body is decoded in memory. Text that is not valid base64 throws
                    // FormatException, and the preset error is returned.
                    using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64PdfContent)))
                    {
                        using (var fileStream = File.Create(fileFullPath, (int)ms.Length))
                        {
                            // Copied synchronously from the in-memory buffer, and the file is
                            // closed before the service opens it.
                            ms.CopyTo(fileStream);
                        }

                        /* Print */
                        operationResult = await printApiService.PrintPdfAsync(printerId, fileFullPath);
                    }
                }
            }
            catch (Exception)
            {
                /* Internal error */
            }
            return operationResult;
        }

        /// <summary>
        /// Redirect to swagger
        /// </summary>
        public Task RedirectToSwagger(HttpContext context)
        {
            // Sends a redirect response whose Location is the Swagger UI path; no body is written.
            context.Response.Redirect("/swagger");
            return Task.CompletedTask;
        }

        #endregion

        #region Helper function

        /// <summary>
        /// Add default response headers
        /// </summary>
        protected void AddDefaultHeaders(HttpResponse response)
        {
            /* Origin */
            response.Headers.Add("Access-Control-Allow-Origin", "*");
            // Together with the origin header, these let browser pages on any origin call the POST
            // endpoints. Headers.Add throws if a header is already present, and the calling
            // handler catches that.
            response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, OPTIONS");
            response.Headers.Add("Access-Control-Allow-Headers", "Content-Type, Accept");
            // Lets a browser cache the preflight answer for 86400 seconds, one day.
            response.Headers.Add("Access-Control-Max-Age", "86400");
        }

        #endregion
    }
}
