/*
 * Reads the versaoApp string from JSON. LoginResponse holds one instance of this class under its
 * ios key.
 */
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class Ios
    {
        private string _VersaoApp;

        [JsonProperty("versaoApp")]
        public string versaoApp
        {
            get { return this._VersaoApp; }
            set { this._VersaoApp = value; }
        }
    }
}
