/*
 * Wraps the native GerPadr library, which is shipped inside this assembly as an embedded resource,
 * behind logged static calls for reading an input file's fields, building an output file and
 * printing receipt lines. GP_Init must run first: it extracts the right binary for the platform
 * into ./GerPadr, logs its file version, checks its Authenticode signature and then initializes
 * it. Each public wrapper logs its inputs, calls the matching native entry point and logs the
 * result, with the return code shown as a PWRET name where one is defined. Log text goes to the
 * thread log and to DebugCallback, while the two timing callbacks bracket selected native calls.
 */
using Zenriria.Lib.Helpers;
using Zenriria.Lib.ValueObjects.Enums;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace GALMEZA.Cliente.Arquivos
{
    public static class GerPadr
    {
        /// <summary>
        /// log do GP
        /// </summary>
        public static bool LogGerPadr => BO.GartaFen.Services.Aplicacao.LogarArquivos;
        /// <summary>
        /// Receives every text written by EscreveArquivoIntPos, with multi-line messages joined by
        /// newlines; when null, output goes only to the thread log.
        /// </summary>
        public static Action<string> DebugCallback { get; set; }
        /// <summary>
        /// Fired with the call label just before a timed native call; the end callback gets the
        /// same label plus the elapsed milliseconds.
        /// </summary>
        public static Action<string> BeginCallPGWebLibCallback { get; set; }
        public static Action<string, long> EndCallPGWebLibCallback { get; set; }

        #region EXTERN METHODS
        /// <summary>
        /// The library path has no extension, so the runtime resolves it to the file GP_Init
        /// writes: GerPadr.dll on Windows and libGerPadr.so on Linux, relative to the current
        /// directory.
        /// </summary>
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iCheckInpFile", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeCheckInpFile(string p0);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iGetField", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeGetField(uint p0, uint p1, int p2, [Out]StringBuilder p3);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_Init", CallingConvention = CallingConvention.StdCall)]
        private static extern void NativeInit(int p0);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iEraseInpFile", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeEraseInpFile();
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iStartOutFile", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeStartOutFile(string p0);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iPutField", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativePutField(uint p0, uint p1, int p2, StringBuilder p3);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iFinishOutFile", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeFinishOutFile(int p0, int p1, [Out] StringBuilder p2);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iAbortOutFile", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeAbortOutFile();
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GP_iClearReceipt", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativeClearReceipt();
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GPHL_iPrintLine", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativePrintLine(string p0, string[] p1);
        [DllImport("./GerPadr/GerPadr", EntryPoint = "GPHL_iPrintLineEx", CallingConvention = CallingConvention.StdCall)]
        private static extern int NativePrintLineEx(uint p0, string p1, string[] p2);

        /// <summary>
        /// Flag bit that can be set in a field id; the logging in GP_iGetField and GP_iPutField
        /// clears it to show the bare id, so 0x8005 is logged as 5.
        /// </summary>
        public static uint GP_OPTIONAL = 0x8000;

        #endregion

        private static void EscreveArquivoIntPos(string[] msg)
        {
            Zenriria.Lib.Helpers.Log.PrintThread(msg);
            DebugCallback?.Invoke(string.Join(Environment.NewLine, msg));
        }

        /// <summary>
        /// The object is serialized to JSON, so an anonymous object such as new { Retorno = x } is
        /// logged after the title as {"Retorno":...}.
        /// </summary>
        private static void EscreveArquivoIntPos(string Titulo, object msg)
        {
            string retPWRET = string.Format("{0} -> {1}", Titulo, JsonConvert.SerializeObject(msg));
            Zenriria.Lib.Helpers.Log.PrintThread(retPWRET);
            DebugCallback?.Invoke(retPWRET);
        }

        /// <summary>
        /// Notifies the begin callback and starts timing; the returned stopwatch is meant to be
        /// handed to StopLogMeasure along with the same label.
        /// </summary>
        private static Stopwatch? StartLogMeasure(string[] msg)
        {
            BeginCallPGWebLibCallback?.Invoke(string.Join(Environment.NewLine, msg));
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// A null stopwatch reports 0 ms, and the end callback is still invoked in that case.
        /// </summary>
        private static long StopLogMeasure(Stopwatch? stopWatch, string[] msg)
        {
            long elapsedMilliseconds = 0;
            if (stopWatch != null)
            {
                stopWatch.Stop();
                elapsedMilliseconds = stopWatch.ElapsedMilliseconds;
            }

            EndCallPGWebLibCallback?.Invoke(string.Join(Environment.NewLine, msg), elapsedMilliseconds);

            return elapsedMilliseconds;
        }

        /// <summary>
        /// Esta função extrai os arquivos da lib da aplicação
        /// </summary>
        public static void GP_Init()
        {
            string sourceManifest;
            string destFile;

            // Only Windows (either bitness) and 64-bit Linux are handled; anything else throws
            // before any file is touched.
            if (Zenriria.Lib.Helpers.OperatingSystem.IsWindows())
            {
                // Embedded resource names are matched by substring in CopyResource, so this text
                // picks the binary built for the current process bitness.
                sourceManifest = Environment.Is64BitProcess ? "x64.GerPadr.dll" : "x86.GerPadr.dll";
                destFile = string.Format("./GerPadr/{0}.dll", "GerPadr");
            }
            else if (Zenriria.Lib.Helpers.OperatingSystem.IsLinux() && Environment.Is64BitProcess)
            {
                sourceManifest = "coreso.libGerPadr.so";
                destFile = string.Format("./GerPadr/lib{0}.so", "GerPadr");
            }
            else
                throw new PlatformNotSupportedException();

            // Skipped when the target file already exists, so a previously extracted binary is
            // reused as it is.
            CopyResource(sourceManifest, destFile);

            // The version lookup exists only for logging; any failure here is swallowed and does
            // not stop initialization.
            try
            {
                var dllVersion = FileVersionInfo.GetVersionInfo(destFile);
                EscreveArquivoIntPos("DLL Information", new { destFile, dllVersion.FileVersion });
            }
            catch (Exception) { }

            try
            {
                // The signature is checked before NativeInit, which is the first call here that
                // makes the runtime load the native library through DllImport.
                AuthenticodeSignature.VerifyFile(destFile);
                var watch = StartLogMeasure(new[] { "AuthenticodeSignature.VerifyFile" });
                NativeInit(38);
                StopLogMeasure(watch, new[] { "AuthenticodeSignature.VerifyFile" });
            }
            catch (BadImageFormatException ex)
            {
                // Deleting the unloadable binary lets the next GP_Init extract it again, since
                // CopyResource leaves an existing file in place.
                File.Delete(destFile);
                throw ex;
            }
            catch (Zenriria.Lib.Exceptions.SignatureExceptions ex)
            {
                // Unlike the bad-image case, the extracted file is kept and the exception is
                // rethrown after logging.
                EscreveArquivoIntPos(new[] { "DLL AuthenticodeSignature issue" });

                throw ex;
            }
        }

        private static void CopyResource(string resourceName, string file)
        {

            // Existing files are never overwritten; the directory is created only when the file
            // has to be written.
            if (File.Exists(file))
                return;

            string dirForStream = Path.GetDirectoryName(file);


            if (!Directory.Exists(dirForStream))
                Directory.CreateDirectory(dirForStream);


            Assembly curAssem = Assembly.GetExecutingAssembly();
            // The first manifest resource whose name contains the given text wins; if none
            // matches, null is passed on and GetManifestResourceStream throws
            // ArgumentNullException.
            resourceName = curAssem.GetManifestResourceNames().FirstOrDefault(n => n.Contains(resourceName));

            using (var inputStream = curAssem.GetManifestResourceStream(resourceName))
            using (var outputStream = new FileStream(file, FileMode.Create))
                inputStream.CopyTo(outputStream);

        }

        /// <summary>
        /// Enum.TryParse also accepts numeric strings, so a defined PWRET value yields its name
        /// while an undefined code is returned as its digits. Callers pass the native int cast to
        /// short, so only its low 16 bits are shown.
        /// </summary>
        private static string CheckInpFileReturnCode(short pszReturnCode)
        {
            if (Enum.TryParse<PWRET>(pszReturnCode.ToString(), out PWRET retorno))
                return retorno.ToString();
            else
                return pszReturnCode.ToString();
        }

        /// <summary>
        /// GP_iCheckInpFile
        /// </summary>
        public static int GP_iCheckInpFile(string ArquivoComCaminho)
        {
            // LogGerPadr gates logging only in this method, GP_iGetField and GP_iPutField; the
            // other wrappers below log every call.
            if (LogGerPadr)
                EscreveArquivoIntPos(new string[] {
                    "GP_iCheckInpFile",
                    string.Format("{0} -> {1}", "Conteudo", ArquivoComCaminho)
                });

            int iRetorno = NativeCheckInpFile(ArquivoComCaminho);
            // A result of -1 is returned without being logged.
            if (LogGerPadr && iRetorno != -1)
                EscreveArquivoIntPos("GP_iCheckInpFile", new { ArquivoComCaminho, Retorno = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Obtém o valor de um campo
        /// </summary>
        public static int GP_iGetField(uint uiFieldId, uint uiFieldSeq, out string pBufData)
        {
            //Max buffer size accordingly GP42P.PDF
            var bufferSize = 10000;
            // The same capacity is passed to the native call as the buffer size, telling the
            // library how much text it may write.
            var bufData = new StringBuilder(bufferSize);
            if (LogGerPadr)
                EscreveArquivoIntPos(new string[] {
                    "GP_iGetField",
                    string.Format("{0} {1} \t {2} {3}", "Id", uiFieldId, "Seq", uiFieldSeq)
                });
            int iRetorno = NativeGetField(uiFieldId, uiFieldSeq, bufferSize, bufData);
            // The value is copied out whatever the return code; the log line below includes it
            // only when the call returned 0.
            pBufData = bufData.ToString();
            if (LogGerPadr)
                EscreveArquivoIntPos("GP_iGetField", new { Content = string.Format("Id: {0}, Seq: {1}, Return: {2}", (uiFieldId & GP_OPTIONAL) == GP_OPTIONAL ? uiFieldId ^ GP_OPTIONAL : uiFieldId, uiFieldSeq, iRetorno == 0 ? bufData.ToString() : string.Empty), Return = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// remove todos os campos do buffer de entrada e salva um buffer de saída que precisa ser criado com GP_iStartOutFile
        /// </summary>
        public static int GP_iEraseInpFile()
        {
            EscreveArquivoIntPos(new[] { "GP_iEraseInpFile" });
            int iRetorno = NativeEraseInpFile();
            EscreveArquivoIntPos("GP_iEraseInpFile", new { Retorno = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Essa função prepara o GerPad para criar um buffer de saída (OutFile).
        /// </summary>
        public static int GP_iStartOutFile(string ArquivoSaida)
        {
            EscreveArquivoIntPos(new string[] {
                "INPUT",
                string.Format("OutFilePath -> {0}", ArquivoSaida)
            });
            int iRetorno = NativeStartOutFile(ArquivoSaida);
            EscreveArquivoIntPos("GP_iStartOutFile", new { Input = ArquivoSaida, Retorno = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Inclui valor e atributo de um campo em um arquivo de saída GerPad.
        /// </summary>
        public static int GP_iPutField(uint uiFieldId, uint uiFieldSeq, int iBufAttr, string pBufData)
        {
            // The value reaches the native call in a StringBuilder and is read back from it after
            // the call for the log line.
            var stringBuilder = new StringBuilder(pBufData);
            if (LogGerPadr)
                EscreveArquivoIntPos(new string[] {
                        "INPUT",
                        string.Format("{0} {1} \t {2} {3} \t {4} {5} \t {6} {7}", "Id", uiFieldId, "Seq", uiFieldSeq, "Attr", iBufAttr, "BufData", pBufData)
                    });

            int iRetorno = NativePutField(uiFieldId, uiFieldSeq, iBufAttr, stringBuilder);
            if (LogGerPadr)
                EscreveArquivoIntPos("GP_iStartOutFile", new { Content = string.Format("Id: {0}, Seq: {1}, Return: {2}", (uiFieldId & GP_OPTIONAL) == GP_OPTIONAL ? uiFieldId ^ GP_OPTIONAL : uiFieldId, uiFieldSeq, iRetorno == 0 ? stringBuilder.ToString() : string.Empty), Return = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Fecha o arquivo de saída GerPad (OutFile) e prepara o nome do arquivo que
        /// será impresso no comprovante com a chamada de GPHL_iPrintLine.
        /// </summary>
        public static int GP_iFinishOutFile(int fPrnLin0, out string pszOutFile)
        {
            //Max buffer size accordingly GP42P.PDF
            var bufferSz = 10000;
            var bufData = new StringBuilder(bufferSz);

            EscreveArquivoIntPos(new string[] {
                "INPUT",
                string.Format("fPrnLin0 -> {0}", fPrnLin0)
            });

            int iRetorno = NativeFinishOutFile(fPrnLin0, bufferSz, bufData);
            // As in GP_iGetField, the buffer capacity is sent as its size and the text is copied
            // out whatever the return code.
            pszOutFile = bufData.ToString();
            EscreveArquivoIntPos("GP_iFinishOutFile", new { fPrnLin0, pszOutFile, Retorno = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Aborta a construção de um arquivo de saída GerPad.
        /// </summary>
        public static int GP_iAbortOutFile()
        {
            EscreveArquivoIntPos(new[] { "GP_iAbortOutFile" });
            var retorno = NativeAbortOutFile();
            EscreveArquivoIntPos("GP_iAbortOutFile", new { Retorno = CheckInpFileReturnCode((short)retorno) });
            return retorno;
        }

        /// <summary>
        /// Limpa todos os campos de um buffer de resposta correspondente
        /// </summary>
        public static int GP_iClearReceipt()
        {
            EscreveArquivoIntPos(new[] { "GP_iClearReceipt" });
            var iRetorno = NativeClearReceipt();
            EscreveArquivoIntPos("GP_iClearReceipt", new { Retorno = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Função auxiliar GP associada a campos que possuem um separador de mesma seqüência (&lt;FS&gt;) para a impressão de uma
        /// string formatada no comprovante. Para uso em acompanhantes
        /// </summary>
        public static int GPHL_iPrintLine(string pszFormat, string[] args)
        {
            EscreveArquivoIntPos(new string[] {
                "GPHL_iPrintLine",
                string.Format("Format -> {0}", pszFormat)
            });
            // Only this print call is bracketed by the timing callbacks; GPHL_iPrintLineEx is
            // logged but not timed.
            var watch = StartLogMeasure(new[] { "GPHL_iPrintLine" });

            int iRetorno = NativePrintLine(pszFormat, args);
            StopLogMeasure(watch, new[] { "GPHL_iPrintLine" });

            EscreveArquivoIntPos("GPHL_iPrintLine", new { Format = pszFormat, Args = args, Retorno = CheckInpFileReturnCode((short)iRetorno) });
            return iRetorno;
        }

        /// <summary>
        /// Função GP auxiliar associada a campos que possuem um separador de mesma seqüência (&lt;FS&gt;)
        /// para a impressão de uma string formatada no comprovante. Para uso em acompanhantes
        /// </summary>
        public static int GPHL_iPrintLineEx(uint uiFieldId, string pszFormat, string[] args)
        {
            EscreveArquivoIntPos(new string[] {
                "GPHL_iPrintLineEx",
                string.Format("{0} {1} \t {2} {3}", "Id", uiFieldId, "Format", pszFormat)
            });

            var retorno = NativePrintLineEx(uiFieldId, pszFormat, args);

            EscreveArquivoIntPos("GPHL_iPrintLineEx", new { uiFieldId, Format = pszFormat, Args = args, Retorno = CheckInpFileReturnCode((short)retorno) });
            return retorno;
        }
    }
}
