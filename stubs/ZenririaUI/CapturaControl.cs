// Stand-in for the capture control of the Zenriria WPF UI library (Zenriria.UI.Controls.Extend),
// which is not in the repository and can't be had; written from its only caller, 006 CaptureWindow:
// Bind(PW_GetData), ParamCapturadoCallback, Captura, Focus(). It shows the payment library's
// prompt with a list of the menu options (when the request has a menu) or a text or hidden box
// holding the initial value, and passes the focus it takes on to that entry; Enter gives the chosen
// option's value or the typed text, Escape a cancelled capture, and either is handed to
// ParamCapturadoCallback.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenriria.Lib.ValueObjects.Capturas;
using Zenriria.Lib.ValueObjects.Structs;

namespace Zenriria.UI.Controls.Extend
{
    public sealed class CapturaControl : UserControl
    {
        private PW_GetData _pedido;
        private ListBox _opcoes;
        private TextBox _texto;
        private PasswordBox _senha;

        public Action<Captura> ParamCapturadoCallback { get; set; }

        public Captura Captura { get; private set; }

        public void Bind(PW_GetData pedido)
        {
            _pedido = pedido;
            var painel = new StackPanel();
            painel.Children.Add(new TextBlock { Text = pedido.szPrompt, TextWrapping = TextWrapping.Wrap });

            Control entrada;
            if (pedido.bNumOpcoesMenu > 0 && pedido.vszTextoMenu != null)
            {
                _opcoes = new ListBox();
                for (int i = 0; i < pedido.bNumOpcoesMenu && i < pedido.vszTextoMenu.Length; i++)
                    _opcoes.Items.Add(pedido.vszTextoMenu[i].szTextoMenu);
                _opcoes.SelectedIndex = Math.Min(pedido.bItemInicial, _opcoes.Items.Count - 1);
                entrada = _opcoes;
            }
            else if (pedido.bOcultarDadosDigitados == 1)
            {
                _senha = new PasswordBox { Password = pedido.szValorInicial ?? string.Empty };
                entrada = _senha;
            }
            else
            {
                _texto = new TextBox { Text = pedido.szValorInicial ?? string.Empty };
                entrada = _texto;
            }

            entrada.KeyDown += Entrada_KeyDown;
            painel.Children.Add(entrada);
            Content = painel;
            Loaded += (s, e) => entrada.Focus();
            Focusable = true;
            GotFocus += (s, e) => entrada.Focus();
        }

        private void Entrada_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Conclui(new Captura { Valor = ValorEscolhido() });
            else if (e.Key == Key.Escape)
                Conclui(new Captura { CapturaCancelada = true });
        }

        private string ValorEscolhido()
        {
            if (_opcoes != null)
                return _opcoes.SelectedIndex < 0 ? null : _pedido.vszValorMenu[_opcoes.SelectedIndex].szValorMenu;
            return _senha != null ? _senha.Password : _texto.Text;
        }

        private void Conclui(Captura captura)
        {
            Captura = captura;
            ParamCapturadoCallback?.Invoke(captura);
        }
    }
}
