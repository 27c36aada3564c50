/*
 * Statistics response holding a Data string, a SucessoEnvio flag and a statistics dictionary.
 * StatusCode, Message, CompleteJsonResponse and SetError, which IResponse requires, are not
 * declared here, so they come from AbstractResponse.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Services
{
    public class EstatisticaResponse : AbstractResponse<EstatisticaResponse>, IResponse
    {
        #region Fields

        /// <summary>
        /// The JSON keys here are PascalCase, unlike those of EstatisticaRequest. Data is kept as a
        /// string, and SucessoEnvio stays false when its key is absent.
        /// </summary>
        private string data;
        private bool sucessoEnvio;
        private Dictionary<string, string> estatisticas;

        #endregion

        #region Constructor

        public EstatisticaResponse() { }

        #endregion

        #region Properties

        /// <summary>
        /// Data
        /// </summary>
        [JsonProperty("Data")]
        public string Data
        {
            get => data;
            set => data = value;
        }

        /// <summary>
        /// Sucesso no envio
        /// </summary>
        [JsonProperty("SucessoEnvio")]
        public bool SucessoEnvio
        {
            get => sucessoEnvio;
            set => sucessoEnvio = value;
        }

        /// <summary>
        /// Estatisticas
        /// </summary>
        [JsonProperty("Estatisticas")]
        public Dictionary<string, string> Estatisticas
        {
            get => estatisticas;
            set => estatisticas = value;
        }

        #endregion
    }
}
