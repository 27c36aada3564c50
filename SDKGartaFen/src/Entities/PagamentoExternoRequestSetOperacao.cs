using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// All three members are value types, so they are always serialized. gerarAleatorio goes out as
    /// false and unset ids as 0.
    /// </summary>
    public class PagamentoExternoRequestSetOperacao
    {
        /// <summary>
        /// Gets or sets pagamentoExternoId
        /// </summary> 
        [JsonProperty("pagamentoExternoId", NullValueHandling = NullValueHandling.Ignore)]
        public int pagamentoExternoId { get; set; }

        /// <summary>
        /// Gets or sets intencaoVendaId
        /// </summary> 
        [JsonProperty("intencaoVendaId", NullValueHandling = NullValueHandling.Ignore)]
        public int intencaoVendaId { get; set; }

        /// <summary>
        /// Gets or sets gerarAleatorio
        /// </summary> 
        [JsonProperty("gerarAleatorio", NullValueHandling = NullValueHandling.Ignore)]
        public bool gerarAleatorio { get; set; }

    }
}
