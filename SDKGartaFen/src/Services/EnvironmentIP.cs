/*
 * One entry of GetEnvironmentIPsResponse's list: id, host, port, whether it is production, and
 * source and environment as value-name pairs. Because NullValueHandling.Ignore also applies when
 * reading, a JSON null for Id or Port is skipped and leaves 0 instead of failing.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Services
{
	public class EnvironmentIP
	{
		[JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
		public int Id { get; set; }
		[JsonProperty("hostname", NullValueHandling = NullValueHandling.Ignore)]
		public string Hostname { get; set; }
		[JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
		public int Port { get; set; }
		[JsonProperty("fonte", NullValueHandling = NullValueHandling.Ignore)]
		public IPNameValueProperty Fonte { get; set; }
		[JsonProperty("isProd", NullValueHandling = NullValueHandling.Ignore)]
		public bool IsProd { get; set; }
		[JsonProperty("ambiente", NullValueHandling = NullValueHandling.Ignore)]
		public IPNameValueProperty Ambiente { get; set; }
	}
}
