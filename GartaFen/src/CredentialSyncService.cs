using System.Reactive.Linq;
using System.Threading.Tasks;
using BO.GartaFen.Services;

/// <summary>
/// Automatic activation with the credentials found in the user's environment: the installation
/// id, password and CPF/CNPJ (empty when none is set) go through the same command as the
/// activation screen, which opens when the terminal is still not activated afterwards.
/// </summary>
internal static class CredentialSyncService
{
    public static async Task SyncAsync(string usuario, string senha, string empresa)
    {
        var ativacao = new TerminalActivationViewModel(string.Empty)
        {
            InstalacaoId = usuario,
            Senha = senha,
            CpfCnpj = empresa ?? string.Empty,
            SdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente) { Debug = Aplicacao.LogSdkGartaFen },
            TerminalAtivadoAsyncFunc = PaymentTerminalManager.ShowPrincipalViewAsync,
        };
        await ativacao.AtivarCmd.Execute();
        if (!Aplicacao.Ativada)
        {
            var tela = new GartaFen.Views.AtivacaoTerminalView();
            tela.Show();
            tela.Focus();
        }
    }
}
