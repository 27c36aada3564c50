/*
 * Reply carrying user data and user-control settings. It is deserialized as T by MakeRequest or
 * SendFile, which then add the status fields.
 */
using SDKGartaFen.Entities;

namespace SDKGartaFen.Services
{
	public class ControleUsuariosResponse : AbstractResponse<ControleUsuariosResponse>, IResponse
	{
		[Newtonsoft.Json.JsonPropertyAttribute("usuarios")]
		public UsuariosSDK usuarios { get; set; }
		[Newtonsoft.Json.JsonPropertyAttribute("controleUsuarios")]
		public GartaFenControleUsuarios controleUsuarios { get; set; }
	}
}
