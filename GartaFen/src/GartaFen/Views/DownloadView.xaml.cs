/*
 * Non-modal progress window with three constructors. The first is a plain indeterminate wait with
 * the log-collection text shown. The second can hide the bar and can leave that text unshown. The
 * third binds a DownloadViewModel for a URL and switches the bar to determinate. Only the download
 * variant has a view model, so only it closes itself through OnRequestClose, passing
 * BoolResultDialog as DialogResult. All three record the esperaGenerica event; none sets start or
 * end times.
 */
using System.Windows;
using Common.Log;

namespace GartaFen.Views
{
    public partial class DownloadView : ViewBase
    {

        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        // Construtor usado para abrir a janela sem passar parâmetros, somente mostrando um emblema de espera
        public DownloadView()
        {
            LogHelper.Trace("Abrindo DownloadView");

            _estatistica.AdicionaEvento((int) Estatistica.Eventos.EventoAplicativo.esperaGenerica);

            IsModal = false;
            InitializeComponent();
            progressBar.IsIndeterminate = true;
            TextoColetaLogs.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// With hideProgressBar the bar is collapsed. When coletaLogs is false, the log text's
        /// visibility is left as the markup defines it.
        /// </summary>
        public DownloadView(bool hideProgressBar, bool coletaLogs = true)
        {
            LogHelper.Trace("Abrindo DownloadView");

            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.esperaGenerica);

            IsModal = false;
            InitializeComponent();
            progressBar.IsIndeterminate = true;
            if (hideProgressBar)
            {
                progressBar.Visibility = Visibility.Collapsed;
            }
            if (coletaLogs)
            {
                TextoColetaLogs.Visibility = Visibility.Visible;
            }
        }

        // Construtor a ser usado na hora de realizar download.
        public DownloadView(string urlArquivo, string caminhoGenerico = null, bool isDonwloadGenerico = false, bool closeAndExecute = true)
        {
            LogHelper.Trace("Abrindo DownloadView");
            IsModal = false;

            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.esperaGenerica);

            var downloadVM = new DownloadViewModel(urlArquivo, caminhoGenerico, isDonwloadGenerico);
            downloadVM.OnRequestClose += (s, e) => CloseEventParameters(downloadVM);

            DataContext = downloadVM;

            InitializeComponent();

            // Set after construction and binding. The flag is handed to the view model, which
            // decides what happens after the download finishes.
            downloadVM.CloseAndExecuteAfterDownload = closeAndExecute;
            // Unlike the wait constructors, the bar here is determinate and the log-collection
            // text is always collapsed.
            progressBar.IsIndeterminate = false;
            TextoColetaLogs.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the result and closes. No popup flag is involved because this window is not modal.
        /// </summary>
        private void CloseEventParameters(DownloadViewModel downloadVM)
        {
            DialogResult = downloadVM.BoolResultDialog;
            Close();
        }
    }
}
