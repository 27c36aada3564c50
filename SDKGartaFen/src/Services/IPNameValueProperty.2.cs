/*
 * Pair of a numeric value and a name, used by EnvironmentIP for its Fonte and Ambiente.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Services
{
    public class IPNameValueProperty
    {
        #region Fields

        private int valor;
        private string nome;

        #endregion

        #region Constructor

        public IPNameValueProperty() { }

        #endregion

        #region Properties

        /// <summary>
        /// A null or missing valor leaves Valor at 0, which cannot be told apart from a real 0.
        /// </summary>
        [JsonProperty("valor", NullValueHandling = NullValueHandling.Ignore)]
        public int Valor
        {
            get => valor;
            set => valor = value;
        }

        [JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
        public string Nome
        {
            get => nome;
            set => nome = value;
        }
        #endregion

    }
}
