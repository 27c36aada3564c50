using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa os parametros da requisição de instalação do terminal fisico PGWebLib da SDK GartaFen
    /// </summary>
    public class TerminalFisicoInstalaPGWebLibRequest
    {
        /// <summary>
        /// Unset fields are sent as null, so all four keys always appear in the body.
        /// </summary>
        private string _cpfCnpj { get; set; }
        private string _pdc { get; set; }
        private string _maquinaId { get; set; }
        private string _chave { get; set; }

        [JsonProperty("cpfCnpj")]
        public string CpfCnpj { get => _cpfCnpj; set => _cpfCnpj = value; }
        [JsonProperty("pdc")]
        public string Pdc { get => _pdc; set => _pdc = value; }
        [JsonProperty("maquinaId")]
        public string MaquinaId { get => _maquinaId; set => _maquinaId = value; }
        [JsonProperty("chave")]
        public string Chave { get => _chave; set => _chave = value; }
    }
}
