using BO.GartaFen.Services;
using System;

/// <summary>
/// Classe com métodos diversos para a monitoração do Idle time.
/// </summary>
internal partial class ConfigViewModel : AppViewModel
{
    /// <summary>
    /// Checa se o Idle Proc Time acabou.
    /// </summary>
    void ProcessIdleTimeout()
    {
        // With no deadline set, idle processing never runs.
        if (String.IsNullOrEmpty(Aplicacao.IdleProcTime))
        {
            System.Diagnostics.Trace.WriteLine("VIdleProcTime = NULL, aplicação inativa!");
            return;
        }

        // IdleProcTime is read as ddMMyyHHmmss, so it needs at least 12 characters. For example,
        // "150324103000" becomes "2024-03-15 10:30:00".
        var date = $"20{Aplicacao.IdleProcTime.Substring(4, 2)}-{Aplicacao.IdleProcTime.Substring(2, 2)}-{Aplicacao.IdleProcTime.Substring(0, 2)} {Aplicacao.IdleProcTime.Substring(6, 2)}:{Aplicacao.IdleProcTime.Substring(8, 2)}:{Aplicacao.IdleProcTime.Substring(10, 2)}";

        // Compared against local time. A deadline now or already past triggers processing.
        if ((Convert.ToDateTime(date) - DateTime.Now).TotalSeconds <= 0)
        {
            // The status timer stays paused while idle processing runs, and restarts only after
            // the next deadline is stored.
            StopStatusTimer();
            System.Diagnostics.Trace.WriteLine("VIdleProcTime: Execução do Idle Proc Time!");
            Zenriria.Lib.Services.PGWebLib.PW_iIdleProc();
            Zenriria.Lib.Services.Fluxos.FluxoIdleProcTime();
            Aplicacao.IdleProcTime = Zenriria.Lib.Services.Fluxos.IdleProcTime;
            StartStatusTimer();
        }
    }

    /// <summary>
    /// Evento do timer de Idle: verifica o Idle Proc Time e inicia a consulta de pagamentos.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnIdleTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        System.Diagnostics.Trace.WriteLine("Estado do IdleProcTime!");
        // Runs on a timer thread. The idle check finishes before payment polling starts.
        ProcessIdleTimeout();
        StartPaymentPolling();
    }
}
