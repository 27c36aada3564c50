/*
 * Carries one person's data to and from JSON through Newtonsoft.Json. Each public property is
 * bound to an explicit key by its JsonProperty attribute, and its value is stored in a matching
 * private property.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PessoaDoOperador
    {
        private int _id { get; set; }
        private string _nomeRazaoSocial { get; set; }
        private string _sobrenomeNomeFantasia { get; set; }
        private string _cpfCnpj { get; set; }
        /// <summary>
        /// The formatted document number is kept apart from _cpfCnpj, so the two are stored and
        /// serialized independently. Setting one never updates the other.
        /// </summary>
        private string _cpfCnpjFormat { get; set; }
        private string _email { get; set; }

        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }
        [JsonProperty("nomeRazaoSocial")]
        public string nomeRazaoSocial { get => _nomeRazaoSocial; set => _nomeRazaoSocial = value; }
        [JsonProperty("sobrenomeNomeFantasia")]
        public string sobrenomeNomeFantasia { get => _sobrenomeNomeFantasia; set => _sobrenomeNomeFantasia = value; }
        [JsonProperty("cpfCnpj")]
        public string cpfCnpj { get => _cpfCnpj; set => _cpfCnpj = value; }
        [JsonProperty("cpfCnpjFormat")]
        public string cpfCnpjFormat { get => _cpfCnpjFormat; set => _cpfCnpjFormat = value; }
        [JsonProperty("email")]
        public string email { get => _email; set => _email = value; }

    }
}
