/*
 * Models the JSON for the terminal's user control. ControleUsuariosRequest is the body that
 * UsuarioInsert sends by POST and UsuarioEdit sends by PUT, ControleUsuariosResponse is what both
 * of those return, and ControleUsuariosChangeResponse is the reply to MudaStatusControleUsuario.
 */
using Newtonsoft.Json;
using SDKGartaFen.Entities;

namespace SDKGartaFen.Services
{
    public class ControleUsuariosRequest
    {
        [JsonProperty(PropertyName = "terminalFisicoId")]
        public int terminalFisicoId { get; set; }

        [JsonProperty(PropertyName = "usuario")]
        public UsuariosSDK usuario { get; set; }
    }

    public class ControleUsuariosResponse : AbstractResponse<ControleUsuariosResponse>, IResponse
    {
        [JsonProperty(PropertyName = "usuarios")]
        public UsuariosSDK usuarios { get; set; }

        [JsonProperty(PropertyName = "controleUsuarios")]
        public GartaFenControleUsuarios controleUsuarios { get; set; }
    }

    public class ControleUsuariosChangeResponse : AbstractResponse<ControleUsuariosResponse>, IResponse
    {
        /// <summary>
        /// The JSON key is terminalFisico, not terminalFisicoId, so the property name alone does
        /// not give the wire name.
        /// </summary>
        [JsonProperty(PropertyName = "terminalFisico")]
        public int terminalFisicoId { get; set; }

        [JsonProperty(PropertyName = "controleUsuariosId")]
        public int controleUsuariosId { get; set; }

        [JsonProperty(PropertyName = "habControleUsuarios")]
        public bool habControleUsuarios { get; set; }
    }
}
