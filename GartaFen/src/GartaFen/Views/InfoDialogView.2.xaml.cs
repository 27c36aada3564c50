/*
 * Modal message or choice dialog bound to an InfoDialogViewModel. The view model's close request
 * just closes the window. The Closing handler then takes the view model's result, can force a null
 * result to false, records statistics unless they are disabled, and resets view visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Common.Log;
using static BO.GartaFen.ValueObjects.Enums;
using Estatistica;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    ///<summary>
    /// Interaction logic for InfoDialogView.xaml
    ///</summary>
    public partial class InfoDialogView : ViewBaseNullableResult
    {
        /// <summary>
        /// Created only when noStatistics is false. Every use is guarded by the same flag, so it
        /// stays null otherwise.
        /// </summary>
        private LogicaEstatistica _estatistica;
        
        public InfoDialogView(string titleText, string bodyText, bool choiceModal = false, string buttonOkTextAllCaps = "OK", string buttonCancelTextAllCaps = "CANCELAR", InfoDialogImage infoDialogImage = InfoDialogImage.SemImagem, bool noStatistics = false, bool obligatoryBoolReturn = true)
        {
            Common.Log.LogHelper.Trace("Entrando em InfoDiallogView", "Title: " + titleText, "Body: " + bodyText);
            if (!noStatistics)
            {
                _estatistica = new LogicaEstatistica();
                _estatistica.TempoInicio = DateTime.UtcNow;
                _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWINFODIALOG);


            }
            var infoDialogVm = new InfoDialogViewModel(titleText, bodyText, choiceModal, buttonOkTextAllCaps, buttonCancelTextAllCaps, infoDialogImage, noStatistics);
            IsModal = true;

            infoDialogVm.OnRequestClose += (s, e) => { CloseEvent(); };
            // The result is set in Closing rather than in the close request, so closing by any
            // path still yields a DialogResult.
            Closing += (s, e) => { OnWindowClosing(infoDialogVm, noStatistics, obligatoryBoolReturn); };

            DataContext = infoDialogVm;
            InitializeComponent();

            // The second button appears only for choice dialogs.
            if (choiceModal)
                NotOkButton.Visibility = Visibility.Visible;
            else
                NotOkButton.Visibility = Visibility.Collapsed;

            WindowVisibilityHelper.SetViewsVisibility(true);
        }

        private void CloseEvent()
        {
            Close();
        }

        /// <summary>
        /// Example: with obligatoryBoolReturn true, closing the window without a choice leaves
        /// BoolResultDialog null, so DialogResult becomes false. With obligatoryBoolReturn false,
        /// the null is kept.
        /// </summary>
        private void OnWindowClosing(InfoDialogViewModel infoDialogVm, bool noStatistics, bool obligatoryBoolReturn)
        {
            DialogResult = infoDialogVm.BoolResultDialog;
            if (obligatoryBoolReturn && (DialogResult == null))
                DialogResult = false;
                
            if (!noStatistics)
            {
                _estatistica.TempoFim = DateTime.UtcNow;
                _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWINFODIALOG);
            }

            WindowVisibilityHelper.SetViewsVisibility(false);
        }

        private void Window_DragMove(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }
    }
}
