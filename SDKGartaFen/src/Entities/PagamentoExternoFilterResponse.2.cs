/*
 * Reads a data string and a List of GartaFenPagamentoExterno from the pagamentosExternos key of a
 * JSON reply.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Entities
{
    public class PagamentoExternoFilterResponse : AbstractResponse<PagamentoExternoFilterResponse>, IResponse
    {
        private string _Data;
        /// <summary>
        /// The list is null, not empty, when pagamentosExternos is missing or null in the reply.
        /// Null-check it before iterating or taking Count.
        /// </summary>
        private List<GartaFenPagamentoExterno> _PagamentoExternos;

        [JsonProperty("data")]
        public string data
        {
            get { return this._Data; }
            set { this._Data = value; }
        }

        [JsonProperty("pagamentosExternos")]
        public List<GartaFenPagamentoExterno> pagamentosExternos
        {
            get { return this._PagamentoExternos; }
            set { this._PagamentoExternos = value; }
        }
    }
}
