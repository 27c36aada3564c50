/*
 * Maps a JSON object with a numeric id and four optional text fields; when Newtonsoft.Json
 * serializes it, each null text field is left out of the output instead of being written as null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PGWebLibFile
    {

        /// <summary>
        /// Being an int with no null handling, the id is always written, as 0 when never set.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "versao", NullValueHandling = NullValueHandling.Ignore)]
        public string Versao { get; set; }

        [JsonProperty(PropertyName = "descricao", NullValueHandling = NullValueHandling.Ignore)]
        public string Descricao { get; set; }

        [JsonProperty(PropertyName = "path", NullValueHandling = NullValueHandling.Ignore)]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "novaVersao", NullValueHandling = NullValueHandling.Ignore)]
        public string NovaVersao { get; set; }
    }
}
