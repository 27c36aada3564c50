using Newtonsoft.Json;
using System.Collections.Generic;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa a resposta da busca de terminal fisico por id do SDK GartaFen 
    /// </summary>
    public class TerminalFisicoFilterResponse : AbstractResponse<TerminalFisicoFilterResponse>, IResponse
    {
        /// <summary>
        /// The terminal list is null, not empty, when the reply has no "terminaisFisicos" key.
        /// </summary>
        private string _data { get; set; }
        private IList<GartaFenTerminalFisico> _terminaisFisicos { get; set; }

        [JsonProperty("data")]
        public string Data { get => _data; set => _data = value; }
        [JsonProperty("terminaisFisicos")]
        public IList<GartaFenTerminalFisico> TerminaisFisicos { get => _terminaisFisicos; set => _terminaisFisicos = value; }
    }
}
