/*
 * Response listing environment hosts as a data string plus EnvironmentIP entries, with its status
 * fields inherited from AbstractResponse.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Services
{
    public class GetEnvironmentIPsResponse : AbstractResponse<GetEnvironmentIPsResponse>, IResponse
    {
        #region Fields

        private string data;
        private IList<EnvironmentIP> ipList;

        #endregion

        #region Constructor

        public GetEnvironmentIPsResponse() { }

        #endregion

        #region Properties

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public string Data
        {
            get => data;
            set => data = value;
        }

        /// <summary>
        /// IpList stays null when the JSON has no ipList or sends null, so iterating it without a
        /// check then throws. An empty array gives an empty list.
        /// </summary>
        [JsonProperty("ipList", NullValueHandling = NullValueHandling.Ignore)]
        public IList<EnvironmentIP> IpList
        {
            get => ipList;
            set => ipList = value;
        }
        #endregion

    }
}
