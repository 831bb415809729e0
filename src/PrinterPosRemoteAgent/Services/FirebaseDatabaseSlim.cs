using Newtonsoft.Json;
using PrinterPosRemoteAgent.Model;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PrinterPosRemoteAgent.Services
{
    /// <summary>
    /// Minimum required to post json to database without signin
    /// or provider dependencies.  Entirely self-contained
    /// </summary>
    public class FirebaseDatabaseSlim
    {
        #region Public Constants

        /// <summary>
        /// Put this value in a string field before writing, and the database stores its own server
        /// time in milliseconds there instead. FormatTimestamp does the substitution.
        /// </summary>
        public const string SERVER_TIMESTAMP_PLACEHOLDER = "@@TS@@";

        #endregion

        #region Private Fields

        /// <summary>
        /// The placeholders are the project id, the node path without an extension, and the query
        /// string. The ".json" suffix marks a REST request to the database. The setting
        /// FIREBASE_DATABASE_EMULATOR_HOST (host:port) points it at a local server, which takes
        /// the project id as its namespace.
        /// </summary>
        private static string DATABASE_GET_PATH_FORMAT => Environment.GetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST") is string emulatorHost && emulatorHost.Length > 0
            ? "http://" + emulatorHost + "/{1}.json?ns={0}&{2}"
            : "https://{0}.firebaseio.com/{1}.json?{2}";

        /// <summary>
        /// Realtime Database server value that the server replaces with its current time when the
        /// data is written.
        /// </summary>
        private static readonly string SERVER_TIMESTAMP = "{\".sv\": \"timestamp\"}";

        private string accessToken;

        private string databaseproject_id;

        private string firebaseToken;

        private HttpClient httpClient;

        #endregion

        #region Public Constructors

        /// <summary>
        /// When no client is passed, a new HttpClient is created; a client that is passed in is
        /// used as it is.
        /// </summary>
        public FirebaseDatabaseSlim(
                        string databaseproject_id = "",
                        string accessToken = "",
                        string firebaseToken = "",
                        HttpClient httpClientProvider = null)
        {
            if(httpClientProvider == null)
            {
                httpClient = new HttpClient();
            }
            else
            {
                httpClient = httpClientProvider;
            }

            // Adds to the client's default headers, so the JSON Accept value applies to every
            // later request sent through that client, including requests made outside this class.
            httpClient.DefaultRequestHeaders.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
            this.databaseproject_id = databaseproject_id;
            this.accessToken = accessToken;
            this.firebaseToken = firebaseToken;
        }

        #endregion

        #region Public Methods

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Returns true only for a success status code. Unlike the other methods, send errors are
        /// not caught here and reach the caller.
        /// </summary>
        public async Task<bool> DeleteAsync(string path, string authorizationheader = null)
        {
            bool returnCode = false;

            var queryBuilder = GetDefaultQueryBuilder("");

            using (var request =
                new HttpRequestMessage(
                    method: HttpMethod.Delete,
                    requestUri: string.Format(DATABASE_GET_PATH_FORMAT,
                                                databaseproject_id,
                                                path,
                                                queryBuilder.ToQueryString())))
            {
                if (!string.IsNullOrWhiteSpace(authorizationheader))
                {
                    request.Headers.Add("Authorization", authorizationheader);
                }

                using (var response = await httpClient.SendAsync(request))
                {
                    returnCode = response.IsSuccessStatusCode;
                }
            }

            return returnCode;
        }

        /// <summary>
        /// Parses whatever GetJsonAsync returned, so the body of a non-success response is also
        /// parsed as T; when the request itself failed, the result is default(T).
        /// </summary>
        public async Task<T> GetAsync<T>(string path, QueryBuilder query)
        {
            var json = await GetJsonAsync(path, query);
            return json == null ? default : FromJson<T>(json);
        }

        /// <summary>
        /// QueryBuilder.New receives the initial query and both tokens given to the constructor,
        /// and produces the query string that every request method appends.
        /// </summary>
        public QueryBuilder GetDefaultQueryBuilder(string initialQuery = "")
        {
            return QueryBuilder.New(initialQuery, accessToken, firebaseToken);
        }

        /// <summary>
        /// Returns the response body whatever the status code, so error bodies also come back as
        /// text. It returns null only when sending or reading throws.
        /// </summary>
        public async Task<string> GetJsonAsync(string path, QueryBuilder query, string authorizationheader = null)
        {
            string? serverResponse = null;

            try
            {
                using (var request =
                    new HttpRequestMessage(
                        method: HttpMethod.Get,
                        requestUri: string.Format(DATABASE_GET_PATH_FORMAT,
                                                    databaseproject_id,
                                                    path,
                                                    query.ToQueryString())))
                {
                    if (!string.IsNullOrWhiteSpace(authorizationheader))
                    {
                        request.Headers.Add("Authorization", authorizationheader);
                    }

                    using (var response = await httpClient.SendAsync(request))
                    {
                        serverResponse = await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception)
            {

            }

            return serverResponse;
        }

        /// <summary>
        /// PATCH updates only the fields present in content. The response body is parsed as
        /// TResponse whatever the status, and any exception during the send or the parse returns
        /// default(TResponse).
        /// </summary>
        public async Task<TResponse> PatchWithResponseAsync<TResponse, TRequest>(string path, TRequest content, string authorizationheader = null)
        {
            var responseDefault = default(TResponse);
            var query = GetDefaultQueryBuilder("");
            // Serialized before the try block, so a serialization error reaches the caller instead
            // of becoming default.
            string json = ToJson<TRequest>(content);

            try
            {
                using (var request =
                    new HttpRequestMessage(
                        method: HttpMethod.Patch,
                        requestUri: string.Format(DATABASE_GET_PATH_FORMAT,
                                                    databaseproject_id,
                                                    path,
                                                    query.ToQueryString())))

                {
                    if (!string.IsNullOrWhiteSpace(authorizationheader))
                    {
                        request.Headers.Add("Authorization", authorizationheader);
                    }

                    request.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                    using (var response = await httpClient.SendAsync(request))
                    {
                        var resp = await response.Content.ReadAsStringAsync();
                        responseDefault = FromJson<TResponse>(resp);
                    }
                }
            }
            catch (Exception)
            {

            }

            return responseDefault;
        }

        /// <summary>
        /// POST stores the content as a new child under path with a key that the database
        /// generates, which is how each print job gets its id. Returns true only for a success
        /// status; exceptions while sending give false.
        /// </summary>
        public async Task<bool> PostAsync<T>(string path, T content, string authorizationheader = null)
        {

            bool operationCompleted = false;
            var query = GetDefaultQueryBuilder("");
            string json = ToJson<T>(content);

            try
            {
                using (var request =
                        new HttpRequestMessage(
                            method: HttpMethod.Post,
                            requestUri: string.Format(DATABASE_GET_PATH_FORMAT,
                                                        databaseproject_id,
                                                        path,
                                                        query.ToQueryString())))

                {
                    if (!string.IsNullOrWhiteSpace(authorizationheader))
                    {
                        request.Headers.Add("Authorization", authorizationheader);
                    }

                    request.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                    using (var response = await httpClient.SendAsync(request))
                    {
                        operationCompleted = response.IsSuccessStatusCode;
                    }
                }
            }
            catch (Exception)
            {

            }

            return operationCompleted;
        }

        /// <summary>
        /// PUT replaces the whole node at path with content. Returns true only for a success
        /// status.
        /// </summary>
        public async Task<bool> PutAsync<T>(string path, T content, string authorizationheader = null)
        {

            bool operationCompleted = false;
            var query = GetDefaultQueryBuilder("");
            string json = ToJson<T>(content);

            try
            {
                using (var request =
                        new HttpRequestMessage(
                        method: HttpMethod.Put,
                        requestUri: string.Format(DATABASE_GET_PATH_FORMAT,
                                                    databaseproject_id,
                                                    path,
                                                    query.ToQueryString())))
                {
                    if (!string.IsNullOrWhiteSpace(authorizationheader))
                    {
                        request.Headers.Add("Authorization", authorizationheader);
                    }

                    request.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                    using (var response = await httpClient.SendAsync(request))
                    {
                        operationCompleted = response.IsSuccessStatusCode;
                    }
                }
            }
            catch (Exception)
            {

            }

            return operationCompleted;
        }

        /// <summary>
        /// Works like PutAsync but parses the response body as TResponse instead of checking the
        /// status, and returns default(TResponse) if sending or parsing throws.
        /// </summary>
        public async Task<TResponse> PutWithResponseAsync<TResponse, TRequest>(string path, TRequest content, string authorizationheader = null)
        {
            var responseDefault = default(TResponse);
            var query = GetDefaultQueryBuilder("");
            string json = ToJson<TRequest>(content);

            try
            {
                using (var request =
                        new HttpRequestMessage(
                        method: HttpMethod.Put,
                        requestUri: string.Format(DATABASE_GET_PATH_FORMAT,
                                                    databaseproject_id,
                                                    path,
                                                    query.ToQueryString())))
                {
                    if (!string.IsNullOrWhiteSpace(authorizationheader))
                    {
                        request.Headers.Add("Authorization", authorizationheader);
                    }

                    request.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                    using (var response = await httpClient.SendAsync(request))
                    {
                        var resp = await response.Content.ReadAsStringAsync();
                        responseDefault = FromJson<TResponse>(resp);
                    }
                }
            }
            catch (Exception)
            {

            }

            return responseDefault;
        }

        #endregion

        #region Private Methods

        private static string FormatTimestamp(string json)
        {
            string returnValue = json;

            if (!string.IsNullOrWhiteSpace(json))
            {
                returnValue = json.Replace($"\"{SERVER_TIMESTAMP_PLACEHOLDER}\"", SERVER_TIMESTAMP);
            }

            return returnValue;
        }

        private static string ToJson<T>(T objectValue)
        {
            return FormatTimestamp(JsonConvert.SerializeObject(objectValue));
        }

        #endregion
    }

}
