/*
 * Reply holding a data string and a single GartaFenTerminalFisico under "terminalFisico". Both are
 * left null when their keys are absent.
 */
using SDKGartaFen.Entities;
using Newtonsoft.Json;

namespace SDKGartaFen.Entities
{
    public class TerminalFisicoInsertResponse : AbstractResponse<ConsultaLoginResponse>, IResponse
    {
        string _data;
        GartaFenTerminalFisico _terminalFisico;

        [JsonProperty("data")]
        public string data { get => _data; set => _data = value; }
        [JsonProperty("terminalFisico")]
        public GartaFenTerminalFisico terminalFisico { get => _terminalFisico; set => _terminalFisico = value; }
    }
}
