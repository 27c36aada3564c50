/*
 * Holds a single optional filter. When terminalFisicoId is null its key is omitted, and the JSON
 * body is {}.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFisicoFilterRequest
    {
        int? _terminalFisicoId;

        [JsonProperty("terminalFisicoId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalFisicoId { get => _terminalFisicoId; set => _terminalFisicoId = value; }
    }
}
