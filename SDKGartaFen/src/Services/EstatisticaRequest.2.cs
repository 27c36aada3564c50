/*
 * Request body that carries string-to-string statistic tags for one physical terminal, serialized
 * by Newtonsoft under the keys terminalFisicoId and estatisticas.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Services
{
    public class EstatisticaRequest
    {
        #region Fields

        int _terminalFisicoId;
        /// <summary>
        /// With no NullValueHandling set, a null dictionary is written as an explicit estatisticas
        /// null, and an empty one as an empty object.
        /// </summary>
        Dictionary<string, string> _estatisticas;

        #endregion

        #region Constructor

        public EstatisticaRequest() { }

        #endregion

        #region Properties

        /// <summary>
        /// Id do terminal físico
        /// </summary>
        [JsonProperty("terminalFisicoId")]
        public int terminalFisicoId
        {
            get => _terminalFisicoId;
            set => _terminalFisicoId = value;
        }

        /// <summary>
        /// Tags estatisticas
        /// </summary>
        [JsonProperty("estatisticas")]
        public Dictionary<string, string> Estatisticas
        {
            get => _estatisticas;
            set => _estatisticas = value;
        }

        #endregion
    }
}
