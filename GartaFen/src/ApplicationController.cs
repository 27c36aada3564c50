/*
 * Wraps the shared CaptureWindow instance for the rest of the program: it sets the busy state,
 * shows and clears messages, returns to the home message, and asks yes/no questions either through
 * a dialog or through a two-option capture menu. Every method goes through
 * CaptureWindow.GetInstance(), so all controllers act on the same window state. The two question
 * methods return a nullable bool, where null carries a missing or cancelled answer.
 */
using App.Presentation;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using Zenriria.Lib.ValueObjects.Capturas;
using Zenriria.Lib.ValueObjects.Structs;
using System;

internal sealed class ApplicationController
{
    public ApplicationController()
    {
        // SetTimeout must run before RegisterCallbacks, and both run once per controller because
        // the instance is shared.
        CaptureWindow.GetInstance().SetTimeout(null);
        CaptureWindow.GetInstance().RegisterCallbacks();
    }

    public void SetActive(bool ativo)
    {
        CaptureWindow.GetInstance().SetBusy(ativo);
    }

    public void ShowMessageAndWait(string mensagem)
    {
        // A null message skips both the display and the three-second pause, but capture is still
        // suspended.
        if (mensagem != null)
        {
            CaptureWindow.GetInstance().DisplayMessage(mensagem, false);

            // Blocks the calling thread for three seconds so the message stays visible before
            // capture is suspended.
            System.Threading.Thread.Sleep(3000);
        }
        CaptureWindow.GetInstance().SuspendCapture();
    }

    public void Reset()
    {
        CaptureWindow.GetInstance().ShowHomeMessage();
    }

    public bool? ShowConfirmDialog(string Titulo, string Texto)
    {
        LogHelper.Trace("Método ChamaInfoMsgPinpad em FazPergunta()");

        string mensagem = string.Format("{0}\n{1}", Titulo, Texto);

        // Title and text are joined on two lines; the dialog's result, including null, is passed
        // back unchanged.
        bool? boolUserAnswer = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, mensagem, true, "SIM", "NAO", InfoDialogImage.Question, false, false);

        if (boolUserAnswer != null)
        {
            LogHelper.Trace($@"Resultado do método ChamaQuestionMsgPinpad" + $@" = {(boolUserAnswer.Value ? @"true" : @"false")}");

            return boolUserAnswer;
        }
        else
        {
            LogHelper.Trace($@"Resultado do método ChamaQuestionMsgPinpad" + $@" = null");

            return boolUserAnswer;
        }
    }

    /// <summary>
    /// Asks the same yes/no question on the capture menu instead of a dialog, returning true for
    /// SIM, false for NAO and null if the capture was cancelled.
    /// </summary>
    public bool? CaptureYesNo(string MensagemMenu_0, string MensagemMenu_1)
    {
        LogHelper.Trace("Método ChamaQuestionMsgPinpad em FazPergunta()");

        Captura cap = new Captura();

        PW_GetData pw_GetData = new PW_GetData();

        bool? respAprovado = false;

        pw_GetData.wIdentificador = 45;
        pw_GetData.bTipoDeDado = 1;
        pw_GetData.szPrompt = string.Format("{0}\n{1}", MensagemMenu_0, MensagemMenu_1);

        LogHelper.Trace(@"Valor de pw_GetData.szPrompt => " + pw_GetData.szPrompt + @" ");

        // Two options, matching the two entries in each array below; the chosen entry's value is
        // what gets compared against cap.Valor.
        pw_GetData.bNumOpcoesMenu = 2;

        pw_GetData.vszTextoMenu = new TextoMenu[]
        {
            new TextoMenu { szTextoMenu = "SIM" },
            new TextoMenu { szTextoMenu = "NAO" }
        };

        pw_GetData.vszValorMenu = new ValorMenu[]
        {
            new ValorMenu { szValorMenu = "I0="},
            new ValorMenu { szValorMenu = "I1="}
        };

        pw_GetData.szMascaraDeCaptura = string.Empty;
        pw_GetData.bTiposEntradaPermitidos = 0;
        pw_GetData.bTamanhoMinimo = 0;
        pw_GetData.bTamanhoMaximo = 0;
        pw_GetData.ulValorMinimo = 0;
        pw_GetData.ulValorMaximo = 0;
        pw_GetData.bOcultarDadosDigitados = 0;
        pw_GetData.bValidacaoDado = 0;
        pw_GetData.bAceitaNulo = 0;
        pw_GetData.szValorInicial = string.Empty;
        pw_GetData.bTeclasDeAtalho = 1;
        pw_GetData.szMsgValidacao = string.Empty;
        pw_GetData.szMsgConfirmacao = string.Empty;
        pw_GetData.szMsgDadoMaior = string.Empty;
        pw_GetData.szMsgDadoMenor = string.Empty;
        pw_GetData.bCapturarDataVencCartao = 0;
        pw_GetData.ulTipoEntradaCartao = 0;
        pw_GetData.bItemInicial = 0;
        pw_GetData.bNumeroCapturas = 1;
        pw_GetData.szMsgPrevia = string.Empty;
        pw_GetData.bTipoEntradaCodigoBarras = 0;
        pw_GetData.bOmiteMsgAlerta = 0;
        pw_GetData.bStartFromLeft = 0;
        pw_GetData.bNotificarCancelamento = 0;

        // The returned Captura replaces the instance created above.
        cap = CaptureWindow.GetInstance().CaptureMenu(pw_GetData);

        if (!cap.CapturaCancelada)
        {
            // Only an exact "I0=" match counts as yes; any other value, including "I1=", yields
            // false, while a cancelled capture yields null instead.
            if (cap.Valor.Equals("I0="))
            {
                respAprovado = true;

                LogHelper.Trace($@"O usuário respondeu SIM");
            }
            else
            {
                respAprovado = false;

                LogHelper.Trace($@"O usuário respondeu NÃO");
            }
        }
        else
        {
            respAprovado = null;

            LogHelper.Trace($@"captura de menu foi abortada com o fechamento da janela pelo usuário");
        }

        return respAprovado;
    }
}
