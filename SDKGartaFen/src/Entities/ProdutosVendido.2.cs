/*
 * Describes one sold item as JSON, with each public property mapped by JsonProperty to a key
 * written with a leading capital letter.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class ProdutosVendido 
    {
        private int _Id { get; set; }
        private string _Nome { get; set; }
        /// <summary>
        /// Valor and Quantidade are strings, so this class never parses, validates or rounds these
        /// numbers.
        /// </summary>
        private string _Valor { get; set; }
        private string _Quantidade { get; set; }

        [JsonProperty("Id")]
        public int Id { get => _Id; set => _Id = value; }
        [JsonProperty("Nome")]
        public string Nome { get => _Nome; set => _Nome = value; }
        [JsonProperty("Valor")]
        public string Valor { get => _Valor; set => _Valor = value; }
        [JsonProperty("Quantidade")]
        public string Quantidade { get => _Quantidade; set => _Quantidade = value; }
    }
}
