/*
 * Describes the JSON body of a sale request and the shape of its reply, mapped with
 * Newtonsoft.Json attributes. VenderRequest carries the sale's parties, payment, amounts,
 * installments, location and sold products, and any nullable property left null is dropped from
 * the JSON. VenderResponse implements IResponse and has a parameterless constructor, so it fits
 * the SDK senders' T : IResponse, new() constraint; those senders fill in the status code, message
 * and raw JSON after parsing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Each JSON key is fixed by its attribute, so renaming a C# property does not change the name
    /// sent on the wire.
    /// </summary>
    public class VenderRequest
    {
        [JsonProperty(PropertyName = "pessoaConsumidorId", NullValueHandling = NullValueHandling.Ignore)]
        public int? pessoaConsumidorId { get; set; }

        [JsonProperty(PropertyName = "clienteId", NullValueHandling = NullValueHandling.Ignore)]
        public int? clienteId { get; set; }

        [JsonProperty(PropertyName = "operadorId", NullValueHandling = NullValueHandling.Ignore)]
        public int? operadorId { get; set; }

        /// <summary>
        /// Unlike its neighbours this is a non-nullable int, so NullValueHandling.Ignore never
        /// applies here: the key is always written, and it is 0 when the caller sets nothing.
        /// </summary>
        [JsonProperty(PropertyName = "formaPagamentoId", NullValueHandling = NullValueHandling.Ignore)]
        public int formaPagamentoId { get; set; }

        [JsonProperty(PropertyName = "terminalId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalId { get; set; }

        [JsonProperty(PropertyName = "pedidoId", NullValueHandling = NullValueHandling.Ignore)]
        public int? pedidoId { get; set; }

        [JsonProperty(PropertyName = "referencia", NullValueHandling = NullValueHandling.Ignore)]
        public string referencia { get; set; }

        [JsonProperty(PropertyName = "valorTotalVendido", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? valorTotalVendido { get; set; }

        [JsonProperty(PropertyName = "valorAcrescimo", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? valorAcrescimo { get; set; }

        [JsonProperty(PropertyName = "valorDesconto", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? valorDesconto { get; set; }

        [JsonProperty(PropertyName = "observacao", NullValueHandling = NullValueHandling.Ignore)]
        public string observacao { get; set; }

        [JsonProperty(PropertyName = "parcelamentoAdmin", NullValueHandling = NullValueHandling.Ignore)]
        public bool? parcelamentoAdmin { get; set; }

        [JsonProperty(PropertyName = "tokenizarCartao", NullValueHandling = NullValueHandling.Ignore)]
        public bool? tokenizarCartao { get; set; }

        [JsonProperty(PropertyName = "adquirente", NullValueHandling = NullValueHandling.Ignore)]
        public string adquirente { get; set; }

        [JsonProperty(PropertyName = "quantidadeParcelas", NullValueHandling = NullValueHandling.Ignore)]
        public int? quantidadeParcelas { get; set; }

        [JsonProperty(PropertyName = "iniciarTransacaoAutomaticamente", NullValueHandling = NullValueHandling.Ignore)]
        public bool? iniciarTransacaoAutomaticamente { get; set; }

        [JsonProperty(PropertyName = "latitude", NullValueHandling = NullValueHandling.Ignore)]
        public double? latitude { get; set; }

        [JsonProperty(PropertyName = "longitude", NullValueHandling = NullValueHandling.Ignore)]
        public double? longitude { get; set; }

        /// <summary>
        /// When set, Newtonsoft.Json writes this DateTime in ISO 8601 form by default.
        /// </summary>
        [JsonProperty(PropertyName = "dataPagamentoBoleto", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? dataPagamentoBoleto { get; set; }

        /// <summary>
        /// A null list is left out of the JSON, while an empty list is written as [].
        /// </summary>
        [JsonProperty(PropertyName = "produtosVendidos", NullValueHandling = NullValueHandling.Ignore)]
        public IList<ProdutosVendido> produtosVendidos { get; set; }
    }

    public class VenderResponse : AbstractResponse<VenderResponse>, IResponse
    {
        /// <summary>
        /// These attributes only map key names; when a key is missing on reading, the property
        /// keeps its default of null.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public string data { get; set; }

        [JsonProperty(PropertyName = "intencaoVenda")]
        public GartaFenIntencaoVenda intencaoVenda { get; set; }
    }
}
