/*
 * Carries a point-of-sale terminal's configuration to and from JSON. This covers name, TEF
 * identifier, tracking interval, default installment plan, discount and surcharge permissions,
 * printing switches and a soft description, plus the owning person and the physical terminal as
 * nested objects. Every property sets NullValueHandling.Ignore, and its effect depends on the
 * type. Reference-typed members vanish from output when null, while the int and bool members are
 * never null and so are always written. On input, a JSON null is skipped instead of assigned, so
 * the field keeps its prior value.
 */
using SDKGartaFen.Entities;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class GartaFenTerminal
    {
        GartaFenPessoa _pessoa;

        GartaFenTerminalFisico _terminalFisico;




        int _id;
        string _nome;
        bool _solicitarReferencia;
        bool _solicitarCliente;
        string _identificadorTef;
        string _rastrearIntervalo;
        bool _permiteVendaParcelada;
        string _parcelamentoPadrao;
        bool _permiteDesconto;
        bool _permiteAcrescimo;
        bool _aguardaTef;
        bool _habilitarPDV;
        bool _vendaPorValor;
        bool _impressaoAutomatica;
        bool _imprimirProdutos;
        bool _imprimirCupomLojista;
        bool _imprimirCupomCliente;

        string _softDescription;




		string _splitPagamento;

		/// <summary>
		/// For the non-nullable id, Ignore matters only on input. A JSON null leaves 0, or an
		/// earlier value, in place instead of failing conversion to int.
		/// </summary>
		[JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		[JsonProperty("nome", NullValueHandling = NullValueHandling.Ignore)]
		public string nome
		{
			get { return this._nome; }
			set { this._nome = value; }
		}

		[JsonProperty("solicitarReferencia", NullValueHandling = NullValueHandling.Ignore)]
		public bool solicitarReferencia
		{
			get { return  this._solicitarReferencia; }
			set { this._solicitarReferencia = value; }
		}

		[JsonProperty("solicitarCliente", NullValueHandling = NullValueHandling.Ignore)]
		public bool solicitarCliente
		{
			get { return this._solicitarCliente; }
			set { this._solicitarCliente = value; }
		}

		[JsonProperty("identificadorTef", NullValueHandling = NullValueHandling.Ignore)]
		public string identificadorTef
		{
			get { return this._identificadorTef; }
			set { this._identificadorTef = value; }
		}

		/// <summary>
		/// Held as text rather than as a number or time span. Nothing in this class parses it.
		/// </summary>
		[JsonProperty("rastrearIntervalo", NullValueHandling = NullValueHandling.Ignore)]
		public string rastrearIntervalo
		{
			get { return this._rastrearIntervalo; }
			set { this._rastrearIntervalo = value; }
		}

		[JsonProperty("permiteVendaParcelada", NullValueHandling = NullValueHandling.Ignore)]
		public bool permiteVendaParcelada
		{
			get { return this._permiteVendaParcelada; }
			set { this._permiteVendaParcelada = value; }
		}

		/// <summary>
		/// Also kept as a string, so callers must interpret its content themselves.
		/// </summary>
		[JsonProperty("parcelamentoPadrao", NullValueHandling = NullValueHandling.Ignore)]
		public string parcelamentoPadrao
		{
			get { return this._parcelamentoPadrao; }
			set { this._parcelamentoPadrao = value; }
		}

		[JsonProperty("permiteDesconto", NullValueHandling = NullValueHandling.Ignore)]
		public bool permiteDesconto
		{
			get { return this._permiteDesconto; }
			set { this._permiteDesconto = value; }
		}

		[JsonProperty("permiteAcrescimo", NullValueHandling = NullValueHandling.Ignore)]
		public bool permiteAcrescimo
		{
			get { return this._permiteAcrescimo; }
			set { this._permiteAcrescimo = value; }
		}

		/// <summary>
		/// Each of these bool flags is false on a new object. It stays false when the JSON omits
		/// the key or sends null, so a missing setting reads the same as one turned off.
		/// </summary>
		[JsonProperty("aguardaTef", NullValueHandling = NullValueHandling.Ignore)]
		public bool aguardaTef
		{
			get { return this._aguardaTef; }
			set { this._aguardaTef = value; }
		}

		[JsonProperty("habilitarPDV", NullValueHandling = NullValueHandling.Ignore)]
		public bool habilitarPDV
		{
			get { return this._habilitarPDV; }
			set { this._habilitarPDV = value; }
		}

		[JsonProperty("vendaPorValor", NullValueHandling = NullValueHandling.Ignore)]
		public bool vendaPorValor
		{
			get { return this._vendaPorValor; }
			set { this._vendaPorValor = value; }
		}

		[JsonProperty("impressaoAutomatica", NullValueHandling = NullValueHandling.Ignore)]
		public bool impressaoAutomatica
		{
			get { return this._impressaoAutomatica; }
			set { this._impressaoAutomatica = value; }
		}

		[JsonProperty("imprimirProdutos", NullValueHandling = NullValueHandling.Ignore)]
		public bool imprimirProdutos
		{
			get { return this._imprimirProdutos; }
			set { this._imprimirProdutos = value; }
		}

		[JsonProperty("imprimirCupomLojista", NullValueHandling = NullValueHandling.Ignore)]
		public bool imprimirCupomLojista
		{
			get { return this._imprimirCupomLojista; }
			set { this._imprimirCupomLojista = value; }
		}

		[JsonProperty("imprimirCupomCliente", NullValueHandling = NullValueHandling.Ignore)]
		public bool imprimirCupomCliente
		{
			get { return this._imprimirCupomCliente; }
			set { this._imprimirCupomCliente = value; }
		}

		/// <summary>
		/// Nested objects are omitted from output when null, so a terminal serialized without
		/// pessoa or terminalFisico has no such keys at all.
		/// </summary>
		[JsonProperty("pessoa", NullValueHandling = NullValueHandling.Ignore)]
		public GartaFenPessoa pessoa
		{
			get { return this._pessoa; }
			set { this._pessoa = value; }
		}

		[JsonProperty("terminalFisico", NullValueHandling = NullValueHandling.Ignore)]
		public GartaFenTerminalFisico terminalFisico
		{
			get { return this._terminalFisico; }
			set { this._terminalFisico = value; }
		}

		[JsonProperty("softDescription", NullValueHandling = NullValueHandling.Ignore)]
		public string softDescription
		{
			get { return this._softDescription; }
			set { this._softDescription = value; }
		}

		/// <summary>
		/// The JSON key is the plural "splitPagamentos" while the property is splitPagamento. The
		/// attribute's name is the one written on output and the one input must use.
		/// </summary>
		[JsonProperty("splitPagamentos", NullValueHandling = NullValueHandling.Ignore)]
		public string splitPagamento
		{
			get { return this._splitPagamento; }
			set { this._splitPagamento = value; }
		}
	}
}
