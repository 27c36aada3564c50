/*
 * Describes one sold product using the capitalised JSON keys Id, Nome, Valor and Quantidade. Valor
 * and Quantidade are strings, so any numeric parsing is left to the callers.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class ProdutosVendido
    {
        int _Id;
        string _Nome;
        string _Valor;
        string _Quantidade;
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
