/*
 * Builds the JSON body for creating or changing a physical terminal. Every property is nullable
 * and marked NullValueHandling.Ignore, so the serializer writes only the fields the caller has
 * set. For example, setting just id and status yields a body with those two keys alone.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
    /// <summary>
    /// Description: Classe que representa os parametros da requisição de inserção/alteração do terminal fisico da SDK GartaFen
    /// </summary>
    public class TerminalFisicoInsertRequest
    {

        /// <summary>
        /// int? rather than int keeps "not set" distinct from 0. An unset id is omitted, while id =
        /// 0 is still sent as 0.
        /// </summary>
        private int? _id { get; set; }
        private int? _tipo { get; set; }
        private int? _pessoaId { get; set; }
        private string _nome { get; set; }
        private string _pontoCaptura { get; set; }
        private string _ambientePgw { get; set; }
        /// <summary>
        /// These flags are free strings, not booleans, so whatever text the caller assigns is sent
        /// unchanged.
        /// </summary>
        private string _usaPinPad { get; set; }
        private string _habilitaAcataDesfazimento { get; set; }
        private string _habTecladoVirtual { get; set; }
        private string _status { get; set; }
        private string _obs { get; set; }
        /// <summary>
        /// The bool? keeps three states: null omits the key, while true and false are both sent
        /// explicitly.
        /// </summary>
        private bool? _atualizacaoStatus { get; set; }


        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int? id { get => _id; set => _id = value; }
        [JsonProperty("tipo", NullValueHandling = NullValueHandling.Ignore)]
        public int? tipo { get => _tipo; set => _tipo = value; }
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
        /// The JSON key is "habAcataDesfazimento", shorter than the property name. Renaming the
        /// property leaves the wire format unchanged, but editing the attribute changes the key
        /// sent.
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
        /// Unlike its siblings, this property name is PascalCase. The attribute still pins the
        /// lowercase key "atualizacaoStatus".
        /// </summary>
        [JsonProperty("atualizacaoStatus", NullValueHandling = NullValueHandling.Ignore)]
        public bool? AtualizacaoStatus { get => _atualizacaoStatus; set => _atualizacaoStatus = value; }



    }
}
