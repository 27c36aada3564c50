using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Reads id and nome from JSON. A missing key leaves id at 0 and nome null.
    /// </summary>
    public class IntencaoVendaStatus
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
