/*
 * Filesystem helpers plus an installer that writes native DLLs, embedded in the executing assembly
 * as manifest resources, into the Windows system folders. InstallDependencies picks the target
 * folders from the OS bitness and copies each resource through CopyEmbeddedResource. On every path
 * it then calls FinishInstallation, which shows a result dialog, records success in the shared
 * Bll.Services.Aplicacao settings and saves them through an NHibernate session. The remaining
 * methods create or delete files and directories and prune old logs or DLLs by date, mostly
 * catching and logging exceptions, with the bool-returning ones answering false on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bll = BO.GartaFen;
using System.Globalization;
using Common.Extensions;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using QuadaNex;
using static BO.GartaFen.ValueObjects.Enums;
using DAO;
using Newtonsoft.Json;

internal sealed class DependencyInstaller
{
    /// <summary>
    /// Returns true when the directory already exists or was created; a creation error is logged
    /// and gives false.
    /// </summary>
    public static bool EnsureDirectory(string path)
    {
        LogHelper.Trace($"Criando diretório: {path}");

        if (!Directory.Exists(path))
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception x)
            {
                LogHelper.Error("Erro ao tentar Criar diretório", x);
                return false;
            }
        }

        return true;
    }

    public static bool EnsureFile(string path)
    {
        try
        {
            if (!File.Exists(path))
            {
                // File.Create returns an open stream; disposing it at once releases the handle on
                // the new empty file.
                File.Create(path).Dispose();
            }

            return true;
        }
        catch (Exception x)
        {
            LogHelper.Error("Erro ao tentar Criar arquivo", x);
            return false;
        }
    }

    public static void DeleteOldLogs()
    {
        LogHelper.Trace("Iniciando limpeza do diretório de Log");

        try
        {
            string[] files = Directory.GetFiles(Bll.Services.Aplicacao.DiretorioLog); // Obter todos os arquivos presentes no diretório de Log

            // Verifica se o resultado da busca nao esta null
            if (files is not null)
            {
                DateTime dataLimite = DateTime.Now.AddDays(-90); // Subtrai noventa dias da data atual

                foreach (string file in files)
                {
                    string nome = Path.GetFileName(file);

                    DateTime dataArquivo = DateTime.Now;

                    // Se o arquivo estiver no formato desejado (yyyyMMdd.log) e se a data do arquivo for menor ou igual a data limite, o arquivo sera removido
                    try
                    {
                        // Example: with the 90-day limit, a name whose first eight characters
                        // parse to a date 91 days back is deleted, one 89 days back is kept, and a
                        // name under nine characters or not starting with a valid yyyyMMdd date is
                        // never touched.
                        if (nome.Length > 8 && DateTime.TryParseExact(nome.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dataArquivo) && dataArquivo <= dataLimite)
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged and the loop moves on, so one locked log
                        // does not stop cleanup of the others.
                        LogHelper.Trace($"Não foi possivel realizar limpeza do log {nome} exception: {ex}");
                        continue;
                    }
                }

                LogHelper.Trace("Finalizando limpeza do diretório de Log");
            }
        }
        catch (Exception ex)
        {
            // Reached when listing the directory itself fails, for example when the log directory
            // is missing; nothing is deleted then.
            LogHelper.Trace($"Erro ao tentar realizar limpeza de Log exception: {ex}");
        }
    }

    /// <summary>
    /// A missing directory counts as success; with recursive false, Directory.Delete throws on a
    /// non-empty directory, which is logged and returns false.
    /// </summary>
    public static bool DeleteDirectory(string path, bool recursive)
    {
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive);
            }

            return true;
        }
        catch (Exception x)
        {
            LogHelper.Error("Erro ao tentar remover arquivo", x);
            return false;
        }
    }

    /// <summary>
    /// A missing file counts as success, so repeated calls are harmless; only an exception from
    /// File.Delete yields false.
    /// </summary>
    public static bool DeleteFile(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            return true;
        }
        catch (Exception x)
        {
            LogHelper.Error("Erro ao tentar remover arquivo", x);
            return false;
        }
    }

    /// <summary>
    /// On a 32-bit OS, the five x86 resources go to the System folder. On a 64-bit OS, the same
    /// five go to SystemX86, and four resources keyed by their DLL file names go to System. Every
    /// path ends in one FinishInstallation call and, on failure, a second error dialog after it.
    /// </summary>
    public static void InstallDependencies()
    {
        LogHelper.Trace("Iniciando copia das dependências");

        string system;     // Path System32
        string systemX86;  // Path SysWOW64
         // Paths dos diretórios de manipulação

        const string libUsbX86 = "DEPENDENCIA_X86_1";   // Nomes dos recursos de 32 bits
        const string libCryptoX86 = "DEPENDENCIA_X86_2";
        const string libSSLX86 = "DEPENDENCIA_X86_3";
        const string libMySqlX86 = "DEPENDENCIA_X86_4";
        const string libExtraX86 = "DEPENDENCIA_X86_5";

        // Used as destination file names and, for four of them on a 64-bit OS, also as resource
        // keys for the System folder copies.
        const string libUsb = "libusb-1.0.dll";   // Nomes de cada dll
        const string libCrypto = "libcrypto-3-x64.dll";
        const string libSSL = "libssl-3-x64.dll";
        const string libMySql = "libmysql.dll";
        const string libExtra = "DEPENDENCIA_5.dll";

        string libUsbDestino;
        string libCryptoDestino;
        string libSSLDestino;
        string libMySqlDestino;
        string libExtraDestino;
         // Caminho de cada uma das dll

        // Verificar qual é o OS para ajustar onde serão gravadas as DLLs
        if (!Environment.Is64BitOperatingSystem)
        {
            // On a 32-bit OS, the System folder is the only target.
            system = Environment.GetFolderPath(Environment.SpecialFolder.System);
            if (!Directory.Exists(system))
            {
                // FinishInstallation shows its own dialog first, so the user sees its generic
                // alert and then this specific message.
                FinishInstallation(false);
                LogHelper.Trace("Diretório nao identificado");
                InfoDialogHelper.ShowInfoDialog(Bll.Services.Aplicacao.NomeVersao, Strings.WindowDependenciaErro1, false, Strings.WindowDependenciaErroBotaoSim, Strings.WindowDependenciaErroBotaoNao, InfoDialogImage.Erro, false);
                return;
            }

            libUsbDestino = system + @"\" + libUsb;
            libCryptoDestino = system + @"\" + libCrypto;
            libSSLDestino = system + @"\" + libSSL;
            libMySqlDestino = system + @"\" + libMySql;
            libExtraDestino = system + @"\" + libExtra;

            // The || chain short-circuits: the first failing copy skips the rest, and DLLs already
            // copied stay in place.
            if (!CopyEmbeddedResource(libUsbX86, libUsbDestino) || !CopyEmbeddedResource(libCryptoX86, libCryptoDestino) || !CopyEmbeddedResource(libSSLX86, libSSLDestino) || !CopyEmbeddedResource(libMySqlX86, libMySqlDestino) || !CopyEmbeddedResource(libExtraX86, libExtraDestino))
            {
                FinishInstallation(false);
                LogHelper.Trace("Erro ao mover dependencias para o diretorio");
                InfoDialogHelper.ShowInfoDialog(Bll.Services.Aplicacao.NomeVersao, Strings.WindowDependenciaErro2, false, Strings.WindowDependenciaErroBotaoSim, Strings.WindowDependenciaErroBotaoNao, InfoDialogImage.Erro, false);
                return;
            }

            FinishInstallation(true);
            LogHelper.Trace("Dependencias movidas para o diretorio");
            return;
        }

        systemX86 = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
        system = Environment.GetFolderPath(Environment.SpecialFolder.System);

        // Aborts only when both folders are missing; if just one exists, the copies go ahead and
        // CopyEmbeddedResource creates any missing folder.
        if (!Directory.Exists(systemX86) && !Directory.Exists(system))
        {
            FinishInstallation(false);
            LogHelper.Trace("Diretório nao identificado");
            InfoDialogHelper.ShowInfoDialog(Bll.Services.Aplicacao.NomeVersao, Strings.WindowDependenciaErro1, false, Strings.WindowDependenciaErroBotaoSim, Strings.WindowDependenciaErroBotaoNao, InfoDialogImage.Erro, false);
            return;
        }

        // Definindo caminho das DLLs para o SysWow64
        libUsbDestino = systemX86 + @"\" + libUsb;
        libCryptoDestino = systemX86 + @"\" + libCrypto;
        libSSLDestino = systemX86 + @"\" + libSSL;
        libMySqlDestino = systemX86 + @"\" + libMySql;
        libExtraDestino = systemX86 + @"\" + libExtra;

        // Definindo caminho das DLLs para o System32
        string libUsbDestino2 = system + @"\" + libUsb;
        string libCryptoDestino2 = system + @"\" + libCrypto;
        string libSSLDestino2 = system + @"\" + libSSL;
        string libMySqlDestino2 = system + @"\" + libMySql;

        // Same short-circuit rule as the 32-bit branch; the SystemX86 copies run first, so an
        // early failure leaves System untouched.
        if (!CopyEmbeddedResource(libUsbX86, libUsbDestino) || !CopyEmbeddedResource(libCryptoX86, libCryptoDestino) || !CopyEmbeddedResource(libSSLX86, libSSLDestino) || !CopyEmbeddedResource(libMySqlX86, libMySqlDestino) || !CopyEmbeddedResource(libExtraX86, libExtraDestino) ||
           !CopyEmbeddedResource(libUsb, libUsbDestino2) || !CopyEmbeddedResource(libCrypto, libCryptoDestino2) || !CopyEmbeddedResource(libSSL, libSSLDestino2) || !CopyEmbeddedResource(libMySql, libMySqlDestino2))
        {
            FinishInstallation(false);
            LogHelper.Trace("Erro ao mover dependencias para o diretorio");
            InfoDialogHelper.ShowInfoDialog(Bll.Services.Aplicacao.NomeVersao, Strings.WindowDependenciaErro2, false, Strings.WindowDependenciaErroBotaoSim, Strings.WindowDependenciaErroBotaoNao, InfoDialogImage.Erro, false);
            return;
        }

        FinishInstallation(true);
        LogHelper.Trace("Dependencias movidas para o diretorio");
    }

    /// <summary>
    /// Reports the outcome and persists the installed flag. The flag only moves from false to true:
    /// once set, a later failed run leaves it true, while a failure on a first run stores false.
    /// </summary>
    private static void FinishInstallation(bool success)
    {
        if (!Bll.Services.Aplicacao.AreDependenciesInstalled)
        {
            Bll.Services.Aplicacao.AreDependenciesInstalled = success;
        }

        string mensagem = success ? Strings.WindowDependenciaSucesso : Strings.WindowDependenciaErro3;
        InfoDialogImage imageInfoDialog = success ? InfoDialogImage.Aceito : InfoDialogImage.Alerta;

        InfoDialogHelper.ShowInfoDialog(Bll.Services.Aplicacao.NomeVersao, mensagem, false, Strings.WindowDependenciaErroBotaoSim, Strings.WindowDependenciaErroBotaoNao, imageInfoDialog, false);
        LogHelper.Trace($"Finalizado Processo De Instalação das Dependencias Foi Bem Sucedido: {success}");

        // The session is opened just for this save and disposed right after it.
        using (var session = NHibernateHelper.OpenSession())
        {
            Bll.Services.Aplicacao.Save(new ParametroDAO(session));
        }
    }

    /// <summary>
    /// Deletes files last written before midnight of today minus days, skipping any whose name
    /// contains UC_Generico_{name}.dll for a listed name; a null list protects nothing. Example:
    /// with days 30, a file written 31 days ago is removed and one written today is kept. Per-file
    /// delete errors are logged and skipped, but a failure to list the directory propagates to the
    /// caller.
    /// </summary>
    internal static void DeleteOldFiles(string directory, int days, string[] softHouses)
    {
        LogHelper.Trace($"Antigos arquivos de dlls removidasno caminho: {directory}");

        foreach (var file in Directory.GetFiles(directory))
        {
            if (softHouses is not null)
            {
                var nomeArquivo = Path.GetFileName(file);
                if (softHouses.Any(x => nomeArquivo.Contains($"UC_Generico_{x}.dll"))) continue;
            }

            var fileInfo = new FileInfo(file);
            if (fileInfo.LastWriteTime < DateTime.Today.AddDays(-days))
            {
                try
                {
                    fileInfo.Delete();
                    LogHelper.Trace($"Deletado {fileInfo.Name}");
                }
                catch (Exception x)
                {
                    LogHelper.Error("Erro ao tentar remover arquivo antigo:", x);
                }
            }
        }
    }

    /// <summary>
    /// Writes the first manifest resource whose name contains resource to destination, creating its
    /// folder first. An existing destination file is left as is and reported as success. If no name
    /// matches, the null name makes GetManifestResourceStream throw, and the catch turns that into
    /// false like any other I/O error.
    /// </summary>
    internal static bool CopyEmbeddedResource(string resource, string destination)
    {
        LogHelper.Trace($"Copiando dependência referente a: {destination}");

        bool retorno;
        try
        {
            var path = Path.GetDirectoryName(destination);
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            if (File.Exists(destination))
            {
                return true;
            }

            Assembly assembly = Assembly.GetExecutingAssembly();
            string resourceName = assembly.GetManifestResourceNames().FirstOrDefault(e => e.Contains(resource));

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (Stream fileToWriteStream = new FileStream(destination, FileMode.Create))
            {
                stream.CopyTo(fileToWriteStream);
            }
            retorno = true;
        }
        catch (Exception ex)
        {
            LogHelper.Error("Erro ao mover libUsb para o diretório", ex);
            retorno = false;
        }

        return retorno;
    }
}
