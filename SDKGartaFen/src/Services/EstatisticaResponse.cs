/*
 * Reply to a statistics upload holding a Data string, a success flag and a statistics map. Its
 * JSON keys are capitalised, unlike the request's camel-case ones.
 */
using System.Collections.Generic;

namespace SDKGartaFen.Services
{
	public class EstatisticaResponse : AbstractResponse<EstatisticaResponse>, IResponse
	{
		[Newtonsoft.Json.JsonPropertyAttribute("Data")]
		public string Data { get; set; }

		[Newtonsoft.Json.JsonPropertyAttribute("SucessoEnvio")]
		public bool SucessoEnvio { get; set; }

		[Newtonsoft.Json.JsonPropertyAttribute("Estatisticas")]
		public Dictionary<string, string> Estatisticas { get; set; }
	}
}
