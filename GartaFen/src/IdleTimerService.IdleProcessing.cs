/*
 * On each timer tick, the reconnect timer is started, the connection checked, due idle processing
 * run and a payment check queued, in that order. Idle processing runs once the configured time is
 * reached, with the print queue timer paused around it.
 */
using System;
using System.Diagnostics;
using Common.Log;
using BO.GartaFen.Services;
using Zenriria.Lib.Services;

internal partial class IdleTimerService : ProcessingServiceBase
{
    private void CheckIdleProcessing()
    {
        if (string.IsNullOrEmpty(Aplicacao.IdleProcTime))
        {
            Trace.WriteLine("IdleProcTime is null");
            return;
        }

        // Twelve characters are read as ddMMyyHHmmss and parsed as year-month-day. A shorter
        // string makes Substring throw.
        var configIdleProcTime = Convert.ToDateTime(string.Format(@"20{2}-{1}-{0} {3}:{4}:{5}",
            Aplicacao.IdleProcTime.Substring(0, 2), Aplicacao.IdleProcTime.Substring(2, 2), Aplicacao.IdleProcTime.Substring(4, 2),
            Aplicacao.IdleProcTime.Substring(6, 2), Aplicacao.IdleProcTime.Substring(8, 2), Aplicacao.IdleProcTime.Substring(10, 2)));

        // A zero or negative difference means the configured moment is now or already past.
        if ((configIdleProcTime - DateTime.Now).TotalSeconds <= 0)
        {
            StopPrintQueueTimer();
            Trace.WriteLine("Passou do IdleProcTime");
            PGWebLib.PW_iIdleProc();
            Fluxos.FluxoIdleProcTime();
            // The next deadline comes from Fluxos, so later ticks compare against it.
            Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
            StartPrintQueueTimer();
        }
    }
    private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            Trace.WriteLine("MonitorarStatusPGWeb");
            StartReconnectTimer();
            CheckConnection();
            CheckIdleProcessing();
            QueuePaymentCheck();
        }
        catch (Exception ex)
        {
            LogHelper.Error(string.Format("Erro ClockFluxoQuadaNex: {0}", ex));
            // The print queue timer is restarted so it runs again even if an exception came after
            // StopPrintQueueTimer.
            PrintQueueTimer.Start();
        }
    }
}
