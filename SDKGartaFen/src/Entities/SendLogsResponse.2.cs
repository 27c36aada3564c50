using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta do envio de logs via metodo SendLogs do SDK do GartaFen
    /// </summary>
    public class SendLogsResponse : AbstractResponse<SendLogsResponse>, IResponse
    {
        /// <summary>
        /// Same shape as SendLogFilesResponse, but the log request has a different type.
        /// </summary>
        [JsonProperty("data")]
        public string data;

        [JsonProperty("logRequest")]
        public LogRequestFromSendLogs logRequest;
    }
}
