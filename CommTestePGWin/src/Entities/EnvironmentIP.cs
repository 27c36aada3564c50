/*
 * Describes one endpoint to check, as read from the server's JSON. Program resolves Hostname,
 * connects to each resulting address on Port, and prints Fonte.Nome as the source label.
 * NameValueProperty is the value and name pair used by both Fonte and Ambiente.
 */
using Newtonsoft.Json;

namespace CommTestePGWin.Entities
{
    public class EnvironmentIP
    {        
        /// <summary>
        /// NullValueHandling.Ignore makes a JSON null get skipped, so Id, Port and IsProd keep
        /// their defaults of 0 and false.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        [JsonProperty("hostname", NullValueHandling = NullValueHandling.Ignore)]
        public string Hostname { get; set; }
        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public int Port { get; set; }
        [JsonProperty("fonte", NullValueHandling = NullValueHandling.Ignore)]
        public NameValueProperty Fonte { get; set; }
        [JsonProperty("isProd", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsProd { get; set; }
        [JsonProperty("ambiente", NullValueHandling = NullValueHandling.Ignore)]
        public NameValueProperty Ambiente { get; set; }
    }
        
    public class NameValueProperty
    {
        [JsonProperty("valor", NullValueHandling = NullValueHandling.Ignore)]
        public int Valor { get; set; }
        [JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
        public string Nome { get; set; }
    }
}
