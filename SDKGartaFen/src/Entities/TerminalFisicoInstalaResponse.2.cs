using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta da requisição de instação do terminal fisico da SDK GartaFen
    /// </summary>
    public class TerminalFisicoInstalaResponse : AbstractResponse<TerminalFisicoInstalaResponse>, IResponse
    {
        /// <summary>
        /// The key returned on install comes back as a plain string next to the terminal record.
        /// </summary>
        private string _data { get; set; }
        private string _key { get; set; }
        private GartaFenTerminalFisico _terminalFisico { get; set; }

        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("key")]
        public string key { get => _key; set => _key = value; }
        [JsonProperty("terminalFisico")]
        public GartaFenTerminalFisico terminalFisico { get => _terminalFisico; set => _terminalFisico = value; }
    }
}
