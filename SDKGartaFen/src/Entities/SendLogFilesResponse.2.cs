using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta do envio de logs via metodo SendLogFiles do SDK do GartaFen
    /// </summary>
    public class SendLogFilesResponse : AbstractResponse<SendLogFilesResponse>, IResponse
    {
        /// <summary>
        /// Public fields, not properties, but Newtonsoft maps them to the same JSON keys.
        /// </summary>
        [JsonProperty("data")]
        public string data;

        [JsonProperty("logRequest")]
        public LogRequestFromSendLogFiles logRequest;
    }
}
