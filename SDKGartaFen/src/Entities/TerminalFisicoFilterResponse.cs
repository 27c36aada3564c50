/*
 * Reply holding a data string and a list of GartaFenTerminalFisico under "terminaisFisicos". The
 * PascalCase properties map to camelCase keys, and the list stays null if its key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFisicoFilterResponse : AbstractResponse<TerminalFisicoFilterResponse>, IResponse
    {
        string _data;
        IList<GartaFenTerminalFisico> _terminaisFisicos;

        [JsonProperty("data")]
        public string Data { get => _data; set => _data = value; }

        [JsonProperty("terminaisFisicos")]
        public IList<GartaFenTerminalFisico> TerminaisFisicos { get => _terminaisFisicos; set => _terminaisFisicos = value; }
    }
}
