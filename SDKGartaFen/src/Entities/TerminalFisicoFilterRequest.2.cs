using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa o resquest da busca de terminal fisico por id do SDK GartaFen 
    /// </summary>
    public class TerminalFisicoFilterRequest
    {
        /// <summary>
        /// Left out of the JSON when null, so an empty request sends "{}".
        /// </summary>
        private int? _terminalFisicoId { get; set; }
        [JsonProperty("terminalFisicoId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalFisicoId { get => _terminalFisicoId; set => _terminalFisicoId = value; }
    }
}
