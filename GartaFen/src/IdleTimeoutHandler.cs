using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using System.Diagnostics;
using System.Threading;
using System.Globalization;

using Zenriria.Lib;
using Zenriria.Lib.Services;

using BO.GartaFen.GerenciadorSenha;
using BO.GartaFen.GerenciadorTarefas;
using BO.GartaFen.Informacoes;
using BO.GartaFen.Services;
using BO.GartaFen.Servicos;
using BO.GartaFen.Utils;
using BO.GartaFen.Valores;

using DAO.GartaFen;

using GALMEZA.Cliente;

using DAT = DAO.GartaFen.AcessoDados;
using Estatistica;
using DAO.GartaFen.Log;

internal partial class IdleTimeoutHandler : IdleHandlerBase {
    #region MÉTODOS PRIVADOS

    /// <summary>
    /// Metodo processa o fluxo de IdleProc que deve ser processado em um determinado horário.
    /// </summary>
    private void processaEventoIdleProcTime() {
        #region "Verifica variável de controle do Idle Proc."
        // An empty or missing setting turns scheduled processing off instead of failing the parse
        // below.
        if (String.IsNullOrEmpty(Aplicacao.IdleProcTime)) {
            Trace.WriteLine($"Evento de IdleProc nao configurado no registro!");
            return;
        }
        #endregion

        // The value must hold at least 12 characters, read as day, month, year, hour, minute and
        // second in two digits each; a shorter value throws ArgumentOutOfRangeException. A zero or
        // negative difference means the scheduled time has been reached.
        if ((
            DateTime.ParseExact(Aplicacao.IdleProcTime.Substring(0, 12), "ddMMyyHHmmss", CultureInfo.InvariantCulture) - DateTime.Now
        ).TotalSeconds <= 0) {
            #region "Verifica se a matriz esta expirada."
            JanelaMatrizExpirada();
            #endregion

            #region "Executa evento IdleProc"
            Trace.WriteLine($"================> Ínicio Evento IdleProc Programado");
            PGWebLib.PW_iIdleProc();

            Fluxos.FluxoIdleProcTime();
            // Storing the time returned by the flow moves the schedule forward, so later ticks
            // skip this block until that time arrives.
            Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
            AtualizaDataHoraProximoEvento();
            #endregion

        }
    }
    #endregion

    #region MÉTODOS DE EVENTOS

    /// <summary>
    /// Método que processa o último evento de IdleProc e agenda o próximo
    /// </summary>
    /// <param name="sender">Remetente</param>
    /// <param name="e">Parâmetros do Timer</param>
    private void TimerIdelProc_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
        Trace.WriteLine($"TimerIdelProc_Elapsed");
        processaEventoIdleProcTime();
        // The status display is refreshed on every tick, even when nothing was due.
        timerAtualizarLabelStatus_Atualizar();
    }
    #endregion
}
