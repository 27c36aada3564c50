using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// cpfCnpj and senha are always written, as JSON null when unset. PessoaId, versaoApp and
    /// tipoApp are dropped from the body when null, so the server sees them absent. The key
    /// "PessoaId" keeps its capital P.
    /// </summary>
    public class LoginRequest
    {
        /// <summary>
        /// Gets or sets the cpfCnpj
        /// </summary> 
        [JsonProperty("cpfCnpj")]
        public string cpfCnpj { get; set; }

        /// <summary>
        /// Gets or sets the senha
        /// </summary> 
        [JsonProperty("senha")]
        public string senha { get; set; }

        /// <summary>
        /// Gets or sets the Id da Pessoa
        /// </summary> 
        [JsonProperty("PessoaId", NullValueHandling = NullValueHandling.Ignore)]
        public int? PessoaId { get; set; }

        /// <summary>
        /// Gets or sets the versaoApp
        /// </summary> 
        [JsonProperty("versaoApp", NullValueHandling = NullValueHandling.Ignore)]
        public string versaoApp { get; set; }

        /// <summary>
        /// Gets or sets the tipoApp
        /// </summary> 
        [JsonProperty("tipoApp", NullValueHandling = NullValueHandling.Ignore)]
        public byte? tipoApp { get; set; }
    }

}
