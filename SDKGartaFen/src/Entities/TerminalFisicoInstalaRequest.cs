/*
 * Request body of five strings: instalacaoId and senha alongside the cpfCnpj, maquinaId and chave
 * keys. Without NullValueHandling, each unset member is serialized as a JSON null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
   public class TerminalFisicoInstalaRequest
    {
        string _cpfCnpj;
        string _instalacaoId;
        string _senha;
        string _maquinaId;
        string _chave;

        [JsonProperty("cpfCnpj")]
        public string CpfCnpj { get => _cpfCnpj; set => _cpfCnpj = value; }
        [JsonProperty("instalacaoId")]
        public string InstalacaoId { get => _instalacaoId; set => _instalacaoId = value; }
        [JsonProperty("senha")]
        public string Senha { get => _senha; set => _senha = value; }
        /// <summary>
        /// maquinaId and chave use the same JSON keys here as in the other instala request bodies.
        /// </summary>
        [JsonProperty("maquinaId")]
        public string MaquinaId { get => _maquinaId; set => _maquinaId = value; }
        [JsonProperty("chave")]
        public string Chave { get => _chave; set => _chave = value; }

    }
}
