using Newtonsoft.Json;
using System.Collections.Generic;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta de filtragem de terminais do SDK do GartaFen
    /// </summary>
    public class TerminalResponseFilter : AbstractResponse<TerminalResponseFilter>, IResponse
    {
        /// <summary>
        /// The class name differs from the file name; code that looks it up must use
        /// TerminalResponseFilter.
        /// </summary>
        private string _data { get; set; }
        private IList<GartaFenTerminal> _terminais { get; set; }

        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("terminais")]
        public IList<GartaFenTerminal> terminais { get => _terminais; set => _terminais = value; }
    }
}
