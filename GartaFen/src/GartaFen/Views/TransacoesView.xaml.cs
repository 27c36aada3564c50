/*
 * Window over a new TransacoesViewModel that records an opening statistic with its start time. It
 * closes when the view model requests it, and it clears its Owner while closing.
 */
using System;
using System.ComponentModel;
using BO.GartaFen.ValueObjects.Enums;
using Common.Log;

namespace GartaFen.Views
{
    /// <summary>
    /// Interação lógica para TransacoesView.xam
    /// </summary>
    public partial class TransacoesView : ViewBase
    {
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();
        public TransacoesView()
        {
            LogHelper.Trace("Iniciando construtor TransacoesView");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewTransacoes);

            IsModal = false;

            var transacoesViewModel = new TransacoesViewModel();
            DataContext = transacoesViewModel;

            // The view model can close this window without holding a reference to it.
            transacoesViewModel.OnRequestClose += (s, e) => Close();

            Closing += TransacoesViewClosing;

            InitializeComponent();
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)EventoEstatistica.FecharViewTransacoes);
        }

        private void TransacoesViewClosing(object x, CancelEventArgs y)
        {
            // Clearing Owner during Closing detaches this window from its owner window.
            Owner = null;
        }

    }
}
