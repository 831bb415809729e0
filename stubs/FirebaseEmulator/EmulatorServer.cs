/*
 * Local stand-in for the Firebase Auth and Realtime Database servers. It signs seed users in with
 * e-mail and password, issues and refreshes tokens, and serves one JSON tree over the database's
 * REST protocol (/{path}.json) to requests with a valid auth token: GET with
 * orderBy/equalTo/startAt/endAt, PUT, PATCH, POST (time-ordered keys) and DELETE, replacing
 * {".sv":"timestamp"} with the server time. Errors are answered as Firebase answers them.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FirebaseEmulator;

public class EmulatorServer
{
    private const int TOKEN_LIFETIME_SECONDS = 3600;
    private readonly Dictionary<string, JObject> users = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, (string Uid, DateTime Expires)> idTokens = new();
    private readonly ConcurrentDictionary<string, string> refreshTokens = new();
    private readonly object treeLock = new();
    private JObject tree;
    private long lastPushTime;
    private int pushCounter;

    public EmulatorServer(string seedPath)
    {
        var seed = JObject.Parse(File.ReadAllText(seedPath));
        foreach (JObject user in seed["users"] ?? new JArray())
        {
            users[(string)user["email"]] = user;
        }
        tree = seed["database"] as JObject ?? new JObject();
    }

    /// <summary>Builds the app on the given builder; tests start it in-process with their own --urls.</summary>
    public static WebApplication Build(WebApplicationBuilder builder, string seedPath)
    {
        var server = new EmulatorServer(seedPath);
        var app = builder.Build();
        app.MapPost("/identitytoolkit.googleapis.com/v1/accounts:signInWithPassword", server.SignInAsync);
        app.MapPost("/securetoken.googleapis.com/v1/token", server.RefreshAsync);
        app.Map("/{**path}", server.DatabaseAsync);
        return app;
    }

    private static IResult Error(int status, string message) =>
        Results.Json(new { error = new { code = status, message, errors = new[] { new { message, domain = "global", reason = "invalid" } } } }, statusCode: status);

    /// <summary>
    /// Tokens here are random 48-character hex strings kept in memory, unlike Firebase, whose ID
    /// tokens are signed JWTs.
    /// </summary>
    private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

    private string IssueIdToken(string uid)
    {
        var token = NewToken();
        idTokens[token] = (uid, DateTime.UtcNow.AddSeconds(TOKEN_LIFETIME_SECONDS));
        return token;
    }

    private async Task<IResult> SignInAsync(HttpRequest request)
    {
        var body = JObject.Parse(await new StreamReader(request.Body).ReadToEndAsync());
        if (!users.TryGetValue((string)body["email"] ?? string.Empty, out var user))
        {
            return Error(400, "EMAIL_NOT_FOUND");
        }
        if ((string)user["password"] != (string)body["password"])
        {
            return Error(400, "INVALID_PASSWORD");
        }
        var uid = (string)user["uid"];
        var refreshToken = NewToken();
        refreshTokens[refreshToken] = uid;
        return Results.Json(new
        {
            kind = "identitytoolkit#VerifyPasswordResponse",
            localId = uid,
            email = (string)user["email"],
            displayName = (string)user["displayName"] ?? string.Empty,
            idToken = IssueIdToken(uid),
            registered = true,
            refreshToken,
            expiresIn = TOKEN_LIFETIME_SECONDS.ToString(),
        });
    }

    private async Task<IResult> RefreshAsync(HttpRequest request)
    {
        var form = await request.ReadFormAsync();
        if (form["grant_type"] != "refresh_token")
        {
            return Error(400, "INVALID_GRANT_TYPE");
        }
        if (!refreshTokens.TryGetValue(form["refresh_token"].ToString(), out var uid))
        {
            return Error(400, "INVALID_REFRESH_TOKEN");
        }
        return Results.Json(new
        {
            expires_in = TOKEN_LIFETIME_SECONDS.ToString(),
            token_type = "Bearer",
            refresh_token = form["refresh_token"].ToString(),
            id_token = IssueIdToken(uid),
            user_id = uid,
            project_id = "emulator",
        });
    }

    private async Task<IResult> DatabaseAsync(HttpRequest request, string path)
    {
        if (path == null || !path.EndsWith(".json"))
        {
            return Results.NotFound();
        }
        // Here any unexpired ID token may read and write the whole tree, while the real database
        // also applies its security rules.
        if (!idTokens.TryGetValue(request.Query["auth"].ToString(), out var token) || token.Expires < DateTime.UtcNow)
        {
            return Results.Json(new { error = "Permission denied" }, statusCode: 401);
        }
        var segments = path[..^".json".Length].Split('/', StringSplitOptions.RemoveEmptyEntries);
        JToken body = null;
        if (request.ContentLength > 0 || request.Method != HttpMethods.Get && request.Method != HttpMethods.Delete)
        {
            try
            {
                body = ReplaceServerValues(JToken.Parse(await new StreamReader(request.Body).ReadToEndAsync()));
            }
            catch (JsonException)
            {
                return Results.Json(new { error = "Invalid data; couldn't parse JSON object, array, or value." }, statusCode: 400);
            }
        }

        lock (treeLock)
        {
            switch (request.Method)
            {
                case "GET":
                    return Json(Filter(Get(segments), request.Query));
                case "PUT":
                    Set(segments, body);
                    return Json(body);
                case "PATCH":
                    if (body is not JObject patch)
                    {
                        return Results.Json(new { error = "Invalid data; couldn't parse JSON object." }, statusCode: 400);
                    }
                    foreach (var property in patch.Properties())
                    {
                        Set([.. segments, property.Name], property.Value);
                    }
                    return Json(patch);
                case "POST":
                    var key = NewPushKey();
                    Set([.. segments, key], body);
                    return Json(new JObject { ["name"] = key });
                case "DELETE":
                    Set(segments, null);
                    return Json(JValue.CreateNull());
                default:
                    return Results.StatusCode(405);
            }
        }
    }

    private static IResult Json(JToken token) => Results.Content((token ?? JValue.CreateNull()).ToString(Formatting.None), "application/json");

    private JToken ReplaceServerValues(JToken token)
    {
        if (token is JObject obj)
        {
            // Only the timestamp server value is replaced here; Firebase's increment server value
            // would be stored as the object that was written.
            if (obj.Count == 1 && (string)obj[".sv"] == "timestamp")
            {
                return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }
            foreach (var property in obj.Properties().ToList())
            {
                property.Value = ReplaceServerValues(property.Value);
            }
        }
        return token;
    }

    /// <summary>Keys that sort in the order they were made: the time, then a counter within the same millisecond.</summary>
    private string NewPushKey()
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        pushCounter = now == lastPushTime ? pushCounter + 1 : 0;
        lastPushTime = now;
        // Push keys here are a dash, 14 time digits, a 4-digit counter and 4 hex characters,
        // unlike Firebase's 20-character push IDs.
        return $"-{now:D14}{pushCounter:D4}{NewToken()[..4]}";
    }

    private JToken Get(string[] segments)
    {
        JToken node = tree;
        foreach (var segment in segments)
        {
            node = (node as JObject)?[segment];
        }
        return node;
    }

    /// <summary>Writes a value at a path, creating parents; null removes it and parents left empty.</summary>
    private void Set(string[] segments, JToken value)
    {
        if (segments.Length == 0)
        {
            tree = value as JObject ?? new JObject();
            return;
        }
        var parents = new List<JObject> { tree };
        foreach (var segment in segments[..^1])
        {
            var parent = parents[^1];
            if (parent[segment] is not JObject child)
            {
                if (value == null || value.Type == JTokenType.Null)
                {
                    return;
                }
                parent[segment] = child = new JObject();
            }
            parents.Add(child);
        }
        if (value == null || value.Type == JTokenType.Null)
        {
            parents[^1].Remove(segments[^1]);
            for (var i = parents.Count - 1; i > 0 && parents[i].Count == 0; i--)
            {
                parents[i - 1].Remove(segments[i - 1]);
            }
        }
        else
        {
            parents[^1][segments[^1]] = value.DeepClone();
        }
    }

    private static JToken Filter(JToken node, IQueryCollection query)
    {
        // Here equalTo, startAt and endAt without orderBy are ignored and the whole node comes
        // back, where Firebase answers such a request with an error.
        if (!query.ContainsKey("orderBy") || node is not JObject children)
        {
            return node;
        }
        var orderBy = JsonConvert.DeserializeObject<string>(query["orderBy"]!);
        JToken Value(JProperty child) => orderBy switch
        {
            "$key" => child.Name,
            "$value" => child.Value,
            _ => (child.Value as JObject)?.SelectToken(orderBy.Replace('/', '.')),
        };
        JToken Bound(string name) => query.ContainsKey(name) ? JToken.Parse(query[name]!) : null;
        var equalTo = Bound("equalTo");
        var startAt = Bound("startAt");
        var endAt = Bound("endAt");
        var result = new JObject();
        foreach (var child in children.Properties().OrderBy(Value, Comparer<JToken>.Create(Compare)))
        {
            var value = Value(child);
            if ((equalTo == null || Compare(value, equalTo) == 0)
                && (startAt == null || Compare(value, startAt) >= 0)
                && (endAt == null || Compare(value, endAt) <= 0))
            {
                result.Add(child.Name, child.Value.DeepClone());
            }
        }
        return result;
    }

    /// <summary>Firebase's order: null, false, true, numbers, strings, then objects.</summary>
    private static int Compare(JToken a, JToken b)
    {
        static int Rank(JToken t) => t?.Type switch
        {
            null or JTokenType.Null => 0,
            JTokenType.Boolean => (bool)t ? 2 : 1,
            JTokenType.Integer or JTokenType.Float => 3,
            JTokenType.String => 4,
            _ => 5,
        };
        var rank = Rank(a).CompareTo(Rank(b));
        if (rank != 0)
        {
            return rank;
        }
        return Rank(a) switch
        {
            3 => ((double)a).CompareTo((double)b),
            4 => string.CompareOrdinal((string)a, (string)b),
            _ => 0,
        };
    }
}
