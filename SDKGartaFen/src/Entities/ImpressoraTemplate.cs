/*
 * Holds one printer template read from or written to JSON through Newtonsoft.Json. Each private
 * field backs a plain get/set property, and the property's JsonProperty attribute sets the
 * lower-camel key.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class ImpressoraTemplate
    {
        private int _Id;
        private string _Nome;
        /// <summary>
        /// These three counts are nullable, so a missing or null key leaves them null rather than
        /// 0. Check HasValue before using them in arithmetic.
        /// </summary>
        private int? _QuantidadeColunas;
        private int? _QuantidadeLinhasPre;
        private int? _QuantidadeLinhasPos;
        private string _ComandoPre;
        private string _ComandoPos;

        /// <summary>
        /// No NullValueHandling is set in this class, so on serialization any null string or count
        /// is written out as an explicit JSON null.
        /// </summary>
        [JsonProperty("id")]
        public int id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        [JsonProperty("nome")]
        public string nome
        {
            get { return this._Nome; }
            set { this._Nome = value; }
        }

        [JsonProperty("quantidadeColunas")]
        public int? quantidadeColunas
        {
            get { return this._QuantidadeColunas; }
            set { this._QuantidadeColunas = value; }
        }

        [JsonProperty("quantidadeLinhasPre")]
        public int? quantidadeLinhasPre
        {
            get { return this._QuantidadeLinhasPre; }
            set { this._QuantidadeLinhasPre = value; }
        }

        [JsonProperty("quantidadeLinhasPos")]
        public int? quantidadeLinhasPos
        {
            get { return this._QuantidadeLinhasPos; }
            set { this._QuantidadeLinhasPos = value; }
        }

        [JsonProperty("comandoPre")]
        public string comandoPre
        {
            get { return this._ComandoPre; }
            set { this._ComandoPre = value; }
        }

        [JsonProperty("comandoPos")]
        public string comandoPos
        {
            get { return this._ComandoPos; }
            set { this._ComandoPos = value; }
        }
    }
}
