/*
 * Maps JSON holding only the app version under "versaoApp".
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
   
    public class Android
    {
        [JsonProperty("versaoApp")]
        public string versaoApp { get; set; }
    }
}
