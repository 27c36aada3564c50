/*
 * Non-modal informational window with a title, subtitle and body, each collapsed when its text is
 * null or empty. Logging of the texts can be turned off, but statistics are always recorded from
 * construction until Closing. The view model's close request closes the window directly.
 */
using System;
using System.Windows;
using System.Diagnostics;
using BO.GartaFen.ValueObjects.Enums;
using Common.Log;

namespace GartaFen.Views
{
    public partial class InfoTextView : ViewBase
    {
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        public InfoTextView(string tituloText, string subtituloText, string bodyText, InfoDialogImage infoDialogImage = InfoDialogImage.warning, bool makeWideView = false, bool noLogging = false)
        {
            if (!noLogging) LogHelper.Trace("Abrindo InfoDialogView",
                                            "Texto titulo: " + $"{tituloText}",
                                            "Texto subtitulo: " + $"{subtituloText}",
                                            "Texto bodytext: " + $"{bodyText}");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.infoMensagemUsuario);

            var infoTextVM = new InfoTextViewModel(tituloText, subtituloText, bodyText, infoDialogImage);


            infoTextVM.OnRequestClose += (s, e) => Close();

            Closing += CloseWindowEstatistica;

            IsModal = false;
            // Caps the height at the primary screen's height.
            MaxHeight = SystemParameters.PrimaryScreenHeight;

            DataContext = infoTextVM;

            InitializeComponent();
            // string.IsNullOrEmpty does not treat whitespace as empty, so whitespace-only text
            // stays visible.
            if (string.IsNullOrEmpty(tituloText)) infoTextTitulo.Visibility = Visibility.Collapsed;
            if (string.IsNullOrEmpty(subtituloText)) infoTextSubtitulo.Visibility = Visibility.Collapsed;
            if (string.IsNullOrEmpty(bodyText)) infoTextBody.Visibility = Visibility.Collapsed;

            // Wide view only raises the width cap to 850; otherwise the width limit is left as the
            // markup defines it.
            if (makeWideView) MaxWidth = 850;
        }

        /// <summary>
        /// The close event recorded here is EsperaInfoImpressa, which differs from the event
        /// recorded at start.
        /// </summary>
        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.EsperaInfoImpressa);
        }
    }
}
