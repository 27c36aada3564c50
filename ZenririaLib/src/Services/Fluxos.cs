using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Exceptions;
using Zenriria.Lib.ValueObjects.Capturas;
using Zenriria.Lib.ValueObjects.Enums;
using Zenriria.Lib.ValueObjects.Structs;

namespace Zenriria.Lib.Services
{
    /// <summary>
    /// Transaction flows over PGWebLib: parameters are added with ParamsAdd, FluxoPrincipal runs the
    /// operation, answering each capture the library asks for (PWRET.MOREDATA) from
    /// ParamsFonteDados or through the capture callbacks, and then reads every result.
    /// </summary>
    public static class Fluxos
    {
        // bTipoDeDado of PW_GetData
        private const byte TIPO_MENU = 1;
        private const byte TIPO_DIGITADO = 2;
        private const byte TIPO_SENHA = 3;
        private const byte TIPO_PINPAD = 4;
        private const byte TIPO_QRCODE = 5;
        private const int MAX_CAPTURAS = 10;
        // PW_iGetResult code of the next idle processing time (not a transaction result)
        private const ushort PWINFO_IDLEPROCTIME = 115;

        private static readonly List<Param> parametros = new List<Param>();
        private static readonly List<Param> parametrosFonteDados = new List<Param>();
        // answers given to the library's captures
        private static readonly List<Info> resultados = new List<Info>();
        private static readonly List<Info> resultadosEnviados = new List<Info>();
        private static bool aguardandoPinPad;
        private static bool digitadoNoTeclado;

        public static Func<bool> CancelarOperacaoFunc { get; set; }
        public static Action<string, bool> DisplayCallback { get; set; }
        public static Func<PW_GetData, Captura> CapturaMenuFunc { get; set; }
        public static Func<PW_GetData, Captura> CapturaDigitadaFunc { get; set; }
        public static Func<PW_GetData, Captura> CapturaSenhaFunc { get; set; }
        public static Func<PW_GetData, string, Captura> CapturaQRCodeFunc { get; set; }

        /// <summary>
        /// Last return code of the flow (PW_iNewTransac, PW_iAddParam, PW_iExecTransac or
        /// PW_iConfirmation).
        /// </summary>
        public static short Ret { get; private set; }

        /// <summary>
        /// Return of the last PW_iExecTransac; null until a flow reaches it.
        /// </summary>
        public static short? RetExecTransac { get; private set; }

        /// <summary>
        /// Next idle processing time from the library, ddMMyyHHmmss.
        /// </summary>
        public static string IdleProcTime { get; private set; }

        /// <summary>
        /// Every result code asked by FluxoGetResultPwInfos, with its return; failed ones have a null
        /// Value.
        /// </summary>
        public static IEnumerable<Info> ResultsEnviados => resultadosEnviados;

        public static IEnumerable<Info> ResultsEnviadosComSucesso => resultadosEnviados.Where(i => i.Ret == (short)PWRET.OK);

        public static void Clear()
        {
            ParamsClear();
            ParamsFonteDadosClear();
            ResultsClear();
            ResultsEnviadosClear();
            Ret = (short)PWRET.OK;
            RetExecTransac = null;
        }

        public static void ParamsAdd(PWINFO pwInfo, string valor) => parametros.Add(Param.New(pwInfo, valor));

        /// <summary>
        /// A value the flow answers by itself when the library asks for this code.
        /// </summary>
        public static void ParamsFonteDadosAdd(PWINFO pwInfo, string valor) => parametrosFonteDados.Add(Param.New(pwInfo, valor));

        public static void ParamsClear() => parametros.Clear();

        public static void ParamsFonteDadosClear() => parametrosFonteDados.Clear();

        public static void ResultsClear() => resultados.Clear();

        public static void ResultsEnviadosClear() => resultadosEnviados.Clear();

        /// <summary>
        /// Extracts the library (on Windows) and starts it on workDir.
        /// </summary>
        public static void FluxoInit(string workDir, bool producao)
        {
            FluxoExtraiPGWebLib(producao);
            Directory.CreateDirectory(workDir);
            Ret = PGWebLib.PW_iInit(workDir);
            PGWebLib.CallDebugCallback($"PW_iInit({workDir}) = {Ret}");
        }

        /// <summary>
        /// Writes the embedded library of the environment beside the program, where DllImport loads
        /// it. When no project carries one, the library already beside the program is used; throws
        /// FileNotFoundException when neither is there.
        /// </summary>
        public static void FluxoExtraiPGWebLib(bool producao)
        {
            var recurso = (producao ? "PGWebLib" : "PGWebLib_Homologacao") + (Environment.Is64BitProcess ? "64.dll" : "32.dll");
            PGWebLib.PW_FileIsExist(out string caminho, out _, false);
            try
            {
                Helpers.ResourceHelper.SaveResourceToFile(recurso, caminho);
            }
            catch (FileNotFoundException) when (File.Exists(caminho))
            {
            }
        }

        public static Task<bool> FluxoPrincipalAsync(PWOPER operacao) => Task.Run(() => FluxoPrincipal(operacao));

        /// <summary>
        /// Starts the operation, adds the parameters, runs it through its captures and reads the
        /// results; true when the library approved it.
        /// </summary>
        public static bool FluxoPrincipal(PWOPER operacao)
        {
            RetExecTransac = null;
            Ret = PGWebLib.PW_iNewTransac((byte)operacao);
            PGWebLib.CallDebugCallback($"PW_iNewTransac({operacao}) = {Ret}");

            foreach (var param in parametros)
            {
                if (Ret != (short)PWRET.OK)
                    break;
                param.Ret = PGWebLib.PW_iAddParam((ushort)param.PwInfo, param.Value);
                Ret = param.Ret.Value;
                PGWebLib.CallDebugCallback($"PW_iAddParam {param}");
            }

            if (Ret == (short)PWRET.OK)
                Ret = ExecutaTransacao();

            FluxoGetResultPwInfos();
            return Ret == (short)PWRET.OK;
        }

        private static short ExecutaTransacao()
        {
            short ret;
            do
            {
                if (CancelarOperacaoFunc != null && CancelarOperacaoFunc())
                    PGWebLib.PW_iPPAbort(true);

                var dados = new PW_GetData[MAX_CAPTURAS];
                short quantidade = MAX_CAPTURAS;
                ret = PGWebLib.PW_iExecTransac(dados, ref quantidade);
                RetExecTransac = ret;
                PGWebLib.CallDebugCallback($"PW_iExecTransac = {(PWRET)ret} ({quantidade})");

                if (ret != (short)PWRET.MOREDATA)
                    break;

                // A capture left unanswered cancels the transaction; the next PW_iExecTransac
                // reports it.
                for (int i = 0; i < quantidade; i++)
                {
                    if (!Captura(dados[i]))
                    {
                        PGWebLib.PW_iPPAbort(true);
                        break;
                    }
                }
            } while (ret == (short)PWRET.MOREDATA);

            return ret;
        }

        private static bool Captura(PW_GetData dado)
        {
            var fonte = parametrosFonteDados.FirstOrDefault(p => (ushort)p.PwInfo == dado.wIdentificador);
            Captura captura;
            if (fonte != null)
                captura = new Captura { Valor = fonte.Value };
            else
            {
                switch (dado.bTipoDeDado)
                {
                    case TIPO_MENU:
                        captura = Chama(CapturaMenuFunc, nameof(CapturaMenuFunc), dado);
                        break;
                    case TIPO_SENHA:
                        captura = Chama(CapturaSenhaFunc, nameof(CapturaSenhaFunc), dado);
                        break;
                    case TIPO_QRCODE:
                        if (CapturaQRCodeFunc == null)
                            throw new FunctionNotDefinedExceptions(nameof(CapturaQRCodeFunc));
                        captura = CapturaQRCodeFunc(dado, dado.szValorInicial);
                        break;
                    case TIPO_PINPAD:
                        // The PIN pad keeps what it reads; a digit typed on the keyboard meanwhile
                        // stops it and the value is typed instead.
                        if (EsperaPinPad(dado) == (short)PWRET.OK)
                            return true;
                        if (!digitadoNoTeclado)
                            return false;
                        captura = Chama(CapturaDigitadaFunc, nameof(CapturaDigitadaFunc), dado);
                        break;
                    default:
                        captura = Chama(CapturaDigitadaFunc, nameof(CapturaDigitadaFunc), dado);
                        break;
                }
            }

            if (captura == null || captura.CapturaCancelada)
                return false;

            var ret = PGWebLib.PW_iAddParam(dado.wIdentificador, captura.Valor);
            resultados.Add(Info.New(dado.wIdentificador, captura.Valor));
            resultados[resultados.Count - 1].Ret = ret;
            return ret == (short)PWRET.OK;
        }

        private static Captura Chama(Func<PW_GetData, Captura> funcao, string nome, PW_GetData dado)
        {
            if (funcao == null)
                throw new FunctionNotDefinedExceptions(nome);
            return funcao(dado);
        }

        private static short EsperaPinPad(PW_GetData dado)
        {
            DisplayCallback?.Invoke(dado.szPrompt, false);
            var display = new StringBuilder(1000);
            short ret;
            digitadoNoTeclado = false;
            aguardandoPinPad = true;
            try
            {
                do
                {
                    if (CancelarOperacaoFunc != null && CancelarOperacaoFunc())
                        PGWebLib.PW_iPPAbort(false);
                    display.Clear();
                    ret = PGWebLib.PW_iPPEventLoop(display, (uint)display.Capacity);
                    if (display.Length > 0)
                        DisplayCallback?.Invoke(display.ToString(), false);
                } while (ret == (short)PWRET.MOREDATA);
            }
            finally
            {
                aguardandoPinPad = false;
            }
            return ret;
        }

        /// <summary>
        /// Keyboard key while the PIN pad waits: a digit (teclaDigito) stops the PIN pad so the
        /// value is typed instead.
        /// </summary>
        public static void FluxoPinPadKeyDown(Func<bool> teclaDigito)
        {
            if (aguardandoPinPad && teclaDigito())
            {
                digitadoNoTeclado = true;
                PGWebLib.PW_iPPAbort(false);
            }
        }

        /// <summary>
        /// Asks the library for every PWINFO code; ResultsEnviados holds them all with their return.
        /// </summary>
        public static void FluxoGetResultPwInfos()
        {
            resultadosEnviados.Clear();
            var valor = new StringBuilder(10000);
            foreach (PWINFO pwInfo in Enum.GetValues(typeof(PWINFO)))
            {
                valor.Clear();
                var ret = PGWebLib.PW_iGetResult((ushort)pwInfo, valor, (uint)valor.Capacity);
                resultadosEnviados.Add(Info.New(pwInfo, ret == (short)PWRET.OK ? valor.ToString() : null, ret));
            }
        }

        /// <summary>
        /// Value of the first successful result of that code, or null.
        /// </summary>
        public static string ResultsEnviadosToString(PWINFO pwInfo)
        {
            return ResultsEnviadosComSucesso.Where(i => i.PwInfo == pwInfo).Select(i => i.Value).FirstOrDefault();
        }

        public static void FluxoIdleProcTime()
        {
            var valor = new StringBuilder(20);
            if (PGWebLib.PW_iGetResult(PWINFO_IDLEPROCTIME, valor, (uint)valor.Capacity) == (short)PWRET.OK)
                IdleProcTime = valor.ToString();
        }

        /// <summary>
        /// True when the last results carry the full receipt.
        /// </summary>
        public static bool FluxoComprovanteCompleto() => !string.IsNullOrEmpty(ResultsEnviadosToString(PWINFO.PW_iSTAT_TIP_DESCRITIVO));

        public static bool RequerConfirmacao() => ResultsEnviadosToString(PWINFO.CNFREQ) == "1";

        /// <summary>
        /// Confirms the last transaction with the references of its results.
        /// </summary>
        public static void FluxoConfirmacao()
        {
            Ret = (short)PGWebLib.PW_iConfirmation((uint)PWCNF.AUTOCONF,
                ResultsEnviadosToString(PWINFO.REQNUM),
                ResultsEnviadosToString(PWINFO.AUTLOCREF),
                ResultsEnviadosToString(PWINFO.AUTEXTREF),
                ResultsEnviadosToString(PWINFO.VIRTMERCH),
                ResultsEnviadosToString(PWINFO.AUTHSYST));
            PGWebLib.CallDebugCallback($"PW_iConfirmation = {Ret}");
        }

        /// <summary>
        /// True when the library lists operations of that type.
        /// </summary>
        public static bool FluxoGetOperations(PWOPTYPE tipo) => ObtemOperacoes(tipo).Count > 0;

        /// <summary>
        /// Networks (acquirers) the library lists for any of the given operation types.
        /// </summary>
        public static List<string> FluxoGetRedesAdquirentes(List<PWOPTYPE> tipos)
        {
            return tipos.SelectMany(ObtemOperacoes).Select(o => o.szAuthSyst).Distinct().ToList();
        }

        private static List<PW_OperationsEx> ObtemOperacoes(PWOPTYPE tipo)
        {
            var operacoes = new PW_OperationsEx[100];
            short quantidade = (short)operacoes.Length;
            Ret = PGWebLib.PW_iGetOperationsEx((byte)tipo, operacoes, (short)Marshal.SizeOf<PW_OperationsEx>(), ref quantidade);
            PGWebLib.CallDebugCallback($"PW_iGetOperationsEx({tipo}) = {Ret} ({quantidade})");
            return Ret == (short)PWRET.OK ? operacoes.Take(quantidade).ToList() : new List<PW_OperationsEx>();
        }

        /// <summary>
        /// Receipt text with its line breaks (CR, LF or CRLF) in the local form; null gives "".
        /// </summary>
        public static string FormatarComprovante(string comprovante)
        {
            return comprovante == null ? string.Empty : Regex.Replace(comprovante, "\r\n|\r|\n", Environment.NewLine);
        }
    }
}
