/*
 * Response shapes read with Newtonsoft.Json: AtualizacaoAppResponse nests a
 * GartaFenControleUsuarios flag object and a CPayApiTema object, both defined alongside it.
 * CPayApiTema is also the type AtualizacaoAppRequest sends, so its ignore-on-null attributes
 * govern both directions. The nullable bool flags and the nullable connection time let callers
 * tell a key missing from the JSON, which reads as null, from an explicit false. Non-nullable
 * members such as the ids fall back to 0 or false when their keys are absent.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class AtualizacaoAppResponse : AbstractResponse<AtualizacaoAppResponse>, IResponse
    {
        private String _data;
        private String _mensagem;
        private Aplicativo _aplicativo;
        private PGWebLibFile _pgWebLibFile;
        private Parametro _parametro;
        private DateTime? _horaConexao;
        private CPayApiTema _tema;
        private bool? _habAcataDesfazimento;
        private bool? _habResolucaoPendencia;
        private bool? _habTecladoVirtual;
        private bool? _usaPinpad;
        private GartaFenControleUsuarios _controleUsuarios;

        [JsonProperty("data")]
        public String Data { get => _data; set => _data = value; }
        [JsonProperty("mensagem")]
        public String Mensagem { get => _mensagem; set => _mensagem = value; }
        [JsonProperty("aplicativo")]
        public Aplicativo Aplicativo { get => _aplicativo; set => _aplicativo = value; }
        /// <summary>
        /// Bound to the JSON key "pgWebFile" rather than "PGWebLibFile" as in
        /// AtualizacaoAppRequest, so a payload using the request's key leaves this property null; a
        /// null value is also skipped when writing.
        /// </summary>
        [JsonProperty("pgWebFile", NullValueHandling = NullValueHandling.Ignore)]
        public PGWebLibFile PGWebLibFile { get => _pgWebLibFile; set => _pgWebLibFile = value; }
        [JsonProperty("parametro")]
        public Parametro Parametro { get => _parametro; set => _parametro = value; }

        /// <summary>
        /// Nullable, so a missing or null key stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty("horaConexao")]
        public DateTime? horaConexao { get => _horaConexao; set => _horaConexao = value; }

        [JsonProperty("tema", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiTema Tema { get => _tema; set => _tema = value; }

        /// <summary>
        /// Null means the key was absent or null, as for the other nullable flags below, so callers
        /// must check HasValue before treating a flag as true or false.
        /// </summary>
        [JsonProperty("habAcataDesfazimento")]
        public bool? habAcataDesfazimento { get => _habAcataDesfazimento; set => _habAcataDesfazimento = value; }

        [JsonProperty("habResolucaoPendencia")]
        public bool? habResolucaoPendencia { get => _habResolucaoPendencia; set => _habResolucaoPendencia = value; }

        [JsonProperty("habTecladoVirtual")]
        public bool? habTecladoVirtual { get => _habTecladoVirtual; set => _habTecladoVirtual = value; }

        [JsonProperty("usaPinpad")]
        public bool? usaPinpad { get => _usaPinpad; set => _usaPinpad = value; }

        [JsonProperty("controleUsuarios")]
        public GartaFenControleUsuarios controleUsuarios { get => _controleUsuarios; set => _controleUsuarios = value; }
    }

   /// <summary>
   /// Read from the response's "controleUsuarios" key; both members are non-nullable, so an absent
   /// id reads as 0 and an absent flag reads as false.
   /// </summary>
   public class GartaFenControleUsuarios
    {
        private int _id;
        private bool _habControleUsuarios;
        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }

        [JsonProperty("habControleUsuarios")]
        public bool habControleUsuarios { get => _habControleUsuarios; set => _habControleUsuarios = value; }
    }

    /// <summary>
    /// Shared by the request and the response; Id has no ignore setting, so it is always written,
    /// as 0 when unset, while every other member is left out of the JSON when null.
    /// </summary>
    public class CPayApiTema
    {
        private int _id;
        private string _nome;
        private string _descricao;
        private DateTime? _data;
        private string _path;
        private Boolean? _shouldUseWhitelabelUrl;
        private string _whitelabelUrl;
        private string _hash;
        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }
        [JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
        public string Nome { get => _nome; set => _nome = value; }
        [JsonProperty("descricao", NullValueHandling = NullValueHandling.Ignore)]
        public string Descricao { get => _descricao; set => _descricao = value; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Data { get => _data; set => _data = value; }

        [JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
        public string Path { get => _path; set => _path = value; }

        /// <summary>
        /// The flag and WhitelabelUrl are independent fields; nothing here requires the URL to be
        /// set when the flag is true.
        /// </summary>
        [JsonProperty("shouldUseWhitelabelUrl", NullValueHandling = NullValueHandling.Ignore)]
        public bool? ShouldUseWhitelabelUrl { get => _shouldUseWhitelabelUrl; set => _shouldUseWhitelabelUrl = value; }

        [JsonProperty("whitelabelUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string WhitelabelUrl { get => _whitelabelUrl; set => _whitelabelUrl = value; }

        [JsonProperty("hash", NullValueHandling = NullValueHandling.Ignore)]
        public string Hash { get => _hash; set => _hash = value; }
    }
}
