/*
 * Identifies a customer by id, name and email; the sale intention nests it as its customer.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class Cliente
    {
        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("nomeRazaoSocial")]
        public string nomeRazaoSocial { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }
    }
}
