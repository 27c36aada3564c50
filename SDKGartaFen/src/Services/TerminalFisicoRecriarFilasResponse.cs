/*
 * Response for TerminalFisicoRecriarFilas. Besides the inherited status fields, it carries only a
 * data string read from the lowercase data key, which stays null if that key is absent.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Services
{
    public class TerminalFisicoRecriarFilasResponse : AbstractResponse<TerminalFisicoRecriarFilasResponse>, IResponse
    {
        #region Fields

        private string data;

        #endregion

        #region Constructor

        public TerminalFisicoRecriarFilasResponse() { }

        #endregion

        #region Properties

        /// <summary>
        /// Data
        /// </summary>
        [JsonProperty("data")]
        public string Data
        {
            get => data;
            set => data = value;
        }

        #endregion
    }
}
