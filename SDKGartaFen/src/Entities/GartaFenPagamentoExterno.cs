/*
 * Mirrors one external card payment record that Json.NET reads and writes. Acquirer data such as
 * NSU, authorization, brand, response code and message, and receipt are kept as raw strings. The
 * terminal, sale intent, person and status nest as sub-objects. pagamentoExternoOriginal nests
 * another object of this same type, so a chain of payments is written as nested JSON, one level
 * per link. Optional members use NullValueHandling.Ignore and vanish from output when null, while
 * the others are written even when null. The only logic is tipoString, which turns the numeric
 * tipo into a text label.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class GartaFenPagamentoExterno
	{
		
		GartaFenTerminal _terminal;
		GartaFenIntencaoVenda _intencaoVenda;
		GartaFenPagamentoExterno _pagamentoExternoOriginal;
		GartaFenPessoa _pessoa;
		PagamentoExternoStatus _pagamentoExternoStatus;
		int _id;
		int _tipo;
		int _origem;
		string _nsuTid;
		string _trnNsu;
		string _autorizacao;
		string _adquirente;
		string _bandeira;
		string _codigoRespostaAdquirente;
		string _mensagemRespostaAdquirente;
		string _idConfirmacao;
		string _dataAdquirente;

		string _dataAtualizacao;
		string _respostaAdquirente;
		string _comprovanteAdquirente;

		/// <summary>
		/// These are nullable so that an absent value differs from 0. Because their properties set
		/// NullValueHandling.Ignore, a null leaves the key out of the JSON entirely rather than
		/// writing null.
		/// </summary>
		int? _tipoParcelamento;
        int? _finType;

        [JsonProperty("id")]
		public int id
		{
			get { return this._id; }
			set { this._id = value; }
		}


		// 5: crédito, 10: debito
		[JsonProperty("tipo")]
		public int tipo
		{
			get { return this._tipo; }
			set { this._tipo = value; }
		}

        /// <summary>
        /// This property has no JsonProperty, but Json.NET writes public getter-only properties by
        /// default, so output gains a "tipoString" key. It has no setter, so it is skipped on
        /// input. Any tipo other than 5 or 10 maps to VOUCHER: a new object with tipo 0 gives
        /// "VOUCHER", 5 gives "CREDIT" and 10 gives "DEBIT".
        /// </summary>
        public string tipoString
        {
            get
            {

				if(tipo == 5)
                {
					return "CREDIT";
                }
				else if (tipo == 10)
                {
					return "DEBIT";
                }

				return "VOUCHER";
            }
        }


		[JsonProperty("origem")]
		public int origem
		{
			get { return this._origem; }
			set { this._origem = value; }
		}

		[JsonProperty("nsuTid")]
		public string nsuTid
		{
			get { return this._nsuTid; }
			set { this._nsuTid = value; }
		}

		[JsonProperty("trnNsu")]
		public string trnNsu
		{
			get { return this._trnNsu; }
			set { this._trnNsu = value; }
		}

		[JsonProperty("autorizacao")]
		public string autorizacao
		{
			get { return this._autorizacao; }
			set { this._autorizacao = value; }
		}

		[JsonProperty("adquirente")]
		public string adquirente
		{
			get { return this._adquirente; }
			set { this._adquirente = value; }
		}

		[JsonProperty("bandeira")]
		public string bandeira
		{
			get { return this._bandeira; }
			set { this._bandeira = value; }
		}

		[JsonProperty("codigoRespostaAdquirente")]
		public string codigoRespostaAdquirente
		{
			get { return this._codigoRespostaAdquirente; }
			set { this._codigoRespostaAdquirente = value; }
		}

		[JsonProperty("mensagemRespostaAdquirente")]
		public string mensagemRespostaAdquirente
		{
			get { return this._mensagemRespostaAdquirente; }
			set { this._mensagemRespostaAdquirente = value; }
		}

		[JsonProperty("idConfirmacao")]
		public string idConfirmacao
		{
			get { return this._idConfirmacao; }
			set { this._idConfirmacao = value; }
		}

		/// <summary>
		/// Dates are kept as the text the JSON carried. Nothing in this class parses or checks
		/// them.
		/// </summary>
		[JsonProperty("dataAdquirente")]
		public string dataAdquirente
		{
			get { return this._dataAdquirente; }
			set { this._dataAdquirente = value; }
		}

		[JsonProperty("dataAtualizacao")]
		public string dataAtualizacao
		{
			get { return this._dataAtualizacao; }
			set { this._dataAtualizacao = value; }
		}

		[JsonProperty("respostaAdquirente")]
		public string respostaAdquirente
		{
			get { return this._respostaAdquirente; }
			set { this._respostaAdquirente = value; }
		}

		[JsonProperty("comprovanteAdquirente")]
		public string comprovanteAdquirente
		{
			get { return this._comprovanteAdquirente; }
			set { this._comprovanteAdquirente = value; }
		}

		[JsonProperty("tipoParcelamento", NullValueHandling = NullValueHandling.Ignore)]
		public int? tipoParcelamento
		{
			get { return this._tipoParcelamento; }
			set { this._tipoParcelamento = value; }
		}

		[JsonProperty("finType", NullValueHandling = NullValueHandling.Ignore)]
		public int? finType
		{
			get { return this._finType; }
			set { this._finType = value; }
		}

		

		/// <summary>
		/// Unlike intencaoVenda and pagamentoExternoOriginal below, these three have no
		/// NullValueHandling, so a null is written as an explicit JSON null.
		/// </summary>
		[JsonProperty("pagamentoExternoStatus")]
		public PagamentoExternoStatus pagamentoExternoStatus
		{
			get { return this._pagamentoExternoStatus; }
			set { this._pagamentoExternoStatus = value; }
		}

		[JsonProperty("pessoa")]
		public GartaFenPessoa pessoa
		{
			get { return this._pessoa; }
			set { this._pessoa = value; }
		}

		[JsonProperty("terminal")]
		public GartaFenTerminal terminal
		{
			get { return this._terminal; }
			set { this._terminal = value; }
		}

		[JsonProperty("intencaoVenda", NullValueHandling = NullValueHandling.Ignore)]
		public GartaFenIntencaoVenda intencaoVenda
		{
			get { return this._intencaoVenda; }
			set { this._intencaoVenda = value; }
		}

        /// <summary>
        /// Holds the earlier payment this one refers to. It must not point back to this same
        /// instance, because Json.NET's default reference-loop handling throws on such a loop when
        /// serializing.
        /// </summary>
        [JsonProperty("pagamentoExternoOriginal", NullValueHandling = NullValueHandling.Ignore)]
		public GartaFenPagamentoExterno pagamentoExternoOriginal
		{
			get { return this._pagamentoExternoOriginal; }
			set { this._pagamentoExternoOriginal = value; }
		}

	}
}
