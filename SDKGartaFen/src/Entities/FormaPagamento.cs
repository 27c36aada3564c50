/*
 * Carries a payment method between objects and JSON. The id, name and modalidade are plain values,
 * and a nested FluxoPagamento is read and written by Json.NET as a sub-object under
 * "fluxoPagamento".
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class FormaPagamento
    {
        int _id;

        string _nome;

        string _modalidade;

        FluxoPagamento _fluxoPagamento;
        [JsonProperty("id")]
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [JsonProperty("nome")]
        public string nome
        {
            get { return this._nome; }
            set { this._nome = value; }
        }

        [JsonProperty("modalidade")]
        public string modalidade
        {
            get { return this._modalidade; }
            set { this._modalidade = value; }
        }

        /// <summary>
        /// Stays null when the JSON has no "fluxoPagamento" key. No NullValueHandling is set, so on
        /// output a null here is still written as an explicit JSON null.
        /// </summary>
        [JsonProperty("fluxoPagamento")]
        public FluxoPagamento fluxoPagamento
        {
            get { return this._fluxoPagamento; }
            set { this._fluxoPagamento = value; }
        }
    }
}
