/*
 * Carries a person or company record to and from JSON through Json.NET. It holds identifiers, the
 * pessoaJuridica flag, two name fields, CPF/CNPJ in two forms, email, a thumbnail and a nested
 * GartaFenPessoaStatus. No member sets NullValueHandling, so null strings and a null status are
 * written out explicitly.
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
	public class GartaFenPessoa
	{

		GartaFenPessoaStatus _pessoaStatus;
		string _key;
		int _id;
		/// <summary>
		/// This field is non-nullable and has no NullValueHandling. A JSON null for
		/// "pessoaJuridica" cannot be stored and makes Json.NET fail, while a missing key leaves it
		/// false.
		/// </summary>
		bool _pessoaJuridica;
		string _nomeRazaoSocial;
		string _sobrenomeNomeFantasia;
		/// <summary>
		/// cpfCnpj and cpfCnpjFormat are stored independently. Nothing here derives one from the
		/// other, so both must be set for them to agree.
		/// </summary>
		string _cpfCnpj;
		string _cpfCnpjFormat;
		string _email;
		string _fotoThumbnail;

		[JsonProperty("key")]
		public string key
		{
			get { return this._key; }
			set { this._key = value; }
		}

		[JsonProperty("id")]
		public int id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		[JsonProperty("pessoaJuridica")]
		public bool pessoaJuridica
		{
			get { return this._pessoaJuridica; }
			set { this._pessoaJuridica = value; }
		}

		[JsonProperty("nomeRazaoSocial")]
		public string nomeRazaoSocial
		{
			get { return this._nomeRazaoSocial; }
			set { this._nomeRazaoSocial = value; }
		}

		[JsonProperty("sobrenomeNomeFantasia")]
		public string sobrenomeNomeFantasia
		{
			get { return this._sobrenomeNomeFantasia; }
			set { this._sobrenomeNomeFantasia = value; }
		}

		[JsonProperty("cpfCnpj")]
		public string cpfCnpj
		{
			get { return this._cpfCnpj; }
			set { this._cpfCnpj = value; }
		}

		[JsonProperty("cpfCnpjFormat")]
		public string cpfCnpjFormat
		{
			get { return this._cpfCnpjFormat; }
			set { this._cpfCnpjFormat = value; }
		}

		[JsonProperty("email")]
		public string email
		{
			get { return this._email; }
			set { this._email = value; }
		}

		[JsonProperty("fotoThumbnail")]
		public string fotoThumbnail
		{
			get { return this._fotoThumbnail; }
			set { this._fotoThumbnail = value; }
		}

		[JsonProperty("pessoaStatus")]
		public GartaFenPessoaStatus pessoaStatus
		{
			get { return this._pessoaStatus; }
			set { this._pessoaStatus = value; }
		}
	}
}
