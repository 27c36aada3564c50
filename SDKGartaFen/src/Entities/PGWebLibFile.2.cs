/*
 * Describes a file record with Id, Versao, Descricao, Path and NovaVersao. Its properties use
 * PascalCase while the JSON keys stay lower camel case, so the attribute strings are what link the
 * two.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PGWebLibFile
    {
        private int _Id;
        private string _Versao;
        private string _Descricao;
        private string _Path;
        private string _NovaVersao;

        [JsonProperty("id")]
        public int Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        /// <summary>
        /// The four string members are dropped from serialized JSON when null. Id is always
        /// written, as 0 when unset, because an int can never be null.
        /// </summary>
        [JsonProperty("versao", NullValueHandling = NullValueHandling.Ignore)]
        public string Versao
        {
            get { return this._Versao; }
            set { this._Versao = value; }
        }

        [JsonProperty("descricao", NullValueHandling = NullValueHandling.Ignore)]
        public string Descricao
        {
            get { return this._Descricao; }
            set { this._Descricao = value; }
        }

        [JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
        public string Path
        {
            get { return this._Path; }
            set { this._Path = value; }
        }

        [JsonProperty("novaVersao", NullValueHandling = NullValueHandling.Ignore)]
        public string NovaVersao
        {
            get { return this._NovaVersao; }
            set { this._NovaVersao = value; }
        }
    }
}
