/*
 * Response model read from the JSON keys data, pessoa and operadores.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SDKGartaFen.Entities
{
    public class ConsultaLoginResponse : AbstractResponse<ConsultaLoginResponse>, IResponse
    {
        private string _data;
        private GartaFenPessoa _pessoa;

        /// <summary>
        /// Newtonsoft.Json fills this IList with a List, and an absent key leaves it null, so check
        /// for null before iterating.
        /// </summary>
        private IList<GartaFenOperador> _listaOperadores;

        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa { get => _pessoa; set => _pessoa = value; }
        [JsonProperty("operadores")]
        public IList<GartaFenOperador> operadores { get => _listaOperadores; set => _listaOperadores = value; }


    }
}
