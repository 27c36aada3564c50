/*
 * Holds a reply that carries a date string and the version messages text, read through the generic
 * response base.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class CelularAppGetDescricaoResponse : AbstractResponse<CelularAppGetDescricaoResponse>, IResponse
    {
        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("versionMessages")]
        public string VersionMessages { get; set; }
    }
}
