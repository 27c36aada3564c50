/*
 * Wrapper holding one OS version string, written as "OSVersion" and left out of the JSON when
 * null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class CPayApiEnvironment
    {
        private string _OSVersion;
        [JsonProperty("OSVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string OSVersion { get => _OSVersion; set => _OSVersion = value; }
    }
}
