/*
 * Deserialization target that pairs a data string with a nested GartaFenIntencaoImpressao. The
 * class passes itself as the type argument to AbstractResponse and also implements IResponse.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class IntencaoImpressaoResponse: AbstractResponse<IntencaoImpressaoResponse>, IResponse
    {
        private string _Data;
        private GartaFenIntencaoImpressao _IntencaoImpressao;

        [JsonProperty("data")]
        public string data
        {
            get { return this._Data; }
            set { this._Data = value; }
        }

        [JsonProperty("intencaoImpressao")]
        public GartaFenIntencaoImpressao intencaoImpressao
        {
            get { return this._IntencaoImpressao; }
            set { this._IntencaoImpressao = value; }
        }
    }
}
