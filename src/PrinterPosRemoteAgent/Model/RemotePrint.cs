/*
 * A cloud print job as stored under printqueues/{uid}/{queue}/{device}/{jobId}: whether it was
 * printed, the server timestamp in Unix milliseconds, and the Base64 JSON print request.
 */
namespace PrinterPosRemoteAgent.Model;

public class RemotePrint
{
    public bool printed { get; set; }

    public string timestamp { get; set; }

    public string request { get; set; }
}
