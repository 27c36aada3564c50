/*
 * Holds a login lookup reply with the matched person and its operators; if the reply omits the
 * operator list, the property stays null, not empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Entities
{
    public class ConsultaLoginResponse :AbstractResponse<ConsultaLoginResponse>,IResponse
    {
        [JsonProperty("data")]
        public string data { get; set; }

        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa { get; set; }

        [JsonProperty("operadores")]
        public IList<GartaFenOperador> operadores { get; set; }
    }
}
