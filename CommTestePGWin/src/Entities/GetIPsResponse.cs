/*
 * Wraps the JSON reply of the IP list endpoint. APIHelper.GetIPs returns only IpList, which stays
 * null when the "ipList" key is missing or null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CommTestePGWin.Entities
{
    public class GetIPsResponse
    {        
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public string Data { get; set; }
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
        [JsonProperty("ipList", NullValueHandling = NullValueHandling.Ignore)]
        public IList<EnvironmentIP> IpList { get; set; }
    }
}
