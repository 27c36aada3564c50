using System.Linq;
using System.Windows;
using Common.Log;
using GartaFen.Views;

/// <summary>
/// Marks in the log, and on the main window (disabled while they hold it), when a payment or a file
/// request takes the payment library and when the library is free for the operator again.
/// </summary>
internal static class GartaFenEvents
{
    public static void TelaHabilitarZenriria() => HabilitaJanelaPrincipal(true, "Tela Zenriria habilitada");

    public static void TelaDesabilitarZenriria() => HabilitaJanelaPrincipal(false, "Tela Zenriria desabilitada");

    private static void HabilitaJanelaPrincipal(bool habilitada, string mensagem)
    {
        LogHelper.Trace(mensagem);
        UiThreadInvoker.GetInstance().RunByUiThread(() =>
        {
            foreach (PrincipalView janela in Application.Current.Windows.OfType<PrincipalView>())
            {
                janela.IsEnabled = habilitada;
            }
        });
    }
}
