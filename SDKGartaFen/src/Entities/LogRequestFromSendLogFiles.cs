using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// These are fields, not properties. Both ints are always written, as 0 when unset. A null
    /// envioComSucesso is written as JSON null.
    /// </summary>
    public class LogRequestFromSendLogFiles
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
    }
}
