/*
 * Code-behind for a modal window where the user picks when a scheduled update should run. The
 * constructor records a start time and an event on a statistics object, builds a
 * DateTimePickerViewModel from the interval and the application details, and binds it as
 * DataContext before the controls are created. After InitializeComponent, IntervalChooser sets the
 * picker defaults and the selectable date range, and AdjustLimitTime writes the latest allowed
 * moment into a text block, both keyed on the same IntervaloAgendamento value. When the view model
 * raises OnRequestClose, its BoolResultDialog becomes the DialogResult and the window closes; the
 * Closing handler stamps the end time and a final event.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using BO.GartaFen.ValueObjects;
using BO.GartaFen.ValueObjects.Enums;
using Common.Log;

namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for DateTimePickerView.xaml
    /// </summary>
    public partial class DateTimePickerView : ViewBase
    {
        /// <summary>
        /// One statistics object per window: TempoInicio is set in the constructor and TempoFim in
        /// the Closing handler.
        /// </summary>
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();
        private IntervaloAgendamento _intervaloAgendamento;

        public DateTimePickerView(IntervaloAgendamento intervalo, int idAplicativoParaInstalar, string nomeAplicativoParaInstalar, string pathAplicativoParaInstalar, string agendamentoQuestion = "Escolha a data e hora para a atualização", string buttonTextAllCaps = "AGENDAR")
        {
            LogHelper.Trace("Abrindo DateTimePickerView");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.InfBuscaDataAgendamentoAtualizar);

            var dateTimePickerVM = new DateTimePickerViewModel(intervalo, idAplicativoParaInstalar, nomeAplicativoParaInstalar, pathAplicativoParaInstalar, agendamentoQuestion, buttonTextAllCaps);
            // The lambda captures this view model instance so the close handler can read its
            // result.
            dateTimePickerVM.OnRequestClose += (s, e) => CloseEventParameters(dateTimePickerVM);

            Closing += CloseWindowEstatistica;

            IsModal = true;
            DataContext = dateTimePickerVM;
            // IntervalChooser and AdjustLimitTime use calendarDatePicker, agendamentoTimePicker
            // and textTempoLimite, which exist only after InitializeComponent, so they must run
            // after this call.
            InitializeComponent();
            _intervaloAgendamento = intervalo;
            IntervalChooser(intervalo);
            AdjustLimitTime(intervalo);
            // The popup flag raised here is cleared in CloseEventParameters.
            ModalState.SetPopupInfo(true);
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.FIMAplicativo);
        }

        /// <summary>
        /// DialogResult is assigned before Close so the caller receives the view model's choice.
        /// The popup flag is cleared only on this path; the Closing handler does not touch it.
        /// </summary>
        private void CloseEventParameters(DateTimePickerViewModel dateTimePickerVM)
        {
            DialogResult = dateTimePickerVM.BoolResultDialog;
            Close();
            ModalState.SetPopupInfo(false);
        }

        /// <summary>
        /// Maps the Hoje* values to minutes, for example Hoje6h gives 6 * 60 = 360 and Hoje30m
        /// gives 30. Any other value gives 0.
        /// </summary>
        private int ConverteIntervaloEmMinutos(IntervaloAgendamento intervalo)
        {
            switch (intervalo)
            {
                case IntervaloAgendamento.Hoje12h: return 12 * 60;
                case IntervaloAgendamento.Hoje6h: return 6 * 60;
                case IntervaloAgendamento.Hoje3h: return 3 * 60;
                case IntervaloAgendamento.Hoje1h: return 1 * 60;
                case IntervaloAgendamento.Hoje30m: return 30;
            }
            return 0;
        }

        private void IntervalChooser(IntervaloAgendamento intervalo)
        {
            // The date always defaults to today. Every interval except HojeAgora also preselects a
            // time 30 minutes ahead, so at 14:10 the time picker shows 14:40.
            calendarDatePicker.SelectedDate = DateTime.Now;
            if (intervalo == IntervaloAgendamento.HojeAgora)
            {
                calendarDatePicker.SelectedDate = DateTime.Now;
            }
            else
            {
                agendamentoTimePicker.SelectedTime = DateTime.Now.AddMinutes(30);
            }

            switch (intervalo)
            {
                // For the day-based intervals the displayable range runs from now to now plus N
                // days. For example, Proxima3Dias opened on a Monday allows Monday through
                // Thursday.
                case IntervaloAgendamento.Proxima7Dias:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(7);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;

                case IntervaloAgendamento.Proxima3Dias:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(3);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;

                case IntervaloAgendamento.Proxima2Dias:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(2);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;

                case IntervaloAgendamento.ProximoDia:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(1);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;

                // For the same-day intervals the range ends at now plus the converted minutes.
                // This normally stays within today, but Hoje12h opened at 20:00 ends at 08:00 the
                // next day, so tomorrow also becomes selectable.
                case IntervaloAgendamento.Hoje12h:
                case IntervaloAgendamento.Hoje6h:
                case IntervaloAgendamento.Hoje3h:
                case IntervaloAgendamento.Hoje1h:
                case IntervaloAgendamento.Hoje30m:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddMinutes(ConverteIntervaloEmMinutos(intervalo));
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;

                // For HojeAgora and any unlisted value, the range collapses to the current moment
                // and the date picker is hidden, so the date stays at today.
                case IntervaloAgendamento.HojeAgora:
                default:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now;
                    calendarDatePicker.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Shows now plus the interval's length as the upper limit. The escaped slashes keep a
        /// literal '/' whatever the culture's date separator. For example, Hoje1h at 14:10 shows
        /// 15:10 on the same date.
        /// </summary>
        private void AdjustLimitTime(IntervaloAgendamento intervalo)
        {
            switch (intervalo)
            {
                case IntervaloAgendamento.Proxima7Dias:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddDays(7).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Proxima3Dias:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddDays(3).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Proxima2Dias:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddDays(2).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.ProximoDia:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddDays(1).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Hoje12h:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddHours(12).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Hoje6h:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddHours(6).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Hoje3h:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddHours(3).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Hoje1h:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddHours(1).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;

                case IntervaloAgendamento.Hoje30m:
                    textTempoLimite.Text = "Tempo máximo permitido para o agendamento: " + DateTime.Now.AddMinutes(30).ToString(@"dd\/MM\/yyyy HH:mm:ss");
                    break;
                // HojeAgora and any unlisted value show no limit text.
                case IntervaloAgendamento.HojeAgora:
                default:
                    textTempoLimite.Text = "";
                    break;
            }
        }

        /// <summary>
        /// DragMove throws when the primary mouse button is not down. Any exception is discarded,
        /// so a failed drag simply leaves the window where it is.
        /// </summary>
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
