using System.Threading.Tasks;

/// <summary>
/// Automatic activation with the installation id found in the user's environment (start) or the
/// token of the offline window: runs the legacy activation of TerminalActivationViewModel, which
/// opens the main window once the terminal is active.
/// </summary>
internal static class ActivationService
{
    public static Task ActivateAsync(string codigo)
    {
        var ativacao = new TerminalActivationViewModel(string.Empty)
        {
            TerminalAtivadoAsyncFunc = PaymentTerminalManager.ShowPrincipalViewAsync,
        };
        return ativacao.RunOnUiThreadAsync(codigo);
    }

    public static Task RestartAsync(string token)
    {
        return ActivateAsync(token);
    }
}
