/*
 * Reply reporting a terminal's user-control setting: its id, the control id and whether control is
 * enabled.
 */
using SDKGartaFen.Entities;

namespace SDKGartaFen.Services
{
	public class ControleUsuariosChangeResponse : AbstractResponse<ControleUsuariosResponse>, IResponse
	{
		/// <summary>
		/// The JSON key here is terminalFisico, not the terminalFisicoId key used by the request
		/// classes.
		/// </summary>
		[Newtonsoft.Json.JsonPropertyAttribute("terminalFisico")]
		public int terminalFisicoId { get; set; }
		[Newtonsoft.Json.JsonPropertyAttribute("controleUsuariosId")]
		public int controleUsuariosId { get; set; }
		[Newtonsoft.Json.JsonPropertyAttribute("habControleUsuarios")]
		public bool habControleUsuarios { get; set; }
	}
}
