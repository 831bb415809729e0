/*
 * Contract for page navigation and the shared loading indicator. Callers navigate by URI or go
 * back, and they report exceptions asynchronously. Work in progress is marked by calling
 * StartLoadingByProcessName and StopLoadingByProcessName with the same process name.
 */
namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for navigation service.
    /// </summary>
    public interface INavigationService {
        #region Events

        /// <summary>
        /// A plain Action with no arguments; handlers read IsLoading to learn the new state.
        /// </summary>
        event System.Action IsLoadingChanged;

        #endregion

        #region Properties

        bool IsDebug { get; }

        /// <summary>
        /// Settable directly, as well as through the process-name methods.
        /// </summary>
        bool IsLoading { get; set; }

        bool IsViewMode { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Check this before calling NavigateBack, which returns nothing to report whether it
        /// succeeded.
        /// </summary>
        bool CanNavigateBack();

        void NavigateBack();

        /// <summary>
        /// Navigates to the specified URI.
        /// </summary>
        /// <param name="uri">The URI to navigate to.</param>
        /// <param name="forceLoad">Whether to force load the page.</param>
        /// <param name="replace">Whether to replace the current page in the navigation history.</param>
        void NavigateTo(string uri, bool forceLoad = false, bool replace = false);

        /// <summary>
        /// Starts loading by process name.
        /// </summary>
        /// <param name="processName">The name of the process.</param>
        void StartLoadingByProcessName(string processName);

        /// <summary>
        /// Reports an exception asynchronously.
        /// </summary>
        /// <param name="ex">The exception to report.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        System.Threading.Tasks.Task ReportExceptionAsync(System.Exception ex);

        /// <summary>
        /// Stops loading by process name.
        /// </summary>
        /// <param name="processName">The name of the process.</param>
        void StopLoadingByProcessName(string processName);

        #endregion
    }
}
