/*
 * Serializes to indented JSON that leaves out null properties. It deserializes to T but returns
 * the result as dynamic, so member access on it is bound at run time.
 */
using Newtonsoft.Json;

namespace CyroTro.Utils
{
    public class SOLRITRAJsonConvert
    {
        public static string SerializeObject(object value)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(value, Formatting.Indented, settings);
        }

        public static dynamic DeserializeObject<T>(string mensagemJson)
        {
            return JsonConvert.DeserializeObject<T>(mensagemJson);
        }
    }
}
