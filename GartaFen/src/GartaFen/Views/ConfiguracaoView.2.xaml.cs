/*
 * Runs the configuration window. The constructor wraps the parent's view model in a
 * ConfiguracaoViewModel, lets that view model close the window, and on closing detaches the owner
 * and records statistics. On Loaded the buttons are disabled according to the current user's
 * permissions, and the protection button is set from the lock flag. Several check boxes rewrite
 * their tooltip text through one helper. Preview mouse handlers swallow repeated clicks on the two
 * test buttons.
 */
namespace GartaFen.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BO.GartaFen.Entities;
    using BO.GartaFen.Services;
    using static BO.GartaFen.ValueObjects.Enums;
    using Common;
    using Common.Log;
    using DAO.Helpers;
    using Estatistica;
    using Zenriria.Lib;

    /// <summary>
    /// Interaction logic for ConfiguracaoView.xaml.
    /// </summary>
    public partial class ConfiguracaoView : ViewBase
    {
        private LogicaEstatistica _estatistica = new LogicaEstatistica();

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="ConfiguracaoView"/>.
        /// </summary>
        /// <param name="principalViewModel">ViewModel que contém o controle pai a ser Fechado quando esse modal também for Fechado.</param>
        internal ConfiguracaoView(ConfigViewModel principalViewModel)
        {
            this.IsModal = false;
            this._estatistica.TempoInicio = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.EXECUTANDO_TELA_CONFIGURACAO);

            // principalViewModel is passed through so the configuration view model can reach the
            // parent control it must close.
            var configuracaoVm = new ConfiguracaoViewModel(principalViewModel);
            configuracaoVm.OnRequestClose += (sender, e) => { this.Close(); };
            // The Closing handlers run in order, so the owner is cleared before the closing event
            // is recorded.
            this.Closing += (x,y) => { this.Owner = null; };
            this.Closing += this.CloseWindowEstatistica;
            this.DataContext = configuracaoVm;
            this.InitializeComponent();

            // Permissions are applied on Loaded rather than in the constructor, so every named
            // button and grid already exists and any state set by bindings is overridden.
            this.Loaded += this.ConfiguracaoLoad;
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            this._estatistica.TempoFim = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.FECHANDO_TELA_CONFIGURACAO);
        }

        private void ConfiguracaoLoad(object sender, EventArgs e)
        {
            // Restrictions apply only when a user-control object exists and its
            // HabControleUsuarios flag is exactly true. Otherwise every control keeps the enabled
            // state it got from XAML.
            if (Aplicacao.ControleUsuario != null)
            {
                if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                {
                    // Each check only ever disables. A granted permission leaves the control as it
                    // was, so re-enabling must happen elsewhere.
                    if (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, (int)CaixaAcaoUsuario.AccessPinPad, TelasAplicacao.ApplicationConfiguration))
                    {
                        this.btnTestePinPad.IsEnabled = false;
                    }

                    if (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, (int)CaixaAcaoUsuario.VendorPassword, TelasAplicacao.ApplicationConfiguration))
                    {
                        this.btnCadastroSenha.IsEnabled = false;
                    }

                    if (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, (int)CaixaAcaoUsuario.PrinterSettings, TelasAplicacao.ApplicationConfiguration))
                    {
                        // The whole printer grid is disabled, not a single button, so every
                        // control inside it is blocked together.
                        this.gridImpressora.IsEnabled = false;
                    }

                    if (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, (int)CaixaAcaoUsuario.UserControlHabilitation, TelasAplicacao.ApplicationConfiguration))
                    {
                        this.btnControleUsuarios.IsEnabled = false;
                    }

                    if (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, (int)CaixaAcaoUsuario.CreateConfiguration, TelasAplicacao.ApplicationConfiguration))
                    {
                        this.btnSalvarConfig.IsEnabled = false;
                    }

                    if (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, (int)CaixaAcaoUsuario.AccessResetPinpad, TelasAplicacao.ApplicationConfiguration))
                    {
                        this.btnReset.IsEnabled = false;
                    }
                }
            }

            // Only an exact true enables the protection button; false, or null if the property is
            // nullable, disables it.
            if (Aplicacao.BloqueadaProtecao == true)
            {
                this.btnAtivaProtecao.IsEnabled = true;
            }
            else
            {
                this.btnAtivaProtecao.IsEnabled = false;
            }
        }

        private void BtnControleUsuarios_Click(object sender, RoutedEventArgs e)
        {
            new LogicaEstatistica().AdicionaEvento((int)GARTAFEN_EVENTOS.ABRINDO_CONTROLE_USUARIOS);

            // The factory passes HabControleUsuarios, which is null when there is no user-control
            // object; the users window then leaves its buttons disabled.
            WindowHelper.ShowModal<ControleUsuariosView>(this, () => new ControleUsuariosView(Aplicacao.ControleUsuario?.HabControleUsuarios));
        }

        private void BtnTestarConexao_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling preview event handled stops the button from seeing the second
            // and later clicks of a double or triple click, so the test starts once per burst.
            if (e.ClickCount >= 2)
            {
                e.Handled = true;
            }
        }

        private void BtnTestarIPs_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                e.Handled = true;
            }
        }

        private void TefAutomaticoAtivoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.CheckedTextForCheckBox(this.textTooltipTefAutomatico, true);
        }

        private void TefAutomaticoAtivoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CheckedTextForCheckBox(this.textTooltipTefAutomatico, false);
        }

        private void ImpressoraCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.CheckedTextForCheckBox(this.textTooltipImpressora, true);
        }

        private void ImpressoraCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CheckedTextForCheckBox(this.textTooltipImpressora, false);
        }

        private void LogarArquivosAtivoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.CheckedTextForCheckBox(this.textTooltipLogarArquivos, true);
        }

        private void LogarArquivosAtivoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CheckedTextForCheckBox(this.textTooltipLogarArquivos, false);
        }

        /// <summary>
        /// The same two tooltip strings are written for every check box that calls this, whichever
        /// one raised the event.
        /// </summary>
        private void CheckedTextForCheckBox(TextBlock textBlock, bool itemWasChecked)
        {
            // Null happens if a Checked or Unchecked event fires before the named tooltip block
            // has been assigned; the update is then skipped.
            if (textBlock == null)
            {
                return;
            }

            if (itemWasChecked)
            {
                textBlock.Text = Strings.TextoTooltipConfigTefAutomaticoCheckBoxChecked;
            }
            else
            {
                textBlock.Text = Strings.TextoTooltipConfigTefAutomaticoCheckBoxUnchecked;
            }
        }
    }
}
