/*
 * Queues HTML for remote printing by posting a job under the target device's node in the print
 * queue database. Before writing, it checks sign-in, that no argument is empty, and that the
 * device is listed for the queue. It then posts an unprinted job whose request holds the print
 * details as Base64-encoded JSON, which a MonitorAgent watching that device will pick up.
 */
using PrinterPosBlazor.Model.Services;
using PrinterPosRemoteAgent.Model;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PrinterPosBlazor.Model;
using Newtonsoft.Json;

namespace PrinterPosRemoteAgent.Services
{
    public class RemotePrintService : IRemotePrintService
    {
        private readonly HttpClient httpClient;

        public RemotePrintService(IAuthenticationService authenticationService, IMonitorAgent monitorAgent, HttpClient httpClientProvider)
        {
            AuthenticationService = authenticationService;
            MonitorAgentService = monitorAgent;

            if (httpClientProvider == null)
            {
                httpClient = new HttpClient();
            }
            else
            {
                httpClient = httpClientProvider;
            }
        }

        #region Protected Properties

        protected IAuthenticationService AuthenticationService { get; init; }

        protected IMonitorAgent MonitorAgentService { get; init; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only if every check passes and the POST succeeds. Any failed check returns
        /// false without writing to the queue.
        /// </summary>
        public async ValueTask<bool> RemotePrintHtmlContentAsync(string queueName, string deviceName, string? htmlContent)
        {
            bool operationCompleted = false;

            bool isReady = AuthenticationService.IsAuthenticated && !string.IsNullOrEmpty(queueName) && !string.IsNullOrEmpty(deviceName) && !string.IsNullOrEmpty(htmlContent);
            if(isReady)
            {
                // The device must be an exact entry in the user's device list for this queue.
                isReady = await MonitorAgentService.ConfigDataValid(queueName, deviceName);
            }
            if (isReady)
            {
                var userInfo = await AuthenticationService.GetUserInfoAsync();
                var authIdToken = await AuthenticationService.GetCurrentUserIdTokenAsync();

                if (!string.IsNullOrWhiteSpace(userInfo?.Uid))
                {
                    // Sends the user's ID token as the firebaseToken query value, through the
                    // HttpClient given to this service.
                    var db = new FirebaseDatabaseSlim(AuthenticationService.RemoteDatabaseName, firebaseToken: authIdToken, httpClientProvider: httpClient);
                    var details = new PrintHtmlRequestBase() { HTMLSource = htmlContent };
                    // Setting printed to false puts the job in the monitor's new-job filter. The
                    // timestamp placeholder makes the server fill in its own time. The request field holds the serialized details as UTF-8
                    // bytes in Base64, and the monitor hands it unchanged to its print delegate.
                    var remotePrint = new RemotePrint()
                    { 
                        printed = false,
                        timestamp = FirebaseDatabaseSlim.SERVER_TIMESTAMP_PLACEHOLDER,
                        request = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(details)))
                    };

                    isReady = await db.PostAsync($"{MonitorAgent.FIREBASE_QUEUE_BASE_PATH}/{userInfo.Uid}/{queueName}/{deviceName}", remotePrint);
                    operationCompleted = isReady;
                }
            }

            return operationCompleted;
        }
        #endregion
    }
}
