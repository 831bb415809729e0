namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for printer user info service.
    /// </summary>
    public interface IPrinterUserInfoService {

        #region Methods

        /// <summary>
        /// Gets the printer user info asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the printer user info.</returns>
        System.Threading.Tasks.ValueTask<PrintUserInfo> GetPrinterUserInfoAsync();

        #endregion
    }
}
