using BO.GartaFen.Services;
using GartaFen.Views;
using static BO.GartaFen.ValueObjects.Enums;

/// <summary>
/// Shows the notes of the installed version in the text window.
/// </summary>
internal static class VersionMessagesView
{
    public static void Show(string mensagens)
    {
        new InfoTextView(Aplicacao.NomeVersao, null, mensagens, InfoDialogImage.Information, true).ShowDialog();
    }
}
