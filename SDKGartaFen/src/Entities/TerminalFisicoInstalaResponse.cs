/*
 * Reply carrying a data string, a key string and one GartaFenTerminalFisico. Newtonsoft maps each
 * from its lowercase JSON key and leaves it null when that key is missing.
 */
using Newtonsoft.Json;
using SDKGartaFen.Entities;

namespace SDKGartaFen.Entities
{
    public class TerminalFisicoInstalaResponse : AbstractResponse<TerminalFisicoInstalaResponse>, IResponse
    {
        string _data;
        /// <summary>
        /// Kept as the raw string received; its format is not checked here.
        /// </summary>
        string _key;
        GartaFenTerminalFisico _terminalFisico;
        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("key")]
        public string key { get => _key; set => _key = value; }
        [JsonProperty("terminalFisico")]
        public GartaFenTerminalFisico terminalFisico { get => _terminalFisico; set => _terminalFisico = value; }
    }
}
