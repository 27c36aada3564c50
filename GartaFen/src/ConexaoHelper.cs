using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using BO.GartaFen.Services;
using Newtonsoft.Json;
using SDKGartaFen.Services;

/// <summary>
/// Address check of the settings screen: the API lists the hosts and ports this environment must
/// reach (the list CommTestePGWin checks), and each one is tried over TCP.
/// </summary>
internal static class ConexaoHelper
{
    private const int TimeoutConexaoMs = 5000;

    /// <summary>
    /// False when no list could be read; otherwise the reachable addresses, the unreachable ones
    /// and the errors met.
    /// </summary>
    public static bool TestaIPs(SDKGartaFen.SDKGartaFen sdk, out List<EnvironmentIP> ips, out List<string> ipsFalhas, out List<string> erros)
    {
        ips = new List<EnvironmentIP>();
        ipsFalhas = new List<string>();
        erros = new List<string>();
        IList<EnvironmentIP> lista;

        try
        {
            using (var cliente = new HttpClient())
            {
                string json = cliente.GetStringAsync(SDKGartaFen.SDKGartaFen.GetUrlAmbiente(Aplicacao.GartaFenAmbiente) + "/CommTeste/GetIPs").Result;
                lista = JsonConvert.DeserializeObject<GetEnvironmentIPsResponse>(json)?.IpList;
            }
        }
        catch (Exception ex)
        {
            erros.Add(ex.Message);
            return false;
        }

        if (lista == null || lista.Count == 0)
            return false;

        int ambiente = sdk.GetEnvironmentForCommTeste();
        foreach (EnvironmentIP ip in lista.Where(i => i.Ambiente == null || i.Ambiente.Valor == ambiente))
        {
            try
            {
                using (var tcp = new TcpClient())
                {
                    if (tcp.ConnectAsync(ip.Hostname, ip.Port).Wait(TimeoutConexaoMs))
                        ips.Add(ip);
                    else
                        ipsFalhas.Add($"{ip.Hostname}:{ip.Port}");
                }
            }
            catch (Exception ex)
            {
                ipsFalhas.Add($"{ip.Hostname}:{ip.Port}");
                erros.Add(ex.InnerException?.Message ?? ex.Message);
            }
        }
        return true;
    }
}
