/*
 * Wraps a single intencaoImpressaoId for a JSON body. An int is never null, so an unset instance
 * still serializes the key with 0.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class IntencaoImpressaoIniciar
    {
        private int _IntencaoImpressaoId;

        [JsonProperty("intencaoImpressaoId", NullValueHandling = NullValueHandling.Ignore)]
        public int intencaoImpressaoId
        {
            get { return this._IntencaoImpressaoId; }
            set { this._IntencaoImpressaoId = value; }
        }
    }
}
