/*
 * Describes an operator returned by the login lookup, with its active flag, name, login, email,
 * linked person and profile.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class GartaFenOperador
    {
        [JsonProperty("id")]
        public int id { get; set; }
        /// <summary>
        /// The active flag is a plain bool, so an operator whose entry omits it reads as inactive.
        /// </summary>
        [JsonProperty("ativo")]
        public Boolean ativo { get; set; }
        [JsonProperty("nome")]
        public String nome { get; set; }
        [JsonProperty("login")]
        public String login { get; set; }
        [JsonProperty("email")]
        public String email { get; set; }
        /// <summary>
        /// The linked person and the profile are nested objects; an entry that lacks them leaves
        /// these null.
        /// </summary>
        [JsonProperty("pessoaDoOperador")]
        public PessoaDoOperador pessoaDoOperador { get; set; }
        [JsonProperty("perfil")]
        public Perfil perfil { get; set; }
    }
}
