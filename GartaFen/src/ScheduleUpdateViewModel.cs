/*
 * Backs the dialog that schedules an application update: the constructor stores the allowed
 * interval and the application's id, name and path, and the OK and Cancel commands run Save and
 * Cancel. Save joins the calendar's date with the time picker's time of day, rejects moments
 * outside the interval window or less than four minutes ahead, then writes the schedule into
 * Aplicacao and persists it through ParametroDAO in its own NHibernate session. Both buttons log a
 * statistics event; Cancel and a successful save leave the outcome in BoolResultDialog and ask the
 * view to close, while a rejected or failed save keeps the window open.
 */
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using ReactiveUI;
using System;
using static Estatistica.Valores.TagsEstatistica;

/// <summary>
/// Interação lógica para JanelaConfigHoraAgendamento.xam
/// </summary>
internal sealed class ScheduleUpdateViewModel : AppViewModel
{
    private string _AgendamentoQuestion;
    private bool _DialogResult;
    private string _ButtonText;
    private DateTime _CalendarSelectedDate;
    private int _IdAplicativoParaInstalar;
    private IntervaloAgendamento _IntervaloPermitido;
    /// <summary>
    /// Static, so the name is shared by all instances and the last constructor or SetNomeAplicativo
    /// call wins; Save reads it back through GetNomeAplicativo.
    /// </summary>
    private static string _NomeAplicativoParaInstalar;
    private string _PathAplicativoParaInstalar;
    private DateTime _TimePickerSelectedTime;

    /// <summary>
    /// The question and button texts default to the scheduling prompt and AGENDAR; the name goes to
    /// the static field rather than an instance field.
    /// </summary>
    public ScheduleUpdateViewModel(IntervaloAgendamento intervaloPermitido, int idAplicativoParaInstalar, string nomeAplicativoParaInstalar, string pathAplicativoParaInstalar, string AgendamentoQuestion = @"Escolha a data e hora para a atualização", string ButtonText = @"AGENDAR")
    {
        LogHelper.Trace("Método CONSTRUTOR JanelaConfigHoraAgendamento");

        this.AgendamentoQuestion = AgendamentoQuestion;
        this.ButtonText = ButtonText;

        // The interval, id and path are kept for Save, which copies them into Aplicacao.
        this.IntervaloPermitido = intervaloPermitido;
        this.IdAplicativoParaInstalar = idAplicativoParaInstalar;
        SetNomeAplicativo(nomeAplicativoParaInstalar);
        this.PathAplicativoParaInstalar = pathAplicativoParaInstalar;

        this.OkCmd = ReactiveCommand.Create(this.Save);
        this.CancelarCmd = ReactiveCommand.Create(this.Cancel);

        // Subscribing to ThrownExceptions means an exception escaping Save is observed and dropped
        // here instead of going to ReactiveUI's default handler.
        this.OkCmd.ThrownExceptions.Subscribe(ex => { });
    }

    /// <summary>
    /// Texto da resposta.
    /// </summary>
    public string AgendamentoQuestion
    {
        get => _AgendamentoQuestion;
        set
        {
            _AgendamentoQuestion = value;

            RaisePropertyChanged(() => AgendamentoQuestion);
        }
    }

    /// <summary>
    /// Retorno de resultado da Janela.
    /// </summary>
    public bool BoolResultDialog
    {
        // Set to true by a successful Save and false by Cancel; stays false, the bool default, if
        // neither ran.
        get => _DialogResult;
        set => _DialogResult = value;
    }

    /// <summary>
    /// Texto no botão da direita.
    /// </summary>
    public string ButtonText
    {
        get => _ButtonText;
        set
        {
            _ButtonText = value;

            RaisePropertyChanged(() => ButtonText);
        }
    }

    /// <summary>
    /// Data para agendamento no calendário.
    /// </summary>
    public DateTime CalendarSelectedDate
    {
        // Save uses only the date part of this value.
        get => _CalendarSelectedDate;
        set
        {
            _CalendarSelectedDate = value;

            RaisePropertyChanged(() => CalendarSelectedDate);
        }
    }

    /// <summary>
    /// Id do aplicativo que será instalado.
    /// </summary>
    public int IdAplicativoParaInstalar
    {
        get => _IdAplicativoParaInstalar;
        set => _IdAplicativoParaInstalar = value;
    }

    /// <summary>
    /// Intervalo permitido para o aplicativo.
    /// </summary>
    public IntervaloAgendamento IntervaloPermitido
    {
        get => _IntervaloPermitido;
        set => _IntervaloPermitido = value;
    }

    /// <summary>
    /// Nome do aplicativo que será instalado.
    /// </summary>
    public static string GetNomeAplicativo()
    {
        return _NomeAplicativoParaInstalar;
    }

    public static void SetNomeAplicativo(string nomeAplicativoParaInstalar)
    {
        _NomeAplicativoParaInstalar = nomeAplicativoParaInstalar;
    }

    /// <summary>
    /// Path do aplicativo que será instalado.
    /// </summary>
    public string PathAplicativoParaInstalar
    {
        get => _PathAplicativoParaInstalar;
        set => _PathAplicativoParaInstalar = value;
    }

    /// <summary>
    /// Horário para agendamento no TimePickerSelectedTime.
    /// </summary>
    public DateTime TimePickerSelectedTime
    {
        // Save uses only the time of day from this value, discarding its date part.
        get => _TimePickerSelectedTime;
        set
        {
            _TimePickerSelectedTime = value;

            RaisePropertyChanged(() => TimePickerSelectedTime);
        }
    }

    /// <summary>
    /// Botão de OK no Background.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCmd
    {
        get;
    }

    /// <summary>
    /// Botão de CANCELAR no Background.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelarCmd
    {
        get;
    }

    #region Métodos

    /// <summary>
    /// Botão de OK da Janela.
    /// Salva os dados de agendamento no parametro e fecha a janela.
    /// </summary>
    private void Save()
    {
        // The statistics event is recorded before validation, so rejected attempts count as OK
        // presses too.
        Estatistica.LogicaEstatistica logicaEstatistica = new();
        logicaEstatistica.AdicionaEvento((int)Tags.ESTAT_BTNOK);

        var calendarDate = CalendarSelectedDate.Date;
        // Example: a selected day plus a picked time of 14:30 gives that day at 14:30, whatever
        // date the time picker holds.
        DateTime dataAgendamento = calendarDate.Add(TimePickerSelectedTime.TimeOfDay);

        if (!DataDentroDosLimites(dataAgendamento))
        {
            // The alert is shown and Save stops before anything is written to Aplicacao.
            InfoDialogHelper.ShowInfoDialog("AGENDAMENTO", "Agendamento para este aplicativo está fora dos limites permitidos", false, "OK", "CANCELAR", InfoDialogImage.Alert, false);
            return;
        }

        // Lead-time check against the current clock: at exactly 10:00 a choice of 10:03 is
        // rejected, while 10:04 is accepted because the comparison is strict.
        if (dataAgendamento < DateTime.Now.AddMinutes(4))
        {
            InfoDialogHelper.ShowInfoDialog("AGENDAMENTO", "Agendamento deve ser feito para no mínimo 5 minutos a frente", false, "OK", "CANCELAR", InfoDialogImage.Alert, false);
            return;
        }

        // These values are written to Aplicacao before persisting and are not reverted if the save
        // below throws.
        Aplicacao.ExisteAgendamento = true;
        Aplicacao.DataHoraAgendamento = dataAgendamento;
        // The interval is stored as the enum member's name.
        Aplicacao.IntervaloPermitido = IntervaloPermitido.ToString();
        Aplicacao.IdAplicativoParaInstalar = IdAplicativoParaInstalar;
        Aplicacao.NomeAplicativoParaInstalar = GetNomeAplicativo();
        Aplicacao.PathAplicativoParaInstalar = PathAplicativoParaInstalar;

        try
        {
            // A fresh session per save, disposed right after ParametroDAO writes the parameters.
            using (NHibernate.ISession session = NHibernateHelper.OpenSession())
            {
                Aplicacao.Save(new ParametroDAO(session));
            }

            InfoDialogHelper.ShowInfoDialog("AGENDAMENTO", "Atualização agendada com sucesso!", false, "OK", "CANCELAR", InfoDialogImage.OK, false);

            // The result is set and the close requested only after the save succeeded and the
            // success dialog was shown.
            BoolResultDialog = true;
            RaiseRequestClose();
        }
        catch
        (Exception ex)
        {
            // On failure the error is logged, the window stays open and BoolResultDialog keeps its
            // earlier value.
            LogHelper.Error($@"Erro ao tentar agendar o aplicativo", ex);

            InfoDialogHelper.ShowInfoDialog("AGENDAMENTO", "Não foi possível agendar o aplicativo, \n consulte o LOG para maiores detalhes", false, "OK", "CANCELAR", InfoDialogImage.Alert, false);
        }
    }

    /// <summary>
    /// Botão de CANCELAR da Janela.
    /// </summary>
    private void Cancel()
    {
        Estatistica.LogicaEstatistica logicaEstatistica = new();
        logicaEstatistica.AdicionaEvento((int)Tags.ESTAT_BTNCANCELAR);

        // Cancel always reports false and closes, without touching Aplicacao.
        BoolResultDialog = false;
        RaiseRequestClose();
    }

    /// <summary>
    /// Retorna a data para nunca permitir agendar datas fora dos limites definidos.
    /// </summary>
    /// <param name="data">Data para ser verificada</param>
    /// <returns></returns>
    private bool DataDentroDosLimites(DateTime data)
    {
        // Each known interval accepts moments from now up to now plus its length; for HorasSeis at
        // 10:00, 16:00 passes and 16:01 fails. DateTime.Now is read anew for each bound.
        switch (IntervaloPermitido)
        {
            case IntervaloAgendamento.SemanaUma:
                // The lower bound here is looser than the four-minute lead in Save, which rejects
                // near moments after this check passes.
                if (data < DateTime.Now || data > DateTime.Now.AddDays(7))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.DiasTres:
                if (data < DateTime.Now || data > DateTime.Now.AddDays(3))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.DiasDois:
                if (data < DateTime.Now || data > DateTime.Now.AddDays(2))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.DiasUm:
                if (data < DateTime.Now || data > DateTime.Now.AddDays(1))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.HorasDoze:
                if (data < DateTime.Now || data > DateTime.Now.AddHours(12))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.HorasSeis:
                if (data < DateTime.Now || data > DateTime.Now.AddHours(6))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.HorasTres:
                if (data < DateTime.Now || data > DateTime.Now.AddHours(3))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.HorasUma:
                if (data < DateTime.Now || data > DateTime.Now.AddHours(1))
                {
                    return false;
                }

                break;

            case IntervaloAgendamento.MinutosTrinta:
                if (data < DateTime.Now || data > DateTime.Now.AddMinutes(30))
                {
                    return false;
                }

                break;

            // Inexistente and unknown values have no upper bound here; only the 4-minute lead in
            // Save still applies.
            case IntervaloAgendamento.Inexistente:
            default:
                break;
        }

        // Reached when the date passed its case's bounds or the interval has no bounds check.
        return true;
    }

    #endregion Métodos
}
