using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta da busca de terminal fisico por id do SDK GartaFen 
    /// </summary>
    public class TerminalFisicoGetByIdResponse : AbstractResponse<TerminalFisicoGetByIdResponse>, IResponse
    {
        /// <summary>
        /// TerminalFisico stays null if the reply lacks the "terminalFisico" key.
        /// </summary>
        private string _data { get; set; }
        private GartaFenTerminalFisico _terminalFisico { get; set; }

        [JsonProperty("data")]
        public string Data { get => _data; set => _data = value; }
        [JsonProperty("terminalFisico")]
        public GartaFenTerminalFisico TerminalFisico { get => _terminalFisico; set => _terminalFisico = value; }
    }
}
