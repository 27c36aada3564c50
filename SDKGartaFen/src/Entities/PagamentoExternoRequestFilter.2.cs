/*
 * Filter object sent as JSON. Every criterion is an optional string, and any criterion left null
 * is left out of the body entirely.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PagamentoExternoRequestFilter
    {
        /// <summary>
        /// The id criteria are strings here, unlike the int ids in PagamentoExternoRequestFinalizar
        /// and PagamentoExternoRequestSetOperacao. Numeric values must be converted, for example
        /// with ToString, before they are assigned.
        /// </summary>
        private string _TerminalId;
        private string _TerminalFisicoId;
        private string _IntencaoVendaId;
        private string _Tipo;
        private string _Origem;
        private string _Status;
        private string _TrnNsu;
        /// <summary>
        /// NullValueHandling.Ignore acts per property, so setting only status and trnNsu yields a
        /// body with just those two keys. An empty string is not null and is still sent.
        /// </summary>
        [JsonProperty("terminalId", NullValueHandling = NullValueHandling.Ignore)]
        public string terminalId
        {
            get { return this._TerminalId; }
            set { this._TerminalId = value; }
        }

        [JsonProperty("terminalFisicoId", NullValueHandling = NullValueHandling.Ignore)]
        public string terminalFisicoId
        {
            get { return this._TerminalFisicoId; }
            set { this._TerminalFisicoId = value; }
        }

        [JsonProperty("intencaoVendaId", NullValueHandling = NullValueHandling.Ignore)]
        public string intencaoVendaId
        {
            get { return this._IntencaoVendaId; }
            set { this._IntencaoVendaId = value; }
        }

        [JsonProperty("tipo", NullValueHandling = NullValueHandling.Ignore)]
        public string tipo
        {
            get { return this._Tipo; }
            set { this._Tipo = value; }
        }

        [JsonProperty("origem", NullValueHandling = NullValueHandling.Ignore)]
        public string origem
        {
            get { return this._Origem; }
            set { this._Origem = value; }
        }

        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public string status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }

        [JsonProperty("trnNsu", NullValueHandling = NullValueHandling.Ignore)]
        public string trnNsu
        {
            get { return this._TrnNsu; }
            set { this._TrnNsu = value; }
        }
    }
}
