/*
 * Non-modal progress window with three constructors. The first two only configure the progress bar
 * and the log-collection text. The third binds an UpdateDownloadDialog for a given file URL, shows
 * determinate progress, and closes when the view model asks, passing its result to DialogResult.
 * Each constructor records the download view event.
 */
using System.Windows;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    ///<summary>
    /// Interaction logic for DownloadView.xaml
    ///</summary>
    public partial class DownloadView : ViewBase
    {
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        /// <summary>
        /// Default form: indeterminate bar with the log-collection text shown. It has no view
        /// model, so nothing in this form closes the window.
        /// </summary>
        public DownloadView()
        {
            LogHelper.Trace("Entrando em DownloadView");
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWDOWNLOAD);

            IsModal = false;

            InitializeComponent();

            progressBar.IsIndeterminate = true;
            TextoColetaLogs.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Like the parameterless form, but the bar can be hidden. The log-collection text is shown
        /// only when coletaLogs is true; otherwise it is left as InitializeComponent set it.
        /// </summary>
        public DownloadView(bool hideProgressBar, bool coletaLogs = true)
        {
            LogHelper.Trace("Entrando em DownloadView");
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWDOWNLOAD);

            IsModal = false;

            InitializeComponent();

            progressBar.IsIndeterminate = true;

            if (hideProgressBar)
                progressBar.Visibility = Visibility.Collapsed;

            if (coletaLogs)
                TextoColetaLogs.Visibility = Visibility.Visible;
        }

        /// <summary>
        ///     Cria uma nova janela de download de arquivos
        /// </summary>
        /// <param name="urlArquivo">URL do arquivo que será baixado</param>
        /// <param name="caminhoGenerico">Caminho de destino do arquivo</param>
        /// <param name="isDonwloadGenerico">Indica se o download é genérico</param>
        /// <param name="closeAndExecute">(Opcional) Define se o programa deve ser fechado e executado após o download</param>
        public DownloadView(string urlArquivo, string caminhoGenerico = null, bool isDonwloadGenerico = false, bool closeAndExecute = true)
        {
            // Replaces the instance made by the field initializer.
            _estatistica = new Estatistica.LogicaEstatistica();
            LogHelper.Trace("Entrando em DownloadView genérico");
            IsModal = false;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWDOWNLOAD);

            var downloadVm = new UpdateDownloadDialog(urlArquivo,caminhoGenerico,isDonwloadGenerico);
            downloadVm.OnRequestClose += (s, e) => { CloseEventParameters(downloadVm); };

            DataContext = downloadVm;
            InitializeComponent();

            downloadVm.CloseAndExecuteAfterDownload = closeAndExecute;

            // Unlike the other two constructors, this one uses a determinate bar and hides the log
            // text.
            this.progressBar.IsIndeterminate = false;
            this.TextoColetaLogs.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The result is copied before closing so the caller can read DialogResult.
        /// </summary>
        private void CloseEventParameters(UpdateDownloadDialog downloadVm)
        {
            DialogResult = downloadVm.BoolResultDialog;

            Close();
        }
    }
}
