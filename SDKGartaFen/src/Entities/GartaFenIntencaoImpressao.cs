/*
 * Model of one GartaFenIntencaoImpressao record read from JSON, pairing an id with date, reference
 * and content text, plus nested status and Impressora objects.
 */
using System;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities {
    public class GartaFenIntencaoImpressao {
        private int _id;
        /// <summary>
        /// The date is kept as a plain string and nothing here parses it, so handling its format is
        /// left to callers.
        /// </summary>
        private String _data;
        private String _referencia;
        private String _conteudo;
        private IntencaoImpressaoStatus _intencaoImpressaoStatus;
        private Impressora _impressora;

        [JsonProperty("id")]
        public int id { get => _id; set => _id = value; }
        [JsonProperty("data")]
        public String data { get => _data; set => _data = value; }
        [JsonProperty("referencia")]
        public String referencia { get => _referencia; set => _referencia = value; }
        [JsonProperty("conteudo")]
        public String conteudo { get => _conteudo; set => _conteudo = value; }
        /// <summary>
        /// Read from the JSON key "status", not from a key named after the property; a missing key
        /// leaves it null, as with impressora.
        /// </summary>
        [JsonProperty("status")]
        public IntencaoImpressaoStatus intencaoImpressaoStatus { get => _intencaoImpressaoStatus; set => _intencaoImpressaoStatus = value; }
        [JsonProperty("impressora")]
        public Impressora impressora { get => _impressora; set => _impressora = value; }

    }
}
