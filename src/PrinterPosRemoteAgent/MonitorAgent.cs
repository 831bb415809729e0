/*
 * Watches the signed-in user's print queues in Firebase Realtime Database for one device at a time
 * and hands each new job to a print delegate supplied by the caller. Two independent queue slots
 * share one database client that is created on first use. Every request from that client gets its
 * ID token through GetCurrentUserIdTokenAsync, which refreshes the stored credential under a lock
 * shared by the whole process. Starting a slot opens two subscriptions on
 * printqueues/{uid}/{queue}/{device}: one prints unprinted jobs and then marks them printed, and
 * the other deletes printed jobs that are at least a week old. A user must already be stored in
 * the user repository before a slot can start.
 */
using Firebase.Auth.Providers;
using Firebase.Auth;
using Firebase.Auth.Requests;
using Firebase.Database;
using Firebase.Database.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrinterPosRemoteAgent.Services;
using System.Reactive.Linq;
using Newtonsoft.Json;
using PrinterPosRemoteAgent.Model;
using PrinterPosBlazor.Model;

namespace PrinterPosRemoteAgent
{
    public class MonitorAgent : PrinterPosBlazor.Model.Common.ObservableObjectBase, IDisposable, PrinterPosBlazor.Model.Services.IMonitorAgent
    {
        #region Public Constants

        /// <summary>
        /// Root node for job queues. Jobs live at
        /// printqueues/{uid}/{queueName}/{deviceName}/{jobId}, and RemotePrintService posts new
        /// jobs to the same layout.
        /// </summary>
        public const string FIREBASE_QUEUE_BASE_PATH = "printqueues";

        /// <summary>
        /// Root node for per-user settings. ConfigDataValid reads the comma-separated device list
        /// stored at userInfo/{uid}/queues/{queueName}.
        /// </summary>
        public const string FIREBASE_USER_INFO_BASE_PATH = "userInfo";

        public const string LOCAL_STORAGE_TOKEN_KEY = "PrintServerAuthToken";

        #endregion

        #region Private Fields

        private readonly string baseUrl;

        private readonly FirebaseAuthConfig firebaseAuthConfig;

        /// <summary>
        /// Print delegate for slot 1. It receives the job's request string and returns true only
        /// when the job was handled, and only then is the job marked printed.
        /// </summary>
        private readonly Func<string, ValueTask<bool>> queue1NextItemAsync;

        private readonly Func<string, ValueTask<bool>> queue2NextItemAsync;

        /// <summary>
        /// Static, so token refreshes are serialized across every MonitorAgent instance in the
        /// process, not only this one.
        /// </summary>
        private static readonly SemaphoreSlim tokenLock = new SemaphoreSlim(1, 1);

        private string apiKey;

        private FirebaseAuthClient? authClient;

        private string authDomain;

        private DelegateUserRepository delegateUserRepository;

        private bool disposedValue;

        private FirebaseClient? firebaseClient;

        private IDisposable? queue1Subscription;

        private IDisposable? queue1SubscriptionDelete;

        private IDisposable? queue2Subscription;

        private IDisposable? queue2SubscriptionDelete;

        /// <summary>
        /// When true, jobs are still passed to the print delegates, but nothing is written back: no
        /// printed flag is set and nothing is deleted.
        /// </summary>
        private bool readOnly;

        /// <summary>
        /// Static count of refresh attempts. While it is zero, the next GetIdTokenAsync call
        /// refreshes even an unexpired credential, so the first token handed out in the process is
        /// always newly issued.
        /// </summary>
        private static int getTokenCount = 0;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Every argument except readOnly is required. A null argument, or a providers array that
        /// is null, empty or starts with a null entry, throws ArgumentNullException before any
        /// Firebase object is built.
        /// </summary>
        public MonitorAgent(string baseUrl, string apiKey, string authDomain, FirebaseAuthProvider[] providers, DelegateUserRepository delegateUserRepository, Func<string, ValueTask<bool>> queue1NextItemAsync, Func<string, ValueTask<bool>> queue2NextItemAsync, bool readOnly = false)
        {
            this.readOnly = readOnly;
            this.baseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
            this.queue1NextItemAsync = queue1NextItemAsync ?? throw new ArgumentNullException(nameof(queue1NextItemAsync));
            this.queue2NextItemAsync = queue2NextItemAsync ?? throw new ArgumentNullException(nameof(queue2NextItemAsync));
            this.delegateUserRepository = delegateUserRepository ?? throw new ArgumentNullException(nameof(delegateUserRepository));

            this.apiKey = apiKey ?? throw new ArgumentNullException(nameof(apiKey));
            this.authDomain = authDomain ?? throw new ArgumentNullException(nameof(authDomain));

            if (providers?.FirstOrDefault() == null)
            {
                throw new ArgumentNullException(nameof(providers));
            }

            // The same repository instance goes into the auth config and into the field, so
            // credentials saved by GetIdTokenAsync are the ones the config's UserManager reads
            // back.
            firebaseAuthConfig = new FirebaseAuthConfig
            {
                ApiKey = apiKey,
                AuthDomain = authDomain,
                Providers = providers,
                UserRepository = delegateUserRepository
            };
        }

        #endregion

        #region Public Properties

        public FirebaseAuthClient? AuthClient
        {
            get
            {
                if (authClient == null)
                {
                    authClient = new FirebaseAuthClient(firebaseAuthConfig);
                }
                return authClient;
            }
        }

        public FirebaseAuthConfig FirebaseAuthConfig => firebaseAuthConfig;

        /// <summary>
        /// Created on first access. The token factory makes each database request call
        /// GetCurrentUserIdTokenAsync, so a request made with no stored user carries a null token.
        /// </summary>
        public FirebaseClient? FirebaseClient
        {
            get
            {
                if (firebaseClient == null)
                {
                    firebaseClient = new FirebaseClient(baseUrl, new FirebaseOptions
                    {
                        AuthTokenAsyncFactory = GetCurrentUserIdTokenAsync
                    });
                }
                return firebaseClient;
            }
        }

        /// <summary>
        /// A slot counts as monitoring while it holds its new-job subscription; the cleanup
        /// subscription is not considered.
        /// </summary>
        public bool IsMonitoringQueue1 => queue1Subscription != null;

        public bool IsMonitoringQueue2 => queue2Subscription != null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when deviceName is an exact entry in the queue's comma-separated list.
        /// For example, "front,kitchen" matches "kitchen", but in "front, kitchen" the second entry
        /// is " kitchen" and does not match. Any failure is swallowed and reported as false.
        /// </summary>
        public async Task<bool> ConfigDataValid(string queueName, string deviceName)
        {
            bool isValid = false;

            try
            {
                var userInfo = await GetUserInfoAsync();
                if (!string.IsNullOrWhiteSpace(userInfo?.Uid))
                {
                    var userId = userInfo?.Uid;
                    // A missing node reads as null or empty, which leaves the result false.
                    var deviceList = await FirebaseClient.Child($"{FIREBASE_USER_INFO_BASE_PATH}/{userId}/queues/{queueName}").OnceSingleAsync<string>();
                    if (!string.IsNullOrWhiteSpace(deviceList))
                    {
                        List<string>? deviceNames = null;
                        string[]? deviceArray = deviceList.Split(',');
                        if (deviceArray != null && deviceArray.Length > 0)
                        {
                            deviceNames = new(deviceArray);
                        }

                        isValid = (deviceNames?.Count > 0 && deviceNames.IndexOf(deviceName) > -1);
                    }
                }
            }
            catch (Exception)
            {

            }

            return isValid;
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns null when no user is stored. Otherwise it returns the token from
        /// GetIdTokenAsync, which is itself null after a failed refresh.
        /// </summary>
        public async Task<string?> GetCurrentUserIdTokenAsync()
        {
            string? currentToken = null;

            var (userInfo, credential) = await firebaseAuthConfig.UserManager.GetUserAsync();

            if (!string.IsNullOrWhiteSpace(userInfo?.Uid))
            {
                currentToken = await GetIdTokenAsync(userInfo, credential);
            }
                      
            return currentToken;
        }

        public async Task<UserInformation?> GetUserInfoAsync()
        {
            var (userInfo, _) = await firebaseAuthConfig.UserManager.GetUserAsync();

            // Converts Firebase's UserInfo into UserInformation by a Newtonsoft.Json round trip,
            // so properties carry across by matching JSON names. With no stored user the result is
            // null.
            UserInformation? returnValue = JsonConvert.DeserializeObject<UserInformation>(JsonConvert.SerializeObject(userInfo));

            return returnValue;
        }

        public async Task<bool> IsSignInAsync()
        {
            var userInfo = await GetUserInfoAsync();
            return !string.IsNullOrWhiteSpace(userInfo?.Uid);
        }

        public async Task StartMonitoringQueue1Async(string deviceName, string queueName)
        {
            await StartMonitoringQueueAsync(
                deviceName,
                queueName,
                isQueueStarted: () => queue1Subscription != null,
                setSubscription: (newSubscription, deleteSubscription) =>
                {
                    // Disposing the previous subscriptions first keeps only one listener per slot
                    // when this callback replaces them.
                    queue1Subscription?.Dispose();
                    queue1Subscription = newSubscription;

                    queue1SubscriptionDelete?.Dispose();
                    queue1SubscriptionDelete = deleteSubscription;

                    OnPropertyChanged(nameof(IsMonitoringQueue1));
                },
                stopMonitoring: () =>
                {
                    StopMonitoringQueue1();
                    OnPropertyChanged(nameof(IsMonitoringQueue1));
                },
                nextItemDelegateAsync: queue1NextItemAsync);
        }

        public async Task StartMonitoringQueue2Async(string deviceName, string queueName)
        {
            await StartMonitoringQueueAsync(
                deviceName,
                queueName,
                isQueueStarted: () => queue2Subscription != null,
                setSubscription: (newSubscription, deleteSubscription) =>
                {
                    queue2Subscription?.Dispose();
                    queue2Subscription = newSubscription;

                    queue2SubscriptionDelete?.Dispose();
                    queue2SubscriptionDelete = deleteSubscription;

                    OnPropertyChanged(nameof(IsMonitoringQueue2));
                },
                stopMonitoring: () =>
                {
                    StopMonitoringQueue2();
                    OnPropertyChanged(nameof(IsMonitoringQueue2));
                },
                nextItemDelegateAsync: queue2NextItemAsync);
        }

        public void StopMonitoringQueue1()
        {
            queue1Subscription?.Dispose();
            queue1Subscription = null;
            queue1SubscriptionDelete?.Dispose();
            queue1SubscriptionDelete = null;
            OnPropertyChanged(nameof(IsMonitoringQueue1));
        }

        public void StopMonitoringQueue2()
        {
            queue2Subscription?.Dispose();
            queue2Subscription = null;
            queue2SubscriptionDelete?.Dispose();
            queue2SubscriptionDelete = null;
            OnPropertyChanged(nameof(IsMonitoringQueue2));
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    queue1Subscription?.Dispose();
                    queue1SubscriptionDelete?.Dispose();
                    queue2Subscription?.Dispose();
                    queue2SubscriptionDelete?.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Holds tokenLock for the whole call, so concurrent callers wait while a refresh runs. A
        /// refresh happens on the first call in the process, when forceRefresh is set, or when the
        /// credential reports that it has expired; the new tokens are then saved through the
        /// repository. If the refresh throws, the stored user is overwritten with a null user and
        /// credential, and null is returned.
        /// </summary>
        protected async Task<string?> GetIdTokenAsync(UserInfo userInfo, FirebaseCredential credential, bool forceRefresh = false)
        {
            try
            {
                await tokenLock.WaitAsync(); // Acquire the lock

                var newCredential = credential;

                if (getTokenCount == 0 || forceRefresh || newCredential.IsExpired())
                {
                    try
                    {
                        getTokenCount++;

                        var request = new RefreshTokenRequest
                        {
                            GrantType = "refresh_token",
                            RefreshToken = credential.RefreshToken
                        };

                        var refreshResponse = await new RefreshToken(firebaseAuthConfig).ExecuteAsync(request);

                        // Keeps the original provider type; only the tokens and the expiry come
                        // from the refresh response.
                        newCredential = new FirebaseCredential()
                        {
                            ExpiresIn = refreshResponse.ExpiresIn,
                            IdToken = refreshResponse.IdToken,
                            ProviderType = credential.ProviderType,
                            RefreshToken = refreshResponse.RefreshToken
                        };

                        await delegateUserRepository.SaveUserAsync(userInfo, newCredential);
                    }
                    catch (Exception)
                    {
                        await delegateUserRepository.SaveUserAsync(null, null);
                        return null;
                    }
                }

                return newCredential.IdToken;
            }
            finally
            {
                tokenLock.Release(); // Release the lock
            }
        }

        /// <summary>
        /// Shared start logic for both slots. It throws ApplicationException when no user is signed
        /// in or the delegate is null, and does nothing when the slot is already running. Otherwise
        /// it builds both subscriptions and stores them through setSubscription. A setup error, or
        /// a later error on either stream, calls stopMonitoring.
        /// </summary>
        protected async Task StartMonitoringQueueAsync(
        string deviceName,
        string queueName,
        Func<bool> isQueueStarted,
        Action<IDisposable, IDisposable> setSubscription,
        Action stopMonitoring,
        Func<string, ValueTask<bool>> nextItemDelegateAsync)
        {
            if (!await IsSignInAsync())
            {
                throw new ApplicationException("No firebase user found");
            }

            if (nextItemDelegateAsync == null)
            {
                throw new ApplicationException("No delegate available");
            }

            // A repeat start is ignored rather than restarted, so to change the queue or device,
            // call the slot's Stop method first.
            if (!isQueueStarted())
            {
                try
                {
                    var userInfo = await GetUserInfoAsync();
                    var userId = userInfo.Uid;

                    // new documents
                    var queueSubscription = FirebaseClient.Child($"{FIREBASE_QUEUE_BASE_PATH}/{userId}/{queueName}/{deviceName}")
                            .OrderBy("printed")
                            .EqualTo(false)
                            .AsObservable<RemotePrint>()
                            // Each job is handled to the end before the next one starts, and a
                            // failure of the delegate or of the patch reaches the error handler.
                            .Select(rp => Observable.FromAsync(async () =>
                            {
                                // The server query already filters on printed == false, and this
                                // check also skips any event whose object arrives already printed,
                                // or none at all when a job leaves the filter.
                                // The delegate receives the job's request field, which
                                // RemotePrintService fills with Base64-encoded JSON.
                                bool success = (rp.Object != null && !rp.Object.printed);
                                if (success)
                                {
                                   success = await nextItemDelegateAsync(rp.Object.request);
                                }

                                // When the delegate returns false, the job stays unprinted in the
                                // database and so remains in the printed == false set.
                                if (success)
                                {
                                    // Marking the job printed takes it out of this filter. Once
                                    // its timestamp is seven days old, it falls into the cleanup
                                    // subscription's range.
                                    await SetJobAsPrintedAsync(userId, queueName, deviceName, rp.Key);
                                }
                            }))
                            .Concat()
                            .Subscribe(
                            _ => { },
                            ex => stopMonitoring() // Handle errors here
                        );

                    // old documents
                    var queueSubscriptionDelete = FirebaseClient.Child($"{FIREBASE_QUEUE_BASE_PATH}/{userId}/{queueName}/{deviceName}")
                            .OrderBy("timestamp")
                            .StartAt(new DateTimeOffset(DateTime.Now.Date.AddYears(-1)).ToUnixTimeMilliseconds())
                            .EndAt(new DateTimeOffset(DateTime.Now.Date.AddDays(-7)).ToUnixTimeMilliseconds())
                            .AsObservable<RemotePrint>()
                            .Subscribe(
                            rp => 
                            {
                                // The cleanup range is computed once, when the subscription
                                // starts, from local midnight: it runs from one year back to seven
                                // days back. For example, a job stamped eight days before the
                                // start is matched and one stamped three days before is not. Only
                                // printed matches are deleted; a deleted job comes with no object.
                                if(rp.Object != null && rp.Object.printed)
                                {
                                    DeleteOldJob(userId, queueName, deviceName, rp.Key);                                    
                                }
                            },
                            ex => stopMonitoring() // Handle errors here
                        );

                    setSubscription(queueSubscription, queueSubscriptionDelete);
                }
                catch (Exception)
                {
                    // Setup failures are not rethrown: the slot is left stopped and the returned
                    // task completes normally.
                    stopMonitoring();
                }
            }
        }

        /// <summary>
        /// The delete task is started without being awaited, so this method returns before the
        /// server responds. Nothing is deleted in read-only mode.
        /// </summary>
        private void DeleteOldJob(string userId, string queueName, string deviceName, string jobId)
        {
            if (FirebaseClient != null && !readOnly)
            {
                FirebaseClient.Child($"{FIREBASE_QUEUE_BASE_PATH}/{userId}/{queueName}/{deviceName}/{jobId}")                  
                    .DeleteAsync();
            }
        }

        private async ValueTask SetJobAsPrintedAsync(string userId, string queueName, string deviceName, string jobId)
        {
            if (FirebaseClient != null && !readOnly)
            {
                // Patches only the printed field, so the request and timestamp stay unchanged.
                await FirebaseClient.Child($"{FIREBASE_QUEUE_BASE_PATH}/{userId}/{queueName}/{deviceName}/{jobId}").PatchAsync(new { printed = true});
            }
        }

        #endregion
    }
}
