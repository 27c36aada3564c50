using System.Threading.Tasks;
using BO.GartaFen.Services;
using GartaFen.Views;

/// <summary>
/// Automatic activation with the installation id found in the user's environment (start) or the
/// token of the offline window: runs the legacy activation of TerminalActivationViewModel, which
/// opens the main window once the terminal is active, or the offline window when the API refuses it.
/// </summary>
internal static class ActivationService
{
    public static Task ActivateAsync(string codigo)
    {
        var ativacao = new TerminalActivationViewModel(string.Empty)
        {
            SdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente) { Debug = Aplicacao.LogSdkGartaFen },
            TerminalAtivadoAsyncFunc = PaymentTerminalManager.ShowPrincipalViewAsync,
            TerminalOffLinaAsyncFunc = async () => (await OffLineView.CreateAsync()).Show(),
        };
        return ativacao.RunOnUiThreadAsync(codigo);
    }

    public static Task RestartAsync(string token)
    {
        return ActivateAsync(token);
    }
}
