/*
 * Describes a visual theme, used both in the app-update request and in its reply. Every member
 * except the id is optional: nulls are skipped when writing and ignored when reading.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class CPayApiTema
    {
        /// <summary>
        /// The id is a plain int with no null handling, so it is always written, as 0 when unset,
        /// and a JSON null here makes deserialization fail.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
        public string Nome { get; set; }

        [JsonProperty("descricao", NullValueHandling = NullValueHandling.Ignore)]
        public string Descricao { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<DateTime> Data { get; set; }

        [JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
        public string Path { get; set; }

        /// <summary>
        /// Nullable, so an absent flag stays null instead of reading as false.
        /// </summary>
        [JsonProperty("shouldUseWhitelabelUrl", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<bool> ShouldUseWhitelabelUrl { get; set; }

        [JsonProperty("whitelabelUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string WhitelabelUrl { get; set; }

        [JsonProperty("hash", NullValueHandling = NullValueHandling.Ignore)]
        public string Hash { get; set; }
    }
}
