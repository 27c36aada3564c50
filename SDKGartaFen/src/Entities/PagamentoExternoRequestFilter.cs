using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Every filter is a string that is left out when null, so only the criteria that were set
    /// reach the server. Ids and status travel as text, not numbers. An empty string is still sent,
    /// unlike null, and the server receives it as a criterion with an empty value.
    /// </summary>
    public class PagamentoExternoRequestFilter
    {
        /// <summary>
        /// Gets or sets terminalId
        /// </summary>
        [JsonProperty("terminalId", NullValueHandling = NullValueHandling.Ignore)]
        public string terminalId { get; set; }

        /// <summary>
        /// Gets or sets terminalFisicoId
        /// </summary>
        [JsonProperty("terminalFisicoId", NullValueHandling = NullValueHandling.Ignore)]
        public string terminalFisicoId { get; set; }

        /// <summary>
        /// Gets or sets intencaoVendaId
        /// </summary>
        [JsonProperty("intencaoVendaId", NullValueHandling = NullValueHandling.Ignore)]
        public string intencaoVendaId { get; set; }

        /// <summary>
        /// Gets or sets tipo
        /// </summary>
        [JsonProperty("tipo", NullValueHandling = NullValueHandling.Ignore)]
        public string tipo { get; set; }

        /// <summary>
        /// Gets or sets origem
        /// </summary>
        [JsonProperty("origem", NullValueHandling = NullValueHandling.Ignore)]
        public string origem { get; set; }

        /// <summary>
        /// Gets or sets status
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public string status { get; set; }

        /// <summary>
        /// Gets or sets trnNsu
        /// </summary>
        [JsonProperty("trnNsu", NullValueHandling = NullValueHandling.Ignore)]
        public string trnNsu { get; set; }

    }
}
