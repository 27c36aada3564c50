/*
 * Describes a print intention: its content and reference, plus its status and the printer it is
 * bound to.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class GartaFenIntencaoImpressao
    {
        [JsonProperty("id")]
        public int id { get; set; }
        [JsonProperty("data")]
        public string data { get; set; }
        [JsonProperty("referencia")]
        public string referencia { get; set; }
        [JsonProperty("conteudo")]
        public string conteudo { get; set; }
        /// <summary>
        /// The JSON key is status, but the property name spells out which status type it holds.
        /// </summary>
        [JsonProperty("status")]
        public IntencaoImpressaoStatus intencaoImpressaoStatus { get; set; }
        [JsonProperty("impressora")]
        public Impressora impressora { get; set; }
    }
}
