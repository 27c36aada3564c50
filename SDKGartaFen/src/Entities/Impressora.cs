/*
 * Carries a printer's id, identification text and name to and from JSON, with its template nested
 * under "impressoraTemplate".
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class Impressora
    {
       int _id;

        string _identificacao;

        string _nome;

        [JsonProperty("id")]
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [JsonProperty("identificacao")]
        public string identificacao
        {
            get { return this._identificacao; }
            set { this._identificacao = value; }
        }

        [JsonProperty("nome")]
        public string nome
        {
            get { return this._nome; }
            set { this._nome = value; }
        }

        /// <summary>
        /// This field sits after the properties, but field order has no effect on the JSON. With no
        /// NullValueHandling set, a null template is written as an explicit null.
        /// </summary>
        ImpressoraTemplate _impressoraTemplate;

        [JsonProperty("impressoraTemplate")]
        public ImpressoraTemplate impressoraTemplate
        {
            get { return this._impressoraTemplate; }
            set { this._impressoraTemplate = value; }
        }
    }
}
