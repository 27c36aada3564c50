/*
 * Shows the user control window and keeps its editing controls in step with the enable check box.
 * The constructor receives the current enable flag. Loaded copies that flag into the check box and
 * enables or disables the include, remove and edit buttons and the grid. Clicking the check box
 * switches those same four controls. The view model can close the window, and closing clears the
 * owner and records the screen's end time.
 */
using BO.GartaFen.Enums;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for ControleUsuariosView.xaml
    /// </summary>
    public partial class ControleUsuariosView : ViewBase
    {
        /// <summary>
        /// Flag passed in at construction; null means user control has no setting, and Loaded
        /// treats it as off.
        /// </summary>
        private bool? _controleHabilitado;
        private ControleUsuariosViewModel _controleUsuariosVm;

        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        public ControleUsuariosView(bool? controleHablitado)
        {
            Common.Log.LogHelper.Trace("CONSTRUTOR ControleUsuariosView");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWCONTROLEUSUARIOS); //TELA CONTROLE USUARIOS

            IsModal = false;

            _controleHabilitado = controleHablitado;

            _controleUsuariosVm = new ControleUsuariosViewModel();
            DataContext = _controleUsuariosVm;

            // Hooked before InitializeComponent, so the view model can close the window however
            // early it asks.
            _controleUsuariosVm.OnRequestClose += (s, e) => { this.Close(); };
            this.Closing += new CancelEventHandler(ControleUsuariosView_Closing);
            this.Closing += CloseWindowEstatistica;

            InitializeComponent();

            this.Loaded += ControleUsuariosView_Load;
        }

        private void ControleUsuariosView_Closing(object sender, CancelEventArgs e)
        {
            this.Owner = null;
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWCONTROLEUSUARIOS); //FECHA TELA CONTROLE USUARIOS
        }

        private void ControleUsuariosView_Click(object sender, EventArgs e)
        {
            // Only an explicit false disables the controls; a null check state leaves them
            // enabled.
            bool? state = ckbHabControleUsuarios.IsChecked;

            if (state == false)
            {
                btnIncluir.IsEnabled = false;
                btnRemover.IsEnabled = false;
                btnEditar.IsEnabled = false;
                dtgTransacoes.IsEnabled = false;
            }
            else
            {
                btnIncluir.IsEnabled = true;
                btnRemover.IsEnabled = true;
                btnEditar.IsEnabled = true;
                dtgTransacoes.IsEnabled = true;
            }
        }

        private void ControleUsuariosView_Load(object sender, EventArgs e)
        {
            if (_controleHabilitado != ckbHabControleUsuarios.IsChecked)
            {
                // A null flag leaves the check box as the XAML set it, so the check box can differ
                // from the disabled controls below.
                if (_controleHabilitado != null)
                    ckbHabControleUsuarios.IsChecked = _controleHabilitado;
            }

            // For example, a null flag disables all four controls even though the check box may
            // still show checked.
            if (_controleHabilitado == false || _controleHabilitado == null)
            {
                btnIncluir.IsEnabled = false;
                btnRemover.IsEnabled = false;
                btnEditar.IsEnabled = false;
                dtgTransacoes.IsEnabled = false;
            }
            else
            {
                btnIncluir.IsEnabled = true;
                btnRemover.IsEnabled = true;
                btnEditar.IsEnabled = true;
                dtgTransacoes.IsEnabled = true;
            }
        }
    }
}
