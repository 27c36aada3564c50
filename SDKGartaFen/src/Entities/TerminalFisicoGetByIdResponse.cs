/*
 * Reply holding a data string and a single GartaFenTerminalFisico rather than a list. The object
 * stays null when "terminalFisico" is missing from the JSON.
 */
using SDKGartaFen.Entities;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFisicoGetByIdResponse : AbstractResponse<TerminalFisicoGetByIdResponse>, IResponse
    {
        string _data;
        GartaFenTerminalFisico _terminalFisico;

        [JsonProperty("data")]
        public string Data { get => _data; set => _data = value; }
        [JsonProperty("terminalFisico")]
        public GartaFenTerminalFisico TerminalFisico { get => _terminalFisico; set => _terminalFisico = value; }
    }
}
