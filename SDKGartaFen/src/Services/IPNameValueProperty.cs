/*
 * Value-name pair used for EnvironmentIP's Fonte and Ambiente. A null valor in the JSON leaves
 * Valor at 0.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Services
{
	public class IPNameValueProperty
	{
		[JsonProperty("valor", NullValueHandling = NullValueHandling.Ignore)]
		public int Valor { get; set; }
		[JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
		public string Nome { get; set; }
	}
}
