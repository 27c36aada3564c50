/*
 * Transactions window backed by a PagamentoExternoViewModel, whose close request closes the
 * window. Closing clears Owner, then stamps the end time and close event on the same recorder that
 * recorded the opening, so both times are set on one object.
 */
using System;
using Common.Log;
using static BO.GartaFen.ValueObjects.Enums;


namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for TransacoesView.xaml (TransacaoView view, MVVM pattern)
    /// </summary>
    public partial class TransacoesView : ViewBase
    {
        #region Atributos
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        #endregion Atributos

        #region Construtores

        /// <summary>
        /// TransacoesView window (transaction view) class constructor
        /// </summary>
        public TransacoesView()
        {
            LogHelper.Trace("Inicio");
            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento(TipoEvento.AbriuTelaTransacoes);
            IsModal = false;

            PagamentoExternoViewModel transacaoViewModel = new PagamentoExternoViewModel();

            this.DataContext = transacaoViewModel;

            transacaoViewModel.OnRequestClose += (sender, e) => this.Close();
            // The Closing handlers run in subscription order, so Owner is cleared before the
            // statistics are recorded.
            this.Closing += (x, y) => this.Owner = null;
            this.Closing += this.CloseWindowEstatistica;

            InitializeComponent();
        }
        #endregion Construtores

        #region Eventos
        /// <summary>
        /// Close Window action
        /// </summary>
        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            // Runs on every Closing, whether the view model requested it or the user closed the
            // window.
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento(TipoEvento.FechouTelaTransacoes);
        }
        #endregion Eventos
            
    }
}
