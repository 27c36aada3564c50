/*
 * Request body carrying two int ids and a gerarAleatorio flag, each written under its lower-camel
 * JSON key.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PagamentoExternoRequestSetOperacao
    {
        private int _PagamentoExternoId;
        private int _IntencaoVendaId;
        /// <summary>
        /// As a plain bool, gerarAleatorio is always serialized and defaults to false.
        /// NullValueHandling.Ignore only skips nulls, which none of these value-type members can
        /// hold, so all three keys are always present.
        /// </summary>
        private bool _GerarAleatorio;
        [JsonProperty("pagamentoExternoId", NullValueHandling = NullValueHandling.Ignore)]
        public int pagamentoExternoId
        {
            get { return this._PagamentoExternoId; }
            set { this._PagamentoExternoId = value; }
        }

        [JsonProperty("intencaoVendaId", NullValueHandling = NullValueHandling.Ignore)]
        public int intencaoVendaId
        {
            get { return this._IntencaoVendaId; }
            set { this._IntencaoVendaId = value; }
        }

        [JsonProperty("gerarAleatorio", NullValueHandling = NullValueHandling.Ignore)]
        public bool gerarAleatorio
        {
            get { return this._GerarAleatorio; }
            set { this._GerarAleatorio = value; }
        }

    }
}
