using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa os parametros da requisição de filtragem de terminais do SDK do GartaFen
    /// </summary>
    public class TerminalFilterRequest
    {
        /// <summary>
        /// Every filter is nullable with NullValueHandling.Ignore, so an unset filter is left out
        /// of the JSON instead of being sent as null.
        /// </summary>
        private int? _terminalId { get; set; }
        private int? _terminalFisicoId { get; set; }
        /// <summary>
        /// The seller ids are sent as one string, not a list; any joining of several ids happens
        /// before this property is set.
        /// </summary>
        private string _pessoaVendedorIds { get; set; }

        [JsonProperty("terminalId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalId { get => _terminalId; set => _terminalId = value; }
        [JsonProperty("terminalFisicoId", NullValueHandling = NullValueHandling.Ignore)]
        public int? terminalFisicoId { get => _terminalFisicoId; set => _terminalFisicoId = value; }
        [JsonProperty("pessoaVendedorIds", NullValueHandling = NullValueHandling.Ignore)]
        public string pessoaVendedorIds { get => _pessoaVendedorIds; set => _pessoaVendedorIds = value; }

    }
}
