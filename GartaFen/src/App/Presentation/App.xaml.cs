/*
 * Runs the WPF application's startup. It refuses to start a second instance, then xInit hooks
 * system and unhandled-error events, prepares the data, log and update folders, and configures
 * log4net from an embedded resource. It then opens an NHibernate session to update the schema and
 * load parameters into Aplicacao, and runs steps that check the machine id, bring the stored
 * database version up to date and purge old payment records. AppCore chooses the first window from
 * the activation state loaded into Aplicacao. Each step that opens a session calls
 * EnsureBancoExiste first, which ends the process when the database file is missing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using System.Reflection;
using log4net.Appender;
using log4net.Config;
using log4net;

using Common.Util;
using Common.Log;
using static Common.Log.LogHelper;

using BO.GartaFen;
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;
using DAO.Helpers;
using Common.Windows;
using BO.GartaFen.DAO;
using BO.GartaFen.Services;
using Common.Forms;
using GartaFen.Views;
using DAO.GartaFen;
using Microsoft.Win32;
using Common.Extensions;
using System.Collections.Generic;
using Zenriria.Lib.Services;

namespace App.Presentation
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public sealed partial class MainApplication : Application
    {
        /// <summary>
        /// Startup handler. Both instance checks exit with -1 before anything else runs. The
        /// dispatcher is registered with UiThreadInvoker before xInit, so every later step can
        /// reach it.
        /// </summary>
        private async void Application_Startup(object sender, StartupEventArgs eStartup)
        {

            // The first check looks for an instance running under the deprecated application name
            // and tells the user before exiting. The second check, with no argument, exits without
            // a message.
            if (FormsUtil.VeficarExecucaoAplicacao(Aplicacao.DeprecatedApplicationName)) {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, 
                                      "Existe uma outra instância do sistema GartaFen em execução", 
                                      false, 
                                      StringResources.Get(-1863651398), 
                                      "Fechar", 
                                      InfoDialogImage.Excl,
                                      false);
                Environment.Exit(-1);
            }

            if (FormsUtil.VeficarExecucaoAplicacao()) {
                Environment.Exit(-1);
            }

            UiThreadInvoker.GetInstance().Initialize(this.Dispatcher);

            // This handler is async void, so nothing above it could observe a failure; xInit
            // catches its own exceptions and exits the process itself.
            await xInit();

        }


        /// <summary>
        /// Picks the first window. An activated terminal opens a main view. Otherwise activation is
        /// tried with credentials from user environment variables, then with a stored activation
        /// code, and the activation view is shown when neither is available. It relies on
        /// Aplicacao.Load having run in xInit.
        /// </summary>
        private static async Task AppCore() {

            Trace("Inicializando aplicação...");

            if (!Aplicacao.Ativada) {

                string codigoAtivacaoTerminal = string.Empty;

                // An empty code after this call means no activation code is stored, which leads to
                // the credential path.
                AmbienteDefaults.GetCodigoAtivacao(out codigoAtivacaoTerminal);

                if (string.IsNullOrEmpty(codigoAtivacaoTerminal)) {
                    string usuario;
                    string senha;
                    string empresa;


                    // Succeeds only when both the username and password variables are non-empty;
                    // the company value may be empty.
                    if (TryGetUsuarioSenhaEmpresa(out usuario, out senha, out empresa)) {
                        Trace("Ativando...");

                        // The async delegate becomes an async void Action, so Invoke returns at
                        // its first await and AppCore does not wait for SyncAsync to finish.
                        Application.Current.Dispatcher.Invoke(new Action(async delegate ()
                        {
                            await CredentialSyncService.SyncAsync(usuario, senha, empresa);
                        }));
                    } else {
                        Trace("Não ativada!");

                        // Shown modelessly; AppCore returns right after, and the view drives
                        // activation from here.
                        var ativacao = new AtivacaoTerminalView();
                        ativacao.Show();
                        ativacao.Focus();
                    }
                } else {
                    Trace("Ativada!");

                    // Same as above: Invoke returns once ActivateAsync starts. The loading view
                    // stays open on the dispatcher thread until ActivateAsync completes, and is
                    // then closed.
                    Application.Current.Dispatcher.Invoke(new Action(async delegate
                    {
                        var loading = new LoadingGifView();
                        loading.Show();
                        loading.Focus();
                        await ActivationService.ActivateAsync(codigoAtivacaoTerminal);
                        loading.Close();
                    }));

                }
            } else {
                // The window type depends on whether the physical terminal is the PGWebLib app;
                // CreateAsync is awaited before Show.
                if (Aplicacao.TerminalFisicoIsAppPGWebLib) {
                    (await PrincipalViewAtualizador.CreateAsync()).Show();
                } else {
                    (await PrincipalView.CreateAsync()).Show();
                }
            }
        }

        /// <summary>
        /// Only logs the session end; the event is never cancelled.
        /// </summary>
        void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e) {
            Trace(string.Empty, "App", "SessionEnding", "App");
        }

        public static void OnProcessExit(object sender, EventArgs e) {
            Trace(string.Empty, "App", "ProcessExit", "App");
        }

        /// <summary>
        /// Enum.GetName returns null for a value PowerModes does not define, and such values are
        /// skipped.
        /// </summary>
        public static void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e) {
            string sMode = Enum.GetName(typeof(PowerModes), e.Mode);

            if (!string.IsNullOrEmpty(sMode)) {
                Trace("SystemEvents_PowerModeChanged| PowerModes=> " + sMode);
            }
        }

        public static void OnEventsThreadShutdown(object sender, System.EventArgs e) {
            Trace("EventThreadShutdown");
        }

        /// <summary>
        /// Runs the ordered startup sequence. Folders and log files come first, then logging, then
        /// the database session that loads Aplicacao, then the machine-id, database-version and
        /// cleanup steps, and AppCore last. Any exception is logged, shown in a dialog and ends the
        /// process with -1.
        /// </summary>
        private static async Task xInit() {
            try {
                // These handlers are attached before any other work, so failures in the later
                // steps still reach UnhandledErrorHandler. This part runs synchronously on the
                // startup thread before any await, so CurrentDispatcher is that thread's
                // dispatcher.
                SystemEvents.PowerModeChanged += OnPowerModeChanged;
                SystemEvents.EventsThreadShutdown += OnEventsThreadShutdown;
                AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
                AppDomain.CurrentDomain.UnhandledException += UnhandledErrorHandler.Handle;
                System.Windows.Threading.Dispatcher.CurrentDispatcher.UnhandledException += UnhandledErrorHandler.Handle;
                TaskScheduler.UnobservedTaskException += UnhandledErrorHandler.Handle;

                bool isNewDatabase;
                bool migratedFromDeprecated;

                // isNewDatabase is captured here, before any session is opened. The log directory
                // is created here and today's log files are renamed before log4net is configured
                // below.
                xAdvanceDirs(out isNewDatabase, out migratedFromDeprecated);
                xAdvanceRollFilesLog();

                // The log directory is placed in the log4net global context before Configure, so
                // the value is already present when the embedded configuration is applied.
                GlobalContext.Properties[StringResources.Get(-1863651390)] = Aplicacao.DiretorioLog;

                using (Stream logConfig = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.Get(-1863651345))) {
                    XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), logConfig);
                }

                Trace(string.Empty,
                      "App",
                      StringResources.Get(-1863651560),
                      "App",
                      StringResources.Get(-1863651549),
                      string.Format(StringResources.Get(-1863651506), Aplicacao.NomeVersao),
                      string.Format(StringResources.Get(-1863651474), Environment.MachineName),
                      string.Format(StringResources.Get(-1863652210), Aplicacao.OSVersion),
                      string.Format(StringResources.Get(-1863652178), EnumHelper.GetDescription<CheckNetFrameworkVersionResult>(SystemInfo.CheckNetFrameworkVersion())),
                      string.Format(StringResources.Get(-1863652146), Environment.UserDomainName, Environment.UserName),
                      string.Format(StringResources.Get(-1863652118), Environment.Is64BitOperatingSystem),
                      string.Format(StringResources.Get(-1863652342), Environment.Is64BitProcess));

                Trace(StringResources.Get(-1863652310));

                Zenriria.Lib.Services.PGWebLib.DebugCallback = Aplicacao.LogPGWebLib;
                // Sets DataDirectory in the AppDomain data before the first session is opened.
                System.AppDomain.CurrentDomain.SetData("DataDirectory", Aplicacao.DiretorioData);

                // This session checks that the database file exists, updates the schema, and then
                // loads parameters into Aplicacao. Ativada and the terminal flags are only valid
                // after Load.
                using (NHibernate.ISession session = NHibernateHelper.OpenSession()) {
                    EnsureBancoExiste(session, "Verificar banco de dados");

                    NHibernateHelper.Instance.UpdateDataBaseSchema();

                    Aplicacao.Load(new ParametroDAO(session),
                                    new PessoaDAO(session),
                                    ApplicationUpdater.ApplyBrandTheme,
                                    ApplicationUpdater.ApplyAmbiente);


                    // The second argument passed to both Fluxos calls is true for every
                    // environment except Producao.
                    if (Aplicacao.Ativada) {
                        if (!Aplicacao.TerminalFisicoIsAppPGWebLib) {
                            Zenriria.Lib.Services.Fluxos.FluxoInit(Aplicacao.DiretorioQuadaNexWeb,
                                !(Aplicacao.GartaFenAmbiente == SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE.Producao));
                        } else {
                            Zenriria.Lib.Services.Fluxos.FluxoExtraiPGWebLib(
                                !(Aplicacao.GartaFenAmbiente == SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE.Producao));
                        }
                    }
                }

                Trace(string.Format("Aplicacao.Ativada: {0}", Aplicacao.Ativada));
                Trace(string.Format("Aplicacao.BloqueadaProtecao: {0}", Aplicacao.BloqueadaProtecao));

                // Short-circuit order matters: PW_iInitProcess is called only on an activated
                // terminal that is not the PGWebLib app, and any nonzero result marks the
                // application as blocked.
                if (Aplicacao.Ativada && !Aplicacao.TerminalFisicoIsAppPGWebLib &&
                Zenriria.Lib.Services.PGWebLib.PW_iInitProcess() != 0)
                    Aplicacao.BloqueadaProtecao = true;

                Trace(string.Empty,
                      "App",
                      "Setando terminal fisico",
                      string.Format("TerminalFisicoIsGartaFen: {0}", Aplicacao.TerminalFisicoIsGartaFen),
                      string.Format("TerminalFisicoIsQuadaNex: {0}", Aplicacao.TerminalFisicoIsQuadaNex),
                      string.Format("TerminalFisicoIsAppPGWebLib: {0}", Aplicacao.TerminalFisicoIsAppPGWebLib),
                      "App");

                // migratedFromDeprecated forces the stored machine id to be overwritten, because a
                // copied database carries the old terminal's id.
                xAdvanceSetMachineID(migratedFromDeprecated);
                xAdvanceUpdateDatabaseVersion(isNewDatabase);
                xAdvanceCheckOrphanedPaymentsAndIntentions();

                // Runs only after every earlier step has succeeded, because a failure jumps to the
                // catch below.
                await AppCore();
            } catch (Exception ex) {
                LogHelper.Error(StringResources.Get(-1863652075), ex);
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
                                      StringResources.Get(-1863652041) + ex.Message,
                                      false,
                                      StringResources.Get(-1863651398),
                                      "Fechar",
                                      InfoDialogImage.Excl,
                                      false);
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Brings the stored database version in line with Aplicacao.Versao. A new database just
        /// stores the current version. A matching version returns early. Otherwise, when the stored
        /// version is below the embedded script's version, the script is run once, the schema is
        /// updated and a history row is recorded. In every non-early path the stored version ends
        /// as Aplicacao.Versao, so the next start takes the matching branch.
        /// </summary>
        private static void xAdvanceUpdateDatabaseVersion(bool isNewDatabase) {
            Trace(StringResources.Get(-1863652671));

            if (isNewDatabase) {
                Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
                Trace(StringResources.Get(-1863652627));
                Trace(StringResources.Get(-1863652850) + Aplicacao.AplicacaoVersaoBD);

                using (var session = NHibernateHelper.OpenSession()) {
                    EnsureBancoExiste(session, StringResources.Get(-1863652832));
                    Aplicacao.Save(new ParametroDAO(session));
                }
                return;
            }

            Trace(StringResources.Get(-1863652743) + Aplicacao.AplicacaoVersaoBD);

            if (Aplicacao.AplicacaoVersaoBD == Aplicacao.Versao) {
                Trace(StringResources.Get(-1863652477));
                return;
            }

            Trace(StringResources.Get(-1863652446));
            Trace(StringResources.Get(-1863652386));

            string versaoScript = StringResources.Get(-1863652382);
            long versaoAtual;
            long versaoAlvo;

            // Both version strings are converted into longs of the same format so they compare
            // numerically. An empty stored version is replaced by a fixed resource value first.
            Common.Util.Util.VersionSameFormat(string.IsNullOrEmpty(Aplicacao.AplicacaoVersaoBD) ? StringResources.Get(-1863652365) : Aplicacao.AplicacaoVersaoBD,
                                               versaoScript,
                                               out versaoAtual,
                                               out versaoAlvo);

            using (var session = NHibernateHelper.OpenSession()) {
                EnsureBancoExiste(session, StringResources.Get(-1863652597));

                // The script is skipped when the database is already at or past the script
                // version, but the stored version is still raised below.
                if (versaoAtual >= versaoAlvo) {
                    Trace(StringResources.Get(-1863652555));
                } else {
                    string script;

                    // The script text is read from a resource in an assembly loaded by name; a
                    // missing resource throws and ends startup through xInit's catch.
                    using (Stream stream = Assembly.Load(StringResources.Get(-1863652527)).GetManifestResourceStream(StringResources.Get(-1863652501)))
                    using (var reader = new StreamReader(stream)) {
                        script = reader.ReadToEnd();
                    }

                    // Bundles the script version, the script text and the description used for the
                    // history row.
                    var atualizacao = new Triple<string, string, string>(versaoScript, script, StringResources.Get(-1863653230));

                    Trace(string.Format(StringResources.Get(-1863653177), atualizacao.GetFirst()));
                    new BdScriptDAO(session).Executar(atualizacao.GetSecond());
                    // The schema is updated again after the script, so NHibernate mappings apply
                    // to the structure the script changed.
                    NHibernateHelper.Instance.UpdateDataBaseSchema();
                    Trace(string.Format(StringResources.Get(-1863653136), atualizacao.GetFirst()));

                    var historico = new BdHistorico();
                    historico.AplicacaoVersaoBD = atualizacao.GetFirst();
                    historico.Descricao = atualizacao.GetThird();
                    historico.DataExecucao = DateTime.Now;
                    new BdHistoricoDAO(session).Insert(historico);
                }

                // Runs whether or not the script executed, so the stored version always advances
                // to the running version.
                Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
                Aplicacao.Save(new ParametroDAO(session));
                Trace(StringResources.Get(-1863652850) + Aplicacao.AplicacaoVersaoBD);
            }
        }

        /// <summary>
        /// Creates or cleans the data, log, update, theme and QuadaNex folders. When the deprecated
        /// data folder exists, it also migrates the database and QuadaNex files from it.
        /// isNewDatabase is true when no database file exists after migration.
        /// migratedFromDeprecated is true when a copy was attempted.
        /// </summary>
        private static void xAdvanceDirs(out bool isNewDatabase, out bool migratedFromDeprecated) {
            Trace("Init CheckingDataDirectory...");

            string new_data_path = Path.Combine(Aplicacao.DiretorioData, Aplicacao.DatabaseName);

            if (!Directory.Exists(Aplicacao.DiretorioData)) {
                Directory.CreateDirectory(Aplicacao.DiretorioData);
            } else {
                DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioData,
                    45,
                    new string[] { Aplicacao.DatabaseName });
            }

            migratedFromDeprecated = false;

            // A copy is attempted only when the new database file is absent, so an existing
            // database is never overwritten.
            if (Directory.Exists(Aplicacao.DeprecatedApplicationDataFolder)) {
                if (!File.Exists(new_data_path)) {
                    migratedFromDeprecated = true;

                    try {
                        string old_data_path = Path.Combine(Aplicacao.DeprecatedDiretorioData, Aplicacao.DeprecatedDatabaseName);

                        Trace(StringResources.Get(-1863653309) + old_data_path + StringResources.Get(-1863653295) + new_data_path);
                        File.Copy(old_data_path, new_data_path);

                        Trace(StringResources.Get(-1863653309) + Aplicacao.DeprecatedDiretorioQuadaNexWeb + StringResources.Get(-1863653295) + Aplicacao.DiretorioQuadaNexWeb);
                        DirectoryInfoExtensions.CopyTo(Aplicacao.DeprecatedDiretorioQuadaNexWeb, Aplicacao.DiretorioQuadaNexWeb);
                    } catch (Exception ex) {
                        LogHelper.Error(StringResources.Get(-1863653270), ex);
                        // A failed copy is rethrown, which aborts startup through xInit's catch.
                        throw ex;
                    }
                }

                // The deprecated folder is deleted whether or not a copy happened; a failure here
                // is only logged.
                try {
                    Trace(StringResources.Get(-1863653261) + Aplicacao.DeprecatedApplicationDataFolder);
                    Directory.Delete(Aplicacao.DeprecatedApplicationDataFolder, true);
                } catch (Exception ex) {
                    LogHelper.Error(StringResources.Get(-1863653270), ex);
                }
            }

            // Computed after the migration, so a database copied from the deprecated folder does
            // not count as new.
            isNewDatabase = !File.Exists(new_data_path);

            if (!Directory.Exists(Aplicacao.DiretorioLog)) {
                Directory.CreateDirectory(Aplicacao.DiretorioLog);
            } else {
                DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioLog,
                    45,
                    null);
            }

            // The x64 subfolder is created only when the parent folder is missing.
            if (!Directory.Exists(Aplicacao.DiretorioAtualizacoes)) {
                Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes);
                Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes_x64);
            } else {
                DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioAtualizacoes,
                    7,
                    null);
            }

            if (!Directory.Exists(Aplicacao.DiretorioTemas)) {
                Directory.CreateDirectory(Aplicacao.DiretorioTemas);
            }

            if (!Directory.Exists(Aplicacao.DiretorioQuadaNexWeb)) {
                Directory.CreateDirectory(Aplicacao.DiretorioQuadaNexWeb);
            }
        }

        /// <summary>
        /// Builds the database path from the data folder, the connection's DataSource and a
        /// resource suffix. When the file is missing, it shows a dialog, traces the caller's
        /// message and exits with -1. The message is traced only in that case.
        /// </summary>
        private static void EnsureBancoExiste(NHibernate.ISession session, string message) {

            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.Get(-1863652989))) {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
                                      "O arquivo de banco de dados não existe\nNão será possível executar a aplicação",
                                      false,
                                      StringResources.Get(-1863651398),
                                      "Fechar",
                                      InfoDialogImage.Excl,
                                      false);

                Trace(message);
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Renames today's log files so that a new file can start. The pattern has no zero padding;
        /// for a day like the fifth, the day part is 5. A name such as SYSLOG_&lt;day stamp&gt;.log
        /// splits on '_' into two parts and becomes SYSLOG_&lt;h&gt;&lt;m&gt;&lt;s&gt;_&lt;day
        /// stamp&gt;.log; at 14:03:09 the inserted part is _1439_. Already renamed files split into
        /// three parts and are left alone.
        /// </summary>
        private static void xAdvanceRollFilesLog() {

            var dirInfo = new DirectoryInfo(Aplicacao.DiretorioLog);

            var dtNow = DateTime.Now;
            string currentPattern = "SYSLOG_" +
                dtNow.Year + "-" +
                dtNow.Month + "-" +
                dtNow.Day;

            FileInfo[] files = dirInfo.GetFiles(currentPattern + ".*");

            if (files.Length != 0) {
                foreach (var file in files) {
                    string[] split = file.Name.Split('_');

                    if (split.Length == 2) {
                        File.Move(file.FullName,
                            file.DirectoryName +
                            "\\" + split[0] +
                            string.Format("_{0}{1}{2}_",
                            dtNow.Hour,
                            dtNow.Minute,
                            dtNow.Second) +
                            split[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes old external payments and orphaned sale intentions in one session. Any exception
        /// is only logged, so startup continues; EnsureBancoExiste can still end the process.
        /// </summary>
        private static void xAdvanceCheckOrphanedPaymentsAndIntentions() {
            Trace("Init xAdvanceCheckOrphanedPaymentsAndIntentions");
            try {
                int rqrsDeleted = 0;

                using (var session = NHibernateHelper.OpenSession()) {

                    EnsureBancoExiste(session, "xAdvanceCheckProblemInstance Exception:");

                    // The counts returned by each delete are traced only when rows were removed.
                    rqrsDeleted = new PagamentoExternoDAO(session).DeleteAntigos(1);

                    if (rqrsDeleted > 0) {
                        Trace(string.Format("PagamentoExterno removidos: {0}", rqrsDeleted));
                    }

                    rqrsDeleted = new IntencaoVendaDAO(session).DeleteOrphan();

                    if (rqrsDeleted > 0) {
                        Trace(string.Format("IntenvaodVenda removidas: {0}", rqrsDeleted));
                    }
                }
            } catch (Exception ex) {
                LogHelper.Error("xAdvanceCheckProblemInstance Exception", ex);
            }
        }

        /// <summary>
        /// Binds an activated installation to this machine. The stored id is filled when it is
        /// empty or when force is set after a migration. A remaining mismatch means the database
        /// came from another terminal: it is backed up, the user is told, and the process exits
        /// with -1. Unactivated installations skip both checks.
        /// </summary>
        private static void xAdvanceSetMachineID(bool force) {
            Trace(string.Format("MaquinaId: {0}, AtivacaoMaquinaId: {1}", Aplicacao.MaquinaId, Aplicacao.AtivacaoMaquinaId));

            if (Aplicacao.Ativada) {

                if (string.IsNullOrEmpty(Aplicacao.AtivacaoMaquinaId) || force) {
                    Trace("Atualizando parâmetro com MaquinaId.");

                    Aplicacao.AtivacaoMaquinaId = Aplicacao.MaquinaId;
                    using (var session = NHibernateHelper.OpenSession()) {
                        EnsureBancoExiste(session, "xAdvanceSetMachineID | Verificar banco de dados");
                        Aplicacao.Save(new ParametroDAO(session));
                    }
                }

                // After the update above the ids match, so this branch is reached only when a
                // non-empty stored id differs and force was false.
                if (Aplicacao.MaquinaId != Aplicacao.AtivacaoMaquinaId) {
                    Trace(string.Format("MaquinaId: {0} != AtivacaoMaquinaId: {1}", Aplicacao.MaquinaId, Aplicacao.AtivacaoMaquinaId));
                    ApplicationUpdater.BackupDatabase(true);
                    Trace("Fechando aplicação.");

                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
                                          "Você está tentando executar o aplicativo em um outro terminal fisico\n" +
                                          "Não será possível executar a aplicação",
                                          false,
                                          StringResources.Get(-1863651398),
                                          "Fechar",
                                          InfoDialogImage.Excl,
                                          false);
                    Environment.Exit(-1);
                }
            }
        }

        /// <summary>
        /// Reads username, password and company from user-scope environment variables. A
        /// SecurityException returns false with all three set to null. Otherwise the result is true
        /// exactly when username and password are both non-empty.
        /// </summary>
        private static bool TryGetUsuarioSenhaEmpresa(out string usuario, out string senha, out string empresa) {
            bool ok = false;

            try {
                usuario = Environment.GetEnvironmentVariable("USERNAME", EnvironmentVariableTarget.User);
                senha = Environment.GetEnvironmentVariable("USERPASSWD", EnvironmentVariableTarget.User);
                empresa = Environment.GetEnvironmentVariable("USERCOMPANY", EnvironmentVariableTarget.User);

            } catch (System.Security.SecurityException) {
                usuario = null;
                senha = null;
                empresa = null;

                return ok;
            }

            if (String.IsNullOrEmpty(usuario) || String.IsNullOrEmpty(senha)) {
                ok = false;
            } else {
                ok = true;
            }

            return ok;
        }
    }
}
