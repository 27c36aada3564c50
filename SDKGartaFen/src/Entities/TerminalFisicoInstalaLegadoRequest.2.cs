using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa os parametros da requisição de instação do terminal fisico legado da SDK GartaFen
    /// </summary>
    public class TerminalFisicoInstalaLegadoRequest
    {
        /// <summary>
        /// No NullValueHandling here, so unset fields go out as JSON null rather than being left
        /// out.
        /// </summary>
        private string _idLegado { get; set; }
        private string _maquinaId { get; set; }
        private string _chave { get; set; }

        [JsonProperty("idLegado")]
        public string IdLegado { get => _idLegado; set => _idLegado = value; }
        [JsonProperty("maquinaId")]
        public string MaquinaId { get => _maquinaId; set => _maquinaId = value; }
        [JsonProperty("chave")]
        public string Chave { get => _chave; set => _chave = value; }

    }
}
