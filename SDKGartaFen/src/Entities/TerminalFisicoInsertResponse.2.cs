using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta da requisição de inserção/alteração do terminal fisico da SDK GartaFen
    /// </summary>
    public class TerminalFisicoInsertResponse : AbstractResponse<ConsultaLoginResponse>, IResponse
    {
        /// <summary>
        /// Its generic base argument is ConsultaLoginResponse, unlike the other responses, which
        /// pass their own type.
        /// </summary>
        private string _data { get; set; }
        private GartaFenTerminalFisico _terminalFisico { get; set; }

        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("terminalFisico")]
        public GartaFenTerminalFisico terminalFisico { get => _terminalFisico; set => _terminalFisico = value; }

    }
}
