/*
 * Drives the terminal activation window. The constructor hands the SDK and a completion callback
 * to a TerminalActivationViewModel. The PGWebLib check box switches the form between two modes,
 * and that mode later decides which main window opens once the view model reports the terminal as
 * activated. The CPF/CNPJ box's enabled state tracks the activation stage, and that stage controls
 * whether the close button shows and whether a triple right-click on the title bar may change the
 * environment. Timing events are recorded when the window opens and when it closes, either through
 * activation or through CloseWindow.
 */
using BO.GartaFen.Services;
using System;
using System.Windows;
using System.Windows.Input;
using BO.GartaFen.ValueObjects.Enums;
using Common.Util;
using SDKGartaFen.ValueObjects.Enums;
using DAO.Helpers;
using System.Threading.Tasks;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for AtivacaoTerminalView.xaml
    /// </summary>
    public partial class AtivacaoTerminalView : ViewBase
    {
        /// <summary>
        /// Static, so the chosen mode is shared by every instance and outlives the window;
        /// TerminalAtivadoAsync reads it to pick the next window.
        /// </summary>
        private static bool _modoAtualizadorPGWebLib;
        /// <summary>
        /// Static stage flag, written only by TxtCpfCnpj_IsEnabledChanged and read by the
        /// triple-click handler.
        /// </summary>
        private static EtapaAtivacao _etapaAtivacao;

        /// <summary>
        /// Collects this window's start and end times; the same instance is closed either by
        /// TerminalAtivadoAsync or by CloseWindow.
        /// </summary>
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        public AtivacaoTerminalView()
        {
            Common.Log.LogHelper.Trace("CONSTRUTOR AtivacaoTerminalView");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWATIVATERMINAL); //TELA INICIAL ATIVAÇÃO

            IsModal = false;

            // The view model calls TerminalAtivadoAsyncFunc back after a successful activation, so
            // the window switch happens here and not in the view model.
            TerminalActivationViewModel ativacaoTerminalVM = new TerminalActivationViewModel(isModal: false)
            {
                SdkGartaFen = _sdkGartaFen,
                TerminalAtivadoAsyncFunc = TerminalAtivadoAsync
            };

            // DataContext is set before InitializeComponent so the XAML bindings find the view
            // model as soon as they are created.
            DataContext = ativacaoTerminalVM;

            InitializeComponent();

            // Named controls exist only after InitializeComponent, so focusing and hooking the
            // password box must come after it.
            txtCpfCnpj.Focus();

            // The password is pushed to the view model's Senha on every change through this
            // handler instead of a binding.
            txtSenha.AddPasswordChanged(TxtSenha_PasswordChanged);
        }

        private void PGWebLibAtivoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while the XAML is still loading, before later named elements are
            // assigned, so the handler does nothing until the text block exists.
            if (textTooltipPGWebLib == null)
                return;

            textTooltipPGWebLib.Text = "Para o correto funcionamento do PGWebLib, o Atualizador PGWebLib é necessário.";
            textTitulo.Text = "Ative o Atualizador PGWebLib!";
            // Updater mode asks for the capture point instead of the installation id and password;
            // Unchecked restores the opposite layout.
            txtInstalacaoId.Visibility = Visibility.Hidden;
            txtSenha.Visibility = Visibility.Hidden;
            txtPontoCaptura.Visibility = Visibility.Visible;

            _modoAtualizadorPGWebLib = true;
        }

        private void PGWebLibAtivoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (textTooltipPGWebLib == null)
                return;

            textTooltipPGWebLib.Text = "Quando esta informação estiver ativada serão utilizadas as funções do PGWebLib através do AtualizadorPGWebLib.";
            textTitulo.Text = "Ative o Processador PGWebLib!";
            txtInstalacaoId.Visibility = Visibility.Visible;
            txtSenha.Visibility = Visibility.Visible;
            txtPontoCaptura.Visibility = Visibility.Hidden;

            _modoAtualizadorPGWebLib = false;
        }

        private async Task TerminalAtivadoAsync()
        {
            // For example, with the box checked, PrincipalViewAtualizador is created and shown;
            // otherwise PrincipalView is.
            if (_modoAtualizadorPGWebLib)
            {
                (await PrincipalViewAtualizador.CreateAsync()).Show();
            }
            else
            {
                (await PrincipalView.CreateAsync()).Show();
            }

            // The next window is already shown before Close, so a window is still open when this
            // one goes away.
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWATIVATER); //FECHA TELA INICIAL ATIVAÇÃO
            Close();
        }

        private void AtivacaoTerminal_Loaded(object sender, RoutedEventArgs e)
        {
            btnAtivar.IsEnabled = true;
            ckbPGWebLib.IsEnabled = true;
            txtCpfCnpj.IsEnabled = true;
            txtInstalacaoId.IsEnabled = true;
            txtPontoCaptura.IsEnabled = true;
            txtSenha.IsEnabled = true;
            ttbAtivacao.ShowCloseButton = true;
            // The button caption comes from the Ativacao enum value's description.
            btnAtivar.Content = EnumHelper.GetDescription(EtapaAtivacao.Ativacao);
        }

        private void TxtCpfCnpj_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A disabled CPF/CNPJ box marks the validation stage, where closing is hidden and the
            // environment cannot be changed.
            if (txtCpfCnpj.IsEnabled == false)
            {
                ttbAtivacao.SetShowCloseButton(false);
                _etapaAtivacao = EtapaAtivacao.ValidarCpfCnpj;
            }
            else
            {
                ttbAtivacao.SetShowCloseButton(true);
                _etapaAtivacao = EtapaAtivacao.Ativacao;
            }
        }

        private void Ttb_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Common.Log.LogHelper.Trace("Ttb_MouseRightButtonDown");
            Common.Log.LogHelper.Trace(string.Format("Ttb_MouseRightButtonDown (e.ClickCount / {0})", e.ClickCount));

            // Only a triple right-click during the Ativacao stage opens the environment prompt;
            // any other click count is just logged.
            if (e.ClickCount == 3 && _etapaAtivacao == EtapaAtivacao.Ativacao)
            {
                Common.Log.LogHelper.Trace("Ttb_MouseRightButtonDown");

                // Uses a fresh statistics object, so this click does not touch the window's own
                // timing instance.
                new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_INPUTAMBIENTE); //CLICK BOTÃO ALTERAR AMBIENTE

                // The database session stays open for the dialog and the environment change and is
                // disposed when the block ends.
                using (NHibernateHelper.OpenSession())
                {
                    string text = string.Empty;
                    // The prompt is pre-filled with the current environment.
                    DialogView view = new DialogView("Informe o ambiente do GartaFen", Aplicacao.GartaFenAmbiente.ToString(), isBigSize: false, isFixedText: false, currentAmbiente: "", isNumberBox: false);

                    if (view.ShowDialog() == true)
                    {
                        // If the dialog is cancelled, text stays empty and that empty string is
                        // still passed to SetGartaFenAmbiente.
                        text = view.Answer;
                    }

                    ((TerminalActivationViewModel)this.DataContext).SetGartaFenAmbiente(text, AppUpdater.ApplyAmbienteTheme);
                }
            }
        }

        private void TxtSenha_PasswordChanged(object sender, EventArgs e) => ((TerminalActivationViewModel)this.DataContext).Senha = txtSenha.GetPassword();

        /// <summary>
        /// Records the end time before Environment.Exit ends the whole process with code -1, so
        /// nothing after that call runs.
        /// </summary>
        public void CloseWindow(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWATIVATER); //FECHA TELA INICIAL ATIVAÇÃO

            Environment.Exit(-1);
        }
    }
}
