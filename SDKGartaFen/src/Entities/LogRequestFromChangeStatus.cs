using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// These are public fields, not properties, and Newtonsoft still maps them by their
    /// JsonProperty names. No NullValueHandling is set, so unset bool? fields are written as JSON
    /// null and unset ints as 0. The dates are plain strings that are neither parsed nor checked
    /// here.
    /// </summary>
    public class LogRequestFromChangeStatus
    {

        /// <summary>
        /// Gets or sets Campo id
        /// </summary> 
        [JsonProperty("id")]
        public int id;

        /// <summary>
        /// Gets or sets campo terminalFisico
        /// </summary> 
        [JsonProperty("terminalFisico")]
        public TerminalFisico terminalFisico;

        /// <summary>
        /// Gets or sets campo dataInicio
        /// </summary> 
        [JsonProperty("dataInicio")]
        public string dataInicio;

        /// <summary>
        /// Gets or sets campo dataFim
        /// </summary> 
        [JsonProperty("dataFim")]
        public string dataFim;

        /// <summary>
        /// Gets or sets campo envioRegistrado
        /// </summary> 
        [JsonProperty("envioRegistrado")]
        public bool? envioRegistrado;

        /// <summary>
        /// Gets or sets campo tentativaEnvio
        /// </summary> 
        [JsonProperty("tentativaEnvio")]
        public int tentativaEnvio;

        /// <summary>
        /// Gets or sets campo erroEnvio
        /// </summary> 
        [JsonProperty("erroEnvio")]
        public bool? erroEnvio;
    }
}
