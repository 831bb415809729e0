/*
 * Reads JSON print jobs back as the right record type by checking which keys are present. An
 * HtmlSourceCode key gives PrintHtmlJob, a PathAndFileName key gives PrintFileJob, and anything
 * else gives a plain PrintJob.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrinterPosBlazor.Model;
public class PrintJobConverter : JsonConverter
{
    /// <summary>
    /// Because CanWrite is false, Newtonsoft never calls WriteJson and writes jobs with its default
    /// serialization.
    /// </summary>
    public override bool CanWrite => false;

    public override bool CanConvert(Type objectType)
    {
        return typeof(PrintJob).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType,
        object existingValue, JsonSerializer serializer)
    {
        JObject jo = JObject.Load(reader);
        PrintJob? target;
        // HtmlSourceCode is checked first, so an object with both keys becomes a PrintHtmlJob. A
        // key whose JSON value is null still counts as present.
        if (jo["HtmlSourceCode"] != null)
        {
            target = new PrintHtmlJob();
        }
        else
        {
            if (jo["PathAndFileName"] != null)
            {
                target = new PrintFileJob();
            }
            else
            {
                target = new PrintJob();
            }
        }
        // Filling the instance created here, instead of calling Deserialize, keeps Newtonsoft from
        // calling this converter again.
        serializer.Populate(jo.CreateReader(), target);

        return target;
    }

    public override void WriteJson(JsonWriter writer, object value,
        JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }
}
