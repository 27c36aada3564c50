using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BO.GartaFen.Services;

/// <summary>
/// Connection state read by the start loop (HandleInstallLoop) and by the main windows' status:
/// whether the machine is on a network and whether the GartaFen API host answers. Refresh reads
/// both again and tells the window that subscribed through InitParametros.
/// </summary>
internal static class UpdateState
{
    private const int TimeoutConexaoMs = 5000;

    private static bool _online;
    private static bool _servidorAcessivel;
    private static Action _statusAlterado;

    public static void InitParametros(Action statusAlterado)
    {
        _statusAlterado = statusAlterado;
    }

    public static void MigrarBanco()
    {
        Refresh();
    }

    public static void Refresh()
    {
        _online = NetworkInterface.GetIsNetworkAvailable();
        _servidorAcessivel = _online && ServidorResponde();
        _statusAlterado?.Invoke();
    }

    public static bool IsApplicationReady() => _online;

    public static bool IsPGWebLibReady() => _servidorAcessivel;

    public static bool IsServerAllow() => _online;

    public static bool IsServerStatusAtivo() => _servidorAcessivel;

    private static bool ServidorResponde()
    {
        try
        {
            var uri = new Uri(SDKGartaFen.SDKGartaFen.GetUrlAmbiente(Aplicacao.GartaFenAmbiente));
            using (var cliente = new TcpClient())
                return cliente.ConnectAsync(uri.Host, uri.Port).Wait(TimeoutConexaoMs) && cliente.Connected;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
