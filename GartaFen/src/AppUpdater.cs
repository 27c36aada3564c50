/*
 * Keeps the terminal's WPF resources and local settings in step with the server. A startup check
 * sends the app version, theme id and hash, OS version and PGWebLib version through the SDK. The
 * response then drives the reconnect counter, the PGWebLib download, per-terminal flags persisted
 * through NHibernate, user-control sync, theme replacement (which restarts the process) and app
 * installer scheduling through AppUpdater2. Theme application downloads a zipped theme checked by
 * MD5, extracts it and swaps merged resource dictionaries, with the environment dictionary
 * re-added after the brand one. Many failures show an error dialog and end the process with exit
 * code -1, and so does a missing database file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using SDKGartaFen.Entities;
using SDKGartaFen.ValueObjects.Enums;
using Common.Log;
using Common.Crypto;
using Common.Extensions;

using AtualizadorPGWebLib;
using DAO.Helpers;
using DAO.GartaFen;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;
using NHibernate;
using ControleUsuarios = BO.GartaFen.Entities.ControleUsuarios;
using Usuarios = BO.GartaFen.Entities.Usuarios;
using Environment = System.Environment;

internal static partial class AppUpdater
{
    /// <summary>
    /// Starts as DateTime.MinValue, so the first ShouldReconnect call in a process always sees a
    /// date before today. It is stamped whenever a reconnect is signalled or a missed window is
    /// counted, which limits both to once per calendar day.
    /// </summary>
    private static DateTime ultimaReconexao;

    public static Uri GetStartPageUri()
    {
        // Built-in brand theme, used whenever no downloaded theme applies or loading one fails.
        return new Uri(@"Themes/GartaFenTheme.GartaFenBrand.NO_SERVICE.xaml", UriKind.Relative);
    }

    public static void ApplyBrandTheme()
    {
        Uri newTemaGartaFenUri = GetStartPageUri();
        try
        {
            // Both hashes being null also counts as equal and returns here.
            if (Aplicacao.GartaFenBrandThemeHash == Aplicacao.Tema?.Hash)
            {
                return;
            }
            // Only a server-assigned theme (Id above zero) is downloaded and extracted; otherwise
            // the URI stays at the built-in theme.
            if (Aplicacao.Tema != null && Aplicacao.Tema.Id > 0)
            {
                BaixaTema();

                // Only the file name of the remote path is kept, so this is the same local zip
                // path DownloadThemeAsync writes to.
                string pathTema = Path.Combine(Aplicacao.DiretorioTemas, Path.GetFileName(Aplicacao.Tema.Path));

                if (File.Exists(pathTema))
                {
                    string diretorioTemas = Aplicacao.DiretorioTema;
                    // The extraction folder is wiped first so files from a previous theme cannot
                    // remain beside the new ones.
                    if (Directory.Exists(diretorioTemas))
                    {
                        Directory.Delete(diretorioTemas, true);
                    }

                    ZipFile.ExtractToDirectory(pathTema, diretorioTemas, true);

                    // Only the top folder is searched. If several .xaml files exist, the one used
                    // depends on the order Directory.GetFiles returns.
                    var resourceDictionaryFiles = Directory.GetFiles(diretorioTemas, "*.xaml");

                    if (resourceDictionaryFiles.Length == 0)
                    {
                        Aplicacao.Tema = null;
                    }
                    else
                     {
                         newTemaGartaFenUri = new Uri(resourceDictionaryFiles[0], UriKind.Absolute);
                         // Setting Source loads the XAML now, so a broken file throws into the
                         // catch before the current brand dictionary is removed.
                         new ResourceDictionary { Source = newTemaGartaFenUri };
                     }
                }
            }
        }
        catch (Exception excep)
        {
            LogHelper.Error($"Erro ao atualizar o tema.", excep);

            ExibeErro("Problemas na atualização do tema. " + excep.Message);

            newTemaGartaFenUri = GetStartPageUri();
        }

        // The previous brand dictionary is removed before the new one is added so the two never
        // stack.
        if (Aplicacao.GartaFenBrandThemeUri != null)
        {
            RemoveMergedDictionary(Aplicacao.GartaFenBrandThemeUri);
        }

        Aplicacao.GartaFenBrandThemeUri = newTemaGartaFenUri;
        Aplicacao.GartaFenBrandThemeHash = Aplicacao.Tema?.Hash;

        if (Aplicacao.GartaFenBrandThemeUri == null)
        {
            return;
        }

        Application.Current.Resources.MergedDictionaries.Add(
            new ResourceDictionary { Source = Aplicacao.GartaFenBrandThemeUri });

        // Re-applying the environment theme moves its dictionary after the brand one. In WPF,
        // later merged dictionaries win key lookups, so environment resources override brand
        // resources.
        ApplyAmbienteTheme(Aplicacao.GartaFenAmbiente);
    }

    internal static void BaixaTema()
    {
        // Blocks the caller until the asynchronous download finishes.
        TaskRunner.RunSync(() => DownloadThemeAsync());
    }


    internal static async Task DownloadThemeAsync()
    {
        LogHelper.Trace("BaixaTemasGartaFen Name");

        if(Aplicacao.Tema != null)
        {
            string pathTema = Path.GetFileName(Aplicacao.Tema.Path);
            pathTema = Path.Combine(Aplicacao.DiretorioTemas, pathTema);

            // A zip already on disk whose MD5 matches the server hash (compared
            // case-insensitively) is reused, and nothing is downloaded.
            if (File.Exists(pathTema))
            {
                string hashZip = new Hash(Hash.ServiceProviderEnum.MD5).GetHashOverFile(pathTema);

                if (Aplicacao.Tema.Hash.Equals(hashZip, StringComparison.InvariantCultureIgnoreCase))
                {
                    LogHelper.Trace("Tema já foi baixado");
                    return;
                }
            }

            // The remote source is Tema.Path, and the target is its file name under
            // DiretorioTemas. When Tema is null nothing happens.
            using (var client = Aplicacao.ApplicationHttpClient)
            {
                LogHelper.Trace("baixando tema: ");
                
                await client.DownloadDataAsync(Aplicacao.Tema.Path, pathTema);
            }
        }
    }

    public static Uri GetAmbienteUri(GARTAFEN_AMBIENTE ambiente)
    {
        // Production and any unlisted value return null, meaning no environment overlay is merged.
        switch (ambiente)
        {
            case GARTAFEN_AMBIENTE.SANDBOX:
                return new Uri(StringDecoder.DecodeString(-1820052553), UriKind.Relative);
            case GARTAFEN_AMBIENTE.LOCAL:
                return new Uri(StringDecoder.DecodeString(-1820052636), UriKind.Relative);
            case GARTAFEN_AMBIENTE.QA:
                return new Uri(StringDecoder.DecodeString(-1820052729), UriKind.Relative);
            case GARTAFEN_AMBIENTE.STAGING:
                return new Uri(StringDecoder.DecodeString(-1820052687), UriKind.Relative);
            case GARTAFEN_AMBIENTE.DESENVOLVIMENTO:
                return new Uri(StringDecoder.DecodeString(-1820052759), UriKind.Relative);
            case GARTAFEN_AMBIENTE.HOMOLOGACAO:
                return new Uri(StringDecoder.DecodeString(-1820052861), UriKind.Relative);
            case GARTAFEN_AMBIENTE.PRODUCAO:
                return null;
            default:
                return null;
        }
    }

    public static void ApplyAmbienteTheme(GARTAFEN_AMBIENTE ambiente)
    {
        Uri ambienteUri = GetAmbienteUri(ambiente);
        // Uri == compares by value. The method returns early only when the URI is unchanged and
        // its dictionary is still the last one merged; otherwise it is removed and re-added at the
        // end.
        if (Aplicacao.GartaFenAmbienteUri == ambienteUri && IsAmbienteDictionaryLoaded(ambienteUri))
        {
            return;
        }

        if (Aplicacao.GartaFenAmbienteUri != null)
        {
            RemoveMergedDictionary(Aplicacao.GartaFenAmbienteUri);
        }

        Aplicacao.GartaFenAmbienteUri = ambienteUri;

        // A null URI (production) leaves no environment dictionary merged.
        if (Aplicacao.GartaFenAmbienteUri == null)
        {
            return;
        }

        Application.Current.Resources.MergedDictionaries.Add(
            new ResourceDictionary { Source = Aplicacao.GartaFenAmbienteUri });
    }

    internal static bool IsAmbienteDictionaryLoaded(Uri uri)
    {
        // Only the last merged dictionary is checked, because ApplyAmbienteTheme expects its
        // dictionary to sit at the end.
        ResourceDictionary ultimo = Application.Current.Resources.MergedDictionaries.LastOrDefault();
        if (ultimo == null)
        {
            return false;
        }
        return ultimo.Source == uri;
    }

    internal static void RemoveMergedDictionary(Uri uri)
    {
        // Only the first dictionary with this source is removed.
        ResourceDictionary dictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source == uri);
        if (dictionary == null)
        {
            return;
        }
        Application.Current.Resources.MergedDictionaries.Remove(dictionary);
    }

    internal static bool CheckForAppUpdate(SDKGartaFen.SDKGartaFen sdk, Action aoFinalizar, bool emSegundoPlano)
    {
        LogHelper.Trace(StringDecoder.DecodeString(-1820052811));
        // Set when a 401 reply has removed the database. It forces an exit further down even on
        // terminals that would otherwise carry on.
        bool bancoRemovido = false;
        string mensagemErro = null;
        try
        {
            // The server compares these current values to decide what is new. Tema is sent only
            // when a theme is stored, and the PGWebLib version comes from the native PW_fVersion
            // call.
            var request = new AtualizacaoAppRequest
            {
                Aplicativo = new CPayApiAplicativo { Versao = Aplicacao.Versao },
                Tema = Aplicacao.Tema != null
                    ? new CPayApiTema { Id = Aplicacao.Tema.Id, Hash = Aplicacao.Tema.Hash }
                    : null,
                Environment = new CPayApiEnvironment { OSVersion = Aplicacao.OSVersion },
                PGWebLibFile = new PGWebLibFile { Versao = Zenriria.Lib.Services.PGWebLib.PW_fVersion() },
                versaoInterface = Aplicacao.VersaoInterface,
                sessionIdTopaz = Aplicacao.SessionId
            };

            var response = sdk.VerificarAtualizacaoApp(Aplicacao.TerminalFisicoKey, Aplicacao.Versao, Aplicacao.OSVersion, request);

            // Every branch below yields a message, shows it in a dialog, then saves the parameters
            // or exits.
            if (response == null || response.StatusCode != 200)
            {
                if (response == null)
                {
                    mensagemErro = StringDecoder.DecodeString(-1820052907);
                }
                else if (response.StatusCode == 401)
                {
                    // A 401 moves the database to a timestamped backup and deletes the data folder
                    // before the exit below.
                    BackupDatabase(true);
                    bancoRemovido = true;
                    mensagemErro = StringDecoder.DecodeString(-1820052968);
                }
                else if (response.StatusCode == 403)
                {
                    mensagemErro = string.Format(StringDecoder.DecodeString(-1820053049));
                }
                else if (string.IsNullOrEmpty(response.Message))
                {
                    mensagemErro = StringDecoder.DecodeString(-1820053266);
                }
                else
                {
                    mensagemErro = response.Message;
                }

                if (!string.IsNullOrEmpty(mensagemErro))
                {
                    LogHelper.Trace(StringDecoder.DecodeString(-1820053259) + mensagemErro);
                }

                ExibeErro(StringDecoder.DecodeString(-1820053337) + mensagemErro);

                using (ISession session = NHibernateHelper.OpenSession())
                {
                    // The non-short-circuit | evaluates both sides. A missing or just-removed
                    // database exits here, so Save is skipped in that case.
                    if (!ExisteBanco(session) | bancoRemovido)
                    {
                        ExibeErroBanco();
                        LogHelper.Trace(StringDecoder.DecodeString(-1820053422));
                        ExitApplication();
                    }
                    Aplicacao.Save(new ParametroDAO(session));
                }

                // Terminals flagged TerminalFisicoIsGartaFen cannot continue after a failed
                // check. Others return true and keep running with the saved settings.
                if (Aplicacao.TerminalFisicoIsGartaFen | bancoRemovido)
                {
                    ExitApplication();
                }
                else
                {
                    // The check failed, yet the caller gets true and keeps running with the saved
                    // settings.
                    return true;
                }
            }

            if (!string.IsNullOrEmpty(response.Mensagem))
            {
                LogHelper.Trace(StringDecoder.DecodeString(-1820053488) + response.Mensagem);
            }

            if (response.Parametro != null && !string.IsNullOrEmpty(response.Parametro.valor))
            {
                // A non-numeric value makes Convert.ToInt32 throw. The catch at the end then shows
                // the error and exits the process.
                Aplicacao.RobotAtualizacaoAppInterval = Convert.ToInt32(response.Parametro.valor);
            }

            // A successful check resets the counter that ShouldReconnect uses to count missed
            // reconnect windows.
            Aplicacao.TentativasReconexao = 0;
            // Stored in the current culture's text format; ShouldReconnect parses it back with the
            // same culture.
            Aplicacao.TerminalFisico.HoraConexao = response.horaConexao.ToString();

            if (response.PGWebLibFile != null && !string.IsNullOrEmpty(response.PGWebLibFile.NovaVersao))
            {
                var atualizador = new Principal_PGWebLib();
                if (emSegundoPlano)
                {
                    AppUpdater2.DownloadPGWebLibAsync(response);
                }
                else
                {
                    AppUpdater2.DownloadPGWebLib(response, aoFinalizar);
                }
                // ExisteAtualizacao is read right after the download is started. In background
                // mode the download may not have finished by then.
                atualizador.ConfiguraVariaveisAmbiente(Aplicacao.PGWebLib.ExisteAtualizacao);
            }

            // No new app version: any pending install is cleared. ApplyTemaUpdate runs first, and
            // when the theme changed it restarts the process, so the settings calls after it run
            // only when the theme is unchanged.
            if (!response.Aplicativo.NovaVersao)
            {
                Aplicacao.ExisteAgendamento = false;
                Aplicacao.PathAplicativoParaInstalar = string.Empty;
                Aplicacao.IdAplicativoParaInstalar = 0;
                Aplicacao.NomeAplicativoParaInstalar = string.Empty;
                ApplyTemaUpdate(response);
                ApplyAcataDesfazimentoSetting(response);
                ApplyResolucaoPendenciaSetting(response);
                ApplyVirtualKeyboardSetting(response);
                ApplyPinPadSetting(response);
                ApplyControleUsuarios(response, sdk);
                return true;
            }

            string pathAplicativo = response.Aplicativo.Path;
            string nomeArquivo = Path.GetFileName(pathAplicativo);
            // A new version is recorded as pending before the theme check, which may restart the
            // process.
            AppUpdater2.SetPendingInstall(pathAplicativo, nomeArquivo, response.Aplicativo.Id, response.Aplicativo.AtualizacaoObrigatoria, response.Aplicativo.PermiteAgendamento);
            ApplyTemaUpdate(response);

            // An installer already downloaded for this same Id skips the download and goes
            // straight to the pending install.
            if (!string.IsNullOrEmpty(Aplicacao.PathAplicativoParaInstalar)
                && Aplicacao.IdAplicativoParaInstalar == response.Aplicativo.Id
                && AppUpdater2.IsInstallerReady())
            {
                AppUpdater2.CheckPendingInstall(aoFinalizar);
                return true;
            }

            // Background runs download without going through ConfirmAndDownloadApp. Both paths
            // receive aoFinalizar.
            if (emSegundoPlano)
            {
                AppUpdater2.DownloadAppAsync(response, aoFinalizar);
            }
            else
            {
                AppUpdater2.ConfirmAndDownloadApp(response, aoFinalizar);
            }
            return true;
        }
        catch (Exception excep)
        {
            // Any exception during the check ends the process after logging and showing the error.
            LogHelper.Error(StringDecoder.DecodeString(-1820049466), excep);
            LogHelper.Trace(StringDecoder.DecodeString(-1820053831));
            ExibeErro(string.Format(StringDecoder.DecodeString(-1820049423), excep.Message));
            ExitApplication();
            return false;
        }
    }

    internal static void ApplyPinPadSetting(AtualizacaoAppResponse response)
    {
        if (response == null)
        {
            return;
        }

        // A null usaPinpad is logged through SimNao(false) but stored as null.
        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820049473), SimNao(response.usaPinpad.GetValueOrDefault())));
        Aplicacao.TerminalFisicoUsaPinPad = response.usaPinpad;
        // Passing true makes a missing database exit through ExitApplication, which adds its own
        // log line.
        SalvaParametros(StringDecoder.DecodeString(-1820049566), true);
    }

    internal static void ApplyAcataDesfazimentoSetting(AtualizacaoAppResponse response)
    {
        if (response == null)
        {
            return;
        }

        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820049602), SimNao(response.habAcataDesfazimento.GetValueOrDefault())));
        Aplicacao.TerminalFisicoHabilitaAcataDesfazimento = response.habAcataDesfazimento;
        SalvaParametros(StringDecoder.DecodeString(-1820049710));
    }

    internal static void ApplyResolucaoPendenciaSetting(AtualizacaoAppResponse response)
    {
        if (response == null)
        {
            return;
        }

        // Only an explicit false disables the setting; null or true enables it. For example, a
        // missing field gives habilitado = true.
        bool habilitado = response.habResolucaoPendencia != false;
        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820049754), SimNao(habilitado)));
        Aplicacao.TerminalFisicoHabResolucaoPendencia = habilitado;
        SalvaParametros(StringDecoder.DecodeString(-1820049833));
    }

    internal static void ApplyVirtualKeyboardSetting(AtualizacaoAppResponse response)
    {
        if (response == null)
        {
            return;
        }

        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820049884), SimNao(response.habTecladoVirtual.GetValueOrDefault())));
        Aplicacao.TerminalFisicoHabTecladoVirtual = response.habTecladoVirtual;
        SalvaParametros(StringDecoder.DecodeString(-1820049955));
    }

    internal static void ApplyControleUsuarios(AtualizacaoAppResponse response, SDKGartaFen.SDKGartaFen sdk)
    {
        if (response == null)
        {
            return;
        }

        // A missing controleUsuarios block counts as disabled.
        bool habControleUsuarios = response.controleUsuarios != null && response.controleUsuarios.habControleUsuarios;
        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820050026), SimNao(habControleUsuarios)));
        // When Create yields null, stored users are left untouched.
        Aplicacao.ControleUsuario = ControleUsuarios.Create(response.controleUsuarios);

        if (Aplicacao.ControleUsuario == null)
        {
            return;
        }

        using (ISession session = NHibernateHelper.OpenSession())
        {
            if (!ExisteBanco(session))
            {
                ExibeErroBanco();
                LogHelper.Trace(StringDecoder.DecodeString(-1820050103));
                // Exits directly, without the ExitApplication log line.
                Environment.Exit(-1);
            }

            var usuarios = new List<Usuarios>();
            Aplicacao.Save(new ParametroDAO(session));

            // Users are fetched only when user control is enabled; otherwise an empty list is
            // passed to SalvaUsuarios.
            if (Aplicacao.ControleUsuario?.HabControleUsuarios ?? false)
            {
                usuarios = Usuarios.Create(sdk.UsuariosGetByControleUsuariosId(Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id));
            }

            ControleUsuariosViewModel.SalvaUsuarios(session, usuarios);
        }
    }

    internal static void ApplyTemaUpdate(AtualizacaoAppResponse response)
    {
        if (response == null)
        {
            return;
        }

        bool alterado;
        var novoTema = TemaConverter.ToTema(response.Tema);

        // Id 0 counts as no theme. No current theme and none from the server means nothing to do;
        // gaining a theme or losing one both count as changed.
        if (Aplicacao.Tema == null || Aplicacao.Tema.Id == 0)
        {
            if (novoTema == null)
            {
                return;
            }
            alterado = true;
        }
        else if (novoTema == null)
        {
            alterado = true;
        }
        else
        {
            // A theme counts as unchanged only if the hash (ignoring case), the whitelabel flag
            // and the whitelabel URL all match.
            alterado = !(Aplicacao.Tema.Hash.Equals(response.Tema.Hash, StringComparison.InvariantCultureIgnoreCase)
                         && Aplicacao.Tema.ShouldUseWhitelabelUrl == response.Tema.ShouldUseWhitelabelUrl
                         && Aplicacao.Tema.WhitelabelUrl == response.Tema.WhitelabelUrl);
        }

        if (!alterado)
        {
            return;
        }

        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820050148),
            Aplicacao.Tema == null ? string.Empty : Aplicacao.Tema.Nome,
            novoTema == null ? string.Empty : novoTema.Nome));

        Aplicacao.Tema = novoTema;
        SalvaParametros(StringDecoder.DecodeString(-1820050117));

        // The themes folder is deleted so the old zip is not reused on the next start.
        FileHelper.Delete(Aplicacao.DiretorioTemas, -1, null);
        // A fresh instance of the same executable is started, then this one exits, so the new
        // theme is loaded at startup.
        Process.Start(Process.GetCurrentProcess().MainModule.FileName);
        ExitApplication();
    }

    internal static void ShowVersionMessages(SDKGartaFen.SDKGartaFen sdk)
    {
        LogHelper.Trace(StringDecoder.DecodeString(-1820050182));
        try
        {
            // Failures here are only logged and never end the process.
            var response = sdk.GetDescricaoByVersaoApp(Aplicacao.TerminalFisicoKey, Aplicacao.VersaoAnterior, Aplicacao.VersaoAtualizada);
            if (response == null || response.StatusCode != 200)
            {
                LogHelper.Trace(StringDecoder.DecodeString(-1820050283), response?.StatusCode.ToString());
            }
            else
            {
                string versionMessages = response.VersionMessages;
                // The dialog is shown on the UI thread, and Invoke blocks until it returns.
                Application.Current.Dispatcher.Invoke(() => ExibeMensagensVersao(versionMessages));
            }
        }
        catch (Exception excep)
        {
            LogHelper.Error(StringDecoder.DecodeString(-1820050315), excep);
        }
    }

    /// <summary>
    /// Loops until both checks pass or the user declines. The GartaFen service is only required
    /// when TerminalFisicoIsGartaFen is set. Each check refreshes the monitor first, so a retry
    /// sees the current state.
    /// </summary>
    internal static void EnsureGartaFenConnection()
    {
        while (true)
        {
            ConnectionMonitor.Refresh();
            if (!ConnectionMonitor.IsInternetAvailable())
            {
                bool? tentarNovamente = PerguntaErro(StringDecoder.DecodeString(-1820050485));
                if (tentarNovamente == true)
                {
                    continue;
                }
                // Declining the internet retry ends the process.
                ExitApplication();
            }

            ConnectionMonitor.Refresh();
            // Terminals without TerminalFisicoIsGartaFen pass as soon as internet is available.
            if (ConnectionMonitor.IsGartaFenAvailable() || !Aplicacao.TerminalFisicoIsGartaFen)
            {
                return;
            }

            bool? reconectar = PerguntaErro(StringDecoder.DecodeString(-1820050551));
            if (reconectar != true)
            {
                // Declining leaves the loop and reaches the exit below.
                break;
            }
        }
        ExitApplication();
    }

    internal static void BackupDatabase(bool removeDiretorioDados)
    {
        LogHelper.Trace(StringDecoder.DecodeString(-1820050616));

        string bancoAtual = Path.Combine(Aplicacao.ApplicationDataFolder, StringDecoder.DecodeString(-1820050601), Aplicacao.DatabaseName);
        string bancoBackup = Path.Combine(Aplicacao.ApplicationDataFolder, StringDecoder.DecodeString(-1820050601),
            string.Format(StringDecoder.DecodeString(-1820050582), DateTime.Now.ToString(StringDecoder.DecodeString(-1820050568)), Aplicacao.DatabaseName));
        // File.Move throws if the current database file does not exist, and the exception goes to
        // the caller.
        File.Move(bancoAtual, bancoBackup);

        string diretorioDados = Path.Combine(Aplicacao.DiretorioQuadaNexWeb, StringDecoder.DecodeString(-1820050601));
        if (removeDiretorioDados)
        {
            FileHelper.Delete(diretorioDados, true);
        }
        FileHelper.Delete(StringDecoder.DecodeString(-1820050684), true);
    }

    internal static void ExitApplication()
    {
        LogHelper.Trace(StringDecoder.DecodeString(-1820053831));
        Environment.Exit(-1);
    }

    internal static void CheckReturnCode(int? codigo)
    {
        // Only code 10 is accepted. A null code becomes 0 and, like any other value, backs up the
        // database and exits.
        if (codigo.GetValueOrDefault() != 10)
        {
            LogHelper.Error(string.Format(StringDecoder.DecodeString(-1820050669), codigo));
            ExibeErro(StringDecoder.DecodeString(-1820050807));
            ResetAndExit();
        }
    }

    internal static void ResetAndExit()
    {
        BackupDatabase(true);
        ExitApplication();
    }

    public static void ApplyPGWebLibUpdate()
    {
        // Pinpad use is switched off before the library files are touched.
        Aplicacao.TerminalFisicoUsaPinPad = false;
        var atualizador = new Principal_PGWebLib();

        LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820050861),
            Aplicacao.PGWebLib.ExisteAtualizacao ? StringDecoder.DecodeString(-1820050921) : StringDecoder.DecodeString(-1820050941)));

        if (Aplicacao.PGWebLib.ExisteAtualizacao)
        {
            if (atualizador.ObtemPermissao())
            {
                try
                {
                    // Both update files overwrite the current files. If the first move succeeds
                    // and the second throws FileNotFoundException, the flag is still cleared.
                    File.Move(Aplicacao.PGWebLib.CaminhoAtualizacao, Aplicacao.PGWebLib.CaminhoApp, true);
                    File.Move(Aplicacao.PGWebLib.CaminhoAtualizacao_x64, Aplicacao.PGWebLib.CaminhoApp_x64, true);
                    Aplicacao.PGWebLib.ExisteAtualizacao = false;
                }
                catch (FileNotFoundException excep)
                {
                    Aplicacao.PGWebLib.ExisteAtualizacao = false;
                    LogHelper.Error(StringDecoder.DecodeString(-1820050902) + excep.Message);
                }
                catch (Exception excep)
                {
                    // Any other error leaves ExisteAtualizacao set, so the update is tried again
                    // on a later call.
                    LogHelper.Error(StringDecoder.DecodeString(-1820050902) + excep.Message);
                }
            }
            else if (Aplicacao.Ativada)
            {
                return;
            }
        }

        // If the environment cannot be configured, the process ends.
        if (!atualizador.ConfiguraVariaveisAmbiente(Aplicacao.PGWebLib.ExisteAtualizacao))
        {
            ExibeErro(StringDecoder.DecodeString(-1820051002));
            Environment.Exit(-1);
        }
    }

    public static bool ShouldReconnect()
    {
        var cultura = new CultureInfo(CultureInfo.CurrentCulture.IetfLanguageTag);
        // With no stored hour, the window for this call is midnight to 00:10 today.
        DateTime horaConexao = DateTime.Today;

        if (!string.IsNullOrEmpty(Aplicacao.TerminalFisico.HoraConexao))
        {
            // A time-only string parses to today's date. For example, "02:00" gives a window of
            // 02:00–02:10.
            horaConexao = Convert.ToDateTime(Aplicacao.TerminalFisico.HoraConexao, cultura);
        }
        else
        {
            LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820051026)));
            // Stored in the default DateTime.ToString format, for later calls to parse.
            Aplicacao.TerminalFisico.HoraConexao = DateTime.Now.ToString();
        }

        DateTime fimJanela = horaConexao.AddMinutes(10d);

        // Only TimeOfDay is compared. A call at 02:05, with the last reconnect dated yesterday,
        // returns true and stamps today. A window starting after 23:50 wraps past midnight, so its
        // end is earlier than its start and this test cannot pass.
        if (horaConexao.TimeOfDay <= DateTime.Now.TimeOfDay
            && fimJanela.TimeOfDay >= DateTime.Now.TimeOfDay
            && ultimaReconexao.Date < DateTime.Now.Date)
        {
            ultimaReconexao = DateTime.Now;
            LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820051096), ultimaReconexao));
            return true;
        }

        // A window missed today (first call after 02:10) is stamped so it is counted only once per
        // day.
        if (ultimaReconexao.Date < DateTime.Now.Date && fimJanela.TimeOfDay < DateTime.Now.TimeOfDay)
        {
            ultimaReconexao = DateTime.Now;
            // While the counter is 3 or below, it is incremented and saved and the method returns
            // false. Once it is above 3, a missed window returns true. The counter resets only on
            // a successful check.
            if (Aplicacao.TentativasReconexao > 3)
            {
                LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820051158), ultimaReconexao));
                return true;
            }

            Aplicacao.TentativasReconexao++;
            LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820051232)));
            SalvaParametros(StringDecoder.DecodeString(-1820051267));
        }

        return false;
    }

    private static string SimNao(bool valor)
    {
        // Picks one of two text labels for logging a boolean setting.
        return valor ? StringDecoder.DecodeString(-1820049553) : StringDecoder.DecodeString(-1820049573);
    }

    private static bool ExisteBanco(ISession session)
    {
        // The file path is built by plain concatenation of the data folder, the connection's
        // DataSource and a suffix; no separator is added.
        return NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringDecoder.DecodeString(-1820057424));
    }

    private static void ExibeErroBanco()
    {
        ExibeErro(string.Format(StringDecoder.DecodeString(-1820057526)));
    }

    private static void SalvaParametros(string mensagemLog, bool registraSaida = false)
    {
        // Every call opens its own session, checks that the database file exists, then saves all
        // of Aplicacao's parameters.
        using (ISession session = NHibernateHelper.OpenSession())
        {
            if (!ExisteBanco(session))
            {
                ExibeErroBanco();
                LogHelper.Trace(mensagemLog);
                // registraSaida chooses ExitApplication, which logs before exiting, over a direct
                // exit.
                if (registraSaida)
                {
                    ExitApplication();
                }
                else
                {
                    Environment.Exit(-1);
                }
            }
            Aplicacao.Save(new ParametroDAO(session));
        }
    }

    private static void ExibeErro(string mensagem)
    {
        MessageDialog.Show(Aplicacao.NomeVersao, mensagem, false,
            StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816),
            InfoDialogImage.Error, false);
    }

    private static bool? PerguntaErro(string mensagem)
    {
        // Returns the nullable dialog result. Callers treat only true as yes, and null the same as
        // no.
        return MessageDialog.Show(Aplicacao.NomeVersao, mensagem, true,
            StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816),
            InfoDialogImage.Error, false, true);
    }
}
