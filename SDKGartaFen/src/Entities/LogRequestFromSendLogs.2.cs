/*
 * Repeats the three fields of LogRequestFromSendLogFiles and adds dataLogEnviado and
 * quantidadeLinhasEnviadas. The date is a plain string, so its format is whatever the caller
 * supplies.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LogRequestFromSendLogs
    {
        [JsonProperty("id")]
        public int id;

        [JsonProperty("terminalFisicoId")]
        public int terminalFisicoId;

        [JsonProperty("envioComSucesso")]
        public bool? envioComSucesso;

        [JsonProperty("dataLogEnviado")]
        public string dataLogEnviado;

        [JsonProperty("quantidadeLinhasEnviadas")]
        public int quantidadeLinhasEnviadas;
    }

}
