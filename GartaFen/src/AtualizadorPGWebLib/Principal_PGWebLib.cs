using System;
using System.IO;
using System.Linq;
using BO.GartaFen.Services;

namespace AtualizadorPGWebLib
{
    /// <summary>
    /// Prepares the payment library for the update: whether its installed files may be replaced now,
    /// and the process path pointing at the folder it runs from.
    /// </summary>
    public class Principal_PGWebLib
    {
        /// <summary>
        /// True when the installed library can be opened for writing, i.e. no process holds it.
        /// </summary>
        public bool ObtemPermissao()
        {
            try
            {
                using (File.Open(Aplicacao.PGWebLib.CaminhoApp, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the folder of the library in use (the downloaded one while an update is still
        /// pending) first on the process path; false when no library location is known.
        /// </summary>
        public bool ConfiguraVariaveisAmbiente(bool existeAtualizacao)
        {
            string caminho = existeAtualizacao ? Aplicacao.PGWebLib.CaminhoAtualizacao : Aplicacao.PGWebLib.CaminhoApp;
            if (string.IsNullOrEmpty(caminho))
                return false;

            string pasta = Path.GetDirectoryName(caminho);
            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            if (!path.Split(Path.PathSeparator).Contains(pasta))
                Environment.SetEnvironmentVariable("PATH", pasta + Path.PathSeparator + path);
            return true;
        }
    }
}
