/*
 * Carries a physical terminal's data to and from JSON. It holds installation and machine ids, a
 * capture point, a PGW environment, optional feature switches, status, the owning person, a theme
 * and a user-control block. Most switches are bool? so that an unset value stays null instead of
 * reading as false. Several members use JSON keys that differ from their C# names, so the
 * attributes, not the names, define the wire format.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class GartaFenTerminalFisico
    {
        int _id;

        GartaFenPessoa _pessoa;
        /// <summary>
        /// Unlike the other backing fields, tipo, status and tema have no underscore. They back
        /// Tipo, Status and Tema.
        /// </summary>
        int? tipo;

        string _instalacaoId;
        string _nome;

        string _maquinaId;

        string _pontoCaptura;

        string _ambientePGW;

        bool? _usaPinPad;

        bool? _habAcataDesfazimento;

        bool? _habTecladoVirtual;

        bool? _habControleUsuarios;

        /// <summary>
        /// ControleUsuarios is a public field rather than a property. Json.NET still serializes it
        /// under its attribute's key and omits it when null.
        /// </summary>
        [JsonProperty("ControleUsuarios", NullValueHandling = NullValueHandling.Ignore)]
        public GartaFenControleUsuarios ControleUsuarios;
        int? status;

        CPayApiTema tema;

        [JsonProperty("id")]
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [JsonProperty("tipo", NullValueHandling = NullValueHandling.Ignore)]
        public int? Tipo
        {
            get { return this.tipo; }
            set { this.tipo = value; }
        }

        [JsonProperty("instalacaoId")]
        public string instalacaoId
        {
            get { return this._instalacaoId; }
            set { this._instalacaoId = value; }
        }

        [JsonProperty("nome")]
        public string nome
        {
            get { return this._nome; }
            set { this._nome = value; }
        }

        [JsonProperty("maquinaId")]
        public string maquinaId
        {
            get { return this._maquinaId; }
            set { this._maquinaId = value; }
        }

        [JsonProperty("pontoCaptura")]
        public string pontoCaptura
        {
            get { return this._pontoCaptura; }
            set { this._pontoCaptura = value; }
        }

        [JsonProperty("ambientePGW")]
        public string ambientePGW
        {
            get { return this._ambientePGW; }
            set { this._ambientePGW = value; }
        }

        /// <summary>
        /// These bool? members have no NullValueHandling, so an unset value is written as an
        /// explicit null rather than omitted, and it reads back as null.
        /// </summary>
        [JsonProperty("usaPinPad")]
        public bool? usaPinPad
        {
            get { return this._usaPinPad; }
            set { this._usaPinPad = value; }
        }

        /// <summary>
        /// Written and read under "HabilitaAcataDesfazimento" rather than the property name. The
        /// next two properties follow the same pattern with their own keys.
        /// </summary>
        [JsonProperty("HabilitaAcataDesfazimento")]
        public bool? habAcataDesfazimento
        {
            get { return this._habAcataDesfazimento; }
            set { this._habAcataDesfazimento = value; }
        }

        [JsonProperty("HabilitaTecladoVirtual")]
        public bool? habTecladoVirtual
        {
            get { return this._habTecladoVirtual; }
            set { this._habTecladoVirtual = value; }
        }

        [JsonProperty("HabControleUsuarios")]
        public bool? habControleUsuarios
        {
            get { return this._habControleUsuarios; }
            set { this._habControleUsuarios = value; }
        }

        /// <summary>
        /// status is written even when null, while tipo and tema are dropped from output when null.
        /// </summary>
        [JsonProperty("status")]
        public int? Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        [JsonProperty("pessoa")]
        public GartaFenPessoa pessoa
        {
            get { return this._pessoa; }
            set { this._pessoa = value; }
        }

        [JsonProperty("tema", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiTema Tema
        {
            get { return this.tema; }
            set { this.tema = value; }
        }
    }
}
