/*
 * Holds the message field read from the server's error response body.
 */
using Newtonsoft.Json;

namespace CommTestePGWin.Entities
{
    class BadRequestResponse
    {
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
    }
}
