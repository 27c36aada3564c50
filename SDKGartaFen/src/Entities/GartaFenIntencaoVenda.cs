/*
 * Describes a sale intention as exchanged in JSON, covering amounts, payment form, terminal,
 * customer, products and any external payments. Every member except the order is marked to skip
 * nulls. That setting only affects the reference-typed members: the int and decimal members have
 * no null state and are always written, as 0 when unset.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SDKGartaFen.Entities
{
    public class GartaFenIntencaoVenda
    {
        /// <summary>
        /// Because id is an int, the ignore setting never omits it when writing; when reading, a
        /// JSON null is skipped and the id keeps its default of 0 instead of failing.
        /// </summary>
        [JsonProperty("id",NullValueHandling = NullValueHandling.Ignore)]
        public int id { get; set; }
        [JsonProperty("referencia", NullValueHandling = NullValueHandling.Ignore)]
        public string referencia { get; set; }
        [JsonProperty("token", NullValueHandling = NullValueHandling.Ignore)]
        public string token { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public string data { get; set; }
        [JsonProperty("hora", NullValueHandling = NullValueHandling.Ignore)]
        public string hora { get; set; }
        [JsonProperty("quantidade", NullValueHandling = NullValueHandling.Ignore)]
        public int quantidade { get; set; }
        /// <summary>
        /// Each amount comes as a decimal plus a separate formatted string; the class never derives
        /// one from the other, so both are filled independently by whoever builds or sends the
        /// object.
        /// </summary>
        [JsonProperty("valorOriginal", NullValueHandling = NullValueHandling.Ignore)]
        public decimal valorOriginal { get; set; }
        [JsonProperty("valorOriginalFormat", NullValueHandling = NullValueHandling.Ignore)]
        public String valorOriginalFormat { get; set; }
        [JsonProperty("valorAcrescimo", NullValueHandling = NullValueHandling.Ignore)]
        public decimal valorAcrescimo { get; set; }
        [JsonProperty("valorAcrescimoFormat", NullValueHandling = NullValueHandling.Ignore)]
        public String valorAcrescimoFormat { get; set; }
        [JsonProperty("valorDesconto", NullValueHandling = NullValueHandling.Ignore)]
        public decimal valorDesconto { get; set; }
        [JsonProperty("valorDescontoFormat", NullValueHandling = NullValueHandling.Ignore)]
        public String valorDescontoFormat { get; set; }
        [JsonProperty("valorFinal", NullValueHandling = NullValueHandling.Ignore)]
        public decimal valorFinal { get; set; }
        [JsonProperty("valorFinalFormat", NullValueHandling = NullValueHandling.Ignore)]
        public String valorFinalFormat { get; set; }
        [JsonProperty("gate2allToken", NullValueHandling = NullValueHandling.Ignore)]
        public String gate2allToken { get; set; }
        /// <summary>
        /// The installment count is an int like the quantity, so an unset count goes out as 0.
        /// </summary>
        [JsonProperty("quantidadeParcelas", NullValueHandling = NullValueHandling.Ignore)]
        public int quantidadeParcelas { get; set; }
        [JsonProperty("urlPagamento", NullValueHandling = NullValueHandling.Ignore)]
        public string urlPagamento { get; set; }
        [JsonProperty("formaPagamento", NullValueHandling = NullValueHandling.Ignore)]
        public FormaPagamento formaPagamento { get; set; }
        [JsonProperty("terminal", NullValueHandling = NullValueHandling.Ignore)]
        public GartaFenTerminal terminal { get; set; }
        /// <summary>
        /// Nested lists and objects are omitted when null; after reading, a missing list is null
        /// rather than empty.
        /// </summary>
        [JsonProperty("pagamentosExternos", NullValueHandling = NullValueHandling.Ignore)]
        public IList<PagamentosExterno> pagamentosExternos { get; set; }
        [JsonProperty("intencaoVendaStatus", NullValueHandling = NullValueHandling.Ignore)]
        public IntencaoVendaStatus intencaoVendaStatus { get; set; }
        [JsonProperty("cliente", NullValueHandling = NullValueHandling.Ignore)]
        public Cliente cliente { get; set; }
        [JsonProperty("produtos", NullValueHandling = NullValueHandling.Ignore)]
        public IList<GartaFenProduto> produtos { get; set; }
        /// <summary>
        /// The order has no fixed type and no null handling. It is written as null when unset, and
        /// when read, Newtonsoft fills it with whatever JSON token arrives, such as a JObject for
        /// an object.
        /// </summary>
        [JsonProperty("pedido")]
        public Object pedido { get; set; }
    }
}
