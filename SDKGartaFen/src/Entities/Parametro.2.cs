/*
 * Pairs the nome and valor strings from JSON. valor is kept as a string, so any numeric or boolean
 * reading of it is up to the caller.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class Parametro
    {
        private string _Nome;
        private string _Valor;

        [JsonProperty("nome")]
        public string nome
        {
            get { return this._Nome; }
            set { this._Nome = value; }
        }

        [JsonProperty("valor")]
        public string valor
        {
            get { return this._Valor; }
            set { this._Valor = value; }
        }
    }
}
