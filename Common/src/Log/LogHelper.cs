using log4net;
using log4net.Core;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Common.Log
{
    /// <summary>
    /// Writes through log4net; the application configures the repository (appenders, files) at start.
    /// Loggers: "Trace" (Trace, Info), "Error" (Error, Fatal) and "PGFiles".
    /// </summary>
    public static class LogHelper
    {
        private static readonly ILog traceLog = LogManager.GetLogger(typeof(LogHelper).Assembly, "Trace");
        private static readonly ILog errorLog = LogManager.GetLogger(typeof(LogHelper).Assembly, "Error");
        private static readonly ILog pgFilesLog = LogManager.GetLogger(typeof(LogHelper).Assembly, "PGFiles");

        /// <summary>
        /// Each message goes on its own line.
        /// </summary>
        public static void Trace(params string[] mensagens)
        {
            traceLog.Logger.Log(typeof(LogHelper), Level.Trace, string.Join(Environment.NewLine, mensagens ?? Array.Empty<string>()), null);
        }

        public static void Trace(MethodBase metodo)
        {
            Trace(NomeMetodo(metodo));
        }

        /// <summary>
        /// The values of a tuple-like argument (IntervalValue, LogEntry, MessageWrapper) fill the {0}, {1}…
        /// of the message; a message without them gets the argument appended.
        /// </summary>
        public static void Trace(string mensagem, object argumento)
        {
            object[] valores = argumento is ITuple tupla
                ? Enumerable.Range(0, tupla.Length).Select(i => tupla[i]).ToArray()
                : new[] { argumento };
            string texto = string.Format(mensagem, valores);
            Trace(texto == mensagem ? mensagem + " " + argumento : texto);
        }

        public static void Info(string mensagem)
        {
            traceLog.Info(mensagem);
        }

        public static void Error(string mensagem)
        {
            errorLog.Error(mensagem);
        }

        public static void Error(string mensagem, Exception ex)
        {
            errorLog.Error(mensagem, ex);
        }

        public static void Fatal(string mensagem, Exception ex)
        {
            errorLog.Fatal(mensagem, ex);
        }

        public static void PGFiles(string mensagem)
        {
            pgFilesLog.Info(mensagem);
        }

        /// <summary>
        /// Names the calling method, e.g. "OffLineView.CreateAsync".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStartMethodLog()
        {
            return NomeMetodo(new StackFrame(1).GetMethod());
        }

        private static string NomeMetodo(MethodBase metodo)
        {
            if (metodo == null) return string.Empty;
            Type tipo = metodo.DeclaringType;
            // An async method runs in its state machine "<Name>d__N.MoveNext"; name the method itself.
            if (tipo != null && tipo.IsDefined(typeof(CompilerGeneratedAttribute)) && tipo.Name.StartsWith("<"))
                return tipo.DeclaringType?.Name + "." + tipo.Name.Substring(1, tipo.Name.IndexOf('>') - 1);
            return tipo?.Name + "." + metodo.Name;
        }
    }

    public class MessageWrapper<T> : Tuple<T>
    {
        public MessageWrapper(T mensagem) : base(mensagem) { }
    }

    public class IntervalValue<T> : Tuple<T>
    {
        public IntervalValue(T intervalo) : base(intervalo) { }
    }

    public class LogEntry<T1, T2, T3> : Tuple<T1, T2, T3>
    {
        public LogEntry(T1 item1, T2 item2, T3 item3) : base(item1, item2, item3) { }
    }
}
