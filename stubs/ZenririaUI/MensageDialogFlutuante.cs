// Stand-in for the floating message dialog of the Zenriria WPF UI library
// (Zenriria.UI.WPF.Framework.Dialogs), which is not in the repository and can't be had; written from
// its only caller, 006 InfoDialogHelper: Create(title, message, ok text, cancel text, icon) and
// ShowDialog(). It shows the title and message in a system message box, with OK alone or OK and
// Cancel when a cancel text is given, and answers true for OK, false otherwise.
using System.Windows;

namespace Zenriria.UI.WPF.Framework.Dialogs
{
    public sealed class MensageDialogFlutuante
    {
        public enum IconInfo
        {
            Information
        }

        private readonly string _titulo;
        private readonly string _mensagem;
        private readonly string _textoCancelar;

        private MensageDialogFlutuante(string titulo, string mensagem, string textoCancelar)
        {
            _titulo = titulo;
            _mensagem = mensagem;
            _textoCancelar = textoCancelar;
        }

        public static MensageDialogFlutuante Create(string titulo, string mensagem, string textoOk, string textoCancelar, IconInfo icone)
        {
            return new MensageDialogFlutuante(titulo, mensagem, textoCancelar);
        }

        public bool? ShowDialog()
        {
            MessageBoxButton botoes = string.IsNullOrEmpty(_textoCancelar) ? MessageBoxButton.OK : MessageBoxButton.OKCancel;
            return MessageBox.Show(_mensagem, _titulo, botoes, MessageBoxImage.Information) == MessageBoxResult.OK;
        }
    }
}
