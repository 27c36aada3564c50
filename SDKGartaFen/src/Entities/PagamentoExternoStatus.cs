using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// This has the same id/nome shape as IntencaoVendaStatus. A missing key leaves id at 0.
    /// </summary>
    public class PagamentoExternoStatus
    {

        /// <summary>
        /// Gets or sets campo id
        /// </summary>
        [JsonProperty("id")]
        public int id { get; set; }

        /// <summary>
        /// Gets or sets campo nome
        /// </summary>
        [JsonProperty("nome")]
        public string nome { get; set; }
    }
}
