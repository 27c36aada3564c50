/*
 * Loads a native library that is extracted from an embedded resource, and exposes its exported
 * functions as static C# wrappers for reading fields from an input file, writing fields to an
 * output file and printing receipt lines. GP_Init must run first: it extracts and checks the
 * library, stores its handle in gerPadr_Loded and initializes it. Every other wrapper looks up its
 * export by name through that handle on each call, turns it into a delegate, calls it and returns
 * the native int unchanged. Before and after each call, a wrapper logs through Log.PrintThread and
 * the optional DebugCallback. Field access and the input-file check log only when the file-logging
 * switch is on, and GP_Init and GPHL_iPrintLine also report their call time through the begin and
 * end callbacks.
 */
using Zenriria.Lib.Helpers;
using System;
using GALMEZA.Cliente;
using System.Text;
using System.Runtime.InteropServices;
using Zenriria.Lib.ValueObjects.Enums;

namespace GALMEZA.Cliente.Arquivos
{
    public static class GerPadr
    {
        /// <summary>
        /// Module handle set by GP_Init and read by every wrapper; it stays IntPtr.Zero until
        /// GP_Init loads the library.
        /// </summary>
        static IntPtr gerPadr_Loded;
        /// <summary>
        /// Flag bit carried in field ids; the field wrappers' log output removes this bit before
        /// printing the id.
        /// </summary>
        public static uint GP_OPTIONAL = 0x8000;
        /// <summary>
        /// Delegate shapes for the library's exports. They carry no UnmanagedFunctionPointer
        /// attribute, so the runtime's default calling convention and string marshaling apply. For
        /// an [Out] StringBuilder, the runtime passes a native buffer sized by the builder's
        /// capacity.
        /// </summary>
        private delegate void GP_Init_(int iPrnNumCol);
        private delegate int GP_iCheckInpFile_(string pszInpFile);
        private delegate int GP_iGetField_(uint uiFieldId, uint uiFieldSeq, int iBufAttr, [Out] StringBuilder pBufData);
        private delegate int GP_iEraseInpFile_();
        private delegate int GP_iStartOutFile_(string pszOutFile);
        private delegate int GP_iPutField_(uint uiFieldId, uint uiFieldSeq, int iBufAttr, StringBuilder pBufData);
        private delegate int GP_iFinishOutFile_(int fPrnLin0, int iFileLen, [Out] StringBuilder pszOutFile);
        private delegate int GP_iAbortOutFile_();
        private delegate int GP_iClearReceipt_();
        private delegate int GPHL_iPrintLine_(string pszFormat, string[] args);
        private delegate int GPHL_iPrintLineEx_(uint uiFieldId, string pszFormat, string[] args);
        private static string _gerPadrAddress;
        /// <summary>
        /// Passed to the library's GP_Init as its column count.
        /// </summary>
        private const int RECEIPT_WIDTH = 38;
        /// <summary>
        /// One-shot switch: GP_iCheckInpFile clears it after every call that returns.
        /// </summary>
        private static bool _logCheckInpFile = false;
        private static string _tefDialAddress;
        private static Action<string> _debugCallback;
        private static Action<string> _beginCallPGWebLibCallback;
        private static Action<string, long> _endCallPGWebLibCallback;

        public static Action<string> BeginCallPGWebLibCallback
        {
            get => _beginCallPGWebLibCallback;
            set => _beginCallPGWebLibCallback = value;
        }

        public static Action<string, long> EndCallPGWebLibCallback
        {
            get => _endCallPGWebLibCallback;
            set => _endCallPGWebLibCallback = value;
        }

        public static Action<string> DebugCallback
        {
            get => _debugCallback;
            set => _debugCallback = value;
        }

        /// <summary>
        /// Read from the application settings on each access, so a change to that setting takes
        /// effect on the next wrapper call.
        /// </summary>
        public static bool LogGerPadr => BO.GartaFen.Services.Aplicacao.LogarArquivos;

        public static bool LogCheckInpFile
        {
            get { return _logCheckInpFile; }
            set
            {
                _logCheckInpFile = value;
            }
        }

        public static string TefDialAddress
        {
            get
            {
                return _tefDialAddress;
            }
            set
            {
                _tefDialAddress = value;
            }
        }

        /// <summary>
        /// Passes the messages to Log.PrintThread as an array, but hands the debug callback one
        /// string with the messages joined by newlines. A call with two plain strings, such as a
        /// title and a parameter list, binds here rather than to the object overload, because
        /// string to string is a better conversion than string to object.
        /// </summary>
        private static void CallDebugCallback(params string[] mensagens)
        {
            Log.PrintThread(mensagens);
            if (_debugCallback != null)
            {
                _debugCallback.Invoke(string.Join(Environment.NewLine, mensagens));
            }
        }

        /// <summary>
        /// Serializes the anonymous object with Json.NET and appends it to the title after a space,
        /// so one log line carries every field name and value.
        /// </summary>
        private static void CallDebugCallback(string title, object json)
        {
            var mensagem = $"{title} {Newtonsoft.Json.JsonConvert.SerializeObject(json)}";
            Log.PrintThread(mensagem);
            if (_debugCallback != null)
            {
                _debugCallback.Invoke(mensagem);
            }
        }

        /// <summary>
        /// Invokes the begin callback before it starts the stopwatch, so the callback's own time is
        /// not part of the measured interval. The caller must hand the returned stopwatch to
        /// CallEndCallPGWebLibCallback.
        /// </summary>
        private static System.Diagnostics.Stopwatch CallBeginCallPGWebLibCallback(params string[] mensagens)
        {
            if (_beginCallPGWebLibCallback != null)
            {
                _beginCallPGWebLibCallback.Invoke(string.Join(Environment.NewLine, mensagens));
            }
            return System.Diagnostics.Stopwatch.StartNew();
        }

        /// <summary>
        /// Stops the stopwatch and reports its elapsed milliseconds to the end callback; with a
        /// null stopwatch it reports 0. If the native call in between throws, this code is never
        /// reached and the end callback does not fire.
        /// </summary>
        private static long CallEndCallPGWebLibCallback(System.Diagnostics.Stopwatch stopwatch, params string[] mensagens)
        {
            long milissegundos = 0;
            if (stopwatch != null)
            {
                stopwatch.Stop();
                milissegundos = stopwatch.ElapsedMilliseconds;
            }
            if (_endCallPGWebLibCallback != null)
            {
                _endCallPGWebLibCallback.Invoke(string.Join(Environment.NewLine, mensagens), milissegundos);
            }
            return milissegundos;
        }

        /// <summary>
        /// Enum.TryParse accepts any numeric string, so a code defined in PWRET prints as its name
        /// and any other code prints as its number. Every caller casts the int result to short
        /// first, so out-of-range values wrap, e.g. 70000 becomes 4464.
        /// </summary>
        private static string PwRetToString(short ret)
        {
            if (Enum.TryParse(ret.ToString(), out PWRET r))
                return r.ToString();
            else
                return ret.ToString();
        }


        // LoadLibrary/GetProcAddress through NativeLibrary, which loads on Linux too.
        static IntPtr LoadLibrary(string libname) => NativeLibrary.Load(libname);

        static IntPtr GetProcAddress(IntPtr hModule, string lpProcName) => NativeLibrary.GetExport(hModule, lpProcName);

        /// <summary>
        /// Extracts, verifies, loads and initializes the library in that order. It must complete
        /// before any other wrapper is called, because they all resolve exports through
        /// gerPadr_Loded.
        /// </summary>
        public static void GP_Init()
        {
            string gerPadr;
            if (Zenriria.Lib.Helpers.OperatingSystem.IsWindows())
            {
                // The resource is chosen by process bitness, but both the 32-bit and the 64-bit
                // resource go to the same destination path.
                gerPadr = Environment.Is64BitProcess ? "GerPadr64.dll" : "GerPadr32.dll";
                // C:\\Program Files (x86)\\QuadaNex\\GerPadr
                _gerPadrAddress = $@"{System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "QuadaNex")}\GerPadr\GerPadr.dll";
            }
            else if (Zenriria.Lib.Helpers.OperatingSystem.IsLinux() && Environment.Is64BitProcess)
            {
                // Only 64-bit Linux is handled. The destination path is relative, so it resolves
                // against the process's current working directory.
                gerPadr = "coreso.libGerPadr.so";
                _gerPadrAddress = "./GerPadr/libGerPadr.so";
            }
            else
            {
                // Any other platform, including 32-bit Linux, stops here before anything is
                // written to disk.
                throw new PlatformNotSupportedException();
            }

            // The file is written before it is verified and loaded, since both of those steps work
            // from the path.
            ResourceHelper.SaveResourceToFile(gerPadr, _gerPadrAddress);

            try
            {
                // Version info is read only for the log; any failure here is swallowed so it
                // cannot block loading.
                var fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_gerPadrAddress);
                CallDebugCallback("GerPadr()", new
                {
                    GerPadr64Address = _gerPadrAddress,
                    GerPadr64FileVersion = fileInfo.FileVersion
                });
            }
            catch (Exception) { /* suprimido */ }
            try
            {
                // The signature check runs before LoadLibrary. On failure it is logged and
                // rethrown, and gerPadr_Loded is left unset.
                Zenriria.Lib.Helpers.AuthenticodeSignature.VerifyFile(_gerPadrAddress);

                gerPadr_Loded = LoadLibrary(_gerPadrAddress);

                var stopwatch = CallBeginCallPGWebLibCallback("GP_Init_");
                // The export's init function receives RECEIPT_WIDTH, which is 38, and this call
                // alone is timed through the begin and end callbacks.
                IntPtr GP_InitLibPtr = GetProcAddress(gerPadr_Loded, "GP_Init");
                var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(GP_InitLibPtr, typeof(GP_Init_));
                (func as GP_Init_)(RECEIPT_WIDTH);
                CallEndCallPGWebLibCallback(stopwatch, "GP_Init_");
            }
            catch (BadImageFormatException ex)
            {
                // The extracted file cannot be loaded into this process, so it is deleted before
                // the exception is rethrown. The next GP_Init call runs the extraction again.
                System.IO.File.Delete(_gerPadrAddress);
                throw ex;
            }
            catch (Zenriria.Lib.Exceptions.SignatureExceptions ex)
            {
                CallDebugCallback("GerPadr assinatura inválida");
                throw ex;
            }
        }

        public static int GP_iCheckInpFile(string ArquivoComCaminho)
        {
            // Needs both the global switch and LogCheckInpFile. Because the flag is cleared below,
            // a caller that wants one call logged must set it just before that call.
            if (LogGerPadr && LogCheckInpFile)
            {
                CallDebugCallback("Fluxo GP_iCheckInpFile", FormattingHelper.TabForLog() + "ArquivoComCaminho = " + ArquivoComCaminho);
            }
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iCheckInpFile");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iCheckInpFile_));
            var iRet = (func as GP_iCheckInpFile_)(ArquivoComCaminho);
            if (LogGerPadr && LogCheckInpFile)
            {
                // A result of -1 is never logged, even when logging is on.
                if (iRet != -1) CallDebugCallback("GP_iCheckInpFile_()", new
                {
                    Mensagem = ArquivoComCaminho,
                    Retorno = PwRetToString((short)iRet),
                });
            }
            LogCheckInpFile = false;
            return iRet;
        }

        public static int GP_iGetField(uint uiFieldId, uint uiFieldSeq, out string pBufData)
        {
            // The builder's capacity sizes the native buffer, and the same 10000 is passed as the
            // third argument.
            const int bufSize = 10000;

            StringBuilder sb = new StringBuilder(bufSize);
            if (LogGerPadr)
            {
                var mensagem = $"{FormattingHelper.TabForLog()}uiFieldId = {uiFieldId}"
                + $"{FormattingHelper.TabForLog()}uiFieldSeq = {uiFieldSeq}";
                CallDebugCallback("Fluxo GP_iGetField", mensagem);
            }

            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iGetField");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iGetField_));
            var iRet = (func as GP_iGetField_)(uiFieldId, uiFieldSeq, bufSize, sb);
            // pBufData is filled whatever iRet is, so after a failure it holds whatever the
            // library left in the buffer.
            pBufData = sb.ToString();
            if (LogGerPadr)
            {
                // Strips the GP_OPTIONAL bit and pads to three digits. For example, field id
                // 0x8000 | 12 with sequence 1 prints as 012-001. The value is shown only when iRet
                // is 0.
                CallDebugCallback("GP_iGetField_()", new
                {
                    Campo = $"{(((uiFieldId & GP_OPTIONAL) == GP_OPTIONAL) ? (uiFieldId ^ GP_OPTIONAL) : uiFieldId):D3}-{uiFieldSeq:D3} = {((iRet == 0) ? sb.ToString() : "")}",
                    Retorno = PwRetToString((short)iRet)
                });
            }
            return iRet;
        }

        public static int GP_iEraseInpFile()
        {
            CallDebugCallback("Fluxo GP_iEraseInpFile");
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iEraseInpFile");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iEraseInpFile_));
            var iRet = (func as GP_iEraseInpFile_)();
            CallDebugCallback("GP_iEraseInpFile_()", new
            {
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }

        public static int GP_iStartOutFile(string ArquivoSaida)
        {
            CallDebugCallback("Fluxo GP_iStartOutFile", FormattingHelper.TabForLog() + "ArquivoSaida = " + ArquivoSaida);
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iStartOutFile");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iStartOutFile_));
            var iRet = (func as GP_iStartOutFile_)(ArquivoSaida);
            CallDebugCallback("GP_iStartOutFile_()", new
            {
                Mensagem = ArquivoSaida,
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }

        public static int GP_iPutField(uint uiFieldId, uint uiFieldSeq, int iBufAttr, string pBufData)
        {
            // The input string is wrapped in a StringBuilder because the delegate signature takes
            // one.
            StringBuilder sb = new StringBuilder(pBufData);
            if (LogGerPadr)
            {
                var mensagem = $"{FormattingHelper.TabForLog()}uiFieldId = {uiFieldId}"
                + $"{FormattingHelper.TabForLog()}uiFieldSeq = {uiFieldSeq}"
                + $"{FormattingHelper.TabForLog()}iBufAttr = {iBufAttr}"
                + $"{FormattingHelper.TabForLog()}pBufData = {pBufData}";
                CallDebugCallback("Fluxo GP_iStartOutFile", mensagem);
            }
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iPutField");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iPutField_));
            var iRet = (func as GP_iPutField_)(uiFieldId, uiFieldSeq, iBufAttr, sb);
            if (LogGerPadr)
            {
                // Uses the same field label format as GP_iGetField, showing the value only on a
                // zero result.
                CallDebugCallback("GP_iPutField_()", new
                {
                    Campo = $"{(((uiFieldId & GP_OPTIONAL) == GP_OPTIONAL) ? (uiFieldId ^ GP_OPTIONAL) : uiFieldId):D3}-{uiFieldSeq:D3} = {((iRet == 0) ? sb.ToString() : "")}",
                    Retorno = PwRetToString((short)iRet)
                });
            }
            return iRet;
        }

        public static int GP_iFinishOutFile(int fPrnLin0, out string pszOutFile)
        {
            // As in GP_iGetField, a capacity of 10000 sizes the native buffer and is also passed
            // as iFileLen. The text the library writes into it is returned through pszOutFile.
            const int bufSize = 10000;

            StringBuilder sb = new StringBuilder(bufSize);
            var mensagem = $"{FormattingHelper.TabForLog()}fPrnLin0 = {fPrnLin0}";
            // This wrapper, like the output, erase, abort, clear and print wrappers, logs
            // regardless of LogGerPadr.
            CallDebugCallback("Fluxo GP_iStartOutFile", mensagem);
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iFinishOutFile");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iFinishOutFile_));
            var iRet = (func as GP_iFinishOutFile_)(fPrnLin0, bufSize, sb);
            pszOutFile = sb.ToString();
            CallDebugCallback("GP_iFinishOutFile_()", new
            {
                fPrnLin0,
                pszOutFile,
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }

        public static int GP_iAbortOutFile()
        {
            // Logs before and after the call; it is not timed.
            CallDebugCallback("Fluxo GP_iAbortOutFile");
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iAbortOutFile");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iAbortOutFile_));
            var iRet = (func as GP_iAbortOutFile_)();
            CallDebugCallback("GP_iAbortOutFile_()", new
            {
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }

        public static int GP_iClearReceipt()
        {
            // Same pattern as GP_iAbortOutFile: logged both ways and not timed.
            CallDebugCallback("Fluxo GP_iClearReceipt");
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GP_iClearReceipt");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GP_iClearReceipt_));
            var iRet = (func as GP_iClearReceipt_)();
            CallDebugCallback("GP_iClearReceipt()", new
            {
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }

        public static int GPHL_iPrintLine(string pszFormat, string[] args)
        {
            var mensagem = FormattingHelper.TabForLog() + "pszFormat = " + pszFormat;
            CallDebugCallback("Fluxo GPHL_iPrintLine", mensagem);
            // The stopwatch covers the export lookup, delegate creation and native call, but not
            // the logging before and after.
            var stopwatch = CallBeginCallPGWebLibCallback("GPHL_iPrintLine");
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GPHL_iPrintLine");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GPHL_iPrintLine_));
            var iRet = (func as GPHL_iPrintLine_)(pszFormat, args);
            CallEndCallPGWebLibCallback(stopwatch, "GPHL_iPrintLine");
            CallDebugCallback("GPHL_iPrintLine()", new
            {
                Mensagem = pszFormat,
                args,
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }

        public static int GPHL_iPrintLineEx(uint uiFieldId, string pszFormat, string[] args)
        {
            // Unlike GPHL_iPrintLine, this call is not timed, and the field id is logged raw with
            // any GP_OPTIONAL bit still set.
            CallDebugCallback("Fluxo GPHL_iPrintLineEx", FormattingHelper.TabForLog() + $"uiFieldId = {uiFieldId}" + FormattingHelper.TabForLog() + "pszFormat = " + pszFormat);
            IntPtr funcPtr = GetProcAddress(gerPadr_Loded, "GPHL_iPrintLineEx");
            var func = System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(funcPtr, typeof(GPHL_iPrintLineEx_));
            var iRet = (func as GPHL_iPrintLineEx_)(uiFieldId, pszFormat, args);
            CallDebugCallback("GPHL_iPrintLineEx_()", new
            {
                uiFieldId,
                pszFormat,
                args,
                Retorno = PwRetToString((short)iRet)
            });
            return iRet;
        }
    }
}
