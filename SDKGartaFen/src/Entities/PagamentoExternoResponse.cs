using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// A reply without "pagamentoExterno" leaves that property null.
    /// </summary>
    public class PagamentoExternoResponse : AbstractResponse<PagamentoExternoResponse>, IResponse
    {
        /// <summary>
        /// Gets or sets campo data
        /// </summary>
        [JsonProperty("data")]
        public string data { get; set; }

        /// <summary>
        /// Gets or sets campo pagamentoExterno
        /// </summary>
        [JsonProperty("pagamentoExterno")]
        public GartaFenPagamentoExterno pagamentoExterno { get; set; }
    }
}
