/*
 * Request body pairing a terminal id with one UsuariosSDK user, using the JSON keys named in the
 * attributes.
 */
using SDKGartaFen.Entities;

namespace SDKGartaFen.Services
{
	public class ControleUsuariosRequest
	{
		[Newtonsoft.Json.JsonPropertyAttribute("terminalFisicoId")]
		public int terminalFisicoId { get; set; }
		[Newtonsoft.Json.JsonPropertyAttribute("usuario")]
		public UsuariosSDK usuario { get; set; }
	}
}
