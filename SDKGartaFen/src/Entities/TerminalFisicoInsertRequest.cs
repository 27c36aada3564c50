/*
 * Request body in which every member is nullable and tagged NullValueHandling.Ignore, so only the
 * values a caller sets reach the JSON. This lets the same shape carry a partial object; for
 * example, setting only id and status sends just those two keys.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFisicoInsertRequest
    {
        /// <summary>
        /// Nullable so the key can be left out entirely; a plain int would always send 0 when
        /// unset.
        /// </summary>
        int? _id;
        int? _tipo;        
        int? _pessoaId;
        string _nome;
        string _pontoCaptura;
        string _ambientePgw;
        /// <summary>
        /// Flags such as this one are strings, not bools, so whatever text the caller sets is sent
        /// as is.
        /// </summary>
        string _usaPinPad;
        string _habilitaAcataDesfazimento;
        string _habTecladoVirtual;
        string _status;
        string _obs;

        bool? _atualizacaoStatus;

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int? id { get => _id; set => _id = value; }

        [JsonProperty("tipo", NullValueHandling = NullValueHandling.Ignore)]
        public int? tipo{ get => _tipo; set => _tipo = value; }


        [JsonProperty("pessoaId", NullValueHandling = NullValueHandling.Ignore)]
        public int? pessoaId { get => _pessoaId; set => _pessoaId = value; }
        [JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]

        public string nome { get => _nome; set => _nome = value; }

        [JsonProperty("pontoCaptura", NullValueHandling = NullValueHandling.Ignore)]
        public string pontoCaptura { get => _pontoCaptura; set => _pontoCaptura = value; }

        [JsonProperty("ambientePgw", NullValueHandling = NullValueHandling.Ignore)]
        public string ambientePgw { get => _ambientePgw; set => _ambientePgw = value; }

        [JsonProperty("usaPinPad", NullValueHandling = NullValueHandling.Ignore)]
        public string usaPinPad { get => _usaPinPad; set => _usaPinPad = value; }

        /// <summary>
        /// The JSON key is habAcataDesfazimento, which differs from the property name; payloads use
        /// the key, code uses the property.
        /// </summary>
        [JsonProperty("habAcataDesfazimento", NullValueHandling = NullValueHandling.Ignore)]
        public string habilitaAcataDesfazimento { get => _habilitaAcataDesfazimento; set => _habilitaAcataDesfazimento = value; }

         
        [JsonProperty("habTecladoVirtual", NullValueHandling = NullValueHandling.Ignore)]
        public string habTecladoVirtual { get => _habTecladoVirtual; set => _habTecladoVirtual = value; }

        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public string status { get => _status; set => _status = value; }

        [JsonProperty("obs", NullValueHandling = NullValueHandling.Ignore)]
        public string obs { get => _obs; set => _obs = value; }

        /// <summary>
        /// Leaving this null omits the key, while an explicit false is still written.
        /// </summary>
        [JsonProperty("atualizacaoStatus", NullValueHandling = NullValueHandling.Ignore)]
        public bool? AtualizacaoStatus { get => _atualizacaoStatus; set => _atualizacaoStatus = value; }

    }
}
