/*
 * Modal dialog that lets the user pick a date and time for a scheduled action, bounded by an
 * IntervaloAgendamento. The constructor binds a ScheduleUpdateViewModel, then uses the interval to
 * set the calendar's range and visibility and to write a deadline text; the stored interval also
 * clamps later time choices. Closing is driven by the view model's OnRequestClose, which copies
 * its result into DialogResult, while the window's Closing event records timing statistics.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Common.Log;
using BO.GartaFen.ValueObjects.Enums;
using Estatistica;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    ///<summary>
    /// Interaction logic for DateTimePickerView.xaml
    ///</summary>
    public partial class DateTimePickerView : ViewBase
    {
        /// <summary>
        /// Collects timing and events for this dialog: the start time and view event are set in the
        /// constructor, the end time and timer event in CloseWindowEstatistica.
        /// </summary>
        private LogicaEstatistica _estatistica = new LogicaEstatistica();

        /// <summary>
        /// Read by TimePicker_SelectedTimeChanged to clamp the chosen time. It is assigned before
        /// IntervalChooser runs, so it already holds the interval if that method's SelectedTime
        /// assignment raises the handler.
        /// </summary>
        private IntervaloAgendamento _intervaloAgendamento;

        public DateTimePickerView(IntervaloAgendamento intervalo, int idAplicativoParaInstalar, string nomeAplicativoParaInstalar,
            string pathAplicativoParaInstalar, string agendamentoQuestion = "Escolha a data e hora para a atualização", string buttonTextAllCaps = "AGENDAR")
        {
            LogHelper.Trace("Entrando em DateTimePicker");
            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWDATETIME);

            // The view model's OnRequestClose closes through CloseEventParameters, while Closing
            // fires on every close path, including ones the view model did not start.
            var dateTimePickerVm = new ScheduleUpdateViewModel(intervalo, idAplicativoParaInstalar,
                nomeAplicativoParaInstalar, pathAplicativoParaInstalar, agendamentoQuestion, buttonTextAllCaps);
            dateTimePickerVm.OnRequestClose += (s, e) => { CloseEventParameters(dateTimePickerVm); };
            Closing += CloseWindowEstatistica;
            //window is blocked
            IsModal = true;

            DataContext = dateTimePickerVm;
            // InitializeComponent creates the named controls, so it must run before
            // IntervalChooser and AdjustLimitTime, which write to them.
            InitializeComponent();
            _intervaloAgendamento = intervalo;
            
            IntervalChooser(intervalo);
            AdjustLimitTime(intervalo);
            // Paired with the false call in CloseEventParameters, which runs only when the view
            // model requests the close.
            WindowVisibilityHelper.SetViewsVisibility(true);
        }

        #region private methods

        /// <summary>
        /// Handler for Closing: stamps the end time and adds ESTAT_TIMERVWDIALOG, the same tag
        /// DialogView records.
        /// </summary>
        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWDIALOG);
        }

        /// <summary>
        /// Copies the view model's BoolResultDialog into DialogResult before closing, so the code
        /// that showed the window can read it, then resets view visibility.
        /// </summary>
        private void CloseEventParameters(ScheduleUpdateViewModel dateTimePickerVm)
        {
            DialogResult = dateTimePickerVm.BoolResultDialog;

            Close();
            WindowVisibilityHelper.SetViewsVisibility(false);
        }

        /// <summary>
        /// Starts both pickers at the current moment and limits the calendar's display range to the
        /// interval. Day-based cases keep the calendar visible from now to now plus N days; for
        /// example, the seven-day case opened on the 10th allows the 10th through the 17th. Hour
        /// and minute cases pin start and end to now and collapse the calendar, leaving only the
        /// time picker. Any other value shows the calendar limited to today.
        /// </summary>
        private void IntervalChooser(IntervaloAgendamento intervalo)
        {
            calendarDatePicker.SelectedDate = DateTime.Now;
            agendamentoTimePicker.SelectedTime = DateTime.Now;
            switch (intervalo)
            {
                case IntervaloAgendamento.UmaSemana:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(7);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;
                case IntervaloAgendamento.TresDias:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(3);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;
                case IntervaloAgendamento.DoisDias:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(2);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;
                case IntervaloAgendamento.UmDia:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now.AddDays(1);
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;
                case IntervaloAgendamento.DozeHoras:
                case IntervaloAgendamento.SeisHoras:
                case IntervaloAgendamento.TresHoras:
                case IntervaloAgendamento.UmaHora:
                case IntervaloAgendamento.TrintaMin:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now;
                    calendarDatePicker.Visibility = Visibility.Collapsed;
                    break;
                default:
                    calendarDatePicker.DisplayDateStart = DateTime.Now;
                    calendarDatePicker.DisplayDateEnd = DateTime.Now;
                    calendarDatePicker.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Writes the deadline as now plus the interval, formatted as day/month/year and 24-hour
        /// time. For example, the thirty-minute case opened at 23:50 shows 00:20 with the next
        /// day's date. Values not listed leave the text empty.
        /// </summary>
        private void AdjustLimitTime(IntervaloAgendamento intervalo)
        {
            switch (intervalo)
            {
                case IntervaloAgendamento.UmaSemana:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddDays(7).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.TresDias:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddDays(3).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.DoisDias:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddDays(2).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.UmDia:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddDays(1).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.DozeHoras:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddHours(12).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.SeisHoras:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddHours(6).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.TresHoras:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddHours(3).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.UmaHora:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddHours(1).ToString("dd/MM/yyyy HH:mm");
                    break;
                case IntervaloAgendamento.TrintaMin:
                    textTempoLimite.Text = "O tempo limite será " + DateTime.Now.AddMinutes(30).ToString("dd/MM/yyyy HH:mm");
                    break;
                default:
                    textTempoLimite.Text = "";
                    break;
            }
        }

        /// <summary>
        /// For hour and minute intervals only, keeps the chosen time between now and now plus the
        /// interval; day intervals and other values pass untouched. A value outside the window,
        /// whether earlier or later, is replaced by the upper limit: with the one-hour case at
        /// 14:00, picking 16:30 or 13:00 both become 15:00. A null SelectedTime compares false on
        /// both sides and is left as is.
        /// </summary>
        private void TimePicker_SelectedTimeChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
        {
            switch (_intervaloAgendamento)
            {
                case IntervaloAgendamento.DozeHoras:
                    if (agendamentoTimePicker.SelectedTime < DateTime.Now || agendamentoTimePicker.SelectedTime > DateTime.Now.AddHours(12))
                    {
                        // If this assignment raises the handler again, the new value lies inside
                        // the freshly computed window, so no further change follows.
                        agendamentoTimePicker.SelectedTime = DateTime.Now.AddHours(12);
                    }
                    break;
                case IntervaloAgendamento.SeisHoras:
                    if (agendamentoTimePicker.SelectedTime < DateTime.Now || agendamentoTimePicker.SelectedTime > DateTime.Now.AddHours(6))
                    {
                        agendamentoTimePicker.SelectedTime = DateTime.Now.AddHours(6);
                    }
                    break;
                case IntervaloAgendamento.TresHoras:
                    if (agendamentoTimePicker.SelectedTime < DateTime.Now || agendamentoTimePicker.SelectedTime > DateTime.Now.AddHours(3))
                    {
                        agendamentoTimePicker.SelectedTime = DateTime.Now.AddHours(3);
                    }
                    break;
                case IntervaloAgendamento.UmaHora:
                    if (agendamentoTimePicker.SelectedTime < DateTime.Now || agendamentoTimePicker.SelectedTime > DateTime.Now.AddHours(1))
                    {
                        agendamentoTimePicker.SelectedTime = DateTime.Now.AddHours(1);
                    }
                    break;
                case IntervaloAgendamento.TrintaMin:
                    if (agendamentoTimePicker.SelectedTime < DateTime.Now || agendamentoTimePicker.SelectedTime > DateTime.Now.AddMinutes(30))
                    {
                        agendamentoTimePicker.SelectedTime = DateTime.Now.AddMinutes(30);
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// DragMove throws when the left mouse button is not down; the exception is swallowed, so
        /// such a press does nothing.
        /// </summary>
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
