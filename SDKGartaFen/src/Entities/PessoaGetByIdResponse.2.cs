/*
 * Maps a response body with a "data" string and a "pessoa" object onto typed properties, on top of
 * whatever AbstractResponse supplies.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    public class PessoaGetByIdResponse : AbstractResponse<PessoaGetByIdResponse>, IResponse
    {
        private string _data { get; set; }

        private GartaFenPessoa _pessoa { get; set; }


        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa { get => _pessoa; set => _pessoa = value; }

    }
}
