/*
 * Record mapped to the JSON keys id, nomeRazaoSocial and email; id is a non-nullable int, so a
 * payload lacking it yields 0, and the strings are not checked.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class Cliente
    {
        private int _id;
        private string _nomeRazaoSocial;
        private string _email;

        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }
        [JsonProperty("nomeRazaoSocial")]
        public string nomeRazaoSocial { get => _nomeRazaoSocial; set => _nomeRazaoSocial = value; }
        [JsonProperty("email")]
        public string email { get => _email; set => _email = value; }
    }
}
