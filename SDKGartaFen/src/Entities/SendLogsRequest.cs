/*
 * Request body with two integer ids, a dataLog string and the log text, each under the camelCase
 * key in its JsonProperty. The ints default to 0 and are always written.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class SendLogsRequest
    {
        int _requestLogsId;
        int _terminalFisicoId;
        string _dataLog;
        string _logString;
        [JsonProperty("requestLogsId")]
        public int requestLogsId { get => _requestLogsId; set => _requestLogsId = value; }
        [JsonProperty("terminalFisicoId")]
        public int terminalFisicoId { get => _terminalFisicoId; set => _terminalFisicoId = value; }
        /// <summary>
        /// This is a string, not a DateTime, so it is sent exactly as set, with no date conversion.
        /// </summary>
        [JsonProperty("dataLog")]
        public string dataLog { get => _dataLog; set => _dataLog = value; }
        [JsonProperty("logString")]
        public string logString { get => _logString; set => _logString = value; }
    }
}
