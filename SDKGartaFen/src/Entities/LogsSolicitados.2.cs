/*
 * One requested log entry inside LogsResponse.logRequest: an id, a nested TerminalFisico, start
 * and end values given as strings, and a nullable envioRegistrado flag. It uses the same keys as
 * LogRequestFromChangeStatus, minus tentativaEnvio and erroEnvio.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LogsSolicitados
    {
        private int _Id;
        private TerminalFisico _TerminalFisico;
        /// <summary>
        /// dataInicio and dataFim stay raw strings, so deserialization does no date parsing or
        /// format check. Any conversion is left to the caller.
        /// </summary>
        private string _DataInicio;
        private string _DataFim;
        /// <summary>
        /// Nullable so that an absent or null envioRegistrado stays apart from an explicit false.
        /// </summary>
        private bool? _EnvioRegistrado;

        [JsonProperty("id")]
        public int id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        [JsonProperty("terminalFisico")]
        public TerminalFisico terminalFisico
        {
            get { return this._TerminalFisico; }
            set { this._TerminalFisico = value; }
        }

        [JsonProperty("dataInicio")]
        public string dataInicio
        {
            get { return this._DataInicio; }
            set { this._DataInicio = value; }
        }

        [JsonProperty("dataFim")]
        public string dataFim
        {
            get { return this._DataFim; }
            set { this._DataFim = value; }
        }

        [JsonProperty("envioRegistrado")]
        public bool? envioRegistrado
        {
            get { return this._EnvioRegistrado; }
            set { this._EnvioRegistrado = value; }
        }
    }
}
