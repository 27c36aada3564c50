/*
 * JSON body keyed by id, terminalFisicoId and envioComSucesso. The nullable envioComSucesso is
 * written as null when left unset.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LogRequestFromSendLogFiles
    {
        [JsonProperty("id")]
        public int id;

        [JsonProperty("terminalFisicoId")]
        public int terminalFisicoId;

        [JsonProperty("envioComSucesso")]
        public bool? envioComSucesso;
    }

}
