using Newtonsoft.Json;
using System.Collections.Generic;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// The JSON key is "logRequests" while the property is logRequest. A missing key leaves the
    /// list null, not empty.
    /// </summary>
    public class LogsResponse : AbstractResponse<LogsResponse>, IResponse
    {
        /// <summary>
        /// Gets or sets campo data
        /// </summary>
        [JsonProperty("data")]
        public string data { get; set; }

        /// <summary>
        /// Gets or sets campo logRequest
        /// </summary>
        [JsonProperty("logRequests")]
        public IList<LogsSolicitados> logRequest { get; set; }

    }
}
