/*
 * Contract for the agent that runs cloud printing. Callers start and stop it asynchronously and
 * watch IsStarted through PropertyChanged.
 */
namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for cloud server agent.
    /// </summary>
    public interface ICloudServerAgent : System.ComponentModel.INotifyPropertyChanged {
        #region Properties

        bool IsStarted { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The interface does not inherit IDisposable, so a using statement does not compile on
        /// this interface type; callers must call Dispose explicitly.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Starts the cloud server agent asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask StartAsync();

        /// <summary>
        /// Stops the cloud server agent asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask StopAsync();

        #endregion
    }
}
