/*
 * Reply shape for one person: a data string plus a GartaFenPessoa read from "pessoa". It derives
 * from AbstractResponse typed with itself and implements IResponse.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PessoaGetByIdResponse : AbstractResponse<PessoaGetByIdResponse>, IResponse
    {
        string _data;
        GartaFenPessoa _pessoa;
        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa { get => _pessoa; set => _pessoa = value; }
    }
}
