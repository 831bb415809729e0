/*
 * Contract for watching the two remote print queues. Each queue is started with a device name and
 * a queue name and stopped separately, and the two flags report through PropertyChanged whether
 * each queue is being watched. ConfigDataValid checks a queue and device pair. The argument order
 * differs between methods: ConfigDataValid takes the queue first, while the start methods take the
 * device first. Both parameters are strings, so swapping them compiles and passes the wrong
 * values. The user token, user info and sign-in queries mirror IAuthenticationService but return
 * Task instead of ValueTask.
 */
namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for monitor agent.
    /// </summary>
    public interface IMonitorAgent:System.ComponentModel.INotifyPropertyChanged {
        #region Properties

        /// <summary>
        /// Pairs with StartMonitoringQueue1Async and StopMonitoringQueue1; ISettings holds the
        /// matching CloudRemoteQueue1 name.
        /// </summary>
        bool IsMonitoringQueue1 { get; }

        /// <summary>
        /// Pairs with StartMonitoringQueue2Async and StopMonitoringQueue2; ISettings holds the
        /// matching CloudRemoteQueue2 name.
        /// </summary>
        bool IsMonitoringQueue2 { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Validates the configuration data asynchronously.
        /// </summary>
        /// <param name="queueName">The queue name.</param>
        /// <param name="deviceName">The device name.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a boolean indicating if the configuration data is valid.</returns>
        System.Threading.Tasks.Task<bool> ConfigDataValid(string queueName, string deviceName);

        /// <summary>
        /// Declared directly rather than through IDisposable, so it must be called explicitly.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets the current user ID token asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the current user ID token.</returns>
        System.Threading.Tasks.Task<string> GetCurrentUserIdTokenAsync();

        /// <summary>
        /// Gets the user information asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the user information.</returns>
        System.Threading.Tasks.Task<UserInformation> GetUserInfoAsync();

        /// <summary>
        /// Checks if the user is signed in asynchronously.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains a boolean indicating if the user is signed in.</returns>
        System.Threading.Tasks.Task<bool> IsSignInAsync();

        /// <summary>
        /// Starts monitoring queue 1 asynchronously.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="queueName">The queue name.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.Task StartMonitoringQueue1Async(string deviceName, string queueName);

        /// <summary>
        /// Starts monitoring queue 2 asynchronously.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="queueName">The queue name.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.Task StartMonitoringQueue2Async(string deviceName, string queueName);

        /// <summary>
        /// Stops monitoring queue 1.
        /// </summary>
        void StopMonitoringQueue1();

        /// <summary>
        /// Stops monitoring queue 2.
        /// </summary>
        void StopMonitoringQueue2();
        #endregion
    }
}
