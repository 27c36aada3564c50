using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// This has the shape of LogRequestFromSendLogFiles plus the sent date and line count.
    /// dataLogEnviado is a plain string, so its format is whatever the caller sets. Unset ints go
    /// out as 0.
    /// </summary>
    public class LogRequestFromSendLogs
    {

        /// <summary>
        /// Gets or sets Campo id
        /// </summary> 
        [JsonProperty("id")]
        public int id;

        /// <summary>
        /// Gets or sets campo terminalFisicoId
        /// </summary> 
        [JsonProperty("terminalFisicoId")]
        public int terminalFisicoId;
        
        /// <summary>
        /// Gets or sets campo envioComSucesso
        /// </summary> 
        [JsonProperty("envioComSucesso")]
        public bool? envioComSucesso;

        /// <summary>
        /// Gets or sets campo dataLogEnviado
        /// </summary> 
        [JsonProperty("dataLogEnviado")]
        public string dataLogEnviado;

        /// <summary>
        /// Gets or sets campo quantidadeLinhasEnviadas
        /// </summary> 
        [JsonProperty("quantidadeLinhasEnviadas")]
        public int quantidadeLinhasEnviadas;
    }
}
