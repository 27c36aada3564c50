/*
 * Two shapes for an application release in JSON. Aplicativo names each JSON key explicitly. App
 * has no attributes, so Newtonsoft uses its lowercase property names as the keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SDKGartaFen.Entities
{
    public class Aplicativo
    {
        /// <summary>
        /// Id has no NullValueHandling setting, so a JSON null for "id" makes deserialization throw
        /// instead of leaving 0.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
        public int Nome { get; set; }
        [JsonProperty("versao", NullValueHandling = NullValueHandling.Ignore)]
        public string Versao { get; set; }
        [JsonProperty("descricao", NullValueHandling = NullValueHandling.Ignore)]
        public string Descricao { get; set; }
        /// <summary>
        /// For int and bool properties, Ignore makes a JSON null be skipped on reading, which
        /// leaves 0 or false. On writing these values are always emitted, since they cannot be
        /// null.
        /// </summary>
        [JsonProperty("tipo", NullValueHandling = NullValueHandling.Ignore)]
        public int Tipo { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public string Data { get; set; }
        [JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
        public string Path { get; set; }
        [JsonProperty("atualizacaoObrigatoria", NullValueHandling = NullValueHandling.Ignore)]
        public bool AtualizacaoObrigatoria { get; set; }
        [JsonProperty("permiteAgendamento", NullValueHandling = NullValueHandling.Ignore)]
        public bool PermiteAgendamento { get; set; }
        [JsonProperty("downloadDefault", NullValueHandling = NullValueHandling.Ignore)]
        public bool DownloadDefault { get; set; }
        [JsonProperty("novaVersao", NullValueHandling = NullValueHandling.Ignore)]
        public bool NovaVersao { get; set; }
    }

    public class App
    {
        public string versao { get; set; }
        public string descricao { get; set; }
        public int tipo { get; set; }
        public string data { get; set; }
        public bool atualizacaoObrigatoria { get; set; }
        public string path { get; set; }
    }
}
