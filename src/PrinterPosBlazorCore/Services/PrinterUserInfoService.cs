/*
 * Reads the signed-in user's print info from userInfo/{uid} in the cloud database: the print
 * token, the timestamp and the queues, each stored as {queueName: "device1,device2"}. Signed out,
 * there is no info.
 */
using Newtonsoft.Json.Linq;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Services;
using PrinterPosRemoteAgent;
using PrinterPosRemoteAgent.Services;

namespace PrinterPosBlazorCore.Services;

/// <summary>
/// Gets the user from the authentication service, opens a database client with the user's current
/// ID token, reads one JSON object at the user's path and maps its fields onto a PrintUserInfo.
/// </summary>
public class PrinterUserInfoService : IPrinterUserInfoService
{
    private readonly IAuthenticationService authenticationService;

    public PrinterUserInfoService(IAuthenticationService authenticationService)
    {
        this.authenticationService = authenticationService;
    }

    public async ValueTask<PrintUserInfo> GetPrinterUserInfoAsync()
    {
        var user = await authenticationService.GetUserInfoAsync();
        // A missing user or a blank Uid returns null before any token or database call.
        if (string.IsNullOrWhiteSpace(user?.Uid))
        {
            return null;
        }

        // A new client is made on each call, so it carries the token fetched just now.
        var database = new FirebaseDatabaseSlim(authenticationService.RemoteDatabaseName, firebaseToken: await authenticationService.GetCurrentUserIdTokenAsync());
        var info = await database.GetAsync<JObject>($"{MonitorAgent.FIREBASE_USER_INFO_BASE_PATH}/{user.Uid}", database.GetDefaultQueryBuilder());
        if (info == null)
        {
            return null;
        }

        // For example, queues {"Q1": "dev1,dev2"} give queue Q1 with devices dev1 and dev2. A null
        // queue value gives one empty device name, and a missing queues object gives an empty
        // list.
        return new PrintUserInfo
        {
            PrintToken = (string)info["printToken"],
            Timestamp = (string)info["timestamp"],
            Queues = (info["queues"] as JObject)?.Properties()
                .Select(queue => new PrintQueue { Name = queue.Name, Devices = ((string)queue.Value ?? string.Empty).Split(',').ToList() })
                .ToList() ?? new List<PrintQueue>(),
        };
    }
}
