/*
 * Carries the operating-system version sent in an update request, and leaves it out of the JSON
 * when it is null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class CPayApiEnvironment
    {
        [JsonProperty("OSVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string OSVersion { get; set; }
    }
}
