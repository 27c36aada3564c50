/*
 * Request body sending a terminal's statistics as string key-value pairs under the estatisticas
 * key.
 */
using System.Collections.Generic;

namespace SDKGartaFen.Services
{
	public class EstatisticaRequest
	{
		[Newtonsoft.Json.JsonPropertyAttribute("terminalFisicoId")]
		public int terminalFisicoId { get; set; }

		[Newtonsoft.Json.JsonPropertyAttribute("estatisticas")]
		public Dictionary<string, string> Estatisticas { get; set; }
	}
}
