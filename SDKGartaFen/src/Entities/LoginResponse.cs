using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// data is kept as the raw string the server sends. Each nested object stays null when its key
    /// is missing from the reply, so android, ios and app can all be null after a successful parse.
    /// </summary>
    public class LoginResponse : AbstractResponse<LoginResponse>, IResponse
    {
        /// <summary>
        /// Gets or sets the campo data
        /// </summary> 
        [JsonProperty("data")]
        public string data { get; set; }

        /// <summary>
        /// Gets or sets o Objeto pessoa
        /// </summary> 
        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa { get; set; }

        /// <summary>
        /// Gets or sets o Objeto operador
        /// </summary>
        [JsonProperty("operador")]
        public GartaFenOperador operador { get; set; }

        /// <summary>
        /// Gets or sets o Objeto Android
        /// </summary>
        [JsonProperty("android")]
        public Android android { get; set; }

        /// <summary>
        /// Gets or sets o Objeto ios
        /// </summary>
        [JsonProperty("ios")]
        public Ios ios { get; set; }

        /// <summary>
        /// Gets or sets o Objeto app
        /// </summary>
        [JsonProperty("app")]
        public App app { get; set; }
    }
}
