/*
 * Keeps the WPF client's appearance and terminal settings in step with a server. It downloads and
 * checks a zipped theme, then swaps resource dictionaries in Application.Current.Resources. It
 * also runs the update check, which sends the installed versions and theme through the SDK and
 * then either applies the returned settings or hands off to AppUpdateInstaller. Shared state lives
 * in static Aplicacao properties; the Apply*Setting methods copy a response value there and save
 * the parameter set through ParametroDAO in a new NHibernate session. The brand dictionary is
 * merged before the ambiente one, so the ambiente dictionary, added last, wins for keys both
 * define.
 */
using AtualizadorPGWebLib;
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common;
using Common.Crypto;
using Common.Extensions;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using Zenriria.Lib.Services;
using NHibernate;
using SDKGartaFen;
using SDKGartaFen.Entities;
using SDKGartaFen.ValueObjects.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

internal static class ApplicationUpdater
{
    /// <summary>
    /// Builds a new relative Uri on each call. Uri's == operator compares by value, so
    /// RemoveMergedDictionary and IsLastMergedDictionary still match a dictionary that was added
    /// with an earlier instance.
    /// </summary>
    public static System.Uri GetDefaultThemeUri()
    {
        return new Uri(StringResources.Get(-1863655150), UriKind.Relative);
    }

    /// <summary>
    /// Starts from the default theme Uri and replaces it with the first matching file from the
    /// extracted theme zip once the zip's MD5 matches Tema.Hash. Any exception is logged, shown in
    /// a dialog, and answered with the default theme. It then swaps the merged brand dictionary and
    /// records the theme hash, which lets a later call with the same hash skip all of this.
    /// </summary>
    public static void ApplyBrandTheme()
    {
        Uri _gartaFenBrandThemeUri = GetDefaultThemeUri();
        try
        {
            // This return sits inside the try, so it also skips the dictionary swap below. A null
            // Tema together with a null stored hash counts as a match, so in that case nothing is
            // merged at all.
            if (Aplicacao.GartaFenBrandThemeHash == Aplicacao.Tema?.Hash)
                return;
            // Only a theme with a positive Id is downloaded; otherwise the default Uri set above
            // is kept and merged below.
            if (Aplicacao.Tema != null && Aplicacao.Tema.Id > 0)
            {
                DownloadTheme();
                // The local file name is the last segment of Tema.Path, which is the same name
                // DownloadTheme writes under DiretorioTemas.
                String _file_path = Path.Combine(Aplicacao.DiretorioTemas, Path.GetFileName(Aplicacao.Tema.Path));
                // If the file is still absent after the download, no error is raised and the
                // default Uri is merged.
                if (File.Exists(_file_path))
                {
                    String _hash = new Hash(Hash.ServiceProviderEnum.MD5CryptoServiceProvider).GetHashOverFile(_file_path);
                    // A digest mismatch is turned into an InvalidDataException so that the catch
                    // logs it, shows the error dialog and falls back to the default theme. The
                    // comparison ignores case because hex digests can differ only in letter case.
                    if (!string.Equals(Aplicacao.Tema.Hash, _hash, StringComparison.InvariantCultureIgnoreCase))
                        throw new InvalidDataException();
                    string _directory_path = Aplicacao.DiretorioTema;
                    // Deletes the previous extraction first, so files from an older theme cannot
                    // remain next to the new ones.
                    if (Directory.Exists(_directory_path))
                        Directory.Delete(_directory_path, true);
                    ZipFile.ExtractToDirectory(_file_path, _directory_path, true);
                    // Only the first file matching the resource search pattern becomes the theme
                    // source; the order of GetFiles results is not sorted here.
                    string[] _files = Directory.GetFiles(_directory_path, StringResources.Get(-1863655099));
                    // An archive with no matching file clears Aplicacao.Tema. As a result the
                    // default Uri is merged and the recorded hash becomes null.
                    if (_files.Length == 0)
                        Aplicacao.Tema = null;
                    else
                    {
                        // An absolute file Uri is needed because the dictionary is loaded from the
                        // extracted folder on disk, not from application resources.
                        _gartaFenBrandThemeUri = new Uri(_files[0], UriKind.Absolute);
                        ResourceDictionary _resourceDictionary = new ResourceDictionary();
                        _resourceDictionary.Source = _gartaFenBrandThemeUri;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.Get(-1863655080), ex);
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.Get(-1863655042) + ex.Message, false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
            _gartaFenBrandThemeUri = GetDefaultThemeUri();
        }
        // The old brand dictionary is removed by Uri before the new one is added, so repeated
        // calls do not stack brand dictionaries.
        if (Aplicacao.GartaFenBrandThemeUri != null)
            RemoveMergedDictionary(Aplicacao.GartaFenBrandThemeUri);
        Aplicacao.GartaFenBrandThemeUri = _gartaFenBrandThemeUri;
        // Recording the applied hash is what makes the early return at the top work on the next
        // call.
        Aplicacao.GartaFenBrandThemeHash = Aplicacao.Tema?.Hash;
        if (Aplicacao.GartaFenBrandThemeUri == null)
            return;
        Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = Aplicacao.GartaFenBrandThemeUri });
        // ApplyAmbiente returns early only when its dictionary is already the last merged one.
        // Because the brand dictionary was just appended, the ambiente dictionary is removed and
        // appended again, so its keys still override the brand's.
        ApplyAmbiente(Aplicacao.GartaFenAmbiente);    // Para pegar o theme específico da whitelabel com a cor
    }

    /// <summary>
    /// Runs the async download through SyncTaskRunner.RunSync, unlike DownloadThemeAsync, which
    /// skips files already on disk. ApplyBrandTheme checks for the file right after this call, so
    /// it relies on the file being written when this returns. Aplicacao.Tema must not be null.
    /// </summary>
    internal static void DownloadTheme()
    {
        // The application's one HttpClient is shared (the update downloads use it too), so it is not disposed here.
        SyncTaskRunner.RunSync(async () =>
        {
            await Aplicacao.ApplicationHttpClient.DownloadDataAsync(Aplicacao.Tema.Path, Path.Combine(Aplicacao.DiretorioTemas, Path.GetFileName(Aplicacao.Tema.Path)));
        });
    }

    /// <summary>
    /// Does nothing when Aplicacao.Tema is null. If a file with the theme's name already exists in
    /// DiretorioTemas and its MD5 matches Tema.Hash, only a trace is logged. If the file is missing
    /// or the digest differs, it downloads again to that same path.
    /// </summary>
    internal static async Task DownloadThemeAsync()
    {
        LogHelper.Trace(StringResources.Get(-1863655016));
        if (Aplicacao.Tema != null)
        {
            String _file_path = Path.GetFileName(Aplicacao.Tema.Path);
            _file_path = Path.Combine(Aplicacao.DiretorioTemas, _file_path);
            if (File.Exists(_file_path))
            {
                String _hash;
                _hash = new Hash(Hash.ServiceProviderEnum.MD5CryptoServiceProvider).GetHashOverFile(_file_path);
                // Calling Equals on Tema.Hash needs the hash to be non-null whenever the file
                // exists; a null hash throws here.
                if (Aplicacao.Tema.Hash.Equals(_hash, StringComparison.InvariantCultureIgnoreCase))
                {
                    LogHelper.Trace(StringResources.Get(-1863654990));
                    return;
                }
            }
            using (HttpClient _httpClient = Aplicacao.ApplicationHttpClient)
            {
                LogHelper.Trace(StringResources.Get(-1863654922));
                await _httpClient.DownloadDataAsync(Aplicacao.Tema.Path, _file_path);
            }
        }
    }

    /// <summary>
    /// Maps each listed environment to its own relative dictionary Uri. CPAY_AMBIENTE_DESCONHECIDO
    /// and any value not listed give null, which ApplyAmbiente treats as no environment dictionary.
    /// </summary>
    public static System.Uri GetAmbienteUri(SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE ambiente)
    {
        switch (ambiente)
        {
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_WHITELABEL:
                return new Uri(StringResources.Get(-1863647600), UriKind.Relative);
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_GARTAFEN:
                return new Uri(StringResources.Get(-1863647545), UriKind.Relative);
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_GARTAFEN_BRASIL:
                return new Uri(StringResources.Get(-1863647520), UriKind.Relative);
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_DESENVOLVIMENTO:
                return new Uri(StringResources.Get(-1863647726), UriKind.Relative);
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_TESTE:
                return new Uri(StringResources.Get(-1863647670), UriKind.Relative);
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_PROVISORIO:
                return new Uri(StringResources.Get(-1863647620), UriKind.Relative);
            case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_DESCONHECIDO:
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Keeps the ambiente dictionary as the last merged dictionary. Example: after ApplyBrandTheme
    /// appends its dictionary, the same ambiente Uri is no longer last, so it is removed and
    /// appended again instead of returning early.
    /// </summary>
    public static void ApplyAmbiente(SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE ambiente)
    {
        Uri _gartaFenAmbienteUri = GetAmbienteUri(ambiente);
        if (Aplicacao.GartaFenAmbienteUri == _gartaFenAmbienteUri && IsLastMergedDictionary(_gartaFenAmbienteUri))
            return;
        if (Aplicacao.GartaFenAmbienteUri != null)
            RemoveMergedDictionary(Aplicacao.GartaFenAmbienteUri);
        Aplicacao.GartaFenAmbienteUri = _gartaFenAmbienteUri;
        // A null Uri leaves no ambiente dictionary merged, and GartaFenAmbienteUri records null,
        // so the next call only adds one.
        if (Aplicacao.GartaFenAmbienteUri == null)
            return;
        Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = Aplicacao.GartaFenAmbienteUri });
    }

    /// <summary>
    /// Compares by Uri value, so a freshly built Uri with the same text matches. An empty
    /// MergedDictionaries collection gives false, which forces ApplyAmbiente to add.
    /// </summary>
    internal static bool IsLastMergedDictionary(Uri uri)
    {
        ResourceDictionary _lastDictionary;
        _lastDictionary = Application.Current.Resources.MergedDictionaries.LastOrDefault();
        if (_lastDictionary == null)
            return false;
        return _lastDictionary.Source == uri;
    }

    /// <summary>
    /// Removes only the first dictionary whose Source equals the Uri. An unknown Uri is ignored, so
    /// callers can call this without checking first.
    /// </summary>
    internal static void RemoveMergedDictionary(Uri uri)
    {
        ResourceDictionary _dictionary;
        _dictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(s => s.Source == uri);
        if (_dictionary == null)
            return;
        Application.Current.Resources.MergedDictionaries.Remove(_dictionary);
    }

    /// <summary>
    /// Sends the app, theme, OS, PGWebLib and interface versions with the session id to
    /// sdk.VerificarAtualizacaoApp and acts on the reply. It returns true once the reply has been
    /// handled: settings applied, or an install or download started. silent chooses the *Silently
    /// installer methods, and callback is passed through to the installer. Exceptions are logged
    /// and shown, then the process exits, because Environment.Exit does not return.
    /// </summary>
    internal static bool RunUpdateCheck(SDKGartaFen.SDKGartaFen sdk, Action callback, bool silent)
    {
        LogHelper.Trace(StringResources.Get(-1863647338));
        AtualizacaoAppResponse _response = null;
        String _msg = null;
        bool _unauthorized = false;
        try
        {
            // Faz requisição
            var _updateAppRequest = new AtualizacaoAppRequest()
            {
                Aplicativo = new CPayApiAplicativo()
                {
                    Versao = Aplicacao.Versao,
                },
                Tema = Aplicacao.Tema is null ? null : new CPayApiTema()
                {
                    Id = Aplicacao.Tema.Id,
                    Hash = Aplicacao.Tema.Hash,
                },
                Environment = new CPayApiEnvironment()
                {
                    OSVersion = Aplicacao.OSVersion,
                },
                PGWebLibFile = new PGWebLibFile()
                {
                    Versao = PGWebLib.PW_fVersion(),
                },
                versaoInterface = Aplicacao.VersaoInterface,
                sessionIdTopaz = Aplicacao.SessionId,
            };

            _response = sdk.VerificarAtualizacaoApp(Aplicacao.TerminalFisicoKey, Aplicacao.Versao, Aplicacao.OSVersion, _updateAppRequest);
            
            // A null reply or any non-200 status picks a message, logs it and shows it. It then
            // saves the parameters and either exits or returns true, so the app keeps running with
            // its stored settings.
            if (_response is null || _response.StatusCode != 200)
            {
                if (_response == null)
                    _msg = StringResources.Get(-1863647306);
                else if (_response.StatusCode == 401)
                {
                    // On 401 the database file is moved aside and the data folders are deleted
                    // before anything else. The flag set below then forces an exit further down.
                    BackupDatabase(true);
                    _unauthorized = true;
                    _msg = StringResources.Get(-1863647237);
                }
                else if (_response.StatusCode == 403)
                    _msg = string.Format(StringResources.Get(-1863647456));
                else if (string.IsNullOrEmpty(_response.Message))
                    _msg = StringResources.Get(-1863648183);
                else
                    _msg = _response.Message;
                if (!string.IsNullOrEmpty(_msg))
                    LogHelper.Trace(StringResources.Get(-1863648170) + _msg);
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.Get(-1863647872) + _msg, false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                using (var _session = NHibernateHelper.OpenSession())
                {
                    // Exits when the local database file is missing or the terminal got a 401.
                    // Otherwise the current Aplicacao parameters are saved.
                    if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)) || _unauthorized)
                    {
                        InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                        LogHelper.Trace(StringResources.Get(-1863647795));
                        ExitApplication();
                    }
                    Aplicacao.Save(new ParametroDAO(_session));
                }
                // When TerminalFisicoIsGartaFen is set, a failed check ends the process; other
                // terminals continue.
                if (Aplicacao.TerminalFisicoIsGartaFen || _unauthorized)
                    ExitApplication();
                else
                    return true;
            }
            if (!String.IsNullOrEmpty(_response.Mensagem))
                LogHelper.Trace(StringResources.Get(-1863647757) + _response.Mensagem);
            // Parametro.valor must parse as an integer. Convert.ToInt32 throws on a non-numeric
            // value, and that exception reaches the catch, which exits.
            if (_response.Parametro != null && !string.IsNullOrEmpty(_response.Parametro.valor))
                Aplicacao.RobotAtualizacaoAppInterval = Convert.ToInt32(_response.Parametro.valor);
            // A successful reply resets the reconnect counter that ScheduleUpdateCheck increments.
            Aplicacao.TentativasReconexao = 0;
            // horaConexao becomes the anchor time that ScheduleUpdateCheck parses to compute the
            // next run.
            Aplicacao.TerminalFisico.HoraConexao = _response.horaConexao.ToString();
            if (_response.PGWebLibFile != null && !string.IsNullOrEmpty(_response.PGWebLibFile.NovaVersao))
            {
                var _PGWebLib = new Principal_PGWebLib();
                // Atualizar PGWeb
                if (silent)
                    AppUpdateInstaller.UpdatePGWebLibSilently(_response);
                else
                    AppUpdateInstaller.UpdatePGWebLib(_response, callback);
                // The environment setup reads Aplicacao.PGWebLib.ExisteAtualizacao only after the
                // installer call has returned.
                _PGWebLib.ConfiguraVariaveisAmbiente(Aplicacao.PGWebLib.ExisteAtualizacao);
            }
            // No new app version: any stored pending install is cleared, the config timers are
            // disposed (null-safe), and the server settings are applied. ApplyTheme runs first,
            // and when the theme changed it relaunches and exits, so the settings after it are not
            // applied in this process.
            if (!_response.Aplicativo.NovaVersao)
            {
                // Se existia Agendamento e a atualização já está feita, apaga informações do mesmo
                Aplicacao.ExisteAgendamento = false;
                Aplicacao.PathAplicativoParaInstalar = String.Empty;
                Aplicacao.IdAplicativoParaInstalar = 0;
                Aplicacao.NomeAplicativoParaInstalar = String.Empty;
                ConfigViewModel.startupTimer?.Dispose();
                ConfigViewModel.pingTimer?.Dispose();
                ApplyTheme(_response);
                ApplyAcataSetting(_response);
                ApplyPendenciaSetting(_response);
                ApplyTecladoVirtualSetting(_response);
                ApplyPinpadSetting(_response);
                ApplyControleUsuarios(_response, sdk);
                return true;
            }
            // A new version is first recorded as pending. It is installed now only if the stored
            // pending path is set, its Id matches this response and CanInstall allows it.
            // Otherwise the package is downloaded, silently or with UI depending on silent.
            String _path_file_app_new = _response.Aplicativo.Path;
            String _name_file_app_new = Path.GetFileName(_path_file_app_new);
            // Salva no banco caso necessário download do patch
            AppUpdateInstaller.SavePendingUpdate(_path_file_app_new, _name_file_app_new, _response.Aplicativo.Id, _response.Aplicativo.AtualizacaoObrigatoria, _response.Aplicativo.PermiteAgendamento);
            // Instala caso já execução seja para instalar
            if (!String.IsNullOrEmpty(Aplicacao.PathAplicativoParaInstalar) && Aplicacao.IdAplicativoParaInstalar == _response.Aplicativo.Id
                && AppUpdateInstaller.CanInstall())
            {
                AppUpdateInstaller.InstallUpdate(_response, callback);
                return true;
            }
            if (silent)
                AppUpdateInstaller.DownloadUpdateSilently(_response, callback);
            else
                AppUpdateInstaller.DownloadUpdate(_response, callback);
            return true;
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.Get(-1863647967), ex);
            LogHelper.Trace(StringResources.Get(-1863653494));
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863647918), ex.Message), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
            ExitApplication();
        }
        return false;
    }

    /// <summary>
    /// Copies usaPinpad into Aplicacao, logs it as enabled or disabled, and saves the parameters. A
    /// missing database file exits through ExitApplication; a null response changes nothing.
    /// </summary>
    internal static void ApplyPinpadSetting(AtualizacaoAppResponse response)
    {
        const bool habilitado = true;
        if (response == null)
            return;
        LogHelper.Trace(string.Format(StringResources.Get(-1863648616),
            (response.usaPinpad == habilitado) ? StringResources.Get(-1863648568) : StringResources.Get(-1863648588)));
        Aplicacao.TerminalFisicoUsaPinPad = response.usaPinpad;
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863648547));
                ExitApplication();
            }
            Aplicacao.Save(new ParametroDAO(_session));
        }
    }

    /// <summary>
    /// Same steps as ApplyPinpadSetting for habAcataDesfazimento. On a missing database it calls
    /// Environment.Exit directly, so the exit trace from ExitApplication is not written.
    /// </summary>
    internal static void ApplyAcataSetting(AtualizacaoAppResponse response)
    {
        const bool habilitado = true;
        if (response == null)
            return;
        LogHelper.Trace(string.Format(StringResources.Get(-1863648743),
            (response.habAcataDesfazimento == habilitado) ? StringResources.Get(-1863648568) : StringResources.Get(-1863648588)));
        Aplicacao.TerminalFisicoHabilitaAcataDesfazimento = response.habAcataDesfazimento;
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863648691));
                Environment.Exit(-1);
            }
            Aplicacao.Save(new ParametroDAO(_session));
        }
    }

    /// <summary>
    /// The != false test makes any value other than false count as enabled. If the field is a
    /// nullable bool, null is therefore stored as enabled.
    /// </summary>
    internal static void ApplyPendenciaSetting(AtualizacaoAppResponse response)
    {
        if (response == null)
            return;
        LogHelper.Trace(string.Format(StringResources.Get(-1863648383),
            (response.habResolucaoPendencia != false) ? StringResources.Get(-1863648568) : StringResources.Get(-1863648588)));
        Aplicacao.TerminalFisicoHabResolucaoPendencia = (response.habResolucaoPendencia != false);
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863648336));
                Environment.Exit(-1);
            }
            Aplicacao.Save(new ParametroDAO(_session));
        }
    }

    /// <summary>
    /// Same steps as ApplyPinpadSetting for habTecladoVirtual, exiting directly through
    /// Environment.Exit when the database file is missing.
    /// </summary>
    internal static void ApplyTecladoVirtualSetting(AtualizacaoAppResponse response)
    {
        const bool habilitado = true;
        if (response == null)
            return;
        LogHelper.Trace(string.Format(StringResources.Get(-1863648505),
            (response.habTecladoVirtual == habilitado) ? StringResources.Get(-1863648568) : StringResources.Get(-1863648588)));
        Aplicacao.TerminalFisicoHabTecladoVirtual = response.habTecladoVirtual;
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863648450));
                Environment.Exit(-1);
            }
            Aplicacao.Save(new ParametroDAO(_session));
        }
    }

    /// <summary>
    /// Builds the user-control setting from the response; when ControleUsuarios.Create returns
    /// null, nothing is saved or imported. When the control is enabled, this terminal's users are
    /// fetched from the SDK by the control's Id. Otherwise an empty list is passed, and in both
    /// cases UsersViewModel.ImportUsersIfEmpty receives the open session.
    /// </summary>
    internal static void ApplyControleUsuarios(AtualizacaoAppResponse response, SDKGartaFen.SDKGartaFen sdk)
    {
        const bool habilitado = true;
        if (response == null)
            return;
        // The log treats a missing controleUsuarios block as disabled, so this line never
        // dereferences null.
        LogHelper.Trace(string.Format(StringResources.Get(-1863648399), (response.controleUsuarios != null && response.controleUsuarios.habControleUsuarios ? StringResources.Get(-1863648568) : StringResources.Get(-1863648588))));
        Aplicacao.ControleUsuario = ControleUsuarios.Create(response.controleUsuarios);
        if (Aplicacao.ControleUsuario != null)
        {
            using (var _session = NHibernateHelper.OpenSession())
            {
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
                {
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                    LogHelper.Trace(StringResources.Get(-1863649110));
                    Environment.Exit(-1);
                }
                
                var usuarios = new List<Usuarios>();

                Aplicacao.Save(new ParametroDAO(_session));
                if (Aplicacao.ControleUsuario?.HabControleUsuarios == habilitado)
                {
                    usuarios = Usuarios.Create(sdk.UsuariosGetByControleUsuariosId(Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id));
                }
                UsersViewModel.ImportUsersIfEmpty(_session, usuarios);
            }
        }
    }

    /// <summary>
    /// The theme counts as changed in three cases. First, there is no local theme (null or Id 0)
    /// and the server sends one. Second, there is a local theme and the server sends none. Third,
    /// the hash (ignoring case), whitelabel flag or whitelabel URL differs. On a change it stores
    /// and saves the new theme, deletes files under DiretorioTemas, starts a new copy of the
    /// current executable and exits. The new theme is therefore picked up by a new process rather
    /// than swapped in place.
    /// </summary>
    internal static void ApplyTheme(AtualizacaoAppResponse response)
    {
        if (response == null)
            return;
        bool _changed = false;
        Tema _response_tema = ThemeMapper.MapTheme(response.Tema);
        if (Aplicacao.Tema == null || Aplicacao.Tema.Id == 0)
        {
            if (_response_tema == null)
                return;
            _changed = true;
        }
        else if (_response_tema == null)
            _changed = true;
        else if (!Aplicacao.Tema.Hash.Equals(response.Tema.Hash, StringComparison.InvariantCultureIgnoreCase) ||
                 Aplicacao.Tema.ShouldUseWhitelabelUrl != response.Tema.ShouldUseWhitelabelUrl ||
                 Aplicacao.Tema.WhitelabelUrl != response.Tema.WhitelabelUrl)
            _changed = true;
        if (!_changed)
            return;
        LogHelper.Trace(string.Format(StringResources.Get(-1863649025), ((Aplicacao.Tema == null) ? string.Empty : Aplicacao.Tema.Nome), ((_response_tema == null) ? string.Empty : _response_tema.Nome)));
        Aplicacao.Tema = _response_tema;
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863649260));
                Environment.Exit(-1);
            }
            Aplicacao.Save(new ParametroDAO(_session));
        }
        DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioTemas, -1, null);
        // The new instance is started before this one ends; ExitApplication terminates the
        // process, so nothing after it runs.
        Process.Start(Process.GetCurrentProcess().MainModule.FileName);
        ExitApplication();
        return;
    }

    /// <summary>
    /// Fetches the descriptions between VersaoAnterior and VersaoAtualizada and shows them on the
    /// UI thread. Dispatcher.Invoke waits for the view call to finish. A null reply, a non-200
    /// status or an exception is only logged, never shown.
    /// </summary>
    internal static void ShowVersionMessages(SDKGartaFen.SDKGartaFen sdk)
    {
        LogHelper.Trace(StringResources.Get(-1863649195));
        try
        {
            // Faz requisição
            CelularAppGetDescricaoResponse _response = sdk.GetDescricaoByVersaoApp(Aplicacao.TerminalFisicoKey, Aplicacao.VersaoAnterior, Aplicacao.VersaoAtualizada);
            if (_response == null || _response.StatusCode != 200)
                LogHelper.Trace(StringResources.Get(-1863649162), _response == null ? string.Empty : _response.StatusCode.ToString());
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    VersionMessagesView.Show(_response.VersionMessages);
                }));
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.Get(-1863648810), ex);
        }
    }

    /// <summary>
    /// Blocks until the application is ready and, for TerminalFisicoIsGartaFen terminals, PGWebLib
    /// is ready too. Each failed check shows a dialog. A true answer restarts the loop from the
    /// first check; false or a closed dialog (null) exits.
    /// </summary>
    internal static void HandleInstallLoop()
    {
        while (true)
        {
            // State is refreshed before each check, so changes made while a dialog was open are
            // seen on the retry.
            UpdateState.Refresh();
            if (!UpdateState.IsApplicationReady())
            {
                bool? _continuarExecucao = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, StringResources.Get(-1863648988), true, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false, true);
                if (_continuarExecucao ?? false)
                {
                    continue;
                }
                ExitApplication();
            }
            UpdateState.Refresh();
            if (!UpdateState.IsPGWebLibReady() && Aplicacao.TerminalFisicoIsGartaFen)
            {
                bool? _continuarExecucao = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, StringResources.Get(-1863648918), true, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false, true);
                if (_continuarExecucao ?? false)
                {
                    continue;
                }
                ExitApplication();
            }
            break;
        }
    }

    /// <summary>
    /// Renames the database file, in a subfolder of ApplicationDataFolder, to a name built from a
    /// format string, the current time and the database name. File.Move throws if the source file
    /// is missing or the target name already exists. With deleteData, the same-named subfolder
    /// under DiretorioQuadaNexWeb is deleted; a further directory named by a resource string is
    /// deleted in either case.
    /// </summary>
    internal static void BackupDatabase(bool deleteData)
    {
        LogHelper.Trace(StringResources.Get(-1863649621));
        string _db_path_origem = Path.Combine(Aplicacao.ApplicationDataFolder, StringResources.Get(-1863649616), Aplicacao.DatabaseName);
        string _db_path_destino = Path.Combine(Aplicacao.ApplicationDataFolder, StringResources.Get(-1863649616), String.Format(StringResources.Get(-1863649595),
            DateTime.Now.ToString(StringResources.Get(-1863649573)), Aplicacao.DatabaseName));
        File.Move(_db_path_origem, _db_path_destino);
        string _prnprj_path_origem = Path.Combine(Aplicacao.DiretorioQuadaNexWeb, StringResources.Get(-1863649616));
        if (deleteData)
            DependencyInstaller.DeleteDirectory(_prnprj_path_origem, true);
        DependencyInstaller.DeleteDirectory(StringResources.Get(-1863649561), true);
    }

    /// <summary>
    /// Logs a trace, then ends the process with code -1. Environment.Exit does not return, so
    /// callers never continue past this call.
    /// </summary>
    internal static void ExitApplication()
    {
        LogHelper.Trace(StringResources.Get(-1863653494));
        Environment.Exit(-1);
    }

    /// <summary>
    /// Any code other than 10 triggers the error path, including null, because a lifted comparison
    /// of null with 10 is unequal. RestartApplication backs up the database with data deletion and
    /// exits; it does not start a new process itself.
    /// </summary>
    internal static void HandleErrorCode(int? errorCode)
    {
        const int codigoEsperado = 10;
        if (errorCode != codigoEsperado)
        {
            LogHelper.Error(String.Format(StringResources.Get(-1863649780), errorCode));
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.Get(-1863649686), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
            RestartApplication();
        }
    }

    internal static void RestartApplication()
    {
        BackupDatabase(true);
        ExitApplication();
    }

    /// <summary>
    /// Resets TerminalFisicoUsaPinPad and records where the library files sit beside the program.
    /// If an update is staged and permission is granted, it moves the staged 32-bit and 64-bit
    /// files over the installed ones. Without permission, an activated terminal returns early and
    /// skips the environment setup.
    /// </summary>
    public static void ConfigurePGWebLib()
    {
        Aplicacao.TerminalFisicoUsaPinPad = false;
        Principal_PGWebLib _PGWebLib = new Principal_PGWebLib();
        // O PGWeb instalado é o que está ao lado do programa
        PGWebLib.PW_FileIsExist(out string caminhoApp, out string caminhoAppX64, true);
        Aplicacao.PGWebLib.CaminhoApp = caminhoApp;
        Aplicacao.PGWebLib.CaminhoApp_x64 = caminhoAppX64;
        // Se tiver arquivos da atualizacao do PGWeb
        if (Aplicacao.PGWebLib.ExisteAtualizacao)
        {
            // Existe a permissão de move arquivo
            if (_PGWebLib.ObtemPermissao())
            {
                try
                {
                    // Move o PGWeb
                    File.Move(Aplicacao.PGWebLib.CaminhoAtualizacao, Aplicacao.PGWebLib.CaminhoApp, true);
                    File.Move(Aplicacao.PGWebLib.CaminhoAtualizacao_x64, Aplicacao.PGWebLib.CaminhoApp_x64, true);
                    Aplicacao.PGWebLib.ExisteAtualizacao = false;
                }
                catch (FileNotFoundException ex)
                {
                    // A missing staged file clears ExisteAtualizacao, so the move is not attempted
                    // again. Other exceptions below leave the flag set.
                    Aplicacao.PGWebLib.ExisteAtualizacao = false;
                    LogHelper.Error(StringResources.Get(-1863649332) + ex.Message);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(StringResources.Get(-1863649332) + ex.Message);
                }
            }
            else
            {
                if (Aplicacao.Ativada)
                    return;
            }
        }
        // Inicia PGWeb
        if (!_PGWebLib.ConfiguraVariaveisAmbiente(Aplicacao.PGWebLib.ExisteAtualizacao))
        {
            // A criação do PGWeb é obrigatório para o uso do app
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.Get(-1863649304), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
            // Without a working library setup the app cannot run, so this exits after the dialog
            // instead of returning.
            Environment.Exit(-1);
        }
    }

    /// <summary>
    /// Computes the milliseconds until the next daily update check, anchored on the time of day of
    /// the last connection. Example: now 10:00 with an anchor of 08:00 today gives a diff of 7200
    /// s, and 86400 − 7200 = 79200 s, stored as 79,200,000 ms, which means 08:00 tomorrow. An
    /// anchor of 14:00 today gives 14400 s, stored as 14,400,000 ms. The moved anchor is written
    /// back and saved.
    /// </summary>
    public static void ScheduleUpdateCheck()
    {
        DateTime _tempoUltimaExecucao;
        DateTime _now = DateTime.Now;
        if (!string.IsNullOrEmpty(Aplicacao.TerminalFisico.HoraConexao))
            _tempoUltimaExecucao = Convert.ToDateTime(Aplicacao.TerminalFisico.HoraConexao);
        else
            _tempoUltimaExecucao = _now;
        // An anchor from an earlier day is moved onto today's date with its time kept; 08:00
        // yesterday becomes 08:00 today.
        if (_tempoUltimaExecucao.Date < _now.Date)
            _tempoUltimaExecucao = _now.Date + _tempoUltimaExecucao.TimeOfDay;
        if (_tempoUltimaExecucao.Month < _now.Month)
            _tempoUltimaExecucao = _tempoUltimaExecucao.AddMonths(_now.Month - _tempoUltimaExecucao.Month);
        if (_tempoUltimaExecucao.Year < _now.Year)
            _tempoUltimaExecucao = _tempoUltimaExecucao.AddYears(_now.Year - _tempoUltimaExecucao.Year);
        // Comparando os dias
        int _compareResult = DateTime.Compare(_now, _tempoUltimaExecucao);
        if (_compareResult < 0)
            // menor que 0 (negativo): _tempoUltimaExecucao > dt mm/dd/aaaa hh:mm:ss
            Aplicacao.RoboAtualizacaoAppInvervalHora = _tempoUltimaExecucao.Subtract(_now).TotalSeconds;
        else if (_compareResult == 0)
            // 0: _tempoUltimaExecucao =  dt mm/dd/aaaa hh:mm:ss
            Aplicacao.RoboAtualizacaoAppInvervalHora = 24 * 60 * 60;
        else
        {
            // maior que 0 (positivo): _tempoUltimaExecucao < dt mm/dd/aaaa hh:mm:ss
            TimeSpan _diff = _now.Subtract(_tempoUltimaExecucao);
            Aplicacao.RoboAtualizacaoAppInvervalHora = 24 * 60 * 60 - _diff.TotalSeconds;//  24 * 60 * 60 = dia
        }
        // Counts scheduling passes; a successful RunUpdateCheck resets this to 0.
        Aplicacao.TentativasReconexao++;
        // Transforma em milisegundos
        Aplicacao.RoboAtualizacaoAppInvervalHora *= 1000;
        // Saves the anchor after it was moved onto today, so the next call starts from that value;
        // Convert.ToDateTime parses it back using the current culture.
        Aplicacao.TerminalFisico.HoraConexao = _tempoUltimaExecucao.ToString();
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863649488));
                Environment.Exit(-1);
            }
            Aplicacao.Save(new ParametroDAO(_session));
        }
    }

    /// <summary>
    /// Applies themeUri only while the stored primeiraInstalacao flag is false. It replaces the
    /// brand dictionary and re-applies the ambiente so that dictionary stays last. It then sets the
    /// flag and saves it, so later calls leave the dictionaries untouched.
    /// </summary>
    private static void ApplyFirstInstallTheme(Uri themeUri)
    {
        using (var _session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + _session.Connection.DataSource + StringResources.Get(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.Get(-1863652971)), false, StringResources.Get(-1863651398), StringResources.Get(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.Get(-1863649424));
                Environment.Exit(-1);
            }
            Aplicacao.RecuperaPrimeiraInstalcao(new ParametroDAO(_session));
            if (!Aplicacao.primeiraInstalacao)
            {
                RemoveMergedDictionary(Aplicacao.GartaFenBrandThemeUri);
                Aplicacao.GartaFenBrandThemeUri = themeUri;
                Aplicacao.GartaFenBrandThemeHash = Aplicacao.Tema?.Hash;
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = Aplicacao.GartaFenBrandThemeUri });
                ApplyAmbiente(Aplicacao.GartaFenAmbiente);    // Para pegar o theme específico da whitelabel com a cor
                Aplicacao.primeiraInstalacao = true;
                Aplicacao.SalvaPrimeiraInstalacao(new ParametroDAO(_session));
            }
        }
    }
}
