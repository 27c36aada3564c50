/*
 * Maps a JSON object with id and nome keys. A missing id reads as 0 and a missing nome as null,
 * because neither member has an initializer.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class IntencaoImpressaoStatus
    {
        private int _Id;
        private string _Nome;

        [JsonProperty("id")]
        public int id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        [JsonProperty("nome")]
        public string nome
        {
            get { return this._Nome; }
            set { this._Nome = value; }
        }
    }
}
