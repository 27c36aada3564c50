/*
 * Holds a status-change reply; its two members are public fields, which Newtonsoft reads and
 * writes the same way as properties.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class ChangeLogStatusResponse : AbstractResponse<ChangeLogStatusResponse>, IResponse
    {
        [JsonProperty("data")]
        public string data;
        [JsonProperty("logRequest")]
        public LogRequestFromChangeStatus logRequest;
    }
}
