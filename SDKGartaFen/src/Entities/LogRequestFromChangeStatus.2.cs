/*
 * Uses public fields instead of properties. Newtonsoft.Json still maps them by their JsonProperty
 * attributes, and terminalFisico nests a full TerminalFisico object.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LogRequestFromChangeStatus
    {
        [JsonProperty("id")]
        public int id;

        [JsonProperty("terminalFisico")]
        public TerminalFisico terminalFisico;

        [JsonProperty("dataInicio")]
        public string dataInicio;

        [JsonProperty("dataFim")]
        public string dataFim;

        /// <summary>
        /// envioRegistrado and erroEnvio are nullable, so a JSON null or an absent key stays
        /// distinct from false.
        /// </summary>
        [JsonProperty("envioRegistrado")]
        public bool? envioRegistrado;

        [JsonProperty("tentativaEnvio")]
        public int tentativaEnvio;

        [JsonProperty("erroEnvio")]
        public bool? erroEnvio;
    }

}
