/*
 * Carries an id and a nome between JSON and code. Newtonsoft maps the lowercase keys "id" and
 * "nome" onto plain backing fields.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    public class TerminalFisico
    {
        int _id;
        string _nome;
        [JsonProperty("id")]
        public int id
        {
            get => _id;
            set => _id = value;
        }
        [JsonProperty("nome")]
        public string nome
        {
            get => _nome;
            set => _nome = value;
        }
    }
}
