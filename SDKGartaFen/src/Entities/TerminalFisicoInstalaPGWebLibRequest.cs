/*
 * Request body of four strings keyed cpfCnpj, pdc, maquinaId and chave. With no NullValueHandling
 * set, a member left null is still sent as an explicit null.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
   public class TerminalFisicoInstalaPGWebLibRequest
    {
        string _cpfCnpj;
        string _pdc;
        string _maquinaId;
        string _chave;

        /// <summary>
        /// Taken as given; nothing here formats it or checks its digits.
        /// </summary>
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
