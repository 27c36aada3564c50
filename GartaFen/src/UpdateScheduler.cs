using System;
using static BO.GartaFen.ValueObjects.Enums;

/// <summary>
/// Schedules the pending installer for the end of the allowed interval, through the schedule
/// window's view model (which checks the limits, stores the schedule and tells the operator). The
/// date and time picker view itself stays out of the build (MaterialDesignThemes is not served).
/// </summary>
internal static class UpdateScheduler
{
    public static bool Schedule(IntervaloAgendamento intervalo, int idAplicativo, string nomeAplicativo, string caminhoAplicativo, string pergunta, string textoBotao)
    {
        DateTime quando = DateTime.Now + Duracao(intervalo);
        var agendamento = new ScheduleUpdateViewModel(intervalo, idAplicativo, nomeAplicativo, caminhoAplicativo, pergunta, textoBotao)
        {
            CalendarSelectedDate = quando.Date,
            TimePickerSelectedTime = quando,
        };
        agendamento.OkCmd.Execute().Subscribe();
        return agendamento.BoolResultDialog;
    }

    private static TimeSpan Duracao(IntervaloAgendamento intervalo)
    {
        switch (intervalo)
        {
            case IntervaloAgendamento.SemanaUma: return TimeSpan.FromDays(7);
            case IntervaloAgendamento.DiasTres: return TimeSpan.FromDays(3);
            case IntervaloAgendamento.DiasDois: return TimeSpan.FromDays(2);
            case IntervaloAgendamento.DiasUm: return TimeSpan.FromDays(1);
            case IntervaloAgendamento.HorasDoze: return TimeSpan.FromHours(12);
            case IntervaloAgendamento.HorasSeis: return TimeSpan.FromHours(6);
            case IntervaloAgendamento.HorasTres: return TimeSpan.FromHours(3);
            case IntervaloAgendamento.HorasUma: return TimeSpan.FromHours(1);
            default: return TimeSpan.FromMinutes(30);
        }
    }
}
