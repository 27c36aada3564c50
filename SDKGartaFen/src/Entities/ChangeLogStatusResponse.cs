/*
 * Response model exposing public fields instead of properties; Newtonsoft.Json still binds them by
 * their JsonProperty names.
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
