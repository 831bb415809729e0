/*
 * The user's print token and queues, plus a server timestamp string that is exposed as a DateTime
 * parsed from Unix milliseconds.
 */
namespace PrinterPosBlazor.Model;
public class PrintUserInfo
{
    public const string SERVER_TIMESTAMP_PLACEHOLDER = "@@TS@@";
    public string PrintToken { get; set; }
    public List<PrintQueue> Queues { get; set; }
    public string Timestamp { get; set; }

    public static readonly DateTime DEFAULT_DATE = new DateTime(1970, 1, 1);
    public DateTime TimestampDate
    {
        get
        {
            DateTime targetDate = PrintUserInfo.DEFAULT_DATE;
            // A placeholder, blank or non-numeric timestamp falls back to DEFAULT_DATE. For
            // example, "1000" gives one second after the Unix epoch.
            if (Timestamp != PrintUserInfo.SERVER_TIMESTAMP_PLACEHOLDER
                && !string.IsNullOrWhiteSpace(Timestamp)
                && long.TryParse(Timestamp, out long timestampMilliseconds))
            {
                // The result has Unspecified kind but holds UTC time. Values outside the range
                // that FromUnixTimeMilliseconds accepts throw.
                targetDate = DateTimeOffset.FromUnixTimeMilliseconds(timestampMilliseconds).DateTime;
            }
            return targetDate;
        }
    }

}
