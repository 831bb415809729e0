/*
 * Sends exceptions caught by Blazor error boundaries to an ILogger, logging the full exception
 * text as the message.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace PrinterPosClient
{
    internal sealed class MyErrorBoundaryLogger : IErrorBoundaryLogger
    {
        private readonly ILogger<ErrorBoundary> _errorBoundaryLogger;

        public MyErrorBoundaryLogger(ILogger<ErrorBoundary> errorBoundaryLogger)
        {
            // A missing logger fails at construction rather than at the first error.
            this._errorBoundaryLogger = errorBoundaryLogger ?? throw new ArgumentNullException(nameof(errorBoundaryLogger));
        }

        public ValueTask LogErrorAsync(Exception exception)
        {
            this._errorBoundaryLogger.LogError(exception, exception.ToString());
            return ValueTask.CompletedTask;
        }
    }
}
