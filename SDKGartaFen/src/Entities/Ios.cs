using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    /// <summary>
    /// When the login reply has no "ios" key, LoginResponse.ios stays null.
    /// </summary>
    public class Ios
    {
        /// <summary>
        /// Gets or sets the campo versaoApp
        /// </summary> 
        [JsonProperty("versaoApp")]
        public string versaoApp { get; set; }
    }
}
