using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// A reply without "pagamentosExternos" leaves the list null rather than empty. data stays a
    /// raw string.
    /// </summary>
    public class PagamentoExternoFilterResponse : AbstractResponse<PagamentoExternoFilterResponse>, IResponse
    {
        /// <summary>
        /// Gets or sets campo data
        /// </summary>
        [JsonProperty("data")]
        public string data { get; set; }

        /// <summary>
        /// Gets or sets campo pagamentosExternos
        /// </summary>
        [JsonProperty("pagamentosExternos")]
        public List<GartaFenPagamentoExterno> pagamentosExternos { get; set; }
    }
}
