/*
 * Deserialization target that pairs a data string with a single nested GartaFenPagamentoExterno.
 * The class passes itself as the type argument to AbstractResponse and implements IResponse.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PagamentoExternoResponse : AbstractResponse<PagamentoExternoResponse>, IResponse
    {
        private string _Data;
        private GartaFenPagamentoExterno _PagamentoExterno;

        [JsonProperty("data")]
        public string data
        {
            get { return this._Data; }
            set { this._Data = value; }
        }

        [JsonProperty("pagamentoExterno")]
        public GartaFenPagamentoExterno pagamentoExterno
        {
            get { return this._PagamentoExterno; }
            set { this._PagamentoExterno = value; }
        }
    }
}
