using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// valor always arrives as a string, and any conversion is left to the reader.
    /// </summary>
    public class Parametro
    {
        /// <summary>
        /// Gets or sets campo nome
        /// </summary>
        [JsonProperty("nome")]
        public string nome { get; set; }

        /// <summary>
        /// Gets or sets campo valor
        /// </summary>
        [JsonProperty("valor")]
        public string valor { get; set; }
    }
}
