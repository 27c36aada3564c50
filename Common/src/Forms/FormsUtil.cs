using System.Diagnostics;
using System.Linq;

namespace Common.Forms
{
    public static class FormsUtil
    {
        /// <summary>
        /// True when another copy of this program is running.
        /// </summary>
        public static bool VeficarExecucaoAplicacao()
        {
            using (Process atual = Process.GetCurrentProcess())
                return VeficarExecucaoAplicacao(atual.ProcessName);
        }

        /// <summary>
        /// True when a process of that name, other than this one, is running.
        /// </summary>
        public static bool VeficarExecucaoAplicacao(string nomeAplicacao)
        {
            int idAtual = Process.GetCurrentProcess().Id;
            return Process.GetProcessesByName(nomeAplicacao).Any(p => p.Id != idAtual);
        }
    }
}
