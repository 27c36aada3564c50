/*
 * Timestamps log text: the params overload splits every message on '\n', prefixes each line with
 * HH:mm:ss:fff and a fixed tag, and hands the joined lines to the single-string overload.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Zenriria.Lib.Helpers
{
    public static class Log
    {
        public static void PrintThread(string mensagem)
        {
        }

        public static void PrintThread(params string[] mensagens)
        {
            mensagens = mensagens.SelectMany(m => m.Split('\n')).ToArray();
            PrintThread(string.Join(Environment.NewLine, mensagens.Select(m => $"{DateTime.Now.ToString("HH:mm:ss:fff")} PrintVirtual publisher {m}")));
        }
    }
}
