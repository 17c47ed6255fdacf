/*
 * Serializes any object to a JSON string with Newtonsoft.Json's default settings.
 */
using Newtonsoft.Json;

namespace ALVEZA.Cranium.AppWpf.Classes
{
    public static class JsonHelper
    {
        public static string toJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
