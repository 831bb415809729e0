/*
 * Stand-in for the Firebase Realtime Database .NET client library (not served by the package
 * source): only the members PrinterPos calls. It speaks the database's REST protocol
 * (/{path}.json with auth, orderBy, equalTo, startAt and endAt). The setting
 * FIREBASE_DATABASE_EMULATOR_HOST (host:port) points it at a local server, naming the database by
 * the first label of the base address's host (?ns=). AsObservable polls the query and emits each
 * matching child when it first appears or changes, and an event with no object when it leaves.
 */
using System.Reactive.Linq;
using System.Text;
using Firebase.Database.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseOptions
    {
        public Func<Task<string>> AuthTokenAsyncFactory { get; set; }
    }

    public class FirebaseEvent<T>
    {
        public FirebaseEvent(string key, T obj)
        {
            Key = key;
            Object = obj;
        }

        public string Key { get; }
        public T Object { get; }
    }

    public class FirebaseClient
    {
        internal static readonly HttpClient HttpClient = new();

        public FirebaseClient(string baseUrl, FirebaseOptions options = null)
        {
            BaseUrl = baseUrl;
            Options = options ?? new FirebaseOptions();
        }

        public string BaseUrl { get; }

        internal FirebaseOptions Options { get; }

        internal static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(500);

        public FirebaseQuery Child(string path) => new(this, path.Trim('/'), []);

        /// <summary>The REST address of a path, with the emulator's namespace and the auth token.</summary>
        internal async Task<string> BuildUrlAsync(string path, IEnumerable<string> parameters)
        {
            var query = new List<string>();
            var root = BaseUrl.TrimEnd('/');
            var emulatorHost = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST");
            if (!string.IsNullOrWhiteSpace(emulatorHost))
            {
                root = $"http://{emulatorHost}";
                query.Add("ns=" + new Uri(BaseUrl).Host.Split('.')[0]);
            }
            if (Options.AuthTokenAsyncFactory != null)
            {
                query.Add("auth=" + Uri.EscapeDataString(await Options.AuthTokenAsyncFactory() ?? string.Empty));
            }
            query.AddRange(parameters);
            return $"{root}/{path}.json?{string.Join("&", query)}";
        }
    }
}

namespace Firebase.Database.Query
{
    public class FirebaseQuery
    {
        private readonly FirebaseClient client;
        private readonly string path;
        private readonly string[] parameters;

        internal FirebaseQuery(FirebaseClient client, string path, string[] parameters)
        {
            this.client = client;
            this.path = path;
            this.parameters = parameters;
        }

        public FirebaseQuery OrderBy(string childName) => With("orderBy", JsonConvert.SerializeObject(childName));

        public FirebaseQuery EqualTo(bool value) => With("equalTo", JsonConvert.SerializeObject(value));

        public FirebaseQuery StartAt(long value) => With("startAt", value.ToString());

        public FirebaseQuery EndAt(long value) => With("endAt", value.ToString());

        public async Task<T> OnceSingleAsync<T>() => JsonConvert.DeserializeObject<T>(await SendAsync(HttpMethod.Get, null));

        public Task PatchAsync<T>(T data) => SendAsync(HttpMethod.Patch, data);

        public Task DeleteAsync() => SendAsync(HttpMethod.Delete, null);

        /// <summary>
        /// Polls the query and emits each child whose value is new or changed since the last poll,
        /// and a delete event (no object) for each child that has left it; the first failure ends
        /// the stream with OnError.
        /// </summary>
        public IObservable<FirebaseEvent<T>> AsObservable<T>()
        {
            return Observable.Create<FirebaseEvent<T>>(async (observer, cancellationToken) =>
            {
                var seen = new Dictionary<string, string>();
                try
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        var children = JsonConvert.DeserializeObject<JObject>(await SendAsync(HttpMethod.Get, null)) ?? new JObject();
                        foreach (var child in children.Properties())
                        {
                            var text = child.Value.ToString(Formatting.None);
                            if (!seen.TryGetValue(child.Name, out var before) || before != text)
                            {
                                seen[child.Name] = text;
                                observer.OnNext(new FirebaseEvent<T>(child.Name, child.Value.ToObject<T>()));
                            }
                        }
                        foreach (var gone in seen.Keys.Where(key => children.Property(key) == null).ToList())
                        {
                            seen.Remove(gone);
                            observer.OnNext(new FirebaseEvent<T>(gone, default));
                        }
                        await Task.Delay(FirebaseClient.PollInterval, cancellationToken);
                    }
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                }
            });
        }

        private FirebaseQuery With(string name, string value) => new(client, path, [.. parameters, $"{name}={Uri.EscapeDataString(value)}"]);

        private async Task<string> SendAsync(HttpMethod method, object data)
        {
            using var request = new HttpRequestMessage(method, await client.BuildUrlAsync(path, parameters));
            if (data != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            }
            using var response = await FirebaseClient.HttpClient.SendAsync(request);
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Firebase answered {(int)response.StatusCode}: {body}");
            }
            return body;
        }
    }
}
