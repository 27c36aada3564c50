/*
 * Holds the credentials and machine data sent to install a physical terminal, each mapped to a
 * fixed JSON key.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa os parametros da requisição de instação do terminal fisico da SDK GartaFen
    /// </summary>
    public class TerminalFisicoInstalaRequest
    {
        private string _cpfCnpj { get; set; }
        private string _instalacaoId { get; set; }
        private string _senha { get; set; }
        private string _maquinaId { get; set; }
        private string _chave { get; set; }

        /// <summary>
        /// None of these attributes sets NullValueHandling.Ignore, so an unset property is written
        /// as JSON null rather than left out.
        /// </summary>
        [JsonProperty("cpfCnpj")]
        public string CpfCnpj { get => _cpfCnpj; set => _cpfCnpj = value; }
        [JsonProperty("instalacaoId")]
        public string InstalacaoId { get => _instalacaoId; set => _instalacaoId = value; }
        [JsonProperty("senha")]
        public string Senha { get => _senha; set => _senha = value; }
        [JsonProperty("maquinaId")]
        public string MaquinaId { get => _maquinaId; set => _maquinaId = value; }
        [JsonProperty("chave")]
        public string Chave { get => _chave; set => _chave = value; }

    }
}
