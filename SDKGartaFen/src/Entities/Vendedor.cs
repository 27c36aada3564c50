/*
 * Maps a seller to JSON with only an id and the two name keys, without the document or email
 * fields that a full person record carries.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class Vendedor
    {
        private int _id { get; set; }
        private string _nomeRazaoSocial { get; set; }
        private string _sobrenomeNomeFantasia { get; set; }
        
        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }
        [JsonProperty("nomeRazaoSocial")]
        public string nomeRazaoSocial { get => _nomeRazaoSocial; set => _nomeRazaoSocial = value; }
        [JsonProperty("sobrenomeNomeFantasia")]
        public string sobrenomeNomeFantasia { get => _sobrenomeNomeFantasia; set => _sobrenomeNomeFantasia = value; }
        
    }
}
