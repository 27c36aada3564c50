/*
 * User list response: Json.NET fills the public listaUsuarios field from the Usuarios key, and the
 * field stays null if that key is absent.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Services
{
    public class UsuariosResponse : AbstractResponse<UsuariosResponse>, IResponse
    {
        #region Fields

        [JsonProperty("Usuarios")]
        public System.Collections.Generic.IList<Entities.UsuariosSDK> listaUsuarios;

        #endregion

        #region Constructor

        public UsuariosResponse() { }

        #endregion
    }
}
