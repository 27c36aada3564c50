/*
 * Describes the body of an app-update request. Every property is marked to be left out of the JSON
 * when it is null, so a caller sends only the parts it has filled in.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class AtualizacaoAppRequest
    {
        [JsonProperty("Aplicativo", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiAplicativo Aplicativo { get; set; }

        [JsonProperty("Tema", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiTema Tema { get; set; }

        [JsonProperty("Environment", NullValueHandling = NullValueHandling.Ignore)]
        public CPayApiEnvironment Environment { get; set; }

        /// <summary>
        /// Unlike the object-typed members, the interface version and session id are plain strings,
        /// and their JSON keys start in lower case.
        /// </summary>
        [JsonProperty("versaoInterface", NullValueHandling = NullValueHandling.Ignore)]
        public string versaoInterface { get; set; }

        [JsonProperty("PGWebLibFile", NullValueHandling = NullValueHandling.Ignore)]
        public PGWebLibFile PGWebLibFile { get; set; }

        [JsonProperty("sessionIdTopaz", NullValueHandling = NullValueHandling.Ignore)]
        public string sessionIdTopaz { get; set; }
    }
}
