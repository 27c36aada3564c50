/*
 * Request body that combines two int ids, the strings idUnico, aleatorio, mac, quadaNex,
 * quadaNexWeb and posPg, and a latitude/longitude pair. Every member is serialized under its
 * lower-camel JsonProperty key.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class PagamentoExternoRequestFinalizar
    {
        private string _IdUnico;
        /// <summary>
        /// pagamentoExternoId and intencaoVendaId are plain ints, so NullValueHandling.Ignore never
        /// removes them. Leaving either unset sends 0.
        /// </summary>
        private int _PagamentoExternoId;
        private int _IntencaoVendaId;
        private string _Aleatorio;
        private string _Mac;
        /// <summary>
        /// latitude and longitude are non-nullable doubles. An unset coordinate goes out as 0 and
        /// cannot be told apart from a real value of 0 on the receiving side.
        /// </summary>
        private double _Latitude;
        private double _Longitude;
        /// <summary>
        /// The string members are omitted from the body when null, so only the strings a caller
        /// assigns appear. An empty string is still sent.
        /// </summary>
        private string _QuadaNex;
        private string _QuadaNexWeb;
        private string _PosPg;

        [JsonProperty("idUnico", NullValueHandling = NullValueHandling.Ignore)]
        public string idUnico
        {
            get { return this._IdUnico; }
            set { this._IdUnico = value; }
        }

        [JsonProperty("pagamentoExternoId", NullValueHandling = NullValueHandling.Ignore)]
        public int pagamentoExternoId
        {
            get { return this._PagamentoExternoId; }
            set { this._PagamentoExternoId = value; }
        }

        [JsonProperty("intencaoVendaId", NullValueHandling = NullValueHandling.Ignore)]
        public int intencaoVendaId
        {
            get { return this._IntencaoVendaId; }
            set { this._IntencaoVendaId = value; }
        }

        [JsonProperty("aleatorio", NullValueHandling = NullValueHandling.Ignore)]
        public string aleatorio
        {
            get { return this._Aleatorio; }
            set { this._Aleatorio = value; }
        }

        [JsonProperty("mac", NullValueHandling = NullValueHandling.Ignore)]
        public string mac
        {
            get { return this._Mac; }
            set { this._Mac = value; }
        }
        [JsonProperty("latitude", NullValueHandling = NullValueHandling.Ignore)]
        public double latitude
        {
            get { return this._Latitude; }
            set { this._Latitude = value; }
        }
        [JsonProperty("longitude", NullValueHandling = NullValueHandling.Ignore)]
        public double longitude
        {
            get { return this._Longitude; }
            set { this._Longitude = value; }
        }
        [JsonProperty("quadaNex", NullValueHandling = NullValueHandling.Ignore)]
        public string quadaNex
        {
            get { return this._QuadaNex; }
            set { this._QuadaNex = value; }
        }
        [JsonProperty("quadaNexWeb", NullValueHandling = NullValueHandling.Ignore)]
        public string quadaNexWeb
        {
            get { return this._QuadaNexWeb; }
            set { this._QuadaNexWeb = value; }
        }
        [JsonProperty("posPg", NullValueHandling = NullValueHandling.Ignore)]
        public string posPg
        {
            get { return this._PosPg; }
            set { this._PosPg = value; }
        }
    }
}
