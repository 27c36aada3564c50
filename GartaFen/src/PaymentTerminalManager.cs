using System.Threading.Tasks;
using BO.GartaFen.Services;
using GartaFen.Views;

/// <summary>
/// Opens and shows the main window of an activated terminal: the updater window for a
/// payment-library terminal, the regular one otherwise.
/// </summary>
internal static class PaymentTerminalManager
{
    public static async Task ShowPrincipalViewAsync()
    {
        if (Aplicacao.TerminalFisicoIsAppPGWebLib)
        {
            (await PrincipalViewAtualizador.CreateAsync()).Show();
        }
        else
        {
            (await PrincipalView.CreateAsync()).Show();
        }
    }
}
