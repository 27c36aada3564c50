/*
 * Response model with two plain strings mapped to the JSON keys data and versionMessages; a key
 * missing from the payload leaves its property null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class CelularAppGetDescricaoResponse : AbstractResponse<CelularAppGetDescricaoResponse>, IResponse
    {
        private string _data;
        private string _versionMessages;

        [JsonProperty("data")]
        public string Data { get => _data; set => _data = value; }
        [JsonProperty("versionMessages")]
        public string VersionMessages { get => _versionMessages; set => _versionMessages = value; }


    }
}
