/*
 * Response model read with Newtonsoft.Json, holding a data string and an Aplicativo object; an
 * absent key leaves that member null, and nothing here validates either.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class AtualizacaoManualResponse : AbstractResponse<AtualizacaoManualResponse>, IResponse
    {
        private string _data;
        private Aplicativo _aplicativo;

        [JsonProperty("data")]
        public string Data { get => _data; set => _data = value; }
        [JsonProperty("aplicativo")]
        public Aplicativo Aplicativo { get => _aplicativo; set => _aplicativo = value; }
    }
}
