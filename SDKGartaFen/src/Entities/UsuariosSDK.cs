/*
 * Represents an SDK user record in JSON, with an integer id, text name and domain, and two
 * byte-sized codes.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class UsuariosSDK
    {
        private int _id { get; set; }
        private string _nome { get; set; }
        private string _dominio { get; set; }
        /// <summary>
        /// perfil and status are bytes, so only 0 to 255 fit. A JSON number outside that range
        /// makes deserialization fail instead of being truncated.
        /// </summary>
        private byte _perfil { get; set; }
        private byte _status { get; set; }

        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }
        [JsonProperty("nome")]
        public string nome { get => _nome; set => _nome = value; }
        [JsonProperty("dominio")]
        public string dominio { get => _dominio; set => _dominio = value; }
        [JsonProperty("perfil")]
        public byte perfil { get => _perfil; set => _perfil = value; }
        [JsonProperty("status")]
        public byte status { get => _status; set => _status = value; }
    }
}
