/*
 * Runs the user-control window. The constructor stores the enabled flag passed in by the caller,
 * installs a UsersViewModel that can request closing, and records statistics from construction
 * until closing. On Loaded the check box is synced to that flag, and the include, remove, edit and
 * grid controls are enabled or disabled from it. Later clicks on the check box toggle the same
 * four controls from its own state.
 */
namespace GartaFen.Views
{
    using System;
    using System.Windows;
    using BO.GartaFen.ValueObjects;
    using static BO.GartaFen.ValueObjects.Enums;
    using Common;
    using Common.Log;
    using Estatistica;

    /// <summary>
    /// Interaction logic for ControleUsuariosView.xaml
    /// </summary>
    public partial class ControleUsuariosView : ViewBase
    {
        /// <summary>
        /// This is the caller's setting, read only once on Loaded; afterwards the check box state
        /// drives the controls.
        /// </summary>
        private Nullable<bool> _controleHabilitado;
        private UsersViewModel _controleUsuariosVm;
        private LogicaEstatistica _estatistica = new LogicaEstatistica();

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="ControleUsuariosView"/>.
        /// </summary>
        public ControleUsuariosView(bool? controleHablitado)
        {
            LogHelper.Trace("Carregando ControleUsuariosView");

            this._estatistica.TempoInicio = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.EXECUTANDO_TELA_CONTROLE_USUARIOS);

            this.IsModal = false;
            this._controleHabilitado = controleHablitado;
            this._controleUsuariosVm = new UsersViewModel();
            this.DataContext = this._controleUsuariosVm;
            this._controleUsuariosVm.OnRequestClose += (sender, e) => { this.Close(); };
            this.Closing += (x, y) => { this.Owner = null; };
            this.Closing += this.CloseWindowEstatistica;
            this.InitializeComponent();
            this.Loaded += this.ControleUsuariosView_Load;
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            this._estatistica.TempoFim = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)GARTAFEN_EVENTOS.FECHANDO_TELA_CONTROLE_USUARIOS);
        }

        private void ControleUsuariosView_Click(object sender, EventArgs e)
        {
            // Only an exact false disables. A null IsChecked, from a three-state box, enables the
            // four controls, unlike Load, which disables on null.
            if (this.ckbHabControleUsuarios.IsChecked == false)
            {
                this.btnIncluir.IsEnabled = false;
                this.btnRemover.IsEnabled = false;
                this.btnEditar.IsEnabled = false;
                this.dtgTransacoes.IsEnabled = false;
            }
            else
            {
                this.btnIncluir.IsEnabled = true;
                this.btnRemover.IsEnabled = true;
                this.btnEditar.IsEnabled = true;
                this.dtgTransacoes.IsEnabled = true;
            }
        }

        private void ControleUsuariosView_Load(object sender, EventArgs e)
        {
            // A null flag leaves the check box as XAML or binding set it; only a real true or
            // false overwrites it.
            if (this._controleHabilitado != this.ckbHabControleUsuarios.IsChecked && this._controleHabilitado != null)
            {
                // Setting IsChecked in code does not raise Click, so the Click handler does not
                // run here; the enabling below is done separately.
                this.ckbHabControleUsuarios.IsChecked = this._controleHabilitado;
            }

            // The decision uses the stored flag, not the check box, so null disables the controls
            // even when the box shows checked.
            if (this._controleHabilitado == false || this._controleHabilitado == null)
            {
                this.btnIncluir.IsEnabled = false;
                this.btnRemover.IsEnabled = false;
                this.btnEditar.IsEnabled = false;
                this.dtgTransacoes.IsEnabled = false;
            }
            else
            {
                this.btnIncluir.IsEnabled = true;
                this.btnRemover.IsEnabled = true;
                this.btnEditar.IsEnabled = true;
                this.dtgTransacoes.IsEnabled = true;
            }
        }
    }
}
