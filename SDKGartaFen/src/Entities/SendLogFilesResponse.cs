/*
 * Reply shape whose public fields, not properties, are filled by Newtonsoft from the "data" and
 * "logRequest" keys.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    public class SendLogFilesResponse : AbstractResponse<SendLogFilesResponse>, IResponse
    {

        [JsonProperty("data")]
        public string data;

        [JsonProperty("logRequest")]
        public LogRequestFromSendLogFiles logRequest;
    }

}
