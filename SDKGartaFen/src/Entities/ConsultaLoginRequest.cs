/*
 * Request body with two strings, neither of which ignores nulls, so under default serializer
 * settings both keys are written, as null when unset.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class ConsultaLoginRequest
    {
        private string _cpfCnpj;
        private string _senha;

        [JsonProperty("cpfCnpj")]
        public string cpfCnpj { get => _cpfCnpj; set => _cpfCnpj = value; }
        [JsonProperty("senha")]
        public string senha { get => _senha; set => _senha = value; }
    }
}
