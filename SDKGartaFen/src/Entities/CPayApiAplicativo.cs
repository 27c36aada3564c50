/*
 * Wrapper holding one version string, sent as "Versao" and left out of the JSON when null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class CPayApiAplicativo
    {
        private string _Versao;
        [JsonProperty("Versao", NullValueHandling = NullValueHandling.Ignore)]
        public string Versao { get => _Versao; set => _Versao = value; }
    }
}
