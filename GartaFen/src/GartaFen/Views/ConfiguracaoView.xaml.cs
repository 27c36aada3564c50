/*
 * Hosts the settings window over a ConfiguracaoViewModel built from an IdleTimerService. The view
 * model asks the window to close through OnRequestClose. Closing clears the owner and records the
 * screen's end time. After loading, the window disables buttons and panels the current user lacks
 * permission for. It also enables the protection button only while the terminal is blocked by
 * protection. Some buttons swallow the second press of a double click, and three check boxes share
 * one helper that sets their tooltip text.
 */
using BO.GartaFen.Enums;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for ConfiguracaoView.xaml
    /// </summary>
    public partial class ConfiguracaoView : ViewBase
    {
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        /// <summary>
        /// The IdleTimerService is passed straight into the view model, and the window itself keeps
        /// no reference to it.
        /// </summary>
        internal ConfiguracaoView(IdleTimerService principalViewModel)
        {
            IsModal = false;

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWCONFIG); //TELA CONFIGURAÇÕES

            ConfiguracaoViewModel configuracaoVM = new ConfiguracaoViewModel(principalViewModel);
            // Lets the view model close the window without knowing about the view, for example
            // after saving.
            configuracaoVM.OnRequestClose += (s, e) => { this.Close(); };
            // Both Closing handlers run on every close, whether it comes from the view model or
            // from the user.
            this.Closing += new CancelEventHandler(ConfiguracaoView_Closing);
            this.Closing += CloseWindowEstatistica;

            DataContext = configuracaoVM;

            InitializeComponent();

            // Permissions are applied on Loaded, after InitializeComponent has created the named
            // buttons that ConfiguracaoLoad disables.
            this.Loaded += new RoutedEventHandler(ConfiguracaoLoad);
        }

        private void ConfiguracaoView_Closing(object sender, CancelEventArgs e)
        {
            // Clearing Owner detaches this window from the window that opened it while it closes.
            this.Owner = null;
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWCONFIG); //FECHA TELA CONFIGURAÇÕES
        }

        private void ConfiguracaoLoad(object sender, EventArgs e)
        {
            // se cliente ativou controle de usuario, desabilita controles caso usuario nao tenha acesso
            if (Aplicacao.ControleUsuario != null)
            {
                // Checks run only when user control exists and is switched on; otherwise every
                // control keeps its XAML state.
                if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                { 
                    // Each check can only disable a control, never enable one. For example, a user
                    // denied TesteZPinpad and Formatar gets btnTestePinPad and btnReset disabled,
                    // while the other four keep their state.
                    if (!ControleUsuariosViewModel.PermissaoAcesso(Aplicacao.ControleUsuario, (int)ConfiguracoesTela.TesteZPinpad, TelasAplicacao.Configurar))
                        btnTestePinPad.IsEnabled = false;

                    if (!ControleUsuariosViewModel.PermissaoAcesso(Aplicacao.ControleUsuario, (int)ConfiguracoesTela.CadastrarSenha, TelasAplicacao.Configurar))
                        btnCadastroSenha.IsEnabled = false;

                    if (!ControleUsuariosViewModel.PermissaoAcesso(Aplicacao.ControleUsuario, (int)ConfiguracoesTela.TituloImpressora, TelasAplicacao.Configurar))
                        gridImpressora.IsEnabled = false;
                        
                    if (!ControleUsuariosViewModel.PermissaoAcesso(Aplicacao.ControleUsuario, (int)ConfiguracoesTela.ControleUsuario, TelasAplicacao.Configurar))
                        btnControleUsuarios.IsEnabled = false;

                    if (!ControleUsuariosViewModel.PermissaoAcesso(Aplicacao.ControleUsuario, (int)ConfiguracoesTela.SalvarConfiguracoes, TelasAplicacao.Configurar))
                        btnSalvarConfig.IsEnabled = false;

                    if (!ControleUsuariosViewModel.PermissaoAcesso(Aplicacao.ControleUsuario, (int)ConfiguracoesTela.Formatar , TelasAplicacao.Configurar))
                        btnReset.IsEnabled = false;
                }
            }

            // se o terminal estiver bloqueado, habilita em caso de proteçao para poder desbloquear
            if (Aplicacao.BloqueadaProtecao)
                btnAtivaProtecao.IsEnabled = true;
            else
                btnAtivaProtecao.IsEnabled = false;
        }

        private void BtnControleUsuarios_Click(object sender, RoutedEventArgs e)
        {
            new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNCONTROLEUSUARIOS); //CLICK BOTÃO CONTROLE DE USUARIO            

            // Passes the HabControleUsuarios flag, or null when no user control is loaded;
            // ControleUsuariosView treats null as disabled.
            ViewNavigator.ShowNewWindow(this, () => new ControleUsuariosView(Aplicacao.ControleUsuario?.HabControleUsuarios));
        }

        private void BtnTestarConexao_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Se o botão for clicado com duplo click, ignore o evento
            if (e.ClickCount >= 2)
            {
                e.Handled = true;
                return;
            }
        }

        private void BtnTestarIPs_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Se o botão for clicado com duplo click, ignore o evento
            if (e.ClickCount >= 2)
            {
                e.Handled = true;
                return;
            }
        }

        private void TefAutomaticoAtivoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckedTextForCheckBox(textTooltipTefAutomatico, true);
        }

        private void TefAutomaticoAtivoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedTextForCheckBox(textTooltipTefAutomatico, false);
        }

        private void ImpressoraCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckedTextForCheckBox(textTooltipImpressora, true);
        }

        private void ImpressoraCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedTextForCheckBox(textTooltipImpressora, false);
        }

        private void LogarArquivosAtivoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckedTextForCheckBox(textTooltipLogarArquivos, true);
        }

        private void LogarArquivosAtivoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedTextForCheckBox(textTooltipLogarArquivos, false);
        }

        /// <summary>
        /// Shared by the TEF, printer and file-logging check boxes, so all three show the same
        /// PGWeb or TEF DIAL / SITEF text.
        /// </summary>
        private void CheckedTextForCheckBox(TextBlock textBlock, bool itemWasChecked)
        {
            // Skipped while the text block is not yet created, since the check box events can fire
            // during XAML loading.
            if (textBlock == null)
                return;

            if (itemWasChecked)
                textBlock.Text = "Quando esta informação estiver ativada serão utilizadas as funções do PGWeb.dll.";
            else
                textBlock.Text = "Quando esta informação estiver desativada serão utilizadas as funções do TEF DIAL / SITEF.";
        }
    }
}
