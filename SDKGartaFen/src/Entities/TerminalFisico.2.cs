/*
 * Binds a physical terminal's "id" and "nome" keys to properties for JSON deserialization or
 * serialization.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFisico
    {
        private int _id { get; set; }
        private string _nome { get; set; }

        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }
        [JsonProperty("nome")]
        public string nome { get => _nome; set => _nome = value; }
    }
}
