/*
 * Carries one product line to and from JSON: an itemProdutoId and a separate id, a name, a
 * quantity and a value.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class GartaFenProduto
    {
        int _itemProdutoId;
        int _id;

        string _nome;

        int _quantidade;

        /// <summary>
        /// The value is held as text, exactly as received. Nothing here parses it or multiplies it
        /// by quantidade, so any arithmetic or formatting must convert it first.
        /// </summary>
        string _valor;

        [JsonProperty("itemProdutoId")]
        public int itemProdutoId
        {
            get { return this._itemProdutoId; }
            set { this._itemProdutoId = value; }
        }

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

        [JsonProperty("quantidade")]
        public int quantidade
        {
            get { return this._quantidade; }
            set { this._quantidade = value; }
        }

        [JsonProperty("valor")]
        public string valor
        {
            get { return this._valor; }
            set { this._valor = value; }
        }
    }
}
