/*
 * Data object for one environment host entry, read from and written to JSON by Newtonsoft. It
 * holds an id, a hostname and port, a production flag, and two IPNameValueProperty pairs for Fonte
 * and Ambiente. GetEnvironmentIPsResponse carries a list of these.
 */
using SDKGartaFen.ValueObjects.Enums;
using Newtonsoft.Json;
using SDKGartaFen.ValueObjects;

namespace SDKGartaFen.Services
{
    public class EnvironmentIP
    {
        #region Fields

        private int id;
        private string hostname;
        private int port;
        private IPNameValueProperty fonte;
        private bool isProd;
        private IPNameValueProperty ambiente;

        #endregion

        #region Constructor

        public EnvironmentIP() { }

        #endregion

        #region Properties

        /// <summary>
        /// NullValueHandling.Ignore matters only when reading this int and the other value-type
        /// members: a JSON null is skipped, so Id stays 0 instead of failing.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get => id;
            set => id = value;
        }

        [JsonProperty("hostname", NullValueHandling = NullValueHandling.Ignore)]
        public string Hostname
        {
            get => hostname;
            set => hostname = value;
        }

        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public int Port
        {
            get => port;
            set => port = value;
        }

        /// <summary>
        /// Fonte and Ambiente stay null when the JSON omits them or sends null. When serializing,
        /// null ones are left out.
        /// </summary>
        [JsonProperty("fonte", NullValueHandling = NullValueHandling.Ignore)]
        public IPNameValueProperty Fonte
        {
            get => fonte;
            set => fonte = value;
        }

        [JsonProperty("isProd", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsProd
        {
            get => isProd;
            set => isProd = value;
        }

        [JsonProperty("ambiente", NullValueHandling = NullValueHandling.Ignore)]
        public IPNameValueProperty Ambiente
        {
            get => ambiente;
            set => ambiente = value;
        }
        #endregion

    }
}
