/*
 * Signs the user in to the cloud account through the Firebase configuration and user repository of
 * the MonitorAgent it is given, so the token the monitor reads is the signed-in user's. State
 * changes raise PropertyChanged and SigningStatusChanged. RemoteDatabaseName is the database
 * namespace: the first label of the database address's host.
 */
using Firebase.Auth;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Common;
using PrinterPosBlazor.Model.Services;
using System;
using System.Threading.Tasks;

namespace PrinterPosRemoteAgent.Services
{
    public class AuthenticationService : ObservableObjectBase, IAuthenticationService
    {
        private readonly MonitorAgent monitorAgent;

        private bool isAuthenticated;

        public AuthenticationService(IMonitorAgent monitorAgent)
        {
            this.monitorAgent = (MonitorAgent)monitorAgent;
            RemoteDatabaseName = new Uri(this.monitorAgent.FirebaseClient.BaseUrl).Host.Split('.')[0];
        }

        public event EventHandler<bool> SigningStatusChanged;

        public bool IsAuthenticated
        {
            get => isAuthenticated;
            private set
            {
                if (SetProperty(ref isAuthenticated, value))
                {
                    SigningStatusChanged?.Invoke(this, value);
                }
            }
        }

        public string RemoteDatabaseName { get; }

        public async ValueTask<string> GetCurrentUserIdTokenAsync() => await monitorAgent.GetCurrentUserIdTokenAsync();

        public async ValueTask<UserInformation> GetUserInfoAsync() => await monitorAgent.GetUserInfoAsync();

        public async ValueTask<bool> IsSignInAsync() => await monitorAgent.IsSignInAsync();

        public async ValueTask RefreshAuthenticationStateAsync()
        {
            IsAuthenticated = await monitorAgent.IsSignInAsync();
        }

        /// <summary>
        /// Returns false, leaving the state as it was, when Firebase refuses the e-mail or password.
        /// </summary>
        public async ValueTask<bool> SignInWithEmailAndPasswordAsync(string username, string password)
        {
            try
            {
                await monitorAgent.AuthClient.SignInWithEmailAndPasswordAsync(username, password);
            }
            catch (FirebaseAuthException)
            {
                return false;
            }
            await RefreshAuthenticationStateAsync();
            return IsAuthenticated;
        }

        public async ValueTask SignOutAsync()
        {
            await monitorAgent.AuthClient.SignOutAsync();
            await RefreshAuthenticationStateAsync();
        }
    }
}
