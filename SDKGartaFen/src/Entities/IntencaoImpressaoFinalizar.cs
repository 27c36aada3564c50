/*
 * Carries intencaoImpressaoId and status as a JSON body. Both are plain ints, so
 * NullValueHandling.Ignore never drops them, and an unset value is sent as 0.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class IntencaoImpressaoFinalizar
    {
        private int _IntencaoImpressaoId;
        private int _Status;

        [JsonProperty("intencaoImpressaoId", NullValueHandling = NullValueHandling.Ignore)]
        public int intencaoImpressaoId
        {
            get { return this._IntencaoImpressaoId; }
            set { this._IntencaoImpressaoId = value; }
        }

        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public int status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }
    }
}
