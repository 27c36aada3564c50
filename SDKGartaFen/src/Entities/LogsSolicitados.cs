using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// This mirrors LogRequestFromChangeStatus as properties, without tentativaEnvio or erroEnvio.
    /// envioRegistrado stays null when the server omits it. Dates stay unparsed strings.
    /// </summary>
    public class LogsSolicitados
    {
        /// <summary>
        /// Gets or sets campo id
        /// </summary>
        [JsonProperty("id")]
        public int id { get; set; }

        /// <summary>
        /// Gets or sets campo terminalFisico
        /// </summary>
        [JsonProperty("terminalFisico")]
        public TerminalFisico terminalFisico { get; set; }

        /// <summary>
        /// Gets or sets campo dataInicio
        /// </summary>
        [JsonProperty("dataInicio")]
        public string dataInicio { get; set; }

        /// <summary>
        /// Gets or sets campo dataFim
        /// </summary>
        [JsonProperty("dataFim")]
        public string dataFim { get; set; }

        /// <summary>
        /// Gets or sets campo envioRegistrado
        /// </summary>
        [JsonProperty("envioRegistrado")]
        public bool? envioRegistrado { get; set; }

    }
}
