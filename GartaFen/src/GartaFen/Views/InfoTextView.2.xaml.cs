/*
 * Shows an informational window with a title, subtitle and body, tracing the texts to the log
 * unless noLogging is set. It records a statistics entry: the start time and a Mensagem event when
 * the window is built, and the end time and a MensagemDispensada event when it closes. A close
 * request from the view model closes the window, and any empty text hides its matching element.
 */
#region

using System;
using System.Windows.Controls;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;

using Estatistica;

#endregion

namespace GartaFen.Views
{
    public partial class InfoTextView : ViewBase
    {
        /// <summary>
        /// Each window owns its own statistics object, so one window's start and end times stay
        /// separate from another's.
        /// </summary>
        private LogicaEstatistica _estatistica = new LogicaEstatistica();
        public InfoTextView(string tituloText, string subtituloText, string bodyText, InfoDialogImage infoDialogImage = InfoDialogImage.Information, bool makeWideView = false, bool noLogging = false)
        {
            if (!noLogging)
                LogHelper.Trace(
                    "[Init] InfoTextView",
                    "[Text] Title: " + tituloText,
                    "[Text] Subtitle: " + subtituloText,
                    "[Text] Infodialog content: " + bodyText);
            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento(Eventos.Mensagem);
            var viewModel = new InfoDialog(tituloText, subtituloText, bodyText, infoDialogImage);

            viewModel.OnRequestClose += (sender, e) =>
            {
                this.Close();
            };
            // Hooking Closing covers both the view model's close request and a close by the user,
            // so the dismissal event is recorded either way.
            this.Closing += this.CloseWindowEstatistica;
            IsModal = false;
            MaxHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
            DataContext = viewModel;
            // DataContext is assigned before InitializeComponent so the XAML bindings resolve
            // against the InfoDialog from the start.
            InitializeComponent();

            // Null and empty texts are treated alike and collapse their element, so no blank space
            // is left for them.
            if (string.IsNullOrEmpty(tituloText))
            {
                infoTextTitulo.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(subtituloText))
            {
                infoTextSubtitulo.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(bodyText))
            {
                infoTextBody.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (makeWideView)
            {
                // Wide mode only raises the width cap; without it the XAML sets the width.
                MaxWidth = 850.0;
            }

        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento(Eventos.MensagemDispensada);
        }




    }
}
