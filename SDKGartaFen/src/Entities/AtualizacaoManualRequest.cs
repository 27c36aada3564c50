/*
 * Request body with a single version string, which Newtonsoft.Json leaves out of the output when
 * it is null.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class AtualizacaoManualRequest
    {
        private string _version;

        [JsonProperty("version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get => _version; set => _version = value; }
    }
    
}
