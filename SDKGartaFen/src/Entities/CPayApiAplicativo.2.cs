/*
 * Carries the app version sent in an update request; a null version is left out of the JSON.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class CPayApiAplicativo
    {
        [JsonProperty("Versao", NullValueHandling = NullValueHandling.Ignore)]
        public string Versao { get; set; }
    }
}
