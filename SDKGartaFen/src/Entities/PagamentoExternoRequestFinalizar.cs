using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Leaving a string member null removes its key from the body, while an empty string keeps the
    /// key. pagamentoExternoId, intencaoVendaId, latitude and longitude are value types and never
    /// null. They are always written despite NullValueHandling.Ignore, so an unset id goes out as 0
    /// and an unset position as 0.0 for both coordinates.
    /// </summary>
    public class PagamentoExternoRequestFinalizar
    {
        /// <summary>
        /// Gets or sets idUnico
        /// </summary> 
        [JsonProperty("idUnico", NullValueHandling = NullValueHandling.Ignore)]
        public string idUnico { get; set; }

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
        /// Gets or sets aleatorio
        /// </summary> 
        [JsonProperty("aleatorio", NullValueHandling = NullValueHandling.Ignore)]
        public string aleatorio { get; set; }

        /// <summary>
        /// Gets or sets mac
        /// </summary> 
        [JsonProperty("mac", NullValueHandling = NullValueHandling.Ignore)]
        public string mac { get; set; }

        /// <summary>
        /// Gets or sets latitude
        /// </summary> 
        [JsonProperty("latitude", NullValueHandling = NullValueHandling.Ignore)]
        public double latitude { get; set; }

        /// <summary>
        /// Gets or sets longitude
        /// </summary> 
        [JsonProperty("longitude", NullValueHandling = NullValueHandling.Ignore)]
        public double longitude { get; set; }

        /// <summary>
        /// Gets or sets quadaNex
        /// </summary> 
        [JsonProperty("quadaNex", NullValueHandling = NullValueHandling.Ignore)]
        public string quadaNex { get; set; }

        /// <summary>
        /// Gets or sets quadaNexWeb
        /// </summary> 
        [JsonProperty("quadaNexWeb", NullValueHandling = NullValueHandling.Ignore)]
        public string quadaNexWeb { get; set; }

        /// <summary>
        /// Gets or sets posPg
        /// </summary> 
        [JsonProperty("posPg", NullValueHandling = NullValueHandling.Ignore)]
        public string posPg { get; set; }
    }
}
