/*
 * Starts the WPF application and decides which first window to open. OnApplicationStartup exits
 * early when the deprecated application is running, when the parameterless FormsUtil check returns
 * true, or when the executable's Authenticode check fails. It then binds ApplicationHost to the
 * dispatcher and awaits InitializeAsync. InitializeAsync wires lifetime and exception events,
 * prepares the data and log folders, configures log4net, loads Aplicacao parameters through
 * NHibernate, verifies activation, upgrades the database version, purges old records and opens the
 * first window. OnStartup then handles an "atualizacao" command-line argument by requesting a
 * manual update. Most helpers open their own short NHibernate session and call VerificarBanco
 * first.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Threading.Tasks;
using log4net.Config;
using log4net;
using Microsoft.Win32;
using NHibernate;
using DAO.GartaFen;
using Zenriria.Lib.Services;
using Common.Log;
using GartaFen.Views;
using DAO.Helpers;
using BO.GartaFen.Services;
using Common.Forms;
using Common.Util;
using Common.Windows;
using Exception = System.Exception;
using SDKGartaFen.Entities;
using BO.GartaFen.Entities;
using BO.GartaFen.ValueObjects.Enums;
using SDKGartaFen.ValueObjects.Enums;

namespace App.Controls
{
    public sealed partial class MainApplication : Application
    {
        /// <summary>
        /// Read only in OnApplicationStartup; while it is false, which is the default for a static
        /// bool, the Authenticode check of the running executable is performed.
        /// </summary>
        private static bool ignorarVerificacaoAssinatura;

        #region Eventos

        //---------------------------------------------------------------
        private async void OnApplicationStartup(object sender, StartupEventArgs e)
        {
            //---------------------------------------------------------------
            SystemEvents.SessionEnding +=
                this.OnSystemSessionEnding;
            //---------------------------------------------------------------
            if (FormsUtil.VeficarExecucaoAplicacao(
                Aplicacao.DeprecatedApplicationName))
            {
                // A running instance of the deprecated application blocks startup; the dialog is
                // shown before Environment.Exit so the user learns the reason.
                MessageDialog.Show(
                    Aplicacao.NomeVersao,
                    "Aplicação: " +
                    Aplicacao.DeprecatedApplicationName +
                    " em execução",
                    false,
                    "Erro",
                    "Fechar",
                    InfoDialogImage.Error,
                    false);
                //---------------------------------------------------------------
                Environment.Exit(-1);
            }
            //---------------------------------------------------------------
            if (FormsUtil.VeficarExecucaoAplicacao())
            {
                // Unlike the check above, this parameterless check exits with code -1 without
                // showing any dialog.
                Environment.Exit(-1);
            }
            //---------------------------------------------------------------
            if (!MainApplication.ignorarVerificacaoAssinatura)
            {
                //Caso o executavel esteja com alguma mudança que não foi assinada
                if (!AuthenticodeSignature.VerifySigFile(
                    Process.GetCurrentProcess().MainModule.FileName))
                {
                    //---------------------------------------------------------------
                    LogHelper.Error("Erro na verificação Authenticode");
                    // The exit happens before ApplicationHost or the database is touched, so a
                    // failed signature check leaves no state behind.
                    Environment.Exit(-1);
                }
            }

            //---------------------------------------------------------------
            ApplicationHost.GetInstance().Initialize(
                this.Dispatcher);

            // OnApplicationStartup is async void; InitializeAsync catches its own exceptions,
            // logging them, showing a dialog and exiting.
            await MainApplication.InitializeAsync();
        }

        /// <summary>
        /// Order matters here: data and log folders must exist before log4net is configured, the
        /// database must exist before Aplicacao.Load, and Aplicacao must be loaded before
        /// activation, version and window decisions read its properties.
        /// </summary>
        private static async Task InitializeAsync()
        {
            // Registered before the try block, so ShutdownActions.Execute is registered even when
            // a later initialization step fails.
            TaskGate.Register(ShutdownActions.Execute);

            // Any exception from the steps below ends in the catch, which logs it, shows its
            // message and exits with code -1.
            try
            {
                //---------------------------------------------------------------
                SystemEvents.PowerModeChanged += MainApplication.OnPowerModeChanged;
                // These handlers only write trace lines, so they can be attached before log4net is
                // configured.
                SystemEvents.EventsThreadShutdown += MainApplication.OnEventsThreadShutdown;
                // OnProcessExit is public static and writes a closing marker to the log when the
                // process ends.
                AppDomain.CurrentDomain.ProcessExit += MainApplication.OnProcessExit;
                //---------------------------------------------------------------
                AppDomain.CurrentDomain.UnhandledException +=
                     (sender, args) => LogHelper.Error("AppDomain.UnhandledException", args.ExceptionObject as Exception);
                //---------------------------------------------------------------
                System.Windows.Threading.Dispatcher.CurrentDispatcher.UnhandledException +=
                    new DispatcherUnhandledExceptionEventHandler(
                        ExceptionHandlers.Handle);
                //---------------------------------------------------------------
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException +=
                new EventHandler<System.Threading.Tasks.UnobservedTaskExceptionEventArgs>(
                    ExceptionHandlers.Handle);
                //---------------------------------------------------------------
                bool primeiroboot;
                // Both flags come from EvaluateAppData: primeiroboot is true when no database file
                // exists after any migration, and importouDados is true when a deprecated data
                // folder existed and the new database file did not.
                bool importouDados;
                //---------------------------------------------------------------
                EvaluateAppData(out primeiroboot, out importouDados);
                //---------------------------------------------------------------
                EvaluateAppLog();
                //---------------------------------------------------------------
                GlobalContext.Properties["LogName"] = Aplicacao.DiretorioLog;

                // GlobalContext LogName is set just above so the property is already available
                // when the configuration from the embedded resource is applied.
                using (var logConfigStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("a.App.log4net.config"))
                {
                    // Configures the repository tied to the executing assembly, so LogHelper calls
                    // before this point run before any appenders from this configuration exist.
                    XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), logConfigStream);
                }

                //---------------------------------------------------------------
                LogHelper.Trace(
                    string.Empty,
                    "==========================================",
                    "====================INIT===================",
                    "==========================================",
                    StringDecoder.DecodeString(-1820056077),
                    string.Format("Versão: {0}", Aplicacao.NomeVersao),
                    string.Format("Serial: {0}", Environment.MachineName),
                    string.Format("OS: {0}", Aplicacao.OSVersion),
                    string.Format("Forms Dotnet Framework version: {0}", EnumHelper.GetDescription(SystemInfo.CheckNetFrameworkVersion())),
                    string.Format("Logado como: {0}\\{1}", Environment.UserDomainName, Environment.UserName),
                    string.Format("Processo de 64-bits: {0}", Environment.Is64BitOperatingSystem),
                    string.Format("Plataforma de 64-bits: {0}", Environment.Is64BitProcess));
                LogHelper.Trace("Altlog");

                // Set before any PGWebLib call in this method, including PW_iInitProcess below, so
                // their debug output goes to Aplicacao.LogPGWebLib.
                Zenriria.Lib.Services.PGWebLib.DebugCallback = Aplicacao.LogPGWebLib;

                //------------------------------------------------------------------
                AppDomain.CurrentDomain.SetData("DataDirectory", Aplicacao.DiretorioData);
                //------------------------------------------------------------------
                using (ISession session = NHibernateHelper.OpenSession())
                {
                    // VerificarBanco ends the process when the database file is missing, so the
                    // schema update and parameter load below only run against an existing file.
                    VerificarBanco(session, "Carregamento inicial GartaFen");

                    // The schema is updated before Aplicacao.Load so the parameter and person DAOs
                    // read tables that match the current mappings.
                    NHibernateHelper.Instance.UpdateDataBaseSchema();
                    //------------------------------------------------------------------
                    Aplicacao.Load(
                        new ParametroDAO(session),
                        new PessoaDAO(session),
                        AppUpdater.ApplyBrandTheme,
                        AppUpdater.ApplyAmbienteTheme);

                    // Flows start only for an activated terminal; the boolean passed to either
                    // flow is true for every ambiente except SANDBOX.
                    if (Aplicacao.Ativada)
                    {
                        if (!Aplicacao.TerminalFisicoIsAppPGWebLib)
                        {
                            Fluxos.FluxoInit(
                                Aplicacao.DiretorioQuadaNexWeb,
                                Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.SANDBOX);
                        }
                        else
                        {
                            Fluxos.FluxoExtraiPGWebLib(
                                Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.SANDBOX,
                                true);
                        }
                    }
                }
                //------------------------------------------------------------------
                LogHelper.Trace(string.Format("Aplicacao.Ativada: {0}", Aplicacao.Ativada));
                //------------------------------------------------------------------
                LogHelper.Trace(string.Format("Aplicacao.BloqueadaProtecao: {0}", Aplicacao.BloqueadaProtecao));
                //------------------------------------------------------------------
                if (Aplicacao.Ativada &&
                    !Aplicacao.TerminalFisicoIsAppPGWebLib &&
                    Zenriria.Lib.Services.PGWebLib.PW_iInitProcess() != 0)
                {
                    // Example: an activated terminal that is not the PGWebLib app whose
                    // PW_iInitProcess returns 1 becomes BloqueadaProtecao; the trace of that flag
                    // above was written before this assignment.
                    Aplicacao.BloqueadaProtecao = true;
                }

                LogHelper.Trace(
                    string.Empty,
                    "==========================================",
                    StringDecoder.DecodeString(-1820056564),
                    string.Format(StringDecoder.DecodeString(-1820056551), Aplicacao.TerminalFisicoIsGartaFen),
                    string.Format(StringDecoder.DecodeString(-1820056515), Aplicacao.TerminalFisicoIsQuadaNex),
                    string.Format(StringDecoder.DecodeString(-1820056639), Aplicacao.TerminalFisicoIsAppPGWebLib),
                    "==========================================");

                // Runs before AtualizarVersaoBanco because it can end the process when the stored
                // activation belongs to another machine.
                VerificarAtivacaoMaquina(importouDados);
                // primeiroboot decides whether the stored database version is only stamped or
                // compared and possibly upgraded by script.
                AtualizarVersaoBanco(primeiroboot);
                // Failures in this cleanup are logged inside it and do not stop startup.
                CleanAntiqueTempFiles();

                // The first window is opened only after all checks above, so it sees the final
                // Ativada and BloqueadaProtecao values.
                await MainApplication.LoadMainWindowAsync();
            }
            catch (Exception ex)
            {
                // Logs before the dialog, so the error is recorded even if the dialog cannot be
                // shown.
                LogHelper.Error("PGMain MainApplication.InitializeAsync", ex);
                MessageDialog.Show(
                    Aplicacao.NomeVersao,
                    "PGMain MainApplication.InitializeAsync\n\n" + ex.Message,
                    false,
                    "Erro",
                    "Fechar",
                    InfoDialogImage.Error,
                    false);
                // Exit code -1 matches the other startup failure paths in this class.
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Chooses the first window from Aplicacao.Ativada and TerminalFisicoIsAppPGWebLib, both
        /// loaded in InitializeAsync.
        /// </summary>
        private static async Task LoadMainWindowAsync()
        {
            LogHelper.Trace("Carregar primeiro MainWindow");

            if (!Aplicacao.Ativada)
            {
                //---------------------------------------------------------------
                // Verifica se esta executando com o parametro 
                string strEmpresaID, strUnidadeNegocioID, strToken;

                // When the user environment holds EMPRESA_ID and PDV_ID, activation runs without
                // user input; otherwise the activation view is shown.
                if (EnvVarsCf(out strEmpresaID, out strUnidadeNegocioID, out strToken))
                {
                    //---------------------------------------------------------------
                    LogHelper.Trace("Iniciando ativação automatica");
                    //---------------------------------------------------------------
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(async () =>
                    {
                        // This await sits inside an async Action, so Dispatcher.Invoke returns
                        // once the lambda reaches its first incomplete await and
                        // LoadMainWindowAsync does not wait for activation to finish.
                        await RemoteApiClient.ActivateAsync(strEmpresaID, strUnidadeNegocioID, strToken);
                    }));
                }
                else
                {
                    //---------------------------------------------------------------
                    LogHelper.Trace("Iniciando ativação da MainWindow");
                    //---------------------------------------------------------------
                    AtivacaoTerminalView w = new AtivacaoTerminalView();
                    // Show and Focus bring the activation view forward as the only window opened
                    // on this path.
                    w.Show();
                    w.Focus();
                }
            }
            else
            {
                // An activated PGWebLib terminal gets the updater view; every other activated
                // terminal gets the regular principal view.
                if (Aplicacao.TerminalFisicoIsAppPGWebLib)
                {
                    await GartaFen.Views.PrincipalViewAtualizador.CreateAsync();
                }
                else
                {
                    await GartaFen.Views.PrincipalView.CreateAsync();
                }
            }
        }

        #endregion

        //---------------------------------------------------------------
        #region Métodos

        private void OnSessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            //---------------------------------------------------------------
            LogHelper.Trace(
                string.Empty,
                "==========================================",
                StringDecoder.DecodeString(-1820054067),
                "==========================================");
        }

        /// <summary>
        /// Subscribed in OnApplicationStartup; it writes the same marker whether or not
        /// Environment.HasShutdownStarted is true.
        /// </summary>
        private void OnSystemSessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            if (System.Environment.HasShutdownStarted)
            {
                //---------------------------------------------------------------
                LogHelper.Trace(
                    string.Empty,
                    "==========================================",
                    "SAYGOODBYE: Unbind SessionEnding",
                    "==========================================");
            }
            else
            {
                //---------------------------------------------------------------
                LogHelper.Trace(
                    string.Empty,
                    "==========================================",
                    "SAYGOODBYE: Unbind SessionEnding",
                    "==========================================");
            }
        }

        /// <summary>
        /// Attached in InitializeAsync to AppDomain.ProcessExit, so it runs while the process ends
        /// and only writes a trace.
        /// </summary>
        public static void OnProcessExit(object sender, System.EventArgs e)
        {
            //---------------------------------------------------------------
            LogHelper.Trace(
                string.Empty,
                "==========================================",
                "SAYGOODBYE: Unbind ProcessExit",
                "==========================================");
        }

        //---------------------------------------------------------------
        protected override void OnStartup(StartupEventArgs e)
        {
            // base.OnStartup raises Startup, so OnApplicationStartup and InitializeAsync run
            // inside this call at least up to their first await that does not complete
            // synchronously. That includes Aplicacao.Load, so GartaFenAmbiente and
            // TerminalFisicoKey are already loaded when the update request below uses them.
            base.OnStartup(e);
            // This should trigger the static constructor of the AutomationPeer
            AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged);
            //----------------------------------------------------------------
            // Conjunto de ações iniciais
            this.DispatcherUnhandledException += delegate (object sender, DispatcherUnhandledExceptionEventArgs ex2)
            {
                // Application-level dispatcher exceptions go to the same ExceptionHandlers.Handle
                // used for Dispatcher.CurrentDispatcher in InitializeAsync.
                ExceptionHandlers.Handle(sender, ex2);
            };
            //----------------------------------------------------------------
            string[] args = Environment.GetCommandLineArgs();

            // args[0] is the executable path, so a length above 1 means at least one real argument
            // was passed.
            if (args.Length > 1)
            {
                // Example: App.exe atualizacao 1.2.3 yields args of length 3, and args[2] is
                // 1.2.3.
                LogHelper.Trace("Argumentos inicializados");

                //---------------------------------------------------------------
                if (args.Any(i => i == "atualizacao"))
                {
                    // The keyword may appear at any position, but the version is always read from
                    // index 2 below.
                    LogHelper.Trace("Argumento atualizacao");
                    LogHelper.Trace("==========================================");
                    LogHelper.Trace("Argumento atualizacao");

                    // With only the keyword present, args has length 2 and there is no version to
                    // read.
                    if (args.Length < 3)
                    {
                        LogHelper.Trace("Falta o parametro versao");
                        //---------------------------------------------------------------
                        MessageDialog.Show(
                            Aplicacao.NomeVersao,
                            "Falta o parametro versao",
                            false,
                            "Erro",
                            "Fechar",
                            InfoDialogImage.Error,
                            false);
                        //---------------------------------------------------------------
                        return;
                    }

                    // The raw string, not the parsed Version, is what goes into the request.
                    string versao = args[2];

                    if (!Version.TryParse(versao, out Version vVersao))
                    {
                        LogHelper.Trace("Não foi possivél converter o parâmetro versao: " + versao);
                        //---------------------------------------------------------------
                        MessageDialog.Show(
                            Aplicacao.NomeVersao,
                            "Não foi possível converter o parâmetro versao",
                            false,
                            "Erro",
                            "Fechar",
                            InfoDialogImage.Error,
                            false);
                        //---------------------------------------------------------------
                        return;
                    }

                    // Stays null on success; any non-empty value below means the response is
                    // rejected.
                    string mensagemErro = null;

                    try
                    {
                        // Only Version is filled in the request; the terminal is identified by
                        // TerminalFisicoKey in the call.
                        var req = new AtualizacaoManualRequest()
                        {
                            Version = versao
                        };

                        // Runs synchronously on the UI thread during OnStartup, so the window
                        // stays unresponsive until the call returns.
                        var response = new SDKGartaFen.SDKGartaFen(
                            Aplicacao.GartaFenAmbiente)
                            .AtualizacaoManual(Aplicacao.TerminalFisicoKey, req);

                        // Example: status 500 with an empty Message gives "Erro 500 durante a
                        // atualização do terminal."; with Message set, that text is appended after
                        // the status sentence.
                        if (response == null)
                            mensagemErro = "Erro durante a atualização do terminal.";
                        else if (response.StatusCode != 200)
                        {
                            if (string.IsNullOrEmpty(response.Message))
                            {
                                mensagemErro = $"Erro {response.StatusCode} durante a atualização do terminal.";
                            }
                            else
                            {
                                mensagemErro = $"Erro {response.StatusCode} durante a atualização do terminal. " + response.Message;
                            }
                        }

                        // A null response or any status other than 200 ends OnStartup here after
                        // the dialog.
                        if (!string.IsNullOrEmpty(mensagemErro))
                        {
                            LogHelper.Trace("Mensagem de Erro atualizacao:" + mensagemErro);
                            //---------------------------------------------------------------
                            MessageDialog.Show(
                                Aplicacao.NomeVersao,
                                "Erro durante a atualização do terminal: " + Environment.NewLine + mensagemErro,
                                false,
                                "Erro",
                                "Fechar",
                                InfoDialogImage.Error,
                                false);
                            //---------------------------------------------------------------
                            return;
                        }

                        // Reached only with status 200; response.Aplicativo must be non-null here,
                        // otherwise the access throws and lands in the catch below.
                        LogHelper.Trace("InitialCommandAtualizacaoManuel: " + response.Aplicativo.Versao);

                        // The whole response is passed on so AppUpdater2 can present the update it
                        // describes.
                        AppUpdater2.ShowManualUpdate(response);
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a network error in the request, is logged twice
                        // and shown as a generic dialog, and OnStartup then returns normally.
                        LogHelper.Trace("Mensagem de Erro atualizacao GetRequestUri:" + ex.Message);

                        LogHelper.Error("PGMain MainViewAtualizador InitialCommandAtualizacaoManuel", ex);

                        MessageDialog.Show(Aplicacao.NomeVersao, "Erro ao efetuar a atualizamação manual do sistema!", false, "Erro", "Fechar", InfoDialogImage.Error, false);
                    }

                }
            }
        }

        //---------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------
        public static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            // Enum.GetName returns null for a value not defined in PowerModes, so such modes are
            // not logged.
            string modo = Enum.GetName(typeof(Microsoft.Win32.PowerModes), e.Mode);
            if (!string.IsNullOrEmpty(modo))
            {
                LogHelper.Trace("Modo de energia: " + modo);
            }
        }

        /// <summary>
        /// Attached in InitializeAsync; it only leaves a trace that the SystemEvents thread
        /// stopped.
        /// </summary>
        public static void OnEventsThreadShutdown(object sender, EventArgs e)
        {
            LogHelper.Trace("EventThreadShutdown");
        }

        /// <summary>
        /// Three outcomes: on first boot the current version is stamped without running a script;
        /// an equal stored version returns at once; otherwise the stored and script versions are
        /// compared, the embedded script runs if the stored one is lower, and the current version
        /// is stamped in either case.
        /// </summary>
        private static void AtualizarVersaoBanco(bool primeiroBoot)
        {
            LogHelper.Trace(StringDecoder.DecodeString(-1820056714));

            if (primeiroBoot)
            {
                // A new database needs no upgrade script, so it is marked with the running
                // application version directly.
                Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
                LogHelper.Trace(StringDecoder.DecodeString(-1820056830));
                LogHelper.Trace(StringDecoder.DecodeString(-1820056771) + Aplicacao.AplicacaoVersaoBD);

                using (ISession session = NHibernateHelper.OpenSession())
                {
                    MainApplication.VerificarBanco(session, StringDecoder.DecodeString(-1820056873));
                    // Saves every Aplicacao parameter through its own session, including the new
                    // AplicacaoVersaoBD.
                    Aplicacao.Save(new ParametroDAO(session));
                }
                return;
            }

            LogHelper.Trace(StringDecoder.DecodeString(-1820056914) + Aplicacao.AplicacaoVersaoBD);

            // When the stored version already equals Aplicacao.Versao, no session is opened and
            // nothing is written.
            if (Aplicacao.AplicacaoVersaoBD == Aplicacao.Versao)
            {
                LogHelper.Trace(StringDecoder.DecodeString(-1820056912));
                return;
            }

            LogHelper.Trace(StringDecoder.DecodeString(-1820057007));
            LogHelper.Trace(StringDecoder.DecodeString(-1820057075));

            string versaoScript = StringDecoder.DecodeString(-1820057071);
            long versaoAtual, versaoAlvo;

            // Both versions are converted to longs in one shared format so they compare
            // numerically; an empty stored version is replaced by a fixed value first.
            Common.Util.Util.VersionSameFormat(
                string.IsNullOrEmpty(Aplicacao.AplicacaoVersaoBD) ? StringDecoder.DecodeString(-1820057056) : Aplicacao.AplicacaoVersaoBD,
                versaoScript,
                out versaoAtual,
                out versaoAlvo);

            using (ISession session = NHibernateHelper.OpenSession())
            {
                MainApplication.VerificarBanco(session, StringDecoder.DecodeString(-1820057032));

                // A database already at or beyond the script version skips the script but still
                // gets the new version stamped below.
                if (versaoAtual >= versaoAlvo)
                {
                    LogHelper.Trace(StringDecoder.DecodeString(-1820057110));
                }
                else
                {
                    string script;

                    // The script is read in full from a manifest resource of another assembly
                    // loaded by name; both names are decoded at run time.
                    using (Stream stream = Assembly.Load(StringDecoder.DecodeString(-1820057210)).GetManifestResourceStream(StringDecoder.DecodeString(-1820057192)))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        script = reader.ReadToEnd();
                    }

                    var databaseScript = new DatabaseScript<string, string, string>(versaoScript, script, StringDecoder.DecodeString(-1820057279));

                    LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820057228), databaseScript.GetVersion()));
                    // The script runs before UpdateDataBaseSchema so the schema update works on
                    // the tables the script leaves behind.
                    new BdScriptDAO(session).Executar(databaseScript.GetScript());
                    NHibernateHelper.Instance.UpdateDataBaseSchema();
                    LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820057305), databaseScript.GetVersion()));

                    // Each executed script is recorded with its version, description and run time
                    // in the history table.
                    BdHistorico historico = new BdHistorico();
                    historico.AplicacaoVersaoBD = databaseScript.GetVersion();
                    historico.Descricao = databaseScript.GetDescription();
                    historico.DataExecucao = DateTime.Now;
                    new BdHistoricoDAO(session).Insert(historico);
                }

                // Stamping in both branches makes the next start return early at the equality
                // check.
                Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
                Aplicacao.Save(new ParametroDAO(session));
                LogHelper.Trace(StringDecoder.DecodeString(-1820056771) + Aplicacao.AplicacaoVersaoBD);
            }
        }

        /// <summary>
        /// Looks in the log folder for files whose names start with the current year, month and day
        /// joined by underscores; these parts are not zero-padded, so month 3 gives _3_ rather than
        /// _03_.
        /// </summary>
        private static void EvaluateAppLog()
        {
            DirectoryInfo infoApp = new DirectoryInfo(Aplicacao.DiretorioLog);
            string[] split;
            FileInfo[] files;

            DateTime now = DateTime.Now;
            //--------------------------------------------------------
            string prefixLogInit = string.Format("{0}_{1}_{2}_", now.Year, now.Month, now.Day);
            files = infoApp.GetFiles(prefixLogInit + "*.*");

            if (files.Length > 0)
            {
                foreach (FileInfo s in files)
                {
                    // Only names that split into exactly two parts are renamed, with the current
                    // hour, minute and second inserted between the two parts.
                    split = s.Name.Split('_');

                    if (split.Length == 2)
                    {
                        File.Move(s.FullName, s.DirectoryName + "\\" + split[0] + string.Format("_{0}-{1}-{2}_", now.Hour, now.Minute, now.Second) + split[1]);
                    }
                }
            }
        }

        //---------------------------------------------------------------        
        private static void VerificarBanco(ISession session, string origem)
        {
            // The checked path is DiretorioData followed by the connection's DataSource and a
            // decoded suffix; each caller passes its own origem so the log shows which step found
            // the file missing.
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringDecoder.DecodeString(-1820057424)))
            {
                MessageDialog.Show(
                    Aplicacao.NomeVersao,
                    "Banco de dados não encontrado",
                    false,
                    "Erro",
                    "Fechar",
                    InfoDialogImage.Error,
                    false);

                // The origem is logged after the dialog closes, just before the process exits with
                // -1.
                LogHelper.Trace(origem);
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Método que valida o ambiente: diretórios de dados, log, atualizações, temas e banco de dados
        /// </summary>
        /// <param name="primeiroboot"></param>
        /// <param name="importouDados"></param>
        private static void EvaluateAppData(out bool primeiroboot, out bool importouDados)
        {
            // Runs before log4net is configured, so these traces come before the configured
            // appenders are in place.
            LogHelper.Trace("Verificando o diretório de dados");

            //----------------------------------------------------------------
            string databaseFile = System.IO.Path.Combine(Aplicacao.DiretorioData, Aplicacao.DatabaseName);
            //----------------------------------------------------------------
            if (!System.IO.Directory.Exists(Aplicacao.DiretorioData))
            {
                // A new data folder has nothing to purge, so cleanup only happens in the else
                // branch.
                System.IO.Directory.CreateDirectory(Aplicacao.DiretorioData);
            }
            else
            {
                // Cleanup uses a 45 limit and passes DatabaseName, which is not passed for the
                // other folders.
                FileHelper.DeleteOldFiles(
                    Aplicacao.DiretorioData,
                    45,
                    Aplicacao.DatabaseName);
            }

            //---------------------------------------------------------------
            importouDados = false;

            //---------------------------------------------------------------
            if (System.IO.Directory.Exists(Aplicacao.DeprecatedApplicationDataFolder))
            {
                // Data is imported only when a deprecated folder exists and the new database file
                // does not, so an existing new database is never overwritten.
                if (!System.IO.File.Exists(databaseFile))
                {
                    //tentar colocar o banco antigo para dentro dos novos dados
                    importouDados = true;

                    // A failed copy is rethrown, sending it to the catch in InitializeAsync, which
                    // ends startup.
                    try
                    {
                        string databaseFileDeprecated =
                            System.IO.Path.Combine(
                                Aplicacao.DeprecatedDiretorioData,
                                Aplicacao.DeprecatedDatabaseName);

                        LogHelper.Trace("Importando Dados da versão Deprecated: " + databaseFileDeprecated + " para: " + databaseFile);
                        System.IO.File.Copy(databaseFileDeprecated, databaseFile);

                        LogHelper.Trace("Importando Dados da versão Deprecated: " + Aplicacao.DeprecatedDiretorioQuadaNexWeb + " para: " + Aplicacao.DiretorioQuadaNexWeb);

                         // After the database file, the deprecated QuadaNexWeb folder is copied
                         // into the new QuadaNexWeb folder.
                         Common.Extensions.DirectoryInfoExtensions.CopyTo(
                            Aplicacao.DeprecatedDiretorioQuadaNexWeb,
                            Aplicacao.DiretorioQuadaNexWeb);

                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(StringDecoder.DecodeString(-1820057447), ex);
                        throw ex;
                    }
                }

                // The deprecated folder is deleted whether or not an import happened; a failure
                // here is only logged, so startup continues.
                try
                {
                    LogHelper.Trace("Removendo os dados da versão: " + Aplicacao.DeprecatedApplicationDataFolder);
                    System.IO.Directory.Delete(Aplicacao.DeprecatedApplicationDataFolder, true);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(StringDecoder.DecodeString(-1820057447), ex);
                }
            }

            // Computed after the migration, so an imported database does not count as a first
            // boot.
            primeiroboot = !System.IO.File.Exists(databaseFile);
            //---------------------------------------------------------------
            if (!System.IO.Directory.Exists(Aplicacao.DiretorioLog))
            {
                System.IO.Directory.CreateDirectory(Aplicacao.DiretorioLog);
            }
            else
            {
                // Logs use the same limit of 45 as the data folder, but with no name passed.
                FileHelper.DeleteOldFiles(Aplicacao.DiretorioLog, 45, null);
            }

            //---------------------------------------------------------------
            if (!System.IO.Directory.Exists(Aplicacao.DiretorioAtualizacoes))
            {
                // The x64 update subfolder is created only together with its parent; an existing
                // parent only gets cleanup with a limit of 7.
                System.IO.Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes);
                System.IO.Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes_x64);
            }
            else
            {
                FileHelper.DeleteOldFiles(Aplicacao.DiretorioAtualizacoes, 7, null);
            }

            //---------------------------------------------------------------
            if (!System.IO.Directory.Exists(Aplicacao.DiretorioTemas))
            {
                // Theme and QuadaNexWeb folders are only created when missing and are never
                // cleaned here.
                System.IO.Directory.CreateDirectory(Aplicacao.DiretorioTemas);
            }

            //---------------------------------------------------------------
            if (!System.IO.Directory.Exists(Aplicacao.DiretorioQuadaNexWeb))
            {
                System.IO.Directory.CreateDirectory(Aplicacao.DiretorioQuadaNexWeb);
            }

        }

        //---------------------------------------------------------------
        private static void CleanAntiqueTempFiles()
        {
            // Unlike most startup steps, a failure here is logged and swallowed, so startup goes
            // on to open the main window.
            LogHelper.Trace("Limpando temp files");

            try
            {
                int qtde = 0;

                using (ISession session = NHibernateHelper.OpenSession())
                {
                    MainApplication.VerificarBanco(session, "CleanAntiqueTempFiles()");

                    // DeleteAntigos returns the number of removed records, which is traced only
                    // when above zero.
                    qtde = new PagamentoExternoDAO(session).DeleteAntigos(1);

                    if (qtde > 0)
                    {
                        LogHelper.Trace(
                            string.Format(
                                "Arquivos de integração antigos deletados: {0}", qtde));
                    }

                    // The same session is reused for the orphan cleanup, whose count is also
                    // traced only when above zero.
                    qtde = new IntencaoVendaDAO(session).DeleteOrphan();

                    if (qtde > 0)
                    {
                        LogHelper.Trace(
                            string.Format(
                                "Registros de intencao vendas orfãos deletados: {0}", qtde));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("CleanAntiqueTempFiles Error", ex);
            }
        }

        /// <summary>
        /// Called with importouDados: after an import from the deprecated version, quebrouAtivacao
        /// forces the stored AtivacaoMaquinaId to be replaced by this machine's MaquinaId.
        /// </summary>
        private static void VerificarAtivacaoMaquina(bool quebrouAtivacao)
        {
            LogHelper.Trace("VerificarAtivacaoMaquina Aplicacao.MaquinaId: " + Aplicacao.MaquinaId + " Aplicacao.AtivacaoMaquinaId: " + Aplicacao.AtivacaoMaquinaId);

            // Nothing is checked for a terminal that is not activated.
            if (Aplicacao.Ativada)
            {
                //Excepcionalmente, se o gartaFen for ativado em uma máquina que já possui um AtivacaoMaquinaId, 
                //este parâmetro deve ser sobescrito
                if (string.IsNullOrEmpty(Aplicacao.AtivacaoMaquinaId) || quebrouAtivacao)
                {
                    LogHelper.Trace("AtivacaoMaquinaId é vazia");
                    // After this assignment and save, the comparison below matches, so an empty or
                    // imported activation id never ends the process.
                    Aplicacao.AtivacaoMaquinaId = Aplicacao.MaquinaId;

                    //--------------------------------------------------------------
                    // SAVE
                    using (ISession session = NHibernateHelper.OpenSession())
                    {
                        MainApplication.VerificarBanco(session, "VerificarAtivacaoMaquina NHibernateHelper.OpenSession");
                        ParametroDAO parametroDAO = new ParametroDAO(session);
                        Aplicacao.Save(parametroDAO);
                    }
                }
                // Example: an activated database copied from another machine keeps that machine's
                // AtivacaoMaquinaId, so the ids differ here and startup stops.
                if (Aplicacao.MaquinaId != Aplicacao.AtivacaoMaquinaId)
                {
                    LogHelper.Trace("AtivacaoMaquinaId é diferente da MaquinaId AtivacaoMaquinaId: " + Aplicacao.MaquinaId + StringDecoder.DecodeString(-1820053861) + Aplicacao.AtivacaoMaquinaId);
                    //-----------------------------------------------------------------
                    AppUpdater.BackupDatabase(true);
                    LogHelper.Trace("Limpado cache da licença do GartaFen");
                    //-----------------------------------------------------------------
                    MessageDialog.Show(
                        Aplicacao.NomeVersao,
                        "Esta máquina foi ativada anteriormente em outra máquina. Reative a aplicação nesta máquina para ela funcionar normalmente!",
                        false,
                        "Erro",
                        "Fechar",
                        InfoDialogImage.Error,
                        false);
                    //-----------------------------------------------------------------
                    Environment.Exit(-1);
                }
            }
        }

        //---------------------------------------------------------------
        #region Aplicativo ativação automatica

        private static bool EnvVarsCf(out string EmpresaId, out string UnidadeNegocioId, out string GartaFenToken)
        {
            // The values are read from the user's environment, not the process's. Success needs
            // EMPRESA_ID and PDV_ID, and GARTAFEN_TOKEN may be empty.
            bool successo = false;
            // The values are read only from the user-level environment, so variables set only for
            // the process are not seen.
            try
            {
                EmpresaId = Environment.GetEnvironmentVariable("EMPRESA_ID", EnvironmentVariableTarget.User);
                UnidadeNegocioId = Environment.GetEnvironmentVariable("PDV_ID", EnvironmentVariableTarget.User);
                GartaFenToken = Environment.GetEnvironmentVariable("GARTAFEN_TOKEN", EnvironmentVariableTarget.User);
            }
            catch (System.Security.SecurityException)
            {
                // When reading is not permitted, all three outputs are null and the method reports
                // failure.
                EmpresaId = null;
                UnidadeNegocioId = null;
                GartaFenToken = null;
                return successo;
            }

            // Only EMPRESA_ID and PDV_ID decide success; GARTAFEN_TOKEN may be null or empty and
            // is still passed on to ActivateAsync.
            if (string.IsNullOrEmpty(EmpresaId) || string.IsNullOrEmpty(UnidadeNegocioId))
            {
                successo = false;
            }
            else
            {
                successo = true;
            }

            return successo;
        }

        //---------------------------------------------------------------
        #endregion Aplicativo ativação automatica
    }

}
