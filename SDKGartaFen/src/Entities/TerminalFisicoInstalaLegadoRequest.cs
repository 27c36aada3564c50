/*
 * Request body of three strings keyed idLegado, maquinaId and chave. None sets NullValueHandling,
 * so an unset member is written as a JSON null rather than dropped.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
   public class TerminalFisicoInstalaLegadoRequest
    {
        string _idLegado;
        string _maquinaId;
        string _chave;

        [JsonProperty("idLegado")]
        public string IdLegado { get => _idLegado; set => _idLegado = value; }
        [JsonProperty("maquinaId")]
        public string MaquinaId { get => _maquinaId; set => _maquinaId = value; }
        [JsonProperty("chave")]
        public string Chave { get => _chave; set => _chave = value; }

    }
}
