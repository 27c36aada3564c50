/*
 * Carries a person status's numeric id and name as nested JSON under the keys "id" and "nome".
 */
using Newtonsoft.Json;
namespace SDKGartaFen.Entities
{
	public class GartaFenPessoaStatus
	{

		int _id;
		string _nome;

		[JsonProperty("id")]
		public int id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		[JsonProperty("nome")]
		public string nome
		{
			get { return this._nome; }
			set { this._nome = value; }
		}
	}
}
