/*
 * Reads a data string and a list of LogsSolicitados entries from a JSON reply.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class LogsResponse : AbstractResponse<LogsResponse>, IResponse
    {
        private string _Data;
        private IList<LogsSolicitados> _Logs;


        [JsonProperty("data")]
        public string data
        {
            get { return this._Data; }
            set { this._Data = value; }
        }

        /// <summary>
        /// The C# name is singular but the JSON key is logRequests. Renaming the property leaves
        /// the wire format as it is, while editing the attribute string changes which key is read.
        /// The list is null when that key is absent.
        /// </summary>
        [JsonProperty("logRequests")]
        public IList<LogsSolicitados> logRequest
        {
            get { return this._Logs; }
            set { this._Logs = value; }
        }
    }
}
