/*
 * One external payment summary: id, tipo, origem and tipoParcelamento as integer codes, plus a
 * nested PagamentoExternoStatus holding id and nome.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PagamentosExterno
    {
        private int _Id;
        /// <summary>
        /// tipo, origem and tipoParcelamento are plain ints with no mapping to named values in this
        /// class, and a missing key reads as 0. PagamentoExternoRequestFilter sends tipo and origem
        /// as strings instead.
        /// </summary>
        private int _Tipo;
        private int _Origem;
        private int _TipoParcelamento;
        /// <summary>
        /// Stays null when pagamentoExternoStatus is absent from the JSON, so null-check it before
        /// reading its id or nome.
        /// </summary>
        private PagamentoExternoStatus _PagamentoExternoStatus;

        [JsonProperty("id")]
        public int id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        [JsonProperty("tipo")]
        public int tipo
        {
            get { return this._Tipo; }
            set { this._Tipo = value; }
        }

        [JsonProperty("origem")]
        public int origem
        {
            get { return this._Origem; }
            set { this._Origem = value; }
        }

        [JsonProperty("tipoParcelamento")]
        public int tipoParcelamento
        {
            get { return this._TipoParcelamento; }
            set { this._TipoParcelamento = value; }
        }

        [JsonProperty("pagamentoExternoStatus")]
        public PagamentoExternoStatus pagamentoExternoStatus
        {
            get { return this._PagamentoExternoStatus; }
            set { this._PagamentoExternoStatus = value; }
        }
    }
}
