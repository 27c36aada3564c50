/*
 * Holds the user-control setting; the flag is a plain bool, so a reply that omits it reads as
 * false.
 */
using Newtonsoft.Json;
using System;

namespace SDKGartaFen.Entities
{
    public class GartaFenControleUsuarios
    {
        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("habControleUsuarios")]
        public Boolean habControleUsuarios { get; set; }
    }
}
