/*
 * Serializes any object to compact JSON with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Setup.Bootstrapper.Helpers
{
    public static class Json
    {
        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
