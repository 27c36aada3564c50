/*
 * Deserialization target for the login reply: a data string plus nested pessoa, operador, android,
 * ios and app objects. Each nested object is mapped by JsonProperty onto its own entity type.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LoginResponse : AbstractResponse<LoginResponse>, IResponse
    {
        private string _Data;
        private GartaFenPessoa _Pessoa;
        private GartaFenOperador _Operador;
        /// <summary>
        /// Any of these nested objects is null when its key is missing from the reply. Null-check
        /// before reading members such as android or ios.versaoApp.
        /// </summary>
        private Android _Android;
        private Ios _Ios;
        private App _App;

        [JsonProperty("data")]
        public string data
        {
            get { return this._Data; }
            set { this._Data = value; }
        }

        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa
        {
            get { return this._Pessoa; }
            set { this._Pessoa = value; }
        }

        [JsonProperty("operador")]
        public GartaFenOperador operador
        {
            get { return this._Operador; }
            set { this._Operador = value; }
        }

        [JsonProperty("android")]
        public Android android
        {
            get { return this._Android; }
            set { this._Android = value; }
        }

        [JsonProperty("ios")]
        public Ios ios
        {
            get { return this._Ios; }
            set { this._Ios = value; }
        }

        [JsonProperty("app")]
        public App app
        {
            get { return this._App; }
            set { this._App = value; }
        }
    }
}
