/*
 * Login data sent as JSON. cpfCnpj and senha are always written, even when null, while PessoaId,
 * versaoApp and tipoApp are left out of the output whenever they are null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LoginRequest
    {
        private string _CpfCnpj;
        private string _Senha;
        private int? _PessoaId;
        private string _VersaoApp;
        private byte? _TipoApp;

        [JsonProperty("cpfCnpj")]
        public string cpfCnpj
        {
            get { return this._CpfCnpj; }
            set { this._CpfCnpj = value; }
        }

        [JsonProperty("senha")]
        public string senha
        {
            get { return this._Senha; }
            set { this._Senha = value; }
        }

        /// <summary>
        /// This key starts with an uppercase P, unlike every other key in the class. On reading,
        /// Newtonsoft.Json falls back to case-insensitive key matching anyway.
        /// </summary>
        [JsonProperty("PessoaId", NullValueHandling = NullValueHandling.Ignore)]
        public int? PessoaId
        {
            get { return this._PessoaId; }
            set { this._PessoaId = value; }
        }

        [JsonProperty("versaoApp", NullValueHandling = NullValueHandling.Ignore)]
        public string versaoApp
        {
            get { return this._VersaoApp; }
            set { this._VersaoApp = value; }
        }

        /// <summary>
        /// A byte? holds tipoApp, so an assigned value must lie in 0–255. Null means the key is
        /// omitted entirely.
        /// </summary>
        [JsonProperty("tipoApp", NullValueHandling = NullValueHandling.Ignore)]
        public byte? tipoApp
        {
            get { return this._TipoApp; }
            set { this._TipoApp = value; }
        }
    }
}
