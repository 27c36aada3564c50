/*
 * Reply shape whose public fields are filled by Newtonsoft from "data" and "logRequest", the
 * second typed LogRequestFromSendLogs.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    public class SendLogsResponse : AbstractResponse<SendLogsResponse>, IResponse
    {

        [JsonProperty("data")]
        public string data;

        [JsonProperty("logRequest")]
        public LogRequestFromSendLogs logRequest;
    }

}
