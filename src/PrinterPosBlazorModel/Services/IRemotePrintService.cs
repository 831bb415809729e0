namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for remote print service.
    /// </summary>
    public interface IRemotePrintService {

        #region Methods

        /// <summary>
        /// Remotely prints HTML content asynchronously.
        /// </summary>
        /// <param name="queueName">The queue name.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="htmlContent">The HTML content to print.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a boolean indicating if the print was successful.</returns>
        System.Threading.Tasks.ValueTask<bool> RemotePrintHtmlContentAsync(string queueName, string deviceName, string htmlContent);

        #endregion
    }
}
