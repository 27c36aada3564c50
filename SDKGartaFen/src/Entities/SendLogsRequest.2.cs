using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa os parametros da requisição de envio de logs do SDK do GartaFen
    /// </summary>
    public class SendLogsRequest
    {
        /// <summary>
        /// Plain int fields serialize as 0 when unset, so both ids are always sent, even if the
        /// caller never assigned them.
        /// </summary>
        private int _requestLogsId { get; set; }
        private int _terminalFisicoId { get; set; }
        private string _dataLog { get; set; }
        private string _logString { get; set; }

        [JsonProperty("requestLogsId")]
        public int requestLogsId { get => _requestLogsId; set => _requestLogsId = value; }
        [JsonProperty("terminalFisicoId")]
        public int terminalFisicoId { get => _terminalFisicoId; set => _terminalFisicoId = value; }
        [JsonProperty("dataLog")]
        public string dataLog { get => _dataLog; set => _dataLog = value; }
        [JsonProperty("logString")]
        public string logString { get => _logString; set => _logString = value; }
    }
}
