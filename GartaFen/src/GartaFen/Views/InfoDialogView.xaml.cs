/*
 * Modal message box with an OK button and, for choice dialogs, a second button. Statistics are
 * collected only when noStatistics is false. The view model's close request just calls Close, and
 * the result is read in the Closing handler, so the same handling runs however the window is
 * closed. The window's result is nullable: obligatoryBoolReturn turns a missing choice into false,
 * and the Closing handler also records the end statistics and clears the popup flag.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BO.GartaFen.ValueObjects.Enums;
using Common.Extension;
using Common.Log;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    public partial class InfoDialogView : ViewBaseNullableResult
    {
        /// <summary>
        /// Left null when noStatistics is true; OnWindowClosing checks the same flag before using
        /// it.
        /// </summary>
        private Estatistica.LogicaEstatistica _estatistica;

        public InfoDialogView(
                              string titleText,
                              string bodyText,
                              bool choiceModal = false,
                              string buttonOkTextAllCaps = "OK",
                              string buttonCancelTextAllCaps = "CANCELAR",
                              InfoDialogImage infoDialogImage = InfoDialogImage.info,
                              bool noStatistics = false,
                              bool obligatoryBoolReturn = true
            )
        {
            LogHelper.Trace("Abrindo InfoDialogView ",
                            "Texto titulo: " + $"{titleText}",
                            "Texto bodytext: " + $"{bodyText}");

            if (!noStatistics)
            {
                _estatistica = new Estatistica.LogicaEstatistica();
                _estatistica.TempoInicio = DateTime.UtcNow;
                _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.infoMensagemUsuarioDialogo);
            }

            var infoDialogVM = new InfoDialogViewModel(
                                                       titleText,
                                                       bodyText,
                                                       choiceModal,
                                                       buttonOkTextAllCaps,
                                                       buttonCancelTextAllCaps,
                                                       infoDialogImage,
                                                       noStatistics);


            IsModal = true;
            // The close request only calls Close; result handling lives in the Closing handler so
            // it applies to every way of closing.
            infoDialogVM.OnRequestClose += (s, e) => CloseEvent();

            // The lambda captures the view model and both flags so the Closing handler can see
            // them later.
            this.Closing += (s, e) => OnWindowClosing(infoDialogVM, noStatistics, obligatoryBoolReturn);
            DataContext = infoDialogVM;

            InitializeComponent();

            // The second button appears only for choice dialogs; otherwise it is collapsed and
            // takes no layout space.
            if (choiceModal)
            {
                NotOkButton.Visibility = Visibility.Visible;
            }
            else
            {
                NotOkButton.Visibility = Visibility.Collapsed;
            }

            ModalState.SetPopupInfo(true);
        }

        private void CloseEvent()
        {
            Close();
        }
        
        private void InfoDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// Enter on the OK button runs its bound command with its parameter. If no command is
        /// bound, the null-conditional call does nothing.
        /// </summary>
        private void OkButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                OkButton.Command?.Execute(OkButton.CommandParameter);
            }
        }

        /// <summary>
        /// Example: the user closes the window without pressing a button, so BoolResultDialog is
        /// null. With obligatoryBoolReturn true the result becomes false; with false the caller
        /// receives null.
        /// </summary>
        private void OnWindowClosing(InfoDialogViewModel infoDialogVM, bool noStatistics, bool obligatoryBoolReturn)
        {
            this.DialogResult = infoDialogVM.BoolResultDialog;
            if (obligatoryBoolReturn)
            {
                if (!this.DialogResult.HasValue)
                {
                    this.DialogResult = false;
                }
            }

            // Guarded by the same flag that decided whether _estatistica was created.
            if (!noStatistics)
            {
                _estatistica.TempoFim = DateTime.UtcNow;
                _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWINFODIALOG);
            }

            ModalState.SetPopupInfo(false);
        }

        private void Window_DragMove(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch (Exception)
            { }
        }
    }
}
