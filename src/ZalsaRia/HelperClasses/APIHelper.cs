using Newtonsoft.Json;

namespace ZalsaRia.HelperClasses
{
    public class APIHelper
    {
        /// <summary>
        /// A message that arrives as a quoted JSON string, as WebView results do, is unwrapped to
        /// the JSON it holds; plain JSON passes unchanged.
        /// </summary>
        public static string SantizeJsonString(string data)
        {
            if (data != null && data.StartsWith("\""))
            {
                return JsonConvert.DeserializeObject<string>(data);
            }
            return data;
        }
    }
}
