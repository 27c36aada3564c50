/*
 * Holds a person record with six JSON-mapped values. Each is a plain backing field behind a
 * get/set property, and each JsonProperty key matches the property name exactly. When Newtonsoft
 * fills the object, a missing key leaves that string null and leaves id at 0.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PessoaDoOperador
    {
        int _id;
        string _nomeRazaoSocial;
        string _sobrenomeNomeFantasia;
        string _cpfCnpj;
        string _cpfCnpjFormat;
        string _email;
        [JsonProperty("id")]
        public int id
        {
            get => _id;
            set => _id = value;
        }
        [JsonProperty("nomeRazaoSocial")]
        public string nomeRazaoSocial
        {
            get => _nomeRazaoSocial;
            set => _nomeRazaoSocial = value;
        }
        [JsonProperty("sobrenomeNomeFantasia")]
        public string sobrenomeNomeFantasia
        {
            get => _sobrenomeNomeFantasia;
            set => _sobrenomeNomeFantasia = value;
        }
        [JsonProperty("cpfCnpj")]
        public string cpfCnpj
        {
            get => _cpfCnpj;
            set => _cpfCnpj = value;
        }
        /// <summary>
        /// Stored separately from cpfCnpj and exactly as received; nothing here formats one from
        /// the other or checks that they match.
        /// </summary>
        [JsonProperty("cpfCnpjFormat")]
        public string cpfCnpjFormat
        {
            get => _cpfCnpjFormat;
            set => _cpfCnpjFormat = value;
        }
        [JsonProperty("email")]
        public string email
        {
            get => _email;
            set => _email = value;
        }
    }
}
