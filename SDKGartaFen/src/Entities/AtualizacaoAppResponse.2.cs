/*
 * Holds the reply to an app-update request, read from JSON through the generic response base class
 * that it names itself in. It carries the app, file, parameters, theme, user-control settings and
 * several feature flags.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class AtualizacaoAppResponse : AbstractResponse<AtualizacaoAppResponse>, IResponse
    {
        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("mensagem")]
        public string Mensagem { get; set; }

        [JsonProperty("aplicativo")]
        public Aplicativo Aplicativo { get; set; }

        /// <summary>
        /// The file is read from the pgWebFile key, while the request sends it under PGWebLibFile,
        /// so the two classes do not share a key for the same type.
        /// </summary>
        [JsonProperty("pgWebFile", NullValueHandling = NullValueHandling.Ignore)]
        public PGWebLibFile PGWebLibFile { get; set; }

        [JsonProperty("parametro")]
        public Parametro Parametro { get; set; }

        [JsonProperty("horaConexao")]
        public Nullable<DateTime> horaConexao { get; set; }

        [JsonProperty("tema", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiTema Tema { get; set; }

        /// <summary>
        /// The feature flags are nullable, so a reply that omits a flag or sends null leaves it
        /// null, which a caller can tell apart from an explicit false.
        /// </summary>
        [JsonProperty("habAcataDesfazimento")]
        public Nullable<bool> habAcataDesfazimento { get; set; }

        [JsonProperty("habResolucaoPendencia")]
        public Nullable<bool> habResolucaoPendencia { get; set; }

        [JsonProperty("habTecladoVirtual")]
        public Nullable<bool> habTecladoVirtual { get; set; }

        [JsonProperty("usaPinpad")]
        public Nullable<bool> usaPinpad { get; set; }

        [JsonProperty("controleUsuarios")]
        public GartaFenControleUsuarios controleUsuarios { get; set; }
    }
}
