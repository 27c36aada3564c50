using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Zenriria.Lib.ValueObjects.Structs;

namespace Zenriria.Lib.Services
{
    /// <summary>
    /// Declarations of the native payment library: PGWebLib.dll on Windows, libPGWebLib.so on Linux
    /// (stubs/pgweblib builds a stand-in of it there). Fluxos drives the transaction functions.
    /// </summary>
    public static class PGWebLib
    {
        private const string Biblioteca = "PGWebLib";

        public static Action<string> DebugCallback { get; set; }

        internal static void CallDebugCallback(string mensagem)
        {
            Helpers.Log.PrintThread(mensagem);
            DebugCallback?.Invoke(mensagem);
        }

        /// <summary>
        /// Paths of the installed library: the file beside the program (PGWebLib.dll, libPGWebLib.so on
        /// Linux) where Fluxos.FluxoExtraiPGWebLib writes it and DllImport loads it, one library of the
        /// process's bitness, so both paths are that file. True when it is there; with somenteExistente
        /// the paths are null when it is not.
        /// </summary>
        public static bool PW_FileIsExist(out string caminhoApp, out string caminhoAppX64, bool somenteExistente)
        {
            var caminho = Path.Combine(AppContext.BaseDirectory, Helpers.OperatingSystem.IsWindows() ? "PGWebLib.dll" : "libPGWebLib.so");
            var existe = File.Exists(caminho);
            caminhoApp = caminhoAppX64 = existe || !somenteExistente ? caminho : null;
            return existe;
        }

        [DllImport(Biblioteca)]
        public static extern short PW_iInit(string pszWorkingDir);

        /// <summary>
        /// Non-zero when the library was not started by PW_iInit.
        /// </summary>
        [DllImport(Biblioteca)]
        public static extern int PW_iInitProcess();

        [DllImport(Biblioteca, EntryPoint = "PW_fVersion")]
        private static extern IntPtr PW_fVersionPtr();

        public static string PW_fVersion() => Marshal.PtrToStringAnsi(PW_fVersionPtr());

        [DllImport(Biblioteca)]
        public static extern short PW_iNewTransac(byte bOper);

        [DllImport(Biblioteca)]
        public static extern short PW_iAddParam(ushort wParam, string pszValue);

        /// <summary>
        /// PWRET.MOREDATA asks for the captures described in vstParam (piNumParam of them).
        /// </summary>
        [DllImport(Biblioteca)]
        public static extern short PW_iExecTransac([In, Out] PW_GetData[] vstParam, ref short piNumParam);

        [DllImport(Biblioteca)]
        public static extern short PW_iGetResult(ushort wInfo, StringBuilder pszData, uint ulDataSize);

        [DllImport(Biblioteca)]
        public static extern int PW_iConfirmation(uint ulStatus, string pszReqNum, string pszLocRef, string pszExtRef, string pszVirtMerch, string pszAuthSyst);

        [DllImport(Biblioteca)]
        public static extern short PW_iIdleProc();

        [DllImport(Biblioteca)]
        public static extern short PW_iGetOperationsEx(byte bOperType, [In, Out] PW_OperationsEx[] vstOperations, short iStructSize, ref short piNumOperations);

        /// <summary>
        /// Runs the PIN pad while a PIN pad capture is open; PWRET.MOREDATA while it goes on.
        /// </summary>
        [DllImport(Biblioteca)]
        public static extern short PW_iPPEventLoop(StringBuilder pszDisplay, uint ulDisplaySize);

        /// <summary>
        /// Stops the PIN pad; with fTransacao the transaction still capturing is cancelled too.
        /// </summary>
        [DllImport(Biblioteca)]
        public static extern int PW_iPPAbort(bool fTransacao);

        [DllImport(Biblioteca)]
        public static extern int PW_iPPGetUserData(short iTipoDado, short iMinimo, short iMaximo, short iTamanhoBuffer, StringBuilder pszDado);

        [DllImport(Biblioteca)]
        public static extern short PW_iPPCommTest(StringBuilder pszMensagem, ushort wTamanho, byte[] vbBuffer);
    }
}
