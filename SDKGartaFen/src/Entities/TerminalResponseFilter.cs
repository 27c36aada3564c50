using SDKGartaFen.Entities;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Holds GartaFenTerminal items, not physical terminals; terminais stays null when the reply
    /// lacks it.
    /// </summary>
    public class TerminalResponseFilter : AbstractResponse<TerminalResponseFilter>, IResponse
    {
        string _data;
        IList<GartaFenTerminal> _terminais;

        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }

        [JsonProperty("terminais")]
        
        public IList<GartaFenTerminal> terminais { get => _terminais; set => _terminais = value; }
    }
}
