/*
 * Runs a payment operation through the Fluxos library and turns its results into text.
 * InitializeFlow resets the library's parameters and results and sets the terminal identity.
 * ExecuteOperation or RunWithTerminal arms the capture window, runs the flow and suspends capture.
 * ProcessResults then reads the sent results, acts on a few info codes and returns the rest as
 * "<New Info KEY = value" lines, which StringExtensions2 parses. CapturedValue is static and
 * shared.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using App.Presentation;
using Common.Log;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;

public sealed class PaymentFlow
{
    /// <summary>
    /// Set by ProcessResults to the extended return data before it is masked; it is empty when that
    /// entry had a nonzero Ret.
    /// </summary>
    public static string CapturedValue;
    public PaymentFlow() { }
    /// <summary>
    /// InitializeFlow installs this as the cancel callback, so the flow is never asked to cancel.
    /// </summary>
    static bool NeverCancel()
    {
        return false;
    }
    /// <summary>
    /// Refreshes the results and appends them to Lista without clearing it first, so a second call
    /// adds the same entries again.
    /// </summary>
    public static void AddSuccessfulResults(List<Info> Lista)
    {
        Fluxos.FluxoGetResultPwInfos();
        foreach (var entrada in Fluxos.ResultsEnviadosComSucesso)
        {
            Lista.Add(entrada);
        }
    }
    /// <summary>
    /// Returns the Value of the first entry whose PwInfo matches, or null when nothing matches or
    /// the list is empty.
    /// </summary>
    public static string FindInfoValue(PWINFO PWInfo, List<Info> Lista)
    {
        foreach (var info in Lista)
        {
            if (info.PwInfo == PWInfo)
                return info.Value;
        }
        return null;
    }

    internal static void ConfirmIfRequired()
    {
        if (!Fluxos.RequerConfirmacao())
            return;

        Fluxos.FluxoConfirmacao();
    }

    /// <summary>
    /// Wraps the caller's action with the same capture setup and suspend steps that
    /// ExecuteOperation uses.
    /// </summary>
    internal static void RunWithTerminal(Action ExecutarPGWebLib)
    {
        CaptureWindow.GetInstance().SetTimeout(BO.GartaFen.Services.Aplicacao.CapturaTimeOut);
        CaptureWindow.GetInstance().RegisterCallbacks();
        ExecutarPGWebLib();
        CaptureWindow.GetInstance().SuspendCapture();
    }

    /// <summary>
    /// Returns the flow's success flag and copies the library's Ret code out.
    /// ConsultarRentabilidade uses the operations listing instead of the main flow.
    /// </summary>
    internal static bool ExecuteOperation(PWOPER PWOper, out short Ret)
    {
        Ret = 0;
        bool result = false;
        try
        {
            // Configuration retrieval skips the timeout and callback setup, but capture is still
            // suspended afterwards.
            if (PWOper != PWOPER.ObterConfiguracoesPOS)
            {
                CaptureWindow.GetInstance().SetTimeout(BO.GartaFen.Services.Aplicacao.CapturaTimeOut);
                CaptureWindow.GetInstance().RegisterCallbacks();
            }
            
            if (PWOper == PWOPER.ConsultarRentabilidade)
                result = Zenriria.Lib.Services.Fluxos.FluxoGetOperations(PWOPTYPE.PWOPERATION);
            else 
                result = Zenriria.Lib.Services.Fluxos.FluxoPrincipal(PWOper);

            Ret = Zenriria.Lib.Services.Fluxos.Ret;
            CaptureWindow.GetInstance().SuspendCapture();
        }
        catch (Zenriria.Lib.Exceptions.FunctionNotDefinedExceptions exc)
        {
            // When a function is not defined, the user sees a message for three seconds and the
            // cancel callback is reset to never cancel. The method then returns false with Ret
            // left at 0.
            LogHelper.Trace($"Toast inválida: {exc.Message}");
            CaptureWindow.GetInstance().DisplayMessage("Toast inválida", false);
            System.Threading.Thread.Sleep(3000);
            Zenriria.Lib.Services.Fluxos.CancelarOperacaoFunc = () => false;
        }
        return result;
    }

    internal static async Task<bool> ExecuteOperationAsync(PWOPER PWOper)
    {
        short ret;
        // Runs on a task and keeps only the flag; the Ret code is discarded.
        return await System.Threading.Tasks.Task.Factory.StartNew(() => ExecuteOperation(PWOper, out ret));
    }

    internal static string ProcessResults()
    {
        CaptureWindow.GetInstance().DisplayMessage("Aguarde...", true);
        var strbuilder = new System.Text.StringBuilder();
        Fluxos.FluxoGetResultPwInfos();
        LogHelper.Trace("Tratando retorno de PGWeb...");
        
        foreach (Info entrada in Fluxos.ResultsEnviados)
        {
            // Entries with Ret 0 are kept. EXTENDEDRETDATA is also kept on failure, with its value
            // blanked, so it still appears in the output.
            if (entrada.Ret == 0 || entrada.PwInfo == PWINFO.EXTENDEDRETDATA)
            {
                if (entrada.Ret != 0 && entrada.PwInfo == PWINFO.EXTENDEDRETDATA)
                    entrada.Value = string.Empty;

                switch (entrada.PwInfo)
                {           
                    case PWINFO.EXTENDEDRETDATA:
                        CapturedValue = entrada.Value;
                        // Replaces everything from the first colon up to the pginfo.ini name with
                        // an asterisk, which hides the directory path.
                        entrada.Value = Regex.Replace(entrada.Value, @":\s*(.*)\\pginfo.ini", @": *\\pginfo.ini");
                        strbuilder.AppendLine($"<New Info {entrada.PwInfo} = {entrada.Value}");
                        break;

                    case PWINFO.DCDAPLICATIONCODE:
                        // Opens a session just for this save and disposes it even if the save
                        // throws.
                        var dao = DAO.Helpers.NHibernateHelper.OpenSession();
                        try
                        {
                            BO.GartaFen.Services.Aplicacao.SaveZenririaSelfAtt(new DAO.GartaFen.ParametroDAO(dao), entrada.Value);
                        }
                        finally
                        {
                            dao?.Dispose();
                        }
                        break;


                    case PWINFO.AUTHSITESESSIONID:
                        // The session id goes to the application and is not written to the output.
                        BO.GartaFen.Services.Aplicacao.SessionId = entrada.Value;
                        break;

                    default:
                        // Each other accepted entry becomes one line in the format that
                        // GetValueByKey parses.
                        strbuilder.AppendLine($"<New Info {entrada.PwInfo} = {entrada.Value}");
                        break;
                }
            }
        }

        Fluxos.FluxoIdleProcTime();
        // Idle processing time is fetched after the results loop and copied to the application
        // before capture is suspended.
        BO.GartaFen.Services.Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
        CaptureWindow.GetInstance().SuspendCapture();
        return strbuilder.ToString();
    }

    /// <summary>
    /// Clears all parameter and result collections so that no data from an earlier operation is
    /// left, then adds four identifying parameters.
    /// </summary>
    internal static void InitializeFlow()
    {
        Fluxos.CancelarOperacaoFunc=NeverCancel;
        PGWebLib.DebugCallback = BO.GartaFen.Services.Aplicacao.LogPGWebLib;
        Fluxos.ParamsClear();
        Fluxos.ParamsFonteDadosClear();
        Fluxos.ResultsClear();
        Fluxos.ResultsEnviadosClear();
        Fluxos.ParamsAdd(PWINFO.TERMINALID, BO.GartaFen.Services.Aplicacao.Nome);
        Fluxos.ParamsAdd(PWINFO.AUTOMATIONVER, BO.GartaFen.Services.Aplicacao.Versao);
        Fluxos.ParamsAdd(PWINFO.AUTNAME, BO.GartaFen.Services.Aplicacao.Empresa);
        Fluxos.ParamsAdd(PWINFO.AUTDEVELOPERNUMBER, 903.ToString());
    }
}
