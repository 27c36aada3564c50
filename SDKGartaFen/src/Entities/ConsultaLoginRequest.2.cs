/*
 * Carries the document number and password for a login lookup; null values are written out as JSON
 * nulls.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class ConsultaLoginRequest
    {
        [JsonProperty("cpfCnpj")]
        public string cpfCnpj { get; set; }

        [JsonProperty("senha")]
        public string senha { get; set; }

    }
}
