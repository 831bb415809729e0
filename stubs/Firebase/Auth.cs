/*
 * Stand-in for the Firebase Auth .NET client library (not served by the package source): only the
 * members PrinterPos calls. It speaks Firebase Auth's REST protocol: e-mail and password sign-in
 * (accounts:signInWithPassword) and token refresh (securetoken .../token). The setting
 * FIREBASE_AUTH_EMULATOR_HOST (host:port) points it at a local server instead of Google's.
 */
using System.Net.Http.Json;
using Firebase.Auth.Providers;
using Firebase.Auth.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Auth
{
    public enum FirebaseProviderType
    {
        EmailAndPassword
    }

    public class FirebaseAuthException : Exception
    {
        /// <summary>The message is the error Firebase answered with, e.g. INVALID_PASSWORD.</summary>
        public FirebaseAuthException(string reason) : base(reason)
        {
        }
    }

    public class FirebaseCredential
    {
        public DateTime Created { get; set; } = DateTime.Now;
        public int ExpiresIn { get; set; }
        public string IdToken { get; set; }
        public FirebaseProviderType ProviderType { get; set; }
        public string RefreshToken { get; set; }

        public bool IsExpired() => DateTime.Now >= Created.AddSeconds(ExpiresIn);
    }

    public class UserInfo
    {
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string FederatedId { get; set; }
        public string FirstName { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsEmailVerified { get; set; }
        public string LastName { get; set; }
        public string PhotoUrl { get; set; }
        public string Uid { get; set; }
    }

    public class User
    {
        public User(UserInfo info, FirebaseCredential credential)
        {
            Info = info;
            Credential = credential;
        }

        public FirebaseCredential Credential { get; }
        public UserInfo Info { get; }
    }

    /// <summary>Reads and writes the signed-in user through the configured repository.</summary>
    public class UserManager
    {
        private readonly IUserRepository repository;

        public UserManager(IUserRepository repository)
        {
            this.repository = repository;
        }

        public async Task<(UserInfo, FirebaseCredential)> GetUserAsync()
        {
            if (!await repository.UserExistsAsync())
            {
                return (null, null);
            }
            return await repository.ReadUserAsync();
        }

        public Task SaveNewUserAsync(User user) => repository.SaveUserAsync(user);

        public Task DeleteExistingUserAsync() => repository.DeleteUserAsync();
    }

    public class FirebaseAuthConfig
    {
        private UserManager userManager;

        public string ApiKey { get; set; }
        public string AuthDomain { get; set; }
        public FirebaseAuthProvider[] Providers { get; set; }
        public IUserRepository UserRepository { get; set; }
        public UserManager UserManager => userManager ??= new UserManager(UserRepository);

        internal static HttpClient HttpClient { get; } = new();

        /// <summary>Address of a Google API, or of the local server that FIREBASE_AUTH_EMULATOR_HOST names.</summary>
        internal string GetApiUrl(string hostAndPath)
        {
            var emulatorHost = Environment.GetEnvironmentVariable("FIREBASE_AUTH_EMULATOR_HOST");
            var root = string.IsNullOrWhiteSpace(emulatorHost) ? "https://" : $"http://{emulatorHost}/";
            return $"{root}{hostAndPath}?key={Uri.EscapeDataString(ApiKey)}";
        }

        /// <summary>Posts a request and returns the JSON answer, throwing FirebaseAuthException with Firebase's error message.</summary>
        internal async Task<JObject> PostAsync(string hostAndPath, HttpContent content)
        {
            using var response = await HttpClient.PostAsync(GetApiUrl(hostAndPath), content);
            var json = JObject.Parse(await response.Content.ReadAsStringAsync());
            if (!response.IsSuccessStatusCode)
            {
                throw new FirebaseAuthException((string)json.SelectToken("error.message") ?? response.StatusCode.ToString());
            }
            return json;
        }
    }

    public class FirebaseAuthClient
    {
        private readonly FirebaseAuthConfig config;

        public FirebaseAuthClient(FirebaseAuthConfig config)
        {
            this.config = config;
        }

        /// <summary>Signs in with the configured e-mail provider and stores the user in the repository.</summary>
        public async Task<User> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            var provider = config.Providers?.OfType<EmailProvider>().FirstOrDefault()
                ?? throw new InvalidOperationException("No e-mail provider configured");
            var user = await provider.SignInUserAsync(config, email, password);
            await config.UserManager.SaveNewUserAsync(user);
            // Returns the User itself, where the library's client returns a UserCredential that
            // carries the user.
            return user;
        }

        public Task SignOutAsync() => config.UserManager.DeleteExistingUserAsync();
    }
}

namespace Firebase.Auth.Providers
{
    public abstract class FirebaseAuthProvider
    {
    }

    public class EmailProvider : FirebaseAuthProvider
    {
        internal async Task<User> SignInUserAsync(FirebaseAuthConfig config, string email, string password)
        {
            var json = await config.PostAsync("identitytoolkit.googleapis.com/v1/accounts:signInWithPassword",
                JsonContent.Create(new { email, password, returnSecureToken = true }));
            var info = new UserInfo
            {
                Uid = (string)json["localId"],
                Email = (string)json["email"],
                DisplayName = (string)json["displayName"],
                IsEmailVerified = (bool?)json["emailVerified"] ?? false,
            };
            var credential = new FirebaseCredential
            {
                IdToken = (string)json["idToken"],
                RefreshToken = (string)json["refreshToken"],
                ExpiresIn = int.Parse((string)json["expiresIn"]),
                ProviderType = FirebaseProviderType.EmailAndPassword,
            };
            return new User(info, credential);
        }
    }
}

namespace Firebase.Auth.Repository
{
    public interface IUserRepository
    {
        Task DeleteUserAsync();

        Task<(UserInfo, FirebaseCredential)> ReadUserAsync();

        Task SaveUserAsync(User user);

        Task<bool> UserExistsAsync();
    }
}

namespace Firebase.Auth.Requests
{
    public class RefreshTokenRequest
    {
        public string GrantType { get; set; }
        public string RefreshToken { get; set; }
    }

    public class RefreshTokenResponse
    {
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("id_token")]
        public string IdToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }

    /// <summary>Exchanges a refresh token for a new ID token.</summary>
    public class RefreshToken
    {
        private readonly FirebaseAuthConfig config;

        public RefreshToken(FirebaseAuthConfig config)
        {
            this.config = config;
        }

        public async Task<RefreshTokenResponse> ExecuteAsync(RefreshTokenRequest request)
        {
            var json = await config.PostAsync("securetoken.googleapis.com/v1/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = request.GrantType,
                ["refresh_token"] = request.RefreshToken ?? string.Empty,
            }));
            return json.ToObject<RefreshTokenResponse>();
        }
    }
}
