/*
 * Runs the terminal activation window. The constructor builds a TerminalActivationViewModel, gives
 * it the SDK object and TerminalAtivadoAsync as its completion callback, and then shows the fields
 * for the default mode. The PGWebLib check box swaps the title, tooltip and visible fields, and it
 * sets a static flag. The view model later calls back, and that flag decides which main window
 * opens before this one closes. A triple right-click sets the environment, and CloseWindow ends
 * the process after recording statistics.
 */
namespace GartaFen.Views
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Common.Log;
    using DAO.Helpers;
    using Estatistica;
    using SDKGartaFen.ValueObjects.Enums;
    using static BO.GartaFen.Services.Aplicacao;

    /// <summary>
    /// Interaction logic for AtivacaoTerminalView.xaml.
    /// </summary>
    public partial class AtivacaoTerminalView : ViewBase
    {
        /// <summary>
        /// Static, so it is shared by every instance and outlives the window. The last toggle in
        /// any instance decides which main window TerminalAtivadoAsync opens.
        /// </summary>
        private static bool _modoAtualizadorPGWebLib;
        /// <summary>
        /// Its start time is set in the constructor and its end time in TerminalAtivadoAsync or
        /// CloseWindow, so one object spans the whole visit to the screen.
        /// </summary>
        private LogicaEstatistica _estatistica = new LogicaEstatistica();

        public AtivacaoTerminalView()
        {
            LogHelper.Trace("Carregando AtivacaoView");

            this._estatistica.TempoInicio = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.EXECUTANDO_TELA_ATIVACAO);

            IsModal = false;

            // The view model calls TerminalAtivadoAsyncFunc when activation succeeds, which is how
            // this view learns it may leave.
            var ativacaoVm = new TerminalActivationViewModel(string.Empty, null, null)
            {
                SdkGartaFen = this._sdkGartaFen,
                TerminalAtivadoAsyncFunc = this.TerminalAtivadoAsync,
            };

            // The DataContext is assigned before InitializeComponent, so the XAML bindings find
            // the view model as soon as they are created.
            this.DataContext = ativacaoVm;

            this.InitializeComponent();

            this.txtCpfCnpj.Focus();

            // The password box is not bound; each change is pushed into the view model by
            // TxtSenha_PasswordChanged.
            this.txtSenha.AddPasswordChanged(this.TxtSenha_PasswordChanged);

            // The box starts unchecked, which raises no Unchecked: the title, tooltip and fields of
            // that mode are set here.
            this.PGWebLibAtivoCheckBox_Unchecked(this, null);
        }

        private void PGWebLibAtivoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Only the tooltip block is null-checked. While it is null nothing is changed, not
            // even the flag, and the other named elements are assumed to be assigned once it is.
            if (this.textTooltipPGWebLib == null)
            {
                return;
            }

            this.textTooltipPGWebLib.Text = Strings.TextoTooltipAtivacaoPGWebLibCheckBoxChecked;
            this.textTitulo.Text = Strings.TextoTituloAtivacaoPGWebLib;
            this.txtInstalacaoId.Visibility = Visibility.Hidden;
            this.txtSenha.Visibility = Visibility.Hidden;
            this.txtPontoCaptura.Visibility = Visibility.Visible;
            _modoAtualizadorPGWebLib = true;
        }

        private void PGWebLibAtivoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.textTooltipPGWebLib == null)
            {
                return;
            }

            this.textTooltipPGWebLib.Text = Strings.TextoTooltipAtivacaoPGWebLibCheckBoxUnchecked;
            this.textTitulo.Text = Strings.TextoTituloAtivacaoPGWeb;
            this.txtInstalacaoId.Visibility = Visibility.Visible;
            this.txtSenha.Visibility = Visibility.Visible;
            this.txtPontoCaptura.Visibility = Visibility.Hidden;
            _modoAtualizadorPGWebLib = false;
        }

        /// <summary>
        /// The main window is awaited and shown before the statistics are closed and this window is
        /// closed. If CreateAsync throws, neither happens and activation stays on screen.
        /// </summary>
        private async Task TerminalAtivadoAsync()
        {
            if (_modoAtualizadorPGWebLib)
            {
                (await PrincipalViewAtualizador.CreateAsync()).Show();
            }
            else
            {
                (await PrincipalView.CreateAsync()).Show();
            }
            
            this._estatistica.TempoFim = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.TERMINAL_ABERTO);
            this.Close();
        }

        private void Ttb_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the third click of a right-click sequence opens the environment prompt; single
            // and double clicks do nothing.
            if (e.ClickCount == 3)
            {
                // A fresh statistics object is used, so this event is logged without touching the
                // screen's own start and end times.
                new LogicaEstatistica().AdicionaEvento((int)GARTAFEN_EVENTOS.SELECIONANDO_AMBIENTE_GARTAFEN);

                // The session is opened for the block and disposed at its end, after the
                // environment is applied and the library extraction runs.
                using (NHibernateHelper.OpenSession())
                {
                    var respostaOperadorAux = string.Empty;
                    var answerWindow = new DialogView(Strings.SelecionaAmbienteSDKGartaFenGartaFen,
                                                      GartaFenAmbiente.ToString(),
                                                      false,
                                                      false,
                                                      Strings.TITULO_WINDOW_QUESTION,
                                                      false);
                    // ShowDialog returns bool?, and only an explicit true takes the answer. On
                    // cancel the empty string is still passed to SetGartaFenAmbiente.
                    if (answerWindow.ShowDialog() == true)
                    {
                        respostaOperadorAux = answerWindow.Answer;
                    }

                    ((TerminalActivationViewModel)this.DataContext).SetGartaFenAmbiente(respostaOperadorAux, ApplicationUpdater.ApplyAmbiente);
                    // GartaFenAmbiente is read after SetGartaFenAmbiente, so any change it made is
                    // seen. Any environment other than Producao passes true.
                    Zenriria.Lib.Services.Fluxos.FluxoExtraiPGWebLib(GartaFenAmbiente != GARTAFEN_AMBIENTE.Producao);
                }
            }
        }

        private void TxtSenha_PasswordChanged(object sender, EventArgs e)
        {
            ((TerminalActivationViewModel)this.DataContext).Senha = this.txtSenha.GetPassword();
        }

        /// <summary>
        /// The end event is recorded first because Environment.Exit(-1) ends the process with code
        /// -1 and nothing after it runs.
        /// </summary>
        public void CloseWindow(object sender, EventArgs e)
        {
            this._estatistica.TempoFim = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.SAINDO_GARTAFEN);
            Environment.Exit(-1);
        }
    }
}
