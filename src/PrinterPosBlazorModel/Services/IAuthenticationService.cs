/*
 * Contract for the sign-in service used by the interface. It exposes the authentication state in
 * two ways: as properties that raise PropertyChanged, and as async queries. Callers can sign in
 * with a username and password, sign out, or refresh the state. The token and user-info lookups
 * return values for the currently signed-in user.
 */
namespace PrinterPosBlazor.Model.Services {

    /// <summary>
    /// Interface for authentication service.
    /// </summary>
    public interface IAuthenticationService : System.ComponentModel.INotifyPropertyChanged {
        #region Events

        /// <summary>
        /// Raised with a bool argument, separately from PropertyChanged, so listeners can follow
        /// the sign-in status without matching property names.
        /// </summary>
        event System.EventHandler<bool> SigningStatusChanged;

        #endregion

        #region Properties

        /// <summary>
        /// A synchronous snapshot of the state; IsSignInAsync checks it asynchronously, and
        /// RefreshAuthenticationStateAsync brings it up to date.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// Read-only to callers; only the implementation sets it.
        /// </summary>
        string RemoteDatabaseName { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the current user ID asynchronously.
        /// </summary>
        /// <returns>A ValueTask containing the current user ID.</returns>
        System.Threading.Tasks.ValueTask<string> GetCurrentUserIdTokenAsync();

        /// <summary>
        /// Gets the user information asynchronously.
        /// </summary>
        /// <returns>A ValueTask containing the user information.</returns>
        System.Threading.Tasks.ValueTask<UserInformation> GetUserInfoAsync();

        /// <summary>
        /// Checks if the user is signed in asynchronously.
        /// </summary>
        /// <returns>A ValueTask containing a boolean indicating if the user is signed in.</returns>
        System.Threading.Tasks.ValueTask<bool> IsSignInAsync();

        /// <summary>
        /// Refreshes the authentication state asynchronously.
        /// </summary>
        /// <returns>A ValueTask representing the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask RefreshAuthenticationStateAsync();

        /// <summary>
        /// Signs in with email and password asynchronously.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>A ValueTask containing a boolean indicating if the sign-in was successful.</returns>
        System.Threading.Tasks.ValueTask<bool> SignInWithEmailAndPasswordAsync(string username, string password);

        /// <summary>
        /// Signs out asynchronously.
        /// </summary>
        /// <returns>A ValueTask representing the asynchronous operation.</returns>
        System.Threading.Tasks.ValueTask SignOutAsync();

        #endregion
    }
}
