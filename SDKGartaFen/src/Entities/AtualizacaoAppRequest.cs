/*
 * Request body whose properties Newtonsoft.Json writes under keys matching their names, grouping
 * version, theme, OS environment, interface version, library file data and a session id. Every
 * property carries NullValueHandling.Ignore, so a member left null is dropped from the JSON rather
 * than sent as null, and a caller needs to fill only the members it has.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class AtualizacaoAppRequest
    {
        private CPayApiAplicativo _Aplicativo;
        private CPayApiTema _Tema;
        private CPayApiEnvironment _Environment;
        private string _versaoInterface;
        private PGWebLibFile _PGWebLibFile;
        private string _sessionIdTopaz;
        /// <summary>
        /// Nested objects still write their own members that lack an ignore setting; for example,
        /// Tema.Id is written as 0 when it was never set.
        /// </summary>
        [JsonProperty("Aplicativo", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiAplicativo Aplicativo { get => _Aplicativo; set => _Aplicativo = value; }

        [JsonProperty("Tema", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiTema Tema { get => _Tema; set => _Tema = value; }

        [JsonProperty("Environment", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiEnvironment Environment { get => _Environment; set => _Environment = value; }

        [JsonProperty("versaoInterface", NullValueHandling = NullValueHandling.Ignore)]
        public string versaoInterface { get => _versaoInterface; set => _versaoInterface = value; }

        [JsonProperty("PGWebLibFile", NullValueHandling = NullValueHandling.Ignore)]
        public PGWebLibFile PGWebLibFile { get => _PGWebLibFile; set => _PGWebLibFile = value; }

        [JsonProperty("sessionIdTopaz", NullValueHandling = NullValueHandling.Ignore)]
        public string sessionIdTopaz { get => _sessionIdTopaz; set => _sessionIdTopaz = value; }
    }

}
