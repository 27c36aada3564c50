using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// tipo, origem and tipoParcelamento are plain ints, so a missing key reads as 0, the same as a
    /// sent 0. The status object comes from the "pagamentoExternoStatus" key.
    /// </summary>
    public class PagamentosExterno
    {

        /// <summary>
        /// Gets or sets campo id
        /// </summary>
        [JsonProperty("id")]
        public int id { get; set; }

        /// <summary>
        /// Gets or sets campo tipo
        /// </summary>
        [JsonProperty("tipo")]
        public int tipo { get; set; }

        /// <summary>
        /// Gets or sets campo origem
        /// </summary>
        [JsonProperty("origem")]
        public int origem { get; set; }

        /// <summary>
        /// Gets or sets campo tipoParcelamento
        /// </summary>
        [JsonProperty("tipoParcelamento")]
        public int tipoParcelamento { get; set; }

        /// <summary>
        /// Gets or sets campo status
        /// </summary>
        [JsonProperty("pagamentoExternoStatus")]
        public PagamentoExternoStatus pagamentoExternoStatus { get; set; }
    }
}
