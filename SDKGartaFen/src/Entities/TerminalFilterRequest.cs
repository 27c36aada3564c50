/*
 * Filter body in which every criterion is optional. NullValueHandling.Ignore drops each null
 * member from the JSON, so a filter with nothing set serializes as {}.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFilterRequest 
    {

        int? _terminalId;
        int? _terminalFisicoId;
        string _pessoaVendedorIds;

        [JsonProperty("terminalId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalId { get => _terminalId; set => _terminalId = value; }

        [JsonProperty("terminalFisicoId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalFisicoId { get => _terminalFisicoId; set => _terminalFisicoId = value; }

        /// <summary>
        /// A single plain string; any list format inside it is up to the caller.
        /// </summary>
        [JsonProperty("pessoaVendedorIds", NullValueHandling = NullValueHandling.Ignore)]
        public string pessoaVendedorIds { get => _pessoaVendedorIds; set => _pessoaVendedorIds = value; }
    }
}
