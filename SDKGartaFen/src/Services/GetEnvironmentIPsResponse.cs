/*
 * Reply holding a Data string and a list of EnvironmentIP entries. Nulls are skipped, so a null or
 * missing ipList leaves IpList null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SDKGartaFen.Services
{
	public class GetEnvironmentIPsResponse : AbstractResponse<GetEnvironmentIPsResponse>, IResponse
	{
		[JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
		public string Data { get; set; }
		[JsonProperty("ipList", NullValueHandling = NullValueHandling.Ignore)]
		public IList<EnvironmentIP> IpList { get; set; }
	}
}
