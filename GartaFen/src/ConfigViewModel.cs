/*
 * Runs the main view model of a payment terminal client. The constructor prepares the theme,
 * database, session, timers and server registration, and CreateAsync then opens two Service Bus
 * queues, one for TEF payment requests and one for print requests. The queue handlers store
 * incoming external payments and print jobs in the local NHibernate database. StartPaymentPolling
 * runs CheckPendingPayments on a background task, which moves an unfinished external payment
 * through a local-status state machine, persisting each step and calling the GartaFen server and
 * the PGWeb library; on QuadaNex terminals it reads an IntPos file instead, runs the transaction
 * it describes and writes a response. The static paymentTask and
 * Aplicacao.PagamentoExternoInProcess are shared guards that keep a second payment task from
 * starting while one is running.
 */
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using BO.Exceptions;
using Common.Log;
using Common.Util;
using GartaFen.Base.Helpers;
using DAO.GartaFen;
using DAO.Helpers;
using Estatistica;
using Microsoft.Azure.ServiceBus;
using Microsoft.Azure.ServiceBus.InteropExtensions;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GALMEZA.Cliente.Arquivos;
using GALMEZA.Cliente.ValueObjects;
using ReactiveUI;
using SDKGartaFen.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reactive;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using static Estatistica.Valores.TagsEstatistica;

internal partial class ConfigViewModel : AppViewModel
{
    /// <summary>
    /// Static, so it is shared by every instance. CanStartPayment and StartPaymentPolling refuse to
    /// start new work while it holds a task that has not completed. StartPaymentTask and
    /// StartPaymentPolling both assign it, so an update check and a payment check never overlap
    /// through this field.
    /// </summary>
    public static Task paymentTask;
    public static System.Timers.Timer startupTimer;
    public static System.Timers.Timer pingTimer;

    /// <summary>
    /// Created once by StartStatusTimer and then only restarted. ProcessPaymentLoop and
    /// ProcessQuadaNexFile stop it while a transaction runs and start it again in their finally
    /// blocks.
    /// </summary>
    private System.Timers.Timer statusTimer;
    /// <summary>
    /// Auto-reset timer created by the first ScheduleUpdateCheck call. Its Elapsed handler,
    /// OnUpdateElapsed, calls ProcessPendingPayments, which stops the timer and then schedules it
    /// again.
    /// </summary>
    private System.Timers.Timer updateTimer;
    /// <summary>
    /// Backing fields for the five description texts. They are written only through their property
    /// setters, which marshal the assignment to the UI thread.
    /// </summary>
    private string tefStatus;
    private string impressaoStatus;
    private string gartaFenStatus;
    private string pinpadStatus;
    private string protecaoStatus;

    /// <summary>
    /// A null client means the queue is not being listened to. StartTefQueueAsync and
    /// StartImpressaoQueueAsync create a client when automation is on and none exists, and close it
    /// and set it back to null when automation is off.
    /// </summary>
    private QueueClient tefQueueClient;
    private QueueClient impressaoQueueClient;

    /// <summary>
    /// InitializeAsync writes this field directly, with no change notification. The
    /// ExecutouInicializacao setter is the path that raises PropertyChanged.
    /// </summary>
    private bool executouInicializacaoFlag;
    /// <summary>
    /// Set to true only after the TEF message handler is registered. While it is false,
    /// TefAutomaticoAtivo reports the authentication failure text.
    /// </summary>
    private bool tefListening;
    /// <summary>
    /// Socket error text that OnQueueExceptionAsync stores for the TEF queue. Each new TEF message
    /// clears it, and the status property shows it while it is not empty.
    /// </summary>
    private string tefError;
    /// <summary>
    /// The print-queue counterparts of tefListening and tefError, with the same roles in
    /// ImpressaoAutomaticoAtiva and OnQueueExceptionAsync.
    /// </summary>
    private bool impressaoListening;
    private string impressaoError;
    /// <summary>
    /// Copy of the constructor's atualizouAplicacao. While it is true, StopStatusTimer leaves the
    /// status timer running.
    /// </summary>
    private bool isDeferredStart;
    /// <summary>
    /// Set when a queue exception has no inner exception, and cleared only when
    /// RetryQueueRecreation gets a 200 from the server. Both status properties read it, whichever
    /// queue failed.
    /// </summary>
    private bool tefConnectionFailed;
    /// <summary>
    /// Counts calls to RetryQueueRecreation that were not blocked by reconnectInProgress. When the
    /// count passes 3, the one-minute cooldown timer starts; a successful recreation or the
    /// cooldown ending sets it back to 0.
    /// </summary>
    private int reconnectAttempts;
    /// <summary>
    /// While this is not null, the cooldown is active and RetryQueueRecreation returns right after
    /// counting the attempt.
    /// </summary>
    private System.Timers.Timer reconnectTimer;
    /// <summary>
    /// Set while a recreation request and its dialogs run, so an exception raised meanwhile does
    /// not start a second request.
    /// </summary>
    private bool reconnectInProgress;
    private readonly ReactiveCommand<Unit, Unit> verificarAtualizacaoCommand;
    /// <summary>
    /// The field initializer runs before the constructor body. When the key is absent from the
    /// config file, the AppSettings indexer returns null and AUTHMNGTUSER is added with null.
    /// </summary>
    private string appSettingValue = ConfigurationManager.AppSettings["configQuadaNexWebVersaoAppativada"];

    /// <summary>
    /// There are two start paths. With false, the full start runs: theme and environment, the
    /// install loop, parameters, database migration, InitializeSession, the pinpad test, server
    /// registration and the optional database check. With true, the only work is recording the
    /// previous version after an application update. Both paths then enable the QuadaNex IntPos log
    /// check and trace the person id.
    /// </summary>
    internal ConfigViewModel(bool atualizouAplicacao)
    {
        // Stored before anything else so StopStatusTimer can read it, because InitializeSession
        // starts the status timer later in this constructor.
        isDeferredStart = atualizouAplicacao;

        if (!atualizouAplicacao)
        {
            ShowingErrorMessage = string.Empty;

            // The theme and environment are applied first, before any dialog shown by the later
            // steps.
            SetGartaFenBrandTheme(new Action(ApplicationUpdater.ApplyBrandTheme));
            SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, ApplicationUpdater.ApplyAmbiente);

            LogHelper.Trace("Criando MainPresentationModel");

            ApplicationUpdater.HandleInstallLoop();

            // RaiseStatusChanged is passed in as a callback. It re-raises the TEF, print and
            // GartaFen status properties, and their getters then recompute the description texts.
            UpdateState.InitParametros(new Action(RaiseStatusChanged));

            // The migration runs before InitializeSession, whose SyncTerminal reads and inserts
            // terminal and person rows in the same database.
            UpdateState.MigrarBanco();

            // InitializeSession can end the process when a mandatory update check fails. Otherwise
            // it syncs terminals and starts the status and update timers, so those timers already
            // run when the pinpad test and the registration below take place.
            InitializeSession();

            if (TerminalFisicoUsaPP)
            {
                PinpadHelper.TestPinpad();
            }

            // Sends this terminal's id, type, name, flags and current protection state (ATIVO or
            // BLOQUEADO) to the server on every full start.
            SendTerminalInsert();

            if (Aplicacao.MostrarNotasAtualizacao)
            {
                using (var session = NHibernateHelper.OpenSession())
                {
                    // This check appears before each database use in this class. The file path is
                    // built from the data directory, the connection's DataSource and a fixed
                    // suffix. When that file does not exist, an error dialog is shown and the
                    // process exits with code -1, so no code after it runs against a missing
                    // database.
                    if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
                    {
                        InfoDialogHelper.ShowInfoDialog
                            (Aplicacao.NomeVersao,
                            string.Format(StringResources.GetString(-1863652971)),
                            false,
                            "OK",
                            StringResources.GetString(-1863651379),
                            InfoDialogImage.Error,
                            false);
                        LogHelper.Trace("GP: emite msg suporte e fecha aplicativo");
                        Environment.Exit(-1);
                    }

                    // Saves the application parameters through a ParametroDAO on the session that
                    // passed the existence check.
                    Aplicacao.Save(new ParametroDAO(session));
                }
            }
        }
        else
        {
            if (Aplicacao.IsAtualizacaoApp)
            {
                // VersaoAnterior is copied from the running version and saved right away, so the
                // stored previous version matches the version now running.
                Aplicacao.VersaoAnterior = Aplicacao.Versao;
                using (var session = NHibernateHelper.OpenSession())
                {
                    Aplicacao.Save(new ParametroDAO(session));
                }
            }
        }

        // This runs on both start paths, so QuadaNex terminals enable the IntPos log check even
        // right after an update.
        if (Aplicacao.TerminalFisicoIsQuadaNex)
        {
            ArquivoIntPos.AllowLogCheckInpFile();
        }

        // The null-conditional means a missing Pessoa logs an empty id instead of throwing.
        LogHelper.Trace(string.Format(StringResources.GetString(-1863665835), Aplicacao.Pessoa?.Id));
    }

    #region Propriedades da Interface

    /// <summary>
    /// Usado no cabeçalho da aplicação
    /// </summary>
    public string VersaoApp
    {
        get
        {
            return Aplicacao.Versao;
        }
    }

    /// <summary>
    /// Usado no cabeçalho da aplicação para exibir o nome do terminal
    /// </summary>
    public string TerminalFisicoNome => Aplicacao.TerminalFisicoNome;

    /// <summary>
    /// Usado no segundo label de sobre
    /// </summary>
    public string PessoaSobrenomeNomeFantasia => Aplicacao.Pessoa.SobrenomeNomeFantasia;

    /// <summary>
    /// Usado no segundo label de sobre
    /// </summary>
    public string PessoaCpfCnpj
    {
        // The stored document is parsed as an unsigned number and printed through a custom pattern
        // whose escaped characters are literal separators, with the zero placeholders padding
        // leading zeros back. For example, 12345678000195 with PessoaJuridica becomes CNPJ:
        // 12.345.678/0001-95, and 01234567890 for a natural person parses to 1234567890 and prints
        // as CPF: 012.345.678-90. Text that is not all digits, and empty text, fail the parse and
        // give the fixed no-document text.
        get
        {
            if (ulong.TryParse(Aplicacao.Pessoa.CpfCnpj, out var cpfCnpj))
            {
                if (Aplicacao.Pessoa.PessoaJuridica)
                {
                    return string.Format(@"CNPJ: {0:00\.000\.000\/0000\-00}", cpfCnpj);
                }
                else
                {
                    return string.Format(@"CPF: {0:000\.000\.000\-00}", cpfCnpj);
                }

            }

            return "Sem cpf cadastrado";
        }
    }

    /// <summary>
    /// The getter checks conditions in order and the first one that fails decides the result, so a
    /// disabled machine hides a later socket error. Each read also sets TefStatusTransacao as a
    /// side effect, so every binding refresh rewrites the description. It returns one resource
    /// string when automation is not in use, a second for every failure case and a third when the
    /// queue is listening with no error.
    /// </summary>
    public string TefAutomaticoAtivo
    {
        get
        {
            if (!Aplicacao.TerminalFisicoIsGartaFen)
            {
                TefStatusTransacao = string.Format("{0} em uso", EnumHelper.GetDescription(TerminalFisicoTipo.QuadaNex));
                return StringResources.GetString(-1863666532);
            }

            if (!Aplicacao.TefAutomaticoAtivo)
            {
                TefStatusTransacao = "";
                return StringResources.GetString(-1863666532);
            }

            // Reading GartaFenAtivo here also sets GartaFenStatusDescricao when the server check
            // fails.
            if (!GartaFenAtivo)
            {
                TefStatusTransacao = "Desativado. Esta máquina foi desativada";
                return StringResources.GetString(-1863666464);
            }

            if (!tefListening)
            {
                TefStatusTransacao = "Desativado. Falha na autenticação com o servidor";
                return StringResources.GetString(-1863666464);
            }

            // tefError holds socket error text from OnQueueExceptionAsync and is shown as the
            // description itself.
            if (!string.IsNullOrEmpty(tefError))
            {
                TefStatusTransacao = tefError;
                return StringResources.GetString(-1863666464);
            }

            // This is checked last, so a socket error text in tefError takes precedence over the
            // connection-failed state.
            if (tefConnectionFailed)
            {
                TefStatusTransacao = "Comunicação ativa";
                return StringResources.GetString(-1863666464);
            }

            // Setting null clears the description when every check passes.
            TefStatusTransacao = null;
            return StringResources.GetString(-1863666608);
        }
    }

    public string TefStatusTransacao
    {
        get => tefStatus;
        // The assignment runs through the UI thread invoker, so queue handlers, timers and the
        // payment loop on background threads can set the text. RaiseAndSetIfChanged raises
        // PropertyChanged only when the value differs.
        set
        {
            UiThreadInvoker.GetInstance().RunByUiThread(new Action(() =>
            {
                this.RaiseAndSetIfChanged(ref tefStatus, value);
            }));
        }
    }

    /// <summary>
    /// Same ordered checks as TefAutomaticoAtivo, but using the print automation flag and the print
    /// listening and error fields. The connection-failed check reads the shared tefConnectionFailed
    /// field, because OnQueueExceptionAsync sets it for either queue.
    /// </summary>
    public string ImpressaoAutomaticoAtiva
    {
        get
        {
            if (!Aplicacao.TerminalFisicoIsGartaFen)
            {
                TefStatusTransacao = string.Format("{0} em uso", EnumHelper.GetDescription(TerminalFisicoTipo.QuadaNex));
                return StringResources.GetString(-1863666532);
            }

            if (!Aplicacao.ImpressaoAutomaticoAtiva)
            {
                ImpressaoStatusDescricao = "Autimação desativada";
                return StringResources.GetString(-1863666532);
            }

            if (!GartaFenAtivo)
            {
                ImpressaoStatusDescricao = "Desativado. Esta máquina foi desativada";
                return StringResources.GetString(-1863666464);
            }

            if (!impressaoListening)
            {
                ImpressaoStatusDescricao = "Desativado. Falha na autenticação com o servidor";
                return StringResources.GetString(-1863666464);
            }

            if (!string.IsNullOrEmpty(impressaoError))
            {
                ImpressaoStatusDescricao = impressaoError;
                return StringResources.GetString(-1863666464);
            }

            if (tefConnectionFailed)
            {
                ImpressaoStatusDescricao = "Comunicação ativa";
                return StringResources.GetString(-1863666464);
            }

            ImpressaoStatusDescricao = null;
            return StringResources.GetString(-1863666608);
        }
    }

    public string ImpressaoStatusDescricao
    {
        get => impressaoStatus;
        // Same UI-thread marshalling as the other description setters.
        set
        {
            UiThreadInvoker.GetInstance().RunByUiThread(new Action(() =>
            {
                this.RaiseAndSetIfChanged(ref impressaoStatus, value);
            }));
        }
    }

    /// <summary>
    /// Each read sets GartaFenStatusDescricao when the server does not allow this terminal or its
    /// status is not active. It never clears the text.
    /// </summary>
    public bool GartaFenAtivo
    {
        // CanStartPayment and StartPaymentPolling also read this property, so those paths can
        // change the GartaFen description too.
        get
        {
            if (!UpdateState.IsServerAllow() || !UpdateState.IsServerStatusAtivo())
            {
                GartaFenStatusDescricao = "Desativado. Esta máquina foi desativada";
                return false;
            }

            return true;
        }
    }

    public string GartaFenStatusDescricao
    {
        get => gartaFenStatus;
        set
        {
            UiThreadInvoker.GetInstance().RunByUiThread(new Action(() =>
            {
                this.RaiseAndSetIfChanged(ref gartaFenStatus, value);
            }));
        }
    }

    public string PinpadAtivo
    {
        get
        {
            // Any value other than true takes the Desativado branch and returns the resource
            // string that Protecao uses for the blocked state.
            if (Aplicacao.PinpadAtivo == true)
            {
                PinpadStatusDescricao = "Em Uso";
                return StringResources.GetString(-1863666608);
            }
            PinpadStatusDescricao = "Desativado";
            return StringResources.GetString(-1863666389);
        }
    }

    public string Protecao
    {
        get
        {
            // HandleProtectionStatus sets BloqueadaProtecao from the result of the last
            // transaction, so this reflects the most recent TEF or IntPos result.
            if (Aplicacao.BloqueadaProtecao)
            {
                ProtecaoStatusDescricao = "BLOQUEADA";
                return StringResources.GetString(-1863666389);
            }
            ProtecaoStatusDescricao = "ATIVADA";
            return StringResources.GetString(-1863666608);
        }
    }

    public string PinpadStatusDescricao
    {
        get => pinpadStatus;
        set
        {
            UiThreadInvoker.GetInstance().RunByUiThread(new Action(() =>
            {
                this.RaiseAndSetIfChanged(ref pinpadStatus, value);
            }));
        }
    }

    public string ProtecaoStatusDescricao
    {
        get => protecaoStatus;
        set
        {
            UiThreadInvoker.GetInstance().RunByUiThread(new Action(() =>
            {
                // The property name for the change notification is passed explicitly, from a
                // resource string, instead of the caller member name that the other setters use.
                this.RaiseAndSetIfChanged(ref protecaoStatus, value, StringResources.GetString(-1863663777));
            }));
        }
    }

    public string ButtonRedirectUrl
    {
        get
        {
            // ApplyRedirectUrl is called on every read, before the switch reads
            // Aplicacao.RedirectUrl. Inexistent gives null, WhitelabelUrl gives the theme's URL
            // (or null with no theme), and QuadaNex and any other value fall through to the fixed
            // portal address.
            ThemeMapper.ApplyRedirectUrl();
            switch (Aplicacao.RedirectUrl)
            {
                case RedirectButtonUrl.Inexistent: return null;
                case RedirectButtonUrl.WhitelabelUrl: return Aplicacao.Tema?.WhitelabelUrl;
                case RedirectButtonUrl.QuadaNex:
                default: return "https://www.payments-portal.example";
            }
        }
    }

    public bool ShowRedirectUrlButton

    {
        get
        {
            // Only Inexistent hides the button; every other value, including WhitelabelUrl with no
            // theme, shows it.
            return Aplicacao.RedirectUrl switch
            {
                RedirectButtonUrl.Inexistent => false,
                _ => true,
            };
        }
    }

    public bool ExecutouInicializacao
    {
        get
        {
            return executouInicializacaoFlag;
        }
        set
        {
            this.RaiseAndSetIfChanged(ref executouInicializacaoFlag, value);
        }
    }

    public string ShowingErrorMessage { get; set; }
    #endregion

    /// <summary>
    /// The constructor cannot await, so this factory runs the full start path (false) and then
    /// awaits the queue setup before returning the instance.
    /// </summary>
    public static async Task<ConfigViewModel> CreateAsync()
    {
        var mpm = new ConfigViewModel(false);

        await mpm.InitializeAsync();
        return mpm;
    }

    /// <summary>
    /// The TEF queue opens before the print queue. Both start methods log and absorb exceptions
    /// raised while creating the client, so the flag is set even when a queue could not be opened.
    /// </summary>
    private async Task InitializeAsync()
    {
        await StartTefQueueAsync();
        await StartImpressaoQueueAsync();
        executouInicializacaoFlag = true;
    }

    /// <summary>
    /// The four status properties are refreshed first, so the UI shows the current flags. Because
    /// each start method closes its client when automation is off, this one call applies both
    /// enabling and disabling after a settings change. RestartQueuesAsync calls it after
    /// HandleProtectionStatus.
    /// </summary>
    internal async Task StartQueuesAsync()
    {
        RaisePropertyChanged(() => TefAutomaticoAtivo);
        RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
        RaisePropertyChanged(() => PinpadAtivo);
        RaisePropertyChanged(() => Protecao);
        await StartTefQueueAsync();
        await StartImpressaoQueueAsync();
    }

    /// <summary>
    /// The settings screen keeps the main window busy while a test or an installation runs.
    /// </summary>
    internal void BloquearTela() => IsBusy = true;

    internal void LiberarTela() => IsBusy = false;

    /// <summary>
    /// Both checks always run, and the GartaFen reason is assigned second, so when both fail it
    /// overwrites the busy reason in the trace. The method only traces the reason; callers get the
    /// boolean.
    /// </summary>
    private bool CanStartPayment()
    {
        bool podeIniciar = true;
        string motivo = null;

        // Either a payment task that has not completed or the in-process flag blocks a start.
        if ((paymentTask != null && !paymentTask.IsCompleted) || Aplicacao.PagamentoExternoInProcess)
        {
            podeIniciar = false;
            motivo = StringResources.GetString(-1863661978);
        }

        if (!GartaFenAtivo)
        {
            podeIniciar = false;
            motivo = StringResources.GetString(-1863661696);
        }

        if (!string.IsNullOrEmpty(motivo))
        {
            LogHelper.Trace(string.Format(StringResources.GetString(-1863667033), motivo));
        }

        return podeIniciar;
    }

    /// <summary>
    /// Only the first three characters are kept; for example, 1234 becomes 123, while 12 stays 12.
    /// The in-memory value is set before the try, so a database failure is logged but the in-memory
    /// version still changes.
    /// </summary>
    private void SaveInterfaceVersion(string versaoInterface)
    {
        Aplicacao.VersaoInterface = versaoInterface.Length > 3 ? versaoInterface.Substring(0, 3) : versaoInterface;
        try
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
                {
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863652971)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                    LogHelper.Trace(StringResources.GetString(-1863667005));
                    Environment.Exit(-1);
                }

                Aplicacao.Save(new ParametroDAO(session));
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.GetString(-1863667196), ex);
        }
    }

    /// <summary>
    /// Runs only for GartaFen terminals. It fetches this physical terminal's terminals from the
    /// server, takes the name from the first one, and then inserts terminals the local database
    /// lacks (creating their person first) or replaces the ones it already has. Errors for one
    /// terminal are logged and the loop continues; any other error is caught by the outer handler
    /// and logged.
    /// </summary>
    private void SyncTerminal()
    {
        if (!Aplicacao.TerminalFisicoIsGartaFen)
        {
            return;
        }

        try
        {
            var request = new TerminalFilterRequest()
            {
                terminalFisicoId = Aplicacao.TerminalFisicoId
            };
            TerminalResponseFilter response = _sdkGartaFen.TerminalGetByFiltros(Aplicacao.TerminalFisicoKey, request);
            // A null response or any status other than 200 opens a retry-or-exit dialog.
            if (response == null || response.StatusCode != 200)
            {
                bool? tentarNovamente = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, StringResources.GetString(-1863667164), true, StringResources.GetString(-1863659982), StringResources.GetString(-1863659964), InfoDialogImage.Error, false, true);
                // Only an explicit false ends the process. True or a dialog closed with no answer
                // calls SyncTerminal again, so the request repeats until it succeeds or the user
                // chooses to exit.
                if (tentarNovamente.HasValue && !tentarNovamente.Value)
                {
                    Environment.Exit(-1);
                }

                SyncTerminal();
                return;
            }

            // Only the first terminal's name is used for the application header.
            if (response.terminais.Count > 0)
            {
                Aplicacao.TerminalFisicoNome = response.terminais[0].terminalFisico.nome;
            }

            using (NHibernate.ISession session = NHibernateHelper.OpenSession())
            {
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
                {
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863652971)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                    LogHelper.Trace(StringResources.GetString(-1863667081));
                    Environment.Exit(-1);
                }

                var terminalDao = new TerminalDAO(session);
                var pessoaDao = new PessoaDAO(session);
                foreach (GartaFenTerminal gartaFenTerminal in response.terminais)
                {
                    Terminal terminal = terminalDao.GetById(gartaFenTerminal.id);
                    if (terminal == null)
                    {
                        // A terminal needs its person row. The person is looked up by the server's
                        // id and inserted from the server data when it is missing.
                        Pessoa pessoa = pessoaDao.GetById(gartaFenTerminal.pessoa.id);
                        if (pessoa == null)
                        {
                            try
                            {
                                pessoa = new Pessoa();
                                pessoa.Id = gartaFenTerminal.pessoa.id;
                                pessoa.Status = (byte)gartaFenTerminal.pessoa.pessoaStatus.id;
                                pessoa.PessoaJuridica = gartaFenTerminal.pessoa.pessoaJuridica;
                                pessoa.NomeRazaoSocial = gartaFenTerminal.pessoa.nomeRazaoSocial;
                                pessoa.SobrenomeNomeFantasia = gartaFenTerminal.pessoa.sobrenomeNomeFantasia;
                                pessoa.CpfCnpj = gartaFenTerminal.pessoa.cpfCnpj;
                                pessoa.Email = gartaFenTerminal.pessoa.email;
                                // The person's Key is the physical terminal key, not a value from
                                // the server.
                                pessoa.Key = Aplicacao.TerminalFisicoKey;
                                pessoaDao.Insert(pessoa);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Error(StringResources.GetString(-1863666760), ex);
                                // Skips the terminal insert, because the terminal would have no
                                // person to reference.
                                continue;
                            }
                        }

                        try
                        {
                            terminal = Terminal.SdkToEntity(gartaFenTerminal);
                            terminal.Pessoa = pessoa;
                            terminalDao.Insert(terminal);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(StringResources.GetString(-1863666702), ex);
                        }

                        // A newly inserted terminal skips the replace step below.
                        continue;
                    }

                    try
                    {
                        // An existing row is replaced: the local entity is deleted, and a new one
                        // built from the server data is written with Update.
                        terminalDao.Delete(terminal);
                        terminal = Terminal.SdkToEntity(gartaFenTerminal);
                        terminalDao.Update(terminal);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(StringResources.GetString(-1863666886), ex);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.GetString(-1863666820), ex);
        }
    }

    /// <summary>
    /// Returns at once for terminals that are not GartaFen. With print automation off, it closes
    /// and forgets any open client; with a client already open, it does nothing, so repeated calls
    /// are harmless. The finally block refreshes the print status whether the setup succeeded or
    /// not.
    /// </summary>
    private async Task StartImpressaoQueueAsync()
    {
        if (!Aplicacao.TerminalFisicoIsGartaFen)
        {
            return;
        }

        if (!Aplicacao.ImpressaoAutomaticoAtiva)
        {
            if (impressaoQueueClient != null)
            {
                await impressaoQueueClient.CloseAsync();
                impressaoQueueClient = null;
            }
            return;
        }

        if (impressaoQueueClient != null)
        {
            return;
        }

        try
        {
            // AutoComplete off means the handler itself must call CompleteAsync, and a single
            // concurrent call means print messages are handled one at a time.
            var options = new MessageHandlerOptions(OnQueueExceptionAsync)
            {
                AutoComplete = false,
                MaxConcurrentCalls = 1
            };
            // PeekLock keeps a received message locked, not deleted. A message the handler does
            // not complete becomes available again after its lock expires.
            impressaoQueueClient = new QueueClient(Aplicacao.QueueConnection, Aplicacao.TerminalFisicoImpressaoQueueName, ReceiveMode.PeekLock, null);
            impressaoQueueClient.RegisterMessageHandler(ProcessImpressaoMessageAsync, options);
            // Set only after the handler is registered, so a failed registration leaves the print
            // status showing the authentication failure.
            impressaoListening = true;
            LogHelper.Trace(StringResources.GetString(-1863663747) + Aplicacao.TerminalFisicoImpressaoQueueName + StringResources.GetString(-1863664502));
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.GetString(-1863663747) + Aplicacao.TerminalFisicoImpressaoQueueName + StringResources.GetString(-1863664492), ex);
        }
        finally
        {
            RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
        }
    }

    /// <summary>
    /// Each message clears the print error and refreshes the status first. Inside the session, each
    /// step has its own try, so a failure is logged and the next step still runs; the errors of the
    /// later steps are collected in ShowingErrorMessage and shown in one dialog at the end.
    /// </summary>
    private async Task ProcessImpressaoMessageAsync(Message message, CancellationToken token)
    {
        impressaoError = null;
        RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);

        // With automation off, the message is neither completed nor abandoned, so Service Bus
        // offers it again after its lock expires.
        if (!Aplicacao.ImpressaoAutomaticoAtiva)
        {
            return;
        }

        using (NHibernate.ISession session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863652971)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.GetString(-1863664466));
                Environment.Exit(-1);
            }

            var intencaoImpressaoDao = new IntencaoImpressaoDAO(session);
            // While a print intent is still in Imprimindo status, the handler returns without
            // completing the message. Only one print runs at a time, and later messages are
            // redelivered.
            IntencaoImpressao intencaoImpressao = intencaoImpressaoDao.GetByStatus(BO.GartaFen.ValueObjects.Enums.IntencaoImpressaoStatus.Imprimindo);
            if (intencaoImpressao != null)
            {
                return;
            }

            IntencaoImpressaoResponse intencaoImpressaoResponse = null;
            try
            {
                string body = string.Empty;
                try
                {
                    // The message is completed before its body is parsed or the server is called,
                    // so a failure in this step does not bring the message back.
                    await impressaoQueueClient.CompleteAsync(message.SystemProperties.LockToken);
                    body = message.GetBody<string>();
                    JObject json = JsonConvert.DeserializeObject<JObject>(body);
                    // The print intent is read from one named property of the JSON body, not from
                    // the whole body.
                    intencaoImpressao = JsonConvert.DeserializeObject<IntencaoImpressao>(json[StringResources.GetString(-1863664407)].ToString());
                    var iniciarRequest = new IntencaoImpressaoIniciar()
                    {
                        intencaoImpressaoId = intencaoImpressao.Id
                    };
                    // The server's start-print response carries the content to print, which the
                    // next steps use.
                    intencaoImpressaoResponse = _sdkGartaFen.IntencaoImpressaoIniciarImpressao(Aplicacao.TerminalFisicoKey, iniciarRequest);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(StringResources.GetString(-1863664399) + body, ex);
                }

                try
                {
                    // The local row is marked Imprimindo with the server's content. This is the
                    // status the check above looks for, so it blocks other print messages until
                    // the finalize step changes it.
                    intencaoImpressao.Pessoa = Aplicacao.Pessoa;
                    intencaoImpressao.Data = DateTime.Now;
                    intencaoImpressao.Status = (byte)BO.GartaFen.ValueObjects.Enums.IntencaoImpressaoStatus.Imprimindo;
                    intencaoImpressao.Conteudo = intencaoImpressaoResponse.intencaoImpressao.conteudo;
                    new IntencaoImpressaoDAO(session).Update(intencaoImpressao);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(StringResources.GetString(-1863664570), ex);
                    ShowingErrorMessage = ShowingErrorMessage + StringResources.GetString(-1863664528);
                }

                IntencaoImpressaoResponse finalizarResponse = null;
                try
                {
                    string handle = Aplicacao.ImpressoraHandle;
                    bool impressoOk = false;
                    // SERIAL and REDE need a non-empty ImpressoraHandle; without it an error
                    // dialog is shown and impressoOk stays false. WINDOWS prints through a print
                    // dialog. Any other printer type prints nothing.
                    switch (Aplicacao.ImpressoraTipo)
                    {
                        case ImpressoraTipo.SERIAL:
                            if (string.IsNullOrEmpty(Aplicacao.ImpressoraHandle))
                            {
                                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.GetString(-1863664224), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                            }
                            else
                            {
                                impressoOk = ReceiptPrinter.PrintToSerialPort(intencaoImpressaoResponse.intencaoImpressao, handle);
                            }
                            break;
                        case ImpressoraTipo.REDE:
                            if (string.IsNullOrEmpty(Aplicacao.ImpressoraHandle))
                            {
                                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.GetString(-1863664151), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                            }
                            else
                            {
                                impressoOk = ReceiptPrinter.PrintToTcpPrinter(intencaoImpressaoResponse.intencaoImpressao, handle);
                            }
                            break;
                        case ImpressoraTipo.WINDOWS:
                            impressoOk = ReceiptPrinter.PrintToDialog(intencaoImpressaoResponse.intencaoImpressao);
                            break;
                    }

                    // The server is told Impresso when printing returned true and ErroImpressao
                    // otherwise.
                    var finalizarRequest = new IntencaoImpressaoFinalizar()
                    {
                        intencaoImpressaoId = intencaoImpressao.Id,
                        status = impressoOk ? (int)BO.GartaFen.ValueObjects.Enums.IntencaoImpressaoStatus.Impresso : (int)BO.GartaFen.ValueObjects.Enums.IntencaoImpressaoStatus.ErroImpressao
                    };
                    finalizarResponse = _sdkGartaFen.IntencaoImpressaoFinalizarImpressao(Aplicacao.TerminalFisicoKey, finalizarRequest);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(StringResources.GetString(-1863664365), ex);
                    ShowingErrorMessage = ShowingErrorMessage + StringResources.GetString(-1863664293);
                }

                try
                {
                    // The local row is read again by the id in the finalize response and updated
                    // with the content that response returned.
                    intencaoImpressao = new IntencaoImpressaoDAO(session).GetById(finalizarResponse.intencaoImpressao.id);
                    if (intencaoImpressao != null)
                    {
                        intencaoImpressao.Data = DateTime.Now;
                        intencaoImpressao.Status = (byte)BO.GartaFen.ValueObjects.Enums.IntencaoImpressaoStatus.Impresso;
                        intencaoImpressao.Conteudo = finalizarResponse.intencaoImpressao.conteudo;
                        new IntencaoImpressaoDAO(session).Update(intencaoImpressao);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error(StringResources.GetString(-1863664570), ex);
                    ShowingErrorMessage = ShowingErrorMessage + StringResources.GetString(-1863665011);
                }
            }
            catch (GartaFenException ex)
            {
                LogHelper.Error(StringResources.GetString(-1863664961), ex);
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringResources.GetString(-1863664961), ex);
            }
        }

        // The collected errors appear in a single dialog and are then cleared, so the next message
        // starts with no text.
        if (!string.IsNullOrEmpty(ShowingErrorMessage))
        {
            InfoDialogHelper.ShowInfoDialog(StringResources.GetString(-1863664915), ShowingErrorMessage, false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
            ShowingErrorMessage = string.Empty;
        }
    }

    /// <summary>
    /// Follows the same open-or-close rules as StartImpressaoQueueAsync, with one difference: an
    /// UnauthorizedAccessException while opening triggers a time diagnostic before the error
    /// dialog.
    /// </summary>
    private async Task StartTefQueueAsync()
    {
        if (!Aplicacao.TerminalFisicoIsGartaFen)
        {
            return;
        }

        if (!Aplicacao.TefAutomaticoAtivo)
        {
            if (tefQueueClient != null)
            {
                await tefQueueClient.CloseAsync();
                tefQueueClient = null;
            }
            return;
        }

        if (tefQueueClient != null)
        {
            return;
        }

        try
        {
            // One handler call at a time with manual completion, so ProcessTefMessageAsync decides
            // whether each message is removed or left for redelivery.
            var options = new MessageHandlerOptions(OnQueueExceptionAsync)
            {
                AutoComplete = false,
                MaxConcurrentCalls = 1
            };
            tefQueueClient = new QueueClient(Aplicacao.QueueConnection, Aplicacao.TerminalFisicoTefQueueName, ReceiveMode.PeekLock, null);
            tefQueueClient.RegisterMessageHandler(ProcessTefMessageAsync, options);
            tefListening = true;
            LogHelper.Trace(StringResources.GetString(-1863664927) + Aplicacao.TerminalFisicoTefQueueName + StringResources.GetString(-1863664502));
        }
        catch (UnauthorizedAccessException ex)
        {
            LogHelper.Error(StringResources.GetString(-1863664927) + Aplicacao.TerminalFisicoTefQueueName + StringResources.GetString(-1863664492), ex);
            try
            {
                // Connects to port 13, the daytime service, on a host named by a resource string,
                // and reads the whole reply as text.
                using (var reader = new StreamReader(new TcpClient(StringResources.GetString(-1863664912), 13).GetStream()))
                {
                    string resposta = reader.ReadToEnd();
                    // The remote date is taken from a fixed 17-character slice that starts at
                    // index 7 of the reply, parsed with a resource format and treated as UTC.
                    DateTime dataServidor = DateTime.ParseExact(resposta.Substring(7, 17), StringResources.GetString(-1863665124), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    // The remote time is logged next to the local UTC and local clock, and then
                    // the local time zone's names and daylight-saving support.
                    LogHelper.Trace(new string[]
                    {
                        string.Empty,
                        StringResources.GetString(-1863665116),
                        string.Format(StringResources.GetString(-1863665100), resposta.Replace(StringResources.GetString(-1863665066), string.Empty)),
                        string.Format(StringResources.GetString(-1863665042), dataServidor),
                        string.Format(StringResources.GetString(-1863664760), DateTime.UtcNow),
                        string.Format(StringResources.GetString(-1863664726), DateTime.Now)
                    });
                    TimeZoneInfo fusoHorario = TimeZoneInfo.Local;
                    LogHelper.Trace(new string[]
                    {
                        string.Empty,
                        StringResources.GetString(-1863664700),
                        string.Format(StringResources.GetString(-1863664688), fusoHorario.Id),
                        string.Format(StringResources.GetString(-1863664892), fusoHorario.DisplayName),
                        string.Format(StringResources.GetString(-1863664840), fusoHorario.StandardName),
                        string.Format(StringResources.GetString(-1863664788), fusoHorario.DaylightName),
                        string.Format(StringResources.GetString(-1863665536), fusoHorario.SupportsDaylightSavingTime)
                    });
                }
            }
            catch (Exception)
            {
            }

            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.GetString(-1863665484), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.GetString(-1863664927) + Aplicacao.TerminalFisicoTefQueueName + StringResources.GetString(-1863664492), ex);
        }
        finally
        {
            RaisePropertyChanged(() => TefAutomaticoAtivo);
        }
    }

    private async Task ProcessTefMessageAsync(Message message, CancellationToken token)
    {
        // Clearing tefError here removes an earlier socket error from the TEF status as soon as a
        // message arrives.
        tefError = null;
        string dialogTitle = StringResources.GetString(-1863665658);
        string body = null;

        try
        {
            // The message is completed when the automation is disabled or once the checks below
            // pass. It is then removed from the queue even when its processing fails, and it is
            // not delivered again.
            body = message.GetBody<string>();
            LogHelper.Trace(StringResources.GetString(-1863665622), new MessageWrapper<string>(body));
            RaisePropertyChanged(() => TefAutomaticoAtivo);

            if (!Aplicacao.TefAutomaticoAtivo)
            {
                await tefQueueClient.CompleteAsync(message.SystemProperties.LockToken);
                LogHelper.Error(StringResources.GetString(-1863665610) + body);
                return;
            }

            // A message that arrives while another payment is in process is left uncompleted,
            // so Service Bus offers it again after the lock expires.
            if (Aplicacao.PagamentoExternoInProcess)
            {
                LogHelper.Trace(StringResources.GetString(-1863665564) + body);
                return;
            }

            await tefQueueClient.CompleteAsync(message.SystemProperties.LockToken);
        }
        catch (Exception ex)
        {
            // A failure while reading or completing the message ends the handler; the payment is
            // not stored.
            LogHelper.Error(StringResources.GetString(-1863665240), ex);
            return;
        }

        try
        {
            using (NHibernate.ISession session = NHibernateHelper.OpenSession())
            {
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
                {
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863652971)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                    LogHelper.Trace(StringResources.GetString(-1863665187));
                    Environment.Exit(-1);
                }

                // Set only after the early return above, so the flag was false on entry. The
                // finally block clears it again, including on the early return below.
                Aplicacao.PagamentoExternoInProcess = true;

                JObject json = JsonConvert.DeserializeObject<JObject>(body);
                string pagamentoExternoKey = StringResources.GetString(-1863665402);
                // A body without the payment property is traced and dropped; the message is
                // already completed.
                if (json[pagamentoExternoKey] == null)
                {
                    LogHelper.Trace(StringResources.GetString(-1863665361) + body);
                    return;
                }

                // NullValueHandling.Ignore leaves members at their defaults when the JSON holds
                // null for them.
                GartaFenPagamentoExterno gartaFenPagamentoExterno = JsonConvert.DeserializeObject<GartaFenPagamentoExterno>(json[pagamentoExternoKey].ToString(), new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                var dao = new PagamentoExternoDAO(session);
                // A payment with the same id is deleted and written again from this message, so a
                // redelivered or repeated payment replaces the earlier row.
                PagamentoExterno pagamentoExterno = dao.GetById(gartaFenPagamentoExterno.id);
                if (pagamentoExterno != null)
                {
                    dao.Delete(pagamentoExterno);
                }

                pagamentoExterno = PagamentoExterno.Create(gartaFenPagamentoExterno);

                string terminalKey = StringResources.GetString(-1863665327);
                // When the payload names a terminal, it must already exist locally. Otherwise a
                // dialog is shown, a new copy of the program is started and this process exits,
                // and the new start runs SyncTerminal again.
                if (json[pagamentoExternoKey][terminalKey] != null)
                {
                    GartaFenTerminal gartaFenTerminal = JsonConvert.DeserializeObject<GartaFenTerminal>(json[pagamentoExternoKey][terminalKey][StringResources.GetString(-1863665283)].ToString());
                    var terminalDao = new TerminalDAO(session);
                    Terminal terminal = terminalDao.GetById(gartaFenTerminal.id);
                    if (terminal == null)
                    {
                        LogHelper.Trace(string.Format(StringResources.GetString(-1863665294), gartaFenTerminal.id));
                        InfoDialogHelper.ShowInfoDialog(dialogTitle,
                            StringResources.GetString(-1863665972) + Environment.NewLine + Environment.NewLine +
                            StringResources.GetString(-1863665925) + Environment.NewLine + Environment.NewLine +
                            StringResources.GetString(-1863666059),
                            false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                        Process.Start(Environment.ProcessPath);
                        Environment.Exit(-1);
                    }

                    pagamentoExterno.TerminalId = terminal.Id;
                }

                // The sale intent is inserted first and linked to the payment before the payment
                // row is written.
                if (gartaFenPagamentoExterno.intencaoVenda != null)
                {
                    var intencaoVendaDao = new IntencaoVendaDAO(session);
                    IntencaoVenda intencaoVenda = IntencaoVenda.Create(gartaFenPagamentoExterno.intencaoVenda);
                    intencaoVendaDao.Insert(intencaoVenda);
                    intencaoVenda.Add(pagamentoExterno);
                }

                // The original payment, when present, replaces any local row with its id and is
                // linked to the new payment.
                if (gartaFenPagamentoExterno.pagamentoExternoOriginal != null)
                {
                    PagamentoExterno pagamentoExternoOriginal = dao.GetById(gartaFenPagamentoExterno.pagamentoExternoOriginal.id);
                    if (pagamentoExternoOriginal != null)
                    {
                        dao.Delete(pagamentoExternoOriginal);
                    }

                    pagamentoExternoOriginal = PagamentoExterno.CreatePagamentoExternoOriginal(gartaFenPagamentoExterno.pagamentoExternoOriginal);
                    dao.Insert(pagamentoExternoOriginal);
                    pagamentoExterno.PagamentoExternoOriginal = pagamentoExternoOriginal;
                }

                // The payment is inserted last, after the terminal id, sale intent and original
                // payment are set on it.
                dao.Insert(pagamentoExterno);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(StringResources.GetString(-1863665240), ex);
        }
        finally
        {
            Aplicacao.PagamentoExternoInProcess = false;
        }
    }

    /// <summary>
    /// This handler is shared by both queues. A socket error is routed to the TEF or print status
    /// by comparing the context's entity path with the two queue names. Another inner exception is
    /// only logged, and an exception with no inner exception marks both statuses as
    /// connection-failed. Recreation is then tried while the attempt count is 3 or less.
    /// </summary>
    private Task OnQueueExceptionAsync(ExceptionReceivedEventArgs args)
    {
        if (args.ExceptionReceivedContext != null)
        {
            LogHelper.Error(string.Format(StringResources.GetString(-1863667521), args.ExceptionReceivedContext.Action, args.ExceptionReceivedContext.Endpoint, args.ExceptionReceivedContext.EntityPath, args.ExceptionReceivedContext.ClientId));
        }

        if (args.Exception.InnerException != null)
        {
            if (args.Exception.InnerException is SocketException socketException)
            {
                LogHelper.Error(string.Format(StringResources.GetString(-1863667670), socketException.ErrorCode, socketException.Message, socketException.SocketErrorCode.ToString(), socketException));

                if (args.ExceptionReceivedContext != null)
                {
                    if (args.ExceptionReceivedContext.EntityPath.Equals(Aplicacao.TerminalFisicoTefQueueName))
                    {
                        tefError = string.Format(StringResources.GetString(-1863667284), socketException.ErrorCode, socketException.SocketErrorCode.ToString());
                        RaisePropertyChanged(() => TefAutomaticoAtivo);
                    }
                    else if (args.ExceptionReceivedContext.EntityPath.Equals(Aplicacao.TerminalFisicoImpressaoQueueName))
                    {
                        impressaoError = string.Format(StringResources.GetString(-1863667284), socketException.ErrorCode, socketException.SocketErrorCode.ToString());
                        RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
                    }
                }
            }
            else
            {
                LogHelper.Error(StringResources.GetString(-1863667255), args.Exception.InnerException);
            }
        }
        else
        {
            tefConnectionFailed = true;
            RaisePropertyChanged(() => TefAutomaticoAtivo);
            RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
        }

        // Tracing repeated failures from zero: calls one to three raise the count to 1, 2 and 3
        // and each asks the server to recreate the queues. The fourth raises it to 4 and starts
        // the one-minute cooldown. From then on this check is false until the cooldown or a
        // success resets the count.
        if (reconnectAttempts <= 3)
        {
            RetryQueueRecreation();
        }

        LogHelper.Error(StringResources.GetString(-1863667227), args.Exception);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The attempt is counted even while the cooldown timer exists, but not while a request is in
    /// progress.
    /// </summary>
    private void RetryQueueRecreation()
    {
        if (reconnectInProgress)
        {
            return;
        }

        reconnectAttempts++;

        if (reconnectTimer != null)
        {
            return;
        }

        if (reconnectAttempts > 3)
        {
            StartReconnectTimer();
            return;
        }

        try
        {
            reconnectInProgress = true;
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
                StringResources.GetString(-1863667446) + Environment.NewLine + Environment.NewLine +
                StringResources.GetString(-1863667331) + Environment.NewLine + Environment.NewLine +
                StringResources.GetString(-1863676193),
                false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);

            // Asks the server to recreate this physical terminal's queues. Any status other than
            // 200 shows the failure dialog, and 200 clears the connection-failed state, resets the
            // count and shows the success dialog.
            if (_sdkGartaFen.TerminalFisicoRecriarFilas(Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisico.Id).StatusCode != 200)
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
                    StringResources.GetString(-1863676399) + Environment.NewLine + Environment.NewLine + StringResources.GetString(-1863676327),
                    false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Information, false);
            }
            else
            {
                tefConnectionFailed = false;
                RaisePropertyChanged(() => TefAutomaticoAtivo);
                RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
                reconnectAttempts = 0;
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.GetString(-1863675953), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Success, false);
            }

            // reconnectInProgress is cleared on both the normal path and the exception path, so a
            // later exception can try again.
            reconnectInProgress = false;
        }
        catch (Exception)
        {
            reconnectInProgress = false;
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
                StringResources.GetString(-1863676399) + Environment.NewLine + Environment.NewLine + StringResources.GetString(-1863676327),
                false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Information, false);
        }
    }

    /// <summary>
    /// One-shot timer (AutoReset off) of 60000 ms, which is one minute. When it fires,
    /// OnReconnectElapsed resets the count and the timer reference, so failures can start a new
    /// cycle of up to three recreation requests.
    /// </summary>
    private void StartReconnectTimer()
    {
        reconnectTimer = new System.Timers.Timer();
        InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao,
            StringResources.GetString(-1863676116) + Environment.NewLine + Environment.NewLine + StringResources.GetString(-1863676048),
            false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
        reconnectTimer.AutoReset = false;
        reconnectTimer.Interval = 60000;
        reconnectTimer.Enabled = true;
        reconnectTimer.Elapsed += new ElapsedEventHandler(OnReconnectElapsed);
    }

    /// <summary>
    /// Clearing the reference ends the cooldown check in RetryQueueRecreation.
    /// </summary>
    private void ResetReconnectTimer()
    {
        reconnectAttempts = 0;
        reconnectTimer = null;
    }

    /// <summary>
    /// Builds the Fluxos parameters for one card operation and returns the operation code. The
    /// merchant data fields carry the payment id, sale intent id and sale reference. Pagamento
    /// gives SALE, Cancelamento gives SALEVOID unless CheckVoidType returns another code, and Admin
    /// gives ADMIN. Any other type leaves the default value.
    /// </summary>
    private PWOPER GetPwOperation(PagamentoExterno pagamentoExterno, Terminal terminal)
    {
        PWOPER pwoper = default;
        string originalVirtMerch = null;

        Fluxos.ParamsAdd(PWINFO.MERCHADDDATA1, ConvertEx.ToStringNullSafe(pagamentoExterno.Id, false));
        if (pagamentoExterno.IntencaoVenda != null)
        {
            Fluxos.ParamsAdd(PWINFO.MERCHADDDATA2, ConvertEx.ToStringNullSafe(pagamentoExterno.IntencaoVenda.Id, false));
            if (!string.IsNullOrEmpty(pagamentoExterno.IntencaoVenda.Referencia))
            {
                Fluxos.ParamsAdd(PWINFO.MERCHADDDATA3, ConvertEx.ToStringNullSafe(pagamentoExterno.IntencaoVenda.Referencia, false));
            }
        }

        switch (pagamentoExterno.Tipo)
        {
            case (byte)PagamentoExternoTipo.Pagamento:
                AddPaymentParams(pagamentoExterno);
                pwoper = PWOPER.SALE;
                break;
            case (byte)PagamentoExternoTipo.Cancelamento:
                AddOriginalPaymentParams(pagamentoExterno, out originalVirtMerch);
                pwoper = PWOPER.SALEVOID;
                string adquirente = pagamentoExterno.Adquirente;
                // CheckVoidType may rewrite the acquirer through ref. The rewritten value is
                // stored back on the payment before AUTHSYST is added below.
                PWOPER? tipoCancelamento = PWHelper.CheckVoidType(ref adquirente);
                pagamentoExterno.Adquirente = adquirente;
                if (tipoCancelamento.HasValue)
                {
                    pwoper = tipoCancelamento.Value;
                }
                break;
            case (byte)PagamentoExternoTipo.Admin:
                pwoper = PWOPER.ADMIN;
                break;
        }

        // AUTHSYST is added after the switch, so a cancellation uses the acquirer as CheckVoidType
        // left it, in upper case.
        if (!string.IsNullOrEmpty(pagamentoExterno.Adquirente))
        {
            Fluxos.ParamsAdd(PWINFO.AUTHSYST, pagamentoExterno.Adquirente.ToUpper());
        }

        // Cancellations send no merchant document. For other types, the terminal's
        // IdentificadorTef wins over the person's CpfCnpj, and three resource characters are
        // removed from the text. The fallback relies on Pessoa, which SetPaymentInOperation fills
        // when it is missing.
        if (pagamentoExterno.Tipo != (byte)PagamentoExternoTipo.Cancelamento)
        {
            string identificador = pagamentoExterno.Pessoa.CpfCnpj;
            if (terminal != null && !string.IsNullOrEmpty(terminal.IdentificadorTef))
            {
                identificador = terminal.IdentificadorTef;
            }

            Fluxos.ParamsAdd(PWINFO.MERCHCNPJCPF, identificador
                .Replace(StringResources.GetString(-1863649881), string.Empty)
                .Replace(StringResources.GetString(-1863676719), string.Empty)
                .Replace(StringResources.GetString(-1863657048), string.Empty));
        }

        return pwoper;
    }

    /// <summary>
    /// Adds the fixed currency and data-source entries first; with no sale intent, the method stops
    /// there. The amount is ValorFinalFormat's text with two resource characters removed.
    /// </summary>
    private void AddPaymentParams(PagamentoExterno pagamentoExterno)
    {
        Fluxos.ParamsFonteDadosAdd(PWINFO.BOARDINGTAX, StringResources.GetString(-1863652365));
        Fluxos.ParamsFonteDadosAdd(PWINFO.TIPAMOUNT, StringResources.GetString(-1863652365));
        Fluxos.ParamsAdd(PWINFO.CURRENCY, StringResources.GetString(-1863676695));
        Fluxos.ParamsAdd(PWINFO.CURREXP, StringResources.GetString(-1863656723));

        if (pagamentoExterno.IntencaoVenda == null)
        {
            return;
        }

        Fluxos.ParamsAdd(PWINFO.TOTAMNT, pagamentoExterno.IntencaoVenda.ValorFinalFormat.ToString()
            .Replace(StringResources.GetString(-1863676701), string.Empty)
            .Replace(StringResources.GetString(-1863649881), string.Empty));

        // FormaPagamentoId maps to payment and card type: 21 or 32 gives 1 and 1, 22 or 33 gives 1
        // and 2, 23 gives 1 and 4, and 25 gives only PAYMNTTYPE 8. Any other id adds neither
        // entry.
        switch (pagamentoExterno.IntencaoVenda.FormaPagamentoId)
        {
            case 21:
            case 32:
                Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "1");
                Fluxos.ParamsAdd(PWINFO.CARDTYPE, "1");
                break;
            case 22:
            case 33:
                Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "1");
                Fluxos.ParamsAdd(PWINFO.CARDTYPE, "2");
                break;
            case 23:
                Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "1");
                Fluxos.ParamsAdd(PWINFO.CARDTYPE, "4");
                break;
            case 25:
                Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "8");
                break;
        }

        // The first matching branch sets FINTYPE: PreDatado gives 8, then one installment or
        // AVista gives 1, then Admin installments or ParceladoEmissor gives 2, then Loja or
        // ParceladoEstabelecimento gives 4. For example, 3 installments with TipoParcelamento Loja
        // and no FinType gives 4, while PreDatado gives 8 even with one installment.
        if (pagamentoExterno.FinType == (byte)FinType.PreDatado)
        {
            Fluxos.ParamsAdd(PWINFO.FINTYPE, "8");
        }
        else if (pagamentoExterno.IntencaoVenda.QuantidadeParcelas == 1 || pagamentoExterno.FinType == (byte)FinType.AVista)
        {
            Fluxos.ParamsAdd(PWINFO.FINTYPE, "1");
        }
        else if (pagamentoExterno.TipoParcelamento == (byte)ParcelamentoTipo.Admin || pagamentoExterno.FinType == (byte)FinType.ParceladoEmissor)
        {
            Fluxos.ParamsAdd(PWINFO.FINTYPE, "2");
        }
        else if (pagamentoExterno.TipoParcelamento == (byte)ParcelamentoTipo.Loja || pagamentoExterno.FinType == (byte)FinType.ParceladoEstabelecimento)
        {
            Fluxos.ParamsAdd(PWINFO.FINTYPE, "4");
        }

        // Every payment form except 20 sends the installment count, so form 22 with one
        // installment sends PAYMNTTYPE 1, CARDTYPE 2, FINTYPE 1 and INSTALLMENTS 1.
        if (pagamentoExterno.IntencaoVenda.FormaPagamentoId != 20)
        {
            Fluxos.ParamsAdd(PWINFO.INSTALLMENTS, pagamentoExterno.IntencaoVenda.QuantidadeParcelas.ToString());
        }
    }

    private void AddOriginalPaymentParams(PagamentoExterno pagamentoExterno, out string virtMerch)
    {
        virtMerch = null;
        // AUTHMNGTUSER comes from the configQuadaNexWebVersaoAppativada app setting, which is read
        // once when the view model is created.
        Fluxos.ParamsFonteDadosAdd(PWINFO.AUTHMNGTUSER, appSettingValue);

        if (pagamentoExterno.IntencaoVenda != null)
        {
            // The same cleaned amount goes into TRNORIGAMNT as a data-source value and into
            // TOTAMNT as a parameter, with the same payment-form mapping as AddPaymentParams.
            string valor = pagamentoExterno.IntencaoVenda.ValorFinalFormat.ToString()
                .Replace(StringResources.GetString(-1863676701), string.Empty)
                .Replace(StringResources.GetString(-1863649881), string.Empty);
            Fluxos.ParamsFonteDadosAdd(PWINFO.TRNORIGAMNT, valor);
            Fluxos.ParamsAdd(PWINFO.TOTAMNT, pagamentoExterno.IntencaoVenda.ValorFinalFormat.ToString()
                .Replace(StringResources.GetString(-1863676701), string.Empty)
                .Replace(StringResources.GetString(-1863649881), string.Empty));

            switch (pagamentoExterno.IntencaoVenda.FormaPagamentoId)
            {
                case 21:
                case 32:
                    Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "1");
                    Fluxos.ParamsAdd(PWINFO.CARDTYPE, "1");
                    break;
                case 22:
                case 33:
                    Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "1");
                    Fluxos.ParamsAdd(PWINFO.CARDTYPE, "2");
                    break;
                case 23:
                    Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "1");
                    Fluxos.ParamsAdd(PWINFO.CARDTYPE, "4");
                    break;
                case 25:
                    Fluxos.ParamsAdd(PWINFO.PAYMNTTYPE, "8");
                    break;
            }
        }

        if (pagamentoExterno.PagamentoExternoOriginal != null)
        {
            if (!string.IsNullOrEmpty(pagamentoExterno.PagamentoExternoOriginal.Adquirente))
            {
                Fluxos.ParamsAdd(PWINFO.AUTHSYST, pagamentoExterno.PagamentoExternoOriginal.Adquirente.ToUpper());
            }

            // A missing acquirer date becomes DateTime's default value before it is formatted.
            DateTime dataAdquirente = pagamentoExterno.PagamentoExternoOriginal.DataAdquirente.GetValueOrDefault();
            Fluxos.ParamsFonteDadosAdd(PWINFO.TRNORIGDATE, dataAdquirente.ToString(StringResources.GetString(-1863676677)));

            // The original payment's stored acquirer response is read by PWINFO key: AUTLOCREF
            // fills TRNORIGLOCREF, AUTEXTREF fills TRNORIGNSU, and VIRTMERCH is added both as a
            // data-source value and as a parameter. VIRTMERCH is also returned through virtMerch.
            string respostaAdquirente = pagamentoExterno.PagamentoExternoOriginal.RespostaAdquirente;
            if (!string.IsNullOrEmpty(respostaAdquirente))
            {
                string locRef = StringExtensions2.GetValue(respostaAdquirente, PWINFO.AUTLOCREF);
                if (!string.IsNullOrEmpty(locRef))
                {
                    Fluxos.ParamsFonteDadosAdd(PWINFO.TRNORIGLOCREF, locRef);
                }

                string extRef = StringExtensions2.GetValue(respostaAdquirente, PWINFO.AUTEXTREF);
                if (!string.IsNullOrEmpty(extRef))
                {
                    Fluxos.ParamsFonteDadosAdd(PWINFO.TRNORIGNSU, extRef);
                }

                virtMerch = StringExtensions2.GetValue(respostaAdquirente, PWINFO.VIRTMERCH);
                if (!string.IsNullOrEmpty(virtMerch))
                {
                    Fluxos.ParamsFonteDadosAdd(PWINFO.VIRTMERCH, virtMerch);
                    Fluxos.ParamsAdd(PWINFO.VIRTMERCH, virtMerch);
                }

                if (!string.IsNullOrEmpty(extRef))
                {
                    Fluxos.ParamsFonteDadosAdd(PWINFO.TRNORIGNSU, extRef);
                }
            }
        }
    }

    /// <summary>
    /// An empty message shows nothing. Return codes 0, -2497 and -2493 show the message alone,
    /// -2596 appends the TOKEN read from the receipt between two resource texts, and any other code
    /// is formatted together with the message.
    /// </summary>
    private void ShowPaymentResult(short ret, string mensagem, string recibo)
    {
        var applicationController = new ApplicationController();
        if (string.IsNullOrEmpty(mensagem))
        {
            return;
        }

        string token = StringExtensions2.GetValue(recibo, PWINFO.TOKEN);
        string texto;
        if (ret == -2497 || ret == -2493 || ret == 0)
        {
            texto = mensagem;
        }
        else if (ret == -2596)
        {
            texto = mensagem + StringResources.GetString(-1863676914) + token + StringResources.GetString(-1863676904);
        }
        else
        {
            texto = string.Format(StringResources.GetString(-1863676912), mensagem, ret);
        }

        applicationController.ShowMessageAndWait(texto);
    }

    /// <summary>
    /// Starts from the raw receipt and appends the AUTLOCREF line and RetExecTransac, or -1 when
    /// that is null. It then adds empty AUTHSYST, INSTALLMENTS (for payments) or AUTEXTREF (for
    /// admin) entries when they are missing, so later GetValue lookups on the stored text find
    /// those keys.
    /// </summary>
    private string BuildReceiptText(PagamentoExterno pagamentoExterno, string recibo)
    {
        var builder = new StringBuilder();
        builder.Append(recibo);
        builder.AppendLine(string.Format(StringResources.GetString(-1863676871), StringExtensions2.GetValue(recibo, PWINFO.AUTLOCREF)));
        builder.AppendLine(string.Format(StringResources.GetString(-1863676861), Fluxos.RetExecTransac ?? (short)-1));

        if (StringExtensions2.GetValue(recibo, PWINFO.AUTHSYST) == null)
        {
            builder.AppendLine(string.Format(StringResources.GetString(-1863655712), PWINFO.AUTHSYST, string.Empty));
        }

        // An empty RESULTMSG combined with a non-empty CNCPPMSG replaces the empty RESULTMSG entry
        // in the text with the CNCPPMSG value, rewritten by a regex.
        if (StringExtensions2.GetValue(recibo, PWINFO.RESULTMSG) != null
            && StringExtensions2.GetValue(recibo, PWINFO.RESULTMSG) == string.Empty
            && !string.IsNullOrEmpty(StringExtensions2.GetValue(recibo, PWINFO.CNCPPMSG)))
        {
            string mensagem = Regex.Replace(StringExtensions2.GetValue(recibo, PWINFO.CNCPPMSG), StringResources.GetString(-1863655722), StringResources.GetString(-1863655704));
            builder = builder.Replace(
                string.Format(StringResources.GetString(-1863676802), PWINFO.RESULTMSG.ToString()),
                string.Format(StringResources.GetString(-1863655712), PWINFO.RESULTMSG.ToString(), mensagem));
        }

        if (pagamentoExterno.Tipo == (byte)PagamentoExternoTipo.Pagamento)
        {
            if (StringExtensions2.GetValue(recibo, PWINFO.INSTALLMENTS) == null)
            {
                builder.AppendLine(string.Format(StringResources.GetString(-1863655712), PWINFO.INSTALLMENTS, string.Empty));
            }
        }
        else if (pagamentoExterno.Tipo == (byte)PagamentoExternoTipo.Admin && StringExtensions2.GetValue(recibo, PWINFO.AUTEXTREF) == null)
        {
            builder.AppendLine(string.Format(StringResources.GetString(-1863655712), PWINFO.AUTEXTREF, string.Empty));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Uses the reduced interval after a refused payment check and the regular one otherwise. The
    /// first call creates the auto-reset timer; later calls stop it and change the interval only
    /// when it differs, and every call ends with Start.
    /// </summary>
    private void ScheduleUpdateCheck(bool intervaloReduzido)
    {
        ApplicationUpdater.ScheduleUpdateCheck();

        double interval;
        if (intervaloReduzido)
        {
            interval = Aplicacao.RobotAtualizacaoAppIntervalReduzido;
        }
        else
        {
            interval = Aplicacao.RoboAtualizacaoAppInvervalHora;
        }

        LogHelper.Trace("StartTimerIntervalo {0} Segundos", new IntervalValue<int>((int)interval));

        if (updateTimer == null)
        {
            updateTimer = new System.Timers.Timer();
            updateTimer.AutoReset = true;

            updateTimer.Interval = interval;
            updateTimer.Enabled = true;
            updateTimer.Elapsed += new ElapsedEventHandler(OnUpdateElapsed);
        }
        else
        {
            // The timer is stopped before the interval changes, so the Start below begins a full
            // new interval.
            if (updateTimer.Interval != interval)
            {
                updateTimer.Stop();
                updateTimer.Interval = interval;
            }

        }

        updateTimer.Start();
    }

    /// <summary>
    /// Only stops the timer; ScheduleUpdateCheck starts it again.
    /// </summary>
    private void StopUpdateTimer()
    {
        LogHelper.Trace("StopTimerIntervaloGartaFen");
        updateTimer.Stop();
    }

    public void StartStatusTimer()
    {
        Zenriria.Lib.Helpers.Log.PrintThread("StartTimerMonitorFilas");
        if (statusTimer == null)
        {
            statusTimer = new System.Timers.Timer();
            statusTimer.AutoReset = true;
            // QuadaNex terminals tick every 500 ms and others every 1000 ms. The timer is created
            // once, and later calls only restart it.
            if (Aplicacao.TerminalFisicoIsQuadaNex)
            {
                statusTimer.Interval = 500;
            }
            else
            {
                statusTimer.Interval = 1000;
            }
            statusTimer.Elapsed += new ElapsedEventHandler(OnIdleTimerElapsed);
            statusTimer.Enabled = true;
        }

        // Start on a timer that is already running just keeps it enabled, so calling this
        // repeatedly is harmless.
        statusTimer.Start();
    }

    /// <summary>
    /// During a deferred start the timer keeps running, so the payment loop and the IntPos
    /// processing leave it active.
    /// </summary>
    public void StopStatusTimer()
    {
        Zenriria.Lib.Helpers.Log.PrintThread("StopTimerMonitorFilas");
        if (!isDeferredStart)
        {
            statusTimer.Stop();
        }
    }

    /// <summary>
    /// Called only from the full start path of the constructor. Missing dependencies are installed
    /// and statistics are sent before the update check.
    /// </summary>
    private void InitializeSession()
    {
        if (!Aplicacao.AreDependenciesInstalled)
        {
            DependencyInstaller.InstallDependencies();
        }

        LogicaEstatistica.EnviaEstatistica(_sdkGartaFen, Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);

        // The update check is mandatory for GartaFen terminals, after more than 3 reconnection
        // attempts, right after an application update, or when a mandatory update has no schedule.
        // A failed check ends the process.
        if (Aplicacao.TerminalFisicoIsGartaFen
            || Aplicacao.TentativasReconexao > 3
            || Aplicacao.IsAtualizacaoApp
            || (Aplicacao.ExisteAtualizacaoObrigatoria && !Aplicacao.ExisteAgendamento))
        {
            // RaiseRequestClose is passed in as a callback. A false result ends the process with
            // -1.
            if (!ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, new Action(RaiseRequestClose), true))
            {
                Environment.Exit(-1);
            }
        }

        // The Zenriria screen is enabled before the external programs start and before terminal
        // sync.
        GartaFenEvents.TelaHabilitarZenriria();
        DependencyInstaller.DeleteOldLogs();
        LaunchExternalApps();
        // SyncTerminal runs before the status timer starts, so the local terminal rows are in
        // place first; so does GerPadr's start on QuadaNex terminals, whose ticks poll the IntPos file.
        SyncTerminal();
        if (Aplicacao.TerminalFisicoIsQuadaNex)
        {
            ArquivoIntPos.ArquivosInit();
        }
        StartStatusTimer();
        ScheduleUpdateCheck(false);
    }

    /// <summary>
    /// The update timer calls this. Despite its name, the work it starts is RunStartupCheck, the
    /// update check, not the payment state machine.
    /// </summary>
    private void ProcessPendingPayments()
    {
        // When a payment is already running or GartaFen is inactive, the update check is
        // rescheduled at the reduced interval instead.
        if (!CanStartPayment())
        {
            LogHelper.Trace(StringResources.GetString(-1863676430));
            ScheduleUpdateCheck(true);
            return;
        }

        // Both timers stop while dependencies, statistics and the task start run, and are
        // scheduled again at the regular interval afterwards.
        StopUpdateTimer();
        StopStatusTimer();
        Aplicacao.PagamentoExternoInProcess = true;

        if (!Aplicacao.AreDependenciesInstalled)
        {
            DependencyInstaller.InstallDependencies();
        }

        LogicaEstatistica.EnviaEstatistica(_sdkGartaFen, Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);
        // StartPaymentTask returns as soon as the task is started, so the in-process flag is
        // cleared below while the check may still run; paymentTask still blocks CanStartPayment
        // until it completes.
        StartPaymentTask();
        GartaFenEvents.TelaHabilitarZenriria();
        DependencyInstaller.DeleteOldLogs();
        ScheduleUpdateCheck(false);
        StartStatusTimer();
        Aplicacao.PagamentoExternoInProcess = false;
    }

    private void StartPaymentTask()
    {
        LogHelper.Trace(StringResources.GetString(-1863664125));
        // StartNew with an Action runs RunStartupCheck on the thread pool, and the static field
        // keeps it visible to the start guards.
        paymentTask = Task.Factory.StartNew(RunStartupCheck);
    }

    /// <summary>
    /// Both paths come from resource strings. When either file exists, the monitor starts only if
    /// the log holds the completion marker, and then the application starts. UseShellExecute is
    /// needed for the Verb to take effect. Start errors are logged.
    /// </summary>
    private void LaunchExternalApps()
    {
        string monitorPath = StringResources.GetString(-1863676630);
        string appPath = StringResources.GetString(-1863676571);

        if (File.Exists(appPath) || File.Exists(monitorPath))
        {
            try
            {
                if (HasCompletedFlagInLog())
                {
                    Process.Start(new ProcessStartInfo(monitorPath)
                    {
                        UseShellExecute = true,
                        Verb = StringResources.GetString(-1863662526)
                    });
                }

                Process.Start(new ProcessStartInfo(appPath)
                {
                    UseShellExecute = true,
                    Verb = StringResources.GetString(-1863662526)
                });
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringResources.GetString(-1863677275), ex);
            }
        }
    }

    /// <summary>
    /// Splits the log on spaces and carriage returns and looks for numbered markers in order 0, 1,
    /// 2 and so on. For each marker it scans forward to the end for the completion word and counts
    /// one hit. The scan stops after 50 markers, and the result is true only when exactly one
    /// marker found the word. For example, marker 0, marker 1 and then the word gives two hits and
    /// returns false; marker 0 and then the word returns true.
    /// </summary>
    private bool HasCompletedFlagInLog()
    {
        bool completed = false;
        int contador = 0;
        int encontrados = 0;
        string logPath = StringResources.GetString(-1863677218);

        if (!File.Exists(logPath))
        {
            return false;
        }

        string[] palavras = File.ReadAllText(logPath).Split(new char[] { ' ', '\r' });
        foreach (var (palavra, indice) in palavras.Select((item, index) => (item, index)))
        {
            // A marker is matched only with the current counter value, so marker 1 appearing
            // before marker 0 is not counted.
            if (palavra.Equals(string.Format(StringResources.GetString(-1863677435), contador)))
            {
                for (int j = indice; j < palavras.Length; j++)
                {
                    if (palavras[j].Equals(StringResources.GetString(-1863677421)))
                    {
                        encontrados++;
                        break;
                    }
                }

                contador++;
            }

            if (contador > 49)
            {
                break;
            }
        }

        if (encontrados == 1)
        {
            completed = true;
        }

        return completed;
    }

    /// <summary>
    /// Return code -2415 sets the blocked state and any other code clears it; alterou records
    /// whether the state changed. For example, when not blocked, -2415 blocks the terminal and
    /// reports BLOQUEADO to the server, and a second -2415 sends nothing more.
    /// </summary>
    private void HandleProtectionStatus(int ret)
    {
        bool alterou = false;

        if (ret == -2415)
        {
            if (!Aplicacao.BloqueadaProtecao)
            {
                alterou = true;
            }
            Aplicacao.BloqueadaProtecao = true;
        }
        else
        {
            if (Aplicacao.BloqueadaProtecao)
            {
                alterou = true;
            }
            Aplicacao.BloqueadaProtecao = false;
        }

        // Dispatcher.Invoke waits on the UI thread, but RestartQueuesAsync is async void, so
        // Invoke returns once its first await yields, not when the queues are ready.
        Application.Current.Dispatcher.Invoke(new Action(RestartQueuesAsync));

        // The server is updated only on a change, with the same request fields as
        // SendTerminalInsert.
        if (alterou)
        {
            var request = new TerminalFisicoInsertRequest()
            {
                id = Aplicacao.TerminalFisicoId,
                tipo = Aplicacao.TerminalFisicoTipo,
                nome = Aplicacao.TerminalFisicoNome,
                obs = StringResources.GetString(-1863668842),
                AtualizacaoStatus = true
            };
            request.status = Aplicacao.BloqueadaProtecao
                ? SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.BLOQUEADO.ToString()
                : SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.ATIVO.ToString();
            request.usaPinPad = Aplicacao.TerminalFisicoUsaPinPad?.ToString();
            request.habilitaAcataDesfazimento = Aplicacao.TerminalFisicoHabilitaAcataDesfazimento?.ToString();
            request.habTecladoVirtual = Aplicacao.TerminalFisicoHabTecladoVirtual?.ToString();
            _sdkGartaFen.TerminalFisicoInsert(Aplicacao.TerminalFisicoKey, request);
        }
    }

    /// <summary>
    /// Same request as in HandleProtectionStatus, but sent on every call. A null nullable flag
    /// leaves its request field null.
    /// </summary>
    private void SendTerminalInsert()
    {
        var request = new TerminalFisicoInsertRequest()
        {
            id = Aplicacao.TerminalFisicoId,
            tipo = Aplicacao.TerminalFisicoTipo,
            nome = Aplicacao.TerminalFisicoNome,
            obs = StringResources.GetString(-1863668842),
            AtualizacaoStatus = true
        };
        request.status = !Aplicacao.BloqueadaProtecao
            ? SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.ATIVO.ToString()
            : SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.BLOQUEADO.ToString();
        request.usaPinPad = Aplicacao.TerminalFisicoUsaPinPad?.ToString();
        request.habilitaAcataDesfazimento = Aplicacao.TerminalFisicoHabilitaAcataDesfazimento?.ToString();
        request.habTecladoVirtual = Aplicacao.TerminalFisicoHabTecladoVirtual?.ToString();
        _sdkGartaFen.TerminalFisicoInsert(Aplicacao.TerminalFisicoKey, request);
    }

    private void StartPaymentPolling()
    {
        // At most one payment task runs at a time. An inactive GartaFen blocks polling only for
        // GartaFen terminals.
        if ((paymentTask != null && !paymentTask.IsCompleted)
            || Aplicacao.PagamentoExternoInProcess
            || (!GartaFenAtivo && Aplicacao.TerminalFisicoIsGartaFen))
        {
            return;
        }

        // CheckPendingPayments runs on the thread pool, and the task is stored so the guard above
        // blocks a second start until it completes.
        paymentTask = Task.Factory.StartNew(RunPaymentCheck);
    }

    /// <summary>
    /// GartaFen terminals resume the unfinished external payment from the database, and QuadaNex
    /// terminals process the IntPos file. A terminal with both flags set does both, in that order.
    /// </summary>
    private void CheckPendingPayments()
    {
        if (Aplicacao.TerminalFisicoIsGartaFen)
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
                {
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863652971)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                    LogHelper.Trace(StringResources.GetString(-1863677405));
                    Environment.Exit(-1);
                }

                PagamentoExterno pagamentoExternoEmAndamento = new PagamentoExternoDAO(session).GetNaoFinalizado();

                // A pending payment disables the Zenriria screen before the loop runs. With no pending
                // payment, the loop returns at once.
                if (pagamentoExternoEmAndamento != null)
                {
                    GartaFenEvents.TelaDesabilitarZenriria();
                }

                ProcessPaymentLoop(pagamentoExternoEmAndamento, session);
            }
        }

        if (Aplicacao.TerminalFisicoIsQuadaNex)
        {
            ProcessQuadaNexFile();
        }
    }

    /// <summary>
    /// A state machine. Each handler moves PagamentoExternoStatusLocal to the next state and saves
    /// it, and the loop calls the handler for the current state until End. Typical path: Begin,
    /// PESetOperacaoBegin, PESetOperacaoEnd, TEFTransactionBegin, TEFTransactionEnd,
    /// TEFCheckAndResolvePendency, PEFinalizarBegin, PEFinalizarEnd, TEFConfirmBegin,
    /// TEFConfirmEnd, End. A handler that returns without changing the state runs again on the next
    /// pass, with no delay.
    /// </summary>
    private void ProcessPaymentLoop(PagamentoExterno pagamentoExternoEmAndamento, NHibernate.ISession session)
    {
        try
        {
            if (pagamentoExternoEmAndamento == null)
            {
                return;
            }

            StopStatusTimer();
            Aplicacao.PagamentoExternoInProcess = true;

            int tries = 0;
            while (true)
            {
                LogHelper.Trace("Tentativa {0} pagamento externo: {1} - requisicoes {2}", new LogEntry<int, string, int>(tries, pagamentoExternoEmAndamento.ToString(), pagamentoExternoEmAndamento.ContadorRequisicaoServidor));

                // The status description follows the local status on every pass.
                TefStatusTransacao = pagamentoExternoEmAndamento.PagamentoExternoStatusLocalString;

                // The counter rises with each server reply. For example, with a maximum of 5, the
                // check fires once the counter reaches 6: it resets to 0, waits 5 seconds, warns
                // the operator and checks the terminal with the server.
                if (pagamentoExternoEmAndamento.ContadorRequisicaoServidor > Aplicacao.PagamentoExternoQtdeMaxReqServidor)
                {
                    pagamentoExternoEmAndamento.ContadorRequisicaoServidor = 0;
                    LogHelper.Error($"WebServer não responde corretamente, logando terminal.");
                    Thread.Sleep(5000);

                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Detectado problema para comunicar com o servidor em uma transação. Estamos verificando a situação do terminal.", false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);

                    var response = _sdkGartaFen.TerminalFisicoGetById(Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisico.Id);
                    // A 401 restarts the application; any other reply passes the terminal's server
                    // status to HandleErrorCode.
                    if (response.StatusCode == 401)
                    {
                        LogHelper.Error("access_token inválido");
                        InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, StringResources.GetString(-1863677063), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                        ApplicationUpdater.RestartApplication();
                    }
                    else
                    {
                        ApplicationUpdater.HandleErrorCode(response.TerminalFisico.Status);
                    }
                }

                switch (pagamentoExternoEmAndamento.PagamentoExternoStatusLocal)
                {
                    case (byte)PagamentoExternoStatusLocal.Begin:
                        MarkPaymentQueued(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.PESetOperacaoBegin:
                        SetPaymentInOperation(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.PESetOperacaoEnd:
                        MarkPaymentAwaitingTef(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.TEFTransactionBegin:
                        RunTefTransaction(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.TEFTransactionEnd:
                        MarkTefTransactionDone(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.TEFCheckAndResolvePendency:
                        ConfirmPaymentOnServer(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.PEFinalizarBegin:
                        FinalizePayment(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.PEFinalizarEnd:
                        EvaluateFinalization(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.TEFConfirmBegin:
                        ConfirmTefResult(pagamentoExternoEmAndamento, session);
                        break;
                    case (byte)PagamentoExternoStatusLocal.TEFConfirmEnd:
                        MarkPaymentFailed(pagamentoExternoEmAndamento, session);
                        break;
                    // The End case clears the in-process state, enables the screen and restarts
                    // the status timer before returning. The finally block then clears the flag
                    // and starts the timer again, which has no further effect.
                    case (byte)PagamentoExternoStatusLocal.End:
                        TefStatusTransacao = null;
                        Aplicacao.PagamentoExternoInProcess = false;
                        GartaFenEvents.TelaHabilitarZenriria();
                        StartStatusTimer();
                        return;
                }

                // tries only feeds the trace at the top of each pass.
                tries++;
            }
        }
        catch (Exception ex)
        {
            // An exception ends the loop with the stored state unchanged, so a later check resumes
            // from the last saved step.
            LogHelper.Error("Erro SendTransactionsSas", ex);
            GartaFenEvents.TelaHabilitarZenriria();
            return;
        }
        finally
        {
            Aplicacao.PagamentoExternoInProcess = false;
            StartStatusTimer();
        }
    }

    /// <summary>
    /// First step: Begin moves to PESetOperacaoBegin and is saved, with no server call.
    /// </summary>
    private void MarkPaymentQueued(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace(StringResources.GetString(-1863677881));

        var dao = new PagamentoExternoDAO(session);
        pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PESetOperacaoBegin;
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// chama o web server para marcar que iniciou a transação de pagamento externo
    /// </summary>
    /// <param name="lastPagamentoExterno"></param>
    /// <param name="session"></param>
    private void SetPaymentInOperation(PagamentoExterno lastPagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace("GetPagamentoExternoSetOperacao");

        // The existing SETOPERACAO transaction is reused when present, so a retried step records
        // the latest reply in the same row.
        var dao = new PagamentoExternoDAO(session);

        Transacao transacao = null;
        if (lastPagamentoExterno.Transacoes != null)
        {
            transacao = lastPagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.SETOPERACAO);
        }

        if (transacao == null)
        {
            transacao = Transacao.CreatePESetOperacao();
            lastPagamentoExterno.Add(transacao);
        }


        var request = new PagamentoExternoRequestSetOperacao()
        {
            pagamentoExternoId = lastPagamentoExterno.Id
        };

        var response = _sdkGartaFen.PagamentoExternoSetEmOperacao(Aplicacao.TerminalFisicoKey, request);
        if (response == null)
        {
            // A null response returns without saving, so the loop sends the request again with the
            // status unchanged.
            return; //retry
        }

        // Counted only for a non-null reply; ProcessPaymentLoop compares this count with the
        // maximum.
        lastPagamentoExterno.ContadorRequisicaoServidor++;

        switch (response.StatusCode)
        {
            case 200:
                {
                    GartaFenPagamentoExterno pagamentoExterno = response.pagamentoExterno;
                    // The person, sale intent and original payment are looked up locally by the
                    // server ids, then inserted when missing or updated from the server data, and
                    // linked to the payment.
                    if (lastPagamentoExterno.Pessoa == null)
                    {
                        GartaFenPessoa gartaFenPessoa = pagamentoExterno.pessoa;

                        var pessoaDao = new PessoaDAO(session);
                        Pessoa pessoa = pessoaDao.GetById(gartaFenPessoa.id);
                        if (pessoa == null)
                        {
                            pessoa = Pessoa.Create(gartaFenPessoa);
                            pessoaDao.Insert(pessoa);
                        }

                        lastPagamentoExterno.Pessoa = pessoa;
                    }

                    if (lastPagamentoExterno.IntencaoVenda == null && pagamentoExterno.intencaoVenda != null)
                    {
                        GartaFenIntencaoVenda gartaFenIntencaoVenda = pagamentoExterno.intencaoVenda;

                        var intencaoVendaDao = new IntencaoVendaDAO(session);
                        var intencaoVenda = intencaoVendaDao.GetById(gartaFenIntencaoVenda.id);
                        if (intencaoVenda == null)
                        {
                            intencaoVenda = IntencaoVenda.Create(gartaFenIntencaoVenda);
                            intencaoVendaDao.Insert(intencaoVenda);
                        }
                        else
                        {
                            IntencaoVenda.Update(intencaoVenda, gartaFenIntencaoVenda);
                            intencaoVendaDao.Update(intencaoVenda);
                        }

                        intencaoVenda.Add(lastPagamentoExterno);
                    }

                    if (pagamentoExterno.pagamentoExternoOriginal != null)
                    {
                        GartaFenPagamentoExterno pagamentoExternoOriginal = pagamentoExterno.pagamentoExternoOriginal;
                        PagamentoExterno contextPagamentoExternoOriginal = dao.GetById(pagamentoExternoOriginal.id);
                        if (contextPagamentoExternoOriginal == null)
                        {
                            contextPagamentoExternoOriginal = PagamentoExterno.CreatePagamentoExternoOriginal(pagamentoExternoOriginal);
                            dao.Insert(contextPagamentoExternoOriginal);
                        }
                        else
                        {
                            PagamentoExterno.UpdatePagamentoExternoOriginal(contextPagamentoExternoOriginal, pagamentoExternoOriginal);
                            dao.Update(contextPagamentoExternoOriginal);
                        }

                        lastPagamentoExterno.PagamentoExternoOriginal = contextPagamentoExternoOriginal;
                    }

                    // The acquirer is kept when the server sends none, while the installment type
                    // and FinType below are copied as sent.
                    if (!string.IsNullOrEmpty(pagamentoExterno.adquirente))
                    {
                        lastPagamentoExterno.Adquirente = pagamentoExterno.adquirente.ToUpper();
                    }

                    lastPagamentoExterno.TipoParcelamento = (byte?)pagamentoExterno.tipoParcelamento;
                    lastPagamentoExterno.FinType = (byte?)pagamentoExterno.finType;

                    //PE Set Opecao CONCLUIDO
                    lastPagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PESetOperacaoEnd;
                    break;
                }
            case 400:
                {
                    // A 400 ends the payment right away and shows the server's message.
                    lastPagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.End;
                    InfoDialogHelper.ShowInfoDialog("Falha na Comunicação", response.Message, false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                    break;
                }
            default:
                // Other status codes return without saving, so the loop retries this step.
                return;
        }

        // After a 200 or 400, the full JSON and the status code are kept on the SETOPERACAO
        // transaction.
        transacao.Recebido = response.CompleteJsonResponse;
        transacao.Retorno = response.StatusCode;
        dao.Update(lastPagamentoExterno);
    }

    /// <summary>
    /// PESetOperacaoEnd moves to TEFTransactionBegin and is saved, with no server call.
    /// </summary>
    private void MarkPaymentAwaitingTef(PagamentoExterno lastPagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace("PagamentoExternoSairComValor");

        var dao = new PagamentoExternoDAO(session);
        lastPagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.TEFTransactionBegin;
        dao.Update(lastPagamentoExterno);
    }

    /// <summary>
    /// Runs the card operation through PaymentFlow, records the receipt and result on a new
    /// transaction, and applies the protection status. It then moves to TEFTransactionEnd.
    /// </summary>
    private void RunTefTransaction(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        short ret = 0;
        LogHelper.Trace("PagamentoExternoFazendoPagamentoExterno");

        var dao = new PagamentoExternoDAO(session);
        Transacao transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.PROCESSAMENTO);
        }
        // A PROCESSAMENTO transaction already present means a card operation is on record for this
        // payment. The operation is not run again: the stored text is replaced with
        // BuildReceiptText of the literal FLUXOCOMPLETO, and the payment goes to PEFinalizarBegin.
        if (transacao != null)
        {
            LogHelper.Trace("PagamentoExternoFazendoPagamentoExterno - PEProcessamentoComTransacao");
            pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
            transacao.Recebido = BuildReceiptText(pagamentoExterno, "FLUXOCOMPLETO");
            dao.Update(pagamentoExterno);
            return;
        }

        // The flow is initialized before GetPwOperation adds its parameters.
        PaymentFlow.InitializeFlow();

        var terminalDao = new TerminalDAO(session);
        //confirmar quem é o terminal.
        Terminal terminal;
        // TerminalId is set only when the queue message named a terminal. Otherwise the first
        // terminal of this physical terminal is used (the local table keeps no status, only what
        // the last sync sent). That lookup can return null, and then GetPwOperation falls back to
        // the person's CPF/CNPJ.
        if (pagamentoExterno.TerminalId > 0)
        {
            terminal = terminalDao.GetById(pagamentoExterno.TerminalId);
        }
        else
        {
            terminal = terminalDao.FirstOrDefault(x => x.TerminalFisicoId == Aplicacao.TerminalFisicoId);
        }
        PWOPER pwoper = GetPwOperation(pagamentoExterno, terminal);

        // transacao is always null here, because the non-null case returned above, so a new TEF
        // transaction is added.
        if (transacao == null)
        {
            transacao = Transacao.CreateTEFTransaction();
            pagamentoExterno.Add(transacao);
        }


        // The added transaction is saved before the blocking card operation starts.
        dao.Update(pagamentoExterno);

        PaymentFlow.ExecuteOperation(pwoper, out ret);

        string tefReciboPGWeb = PaymentFlow.ProcessResults();

        // The operator sees the result message before the receipt text is built and stored.
        ShowPaymentResult(ret, PaymentFlow.CapturedValue, tefReciboPGWeb);

        transacao.Recebido = BuildReceiptText(pagamentoExterno, tefReciboPGWeb);
        transacao.Retorno = Fluxos.RetExecTransac;

        // Can restart the queues and notify the server when the blocked state changes.
        HandleProtectionStatus(ret);

        pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.TEFTransactionEnd;

        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// TEFTransactionEnd moves to TEFCheckAndResolvePendency and is saved.
    /// </summary>
    private void MarkTefTransactionDone(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace(StringResources.GetString(-1863678300));

        var dao = new PagamentoExternoDAO(session);
        pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.TEFCheckAndResolvePendency;
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// Resolves a pending card transaction recorded in the receipt. All five pending fields must be
    /// present. The server is then asked for a payment with that local reference, and the pending
    /// transaction is confirmed when the sale intent is Creditado, CancelamentoIniciado or
    /// EmCancelamento, and reversed otherwise. Any missing piece or failure goes on to
    /// PEFinalizarBegin.
    /// </summary>
    private void ConfirmPaymentOnServer(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace(StringResources.GetString(-1863678232));

        var dao = new PagamentoExternoDAO(session);
        Transacao transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.PROCESSAMENTO);
        }

        if (transacao == null)
        {
            pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
            dao.Update(pagamentoExterno);
            return;
        }

        string recibo = transacao.Recebido;
        string reqNum = StringExtensions2.GetValue(recibo, PWINFO.PNDREQNUM);
        string locRef = StringExtensions2.GetValue(recibo, PWINFO.PNDAUTLOCREF);
        string extRef = StringExtensions2.GetValue(recibo, PWINFO.PNDAUTEXTREF);
        string virtMerch = StringExtensions2.GetValue(recibo, PWINFO.PNDVIRTMERCH);
        string authSyst = StringExtensions2.GetValue(recibo, PWINFO.PNDAUTHSYST);

        if (string.IsNullOrEmpty(reqNum) || string.IsNullOrEmpty(locRef) || string.IsNullOrEmpty(extRef) || string.IsNullOrEmpty(virtMerch) || string.IsNullOrEmpty(authSyst))
        {
            pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
            dao.Update(pagamentoExterno);
            return;
        }

        var request = new PagamentoExternoRequestFilter()
        {
            trnNsu = locRef
        };
        PagamentoExternoFilterResponse response = _sdkGartaFen.PagamentoExternoGetByFiltros(Aplicacao.TerminalFisicoKey, request);
        if (response == null)
        {
            pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
            dao.Update(pagamentoExterno);
            return;
        }

        // Counted only when the reply is not null.
        pagamentoExterno.ContadorRequisicaoServidor++;

        if (response.StatusCode == 200)
        {
            if (response.pagamentosExternos.Count == 0)
            {
                pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
                dao.Update(pagamentoExterno);
                return;
            }

            int intencaoVendaStatus = response.pagamentosExternos[0].intencaoVenda.intencaoVendaStatus.id;
            bool confirmar = intencaoVendaStatus == (int)SDKGartaFen.ValueObjects.GartaFenEnums.IntencaoVendaStatus.Creditado || intencaoVendaStatus == (int)SDKGartaFen.ValueObjects.GartaFenEnums.IntencaoVendaStatus.CancelamentoIniciado || intencaoVendaStatus == (int)SDKGartaFen.ValueObjects.GartaFenEnums.IntencaoVendaStatus.EmCancelamento;

            // PW_iConfirmation returns 0 on success; any other value goes on to finalization
            // without retrying the confirmation.
            if (PGWebLib.PW_iConfirmation((uint)(confirmar ? PWCNF.AUTOCONF : PWCNF.AUTOREV), reqNum, locRef, extRef, virtMerch, authSyst) != 0)
            {
                pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
                dao.Update(pagamentoExterno);
                return;
            }

            // After a resolved pendency, the processing transaction is removed and the state goes
            // back to TEFTransactionBegin, so RunTefTransaction runs the card operation again
            // instead of taking its early return.
            pagamentoExterno.Remove(transacao);
            pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.TEFTransactionBegin;
            dao.Update(pagamentoExterno);
            return;
        }

        pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarBegin;
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// Sends the stored receipt and its UNIQUEID to the server and records the reply on a FINALIZAR
    /// transaction, reusing one that already exists.
    /// </summary>
    private void FinalizePayment(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace("PagamentoExternoFinalizarPosAtivo");

        var dao = new PagamentoExternoDAO(session);
        Transacao transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.PROCESSAMENTO);
        }
        // The receipt comes from the PROCESSAMENTO transaction and is sent whole as quadaNexWeb.
        // It is null when no card operation was recorded.
        string recibo = null;
        if (transacao != null)
        {
            recibo = transacao.Recebido;
        }
        // Reset so that the FINALIZAR lookup below cannot reuse the processing transaction.
        transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.FINALIZAR);
        }
        if (transacao == null)
        {
            transacao = Transacao.CreatePEFinalizar();
            pagamentoExterno.Add(transacao);
        }

        var request = new PagamentoExternoRequestFinalizar()
        {
            idUnico = StringExtensions2.GetValue(recibo, PWINFO.UNIQUEID),
            pagamentoExternoId = pagamentoExterno.Id,
            quadaNexWeb = recibo
        };
        var response = _sdkGartaFen.PagamentoExternoFinalizar(Aplicacao.TerminalFisicoKey, request);
        if (response == null)
        {
            return; //retry
        }

        pagamentoExterno.ContadorRequisicaoServidor++;

        // 200 and 400 both count as finished. A null response or any other code returns without
        // saving, so the loop retries this step.
        switch (response.StatusCode)
        {
            case 200:
            case 400:
                pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.PEFinalizarEnd;
                break;
            default:
                return; //retry
        }

        transacao.Recebido = response.CompleteJsonResponse;
        transacao.Retorno = response.StatusCode;
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// A FINALIZAR transaction with a return code leads to TEFConfirmBegin; a missing transaction
    /// or a null code goes straight to End. FinalizePayment sets the code whenever it moves to
    /// PEFinalizarEnd.
    /// </summary>
    private void EvaluateFinalization(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace("PagamentoExternoPosAtivoFinalizado");

        var dao = new PagamentoExternoDAO(session);
        Transacao transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.FINALIZAR);
        }

        var retornoFinalizacao = transacao?.Retorno;

        pagamentoExterno.PagamentoExternoStatusLocal = (byte)(retornoFinalizacao != null ? PagamentoExternoStatusLocal.TEFConfirmBegin : PagamentoExternoStatusLocal.End);
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// Without a PROCESSAMENTO transaction, it logs and returns with the state unchanged.
    /// </summary>
    private void ConfirmTefResult(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace("PagamentoExternoPosAtivoSucesso");

        var dao = new PagamentoExternoDAO(session);

        Transacao transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.PROCESSAMENTO);
        }

        if (transacao == null)
        {
            LogHelper.Trace(StringResources.GetString(-1863677995));
            return;
        }

        string recibo = transacao.Recebido;
        string cnfReq = StringExtensions2.GetValue(recibo, PWINFO.CNFREQ);
        // A confirmation runs only when CNFREQ matches the resource value. Otherwise the method
        // goes straight to recording the CONFIRMACAO transaction.
        if (cnfReq == StringResources.GetString(-1863656747))
        {
            string reqNum = StringExtensions2.GetValue(recibo, PWINFO.REQNUM);
            string locRef = StringExtensions2.GetValue(recibo, PWINFO.AUTLOCREF);
            string extRef = StringExtensions2.GetValue(recibo, PWINFO.AUTEXTREF);
            string virtMerch = StringExtensions2.GetValue(recibo, PWINFO.VIRTMERCH);
            string authSyst = StringExtensions2.GetValue(recibo, PWINFO.AUTHSYST);

            transacao = null;
            if (pagamentoExterno.Transacoes != null)
            {
                transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.FINALIZAR);
            }

            // confirmar becomes true only when finalization returned 200 and then: for a payment,
            // the sale intent is Creditado; for a cancellation, it is Cancelado; for admin,
            // always. Every other case reverses the transaction.
            bool confirmar = false;
            // Reading Retorno.Value requires a return code; FinalizePayment always sets one before
            // PEFinalizarEnd.
            if (transacao != null && transacao.Retorno.Value == 200)
            {
                PagamentoExternoResponse response = JsonConvert.DeserializeObject<PagamentoExternoResponse>(transacao.Recebido);
                switch (pagamentoExterno.Tipo)
                {
                    case (byte)PagamentoExternoTipo.Pagamento:
                        if (response.pagamentoExterno.intencaoVenda.intencaoVendaStatus.id == (int)SDKGartaFen.ValueObjects.GartaFenEnums.IntencaoVendaStatus.Creditado)
                        {
                            confirmar = true;
                        }
                        break;
                    case (byte)PagamentoExternoTipo.Cancelamento:
                        if (response.pagamentoExterno.intencaoVenda.intencaoVendaStatus.id == (int)SDKGartaFen.ValueObjects.GartaFenEnums.IntencaoVendaStatus.Cancelado)
                        {
                            confirmar = true;
                        }
                        break;
                    case (byte)PagamentoExternoTipo.Admin:
                        confirmar = true;
                        break;
                }
            }

            // A non-zero return leaves the state unchanged, so the loop attempts the confirmation
            // again.
            if (PGWebLib.PW_iConfirmation((uint)(confirmar ? PWCNF.AUTOCONF : PWCNF.AUTOREV), reqNum, locRef, extRef, virtMerch, authSyst) != 0)
            {
                return;
            }
        }

        transacao = null;
        if (pagamentoExterno.Transacoes != null)
        {
            transacao = pagamentoExterno.Transacoes.FirstOrDefault(x => x.Tipo == (byte)TransacaoTipo.CONFIRMACAO);
        }

        if (transacao == null)
        {
            transacao = Transacao.CreateTEFConfirm();
            pagamentoExterno.Add(transacao);
        }

        pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.TEFConfirmEnd;
        // The stored text holds only the CNFREQ entry, and Retorno takes Fluxos.Ret.
        transacao.Recebido = string.Format(StringResources.GetString(-1863655712), PWINFO.CNFREQ, cnfReq);
        transacao.Retorno = Fluxos.Ret;
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// TEFConfirmEnd moves to End and is saved. The next pass of the loop reaches its End case.
    /// </summary>
    private void MarkPaymentFailed(PagamentoExterno pagamentoExterno, NHibernate.ISession session)
    {
        LogHelper.Trace("PagamentoExternoError");

        var dao = new PagamentoExternoDAO(session);
        pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.End;
        dao.Update(pagamentoExterno);
    }

    /// <summary>
    /// Stops the status timer and marks the process busy while the IntPos file is handled. A valid,
    /// non-empty file runs its command through PGTransacao and writes a response when the command
    /// needs one. A file error other than GP_NOFILE shows the translated message and writes an
    /// error response. With no file, nothing happens.
    /// </summary>
    private void ProcessQuadaNexFile()
    {
        // The code starts as GP_NOFILE, so an exception raised before the file is read is reported
        // as ERR_UNKNOWN by the catch.
        int rett = (int)ErroGp.GP_NOFILE;
        int token = 0;
        PGTransacao pGTransacao = new PGTransacao();
        List<Zenriria.Lib.Entities.Info> infoList = new List<Zenriria.Lib.Entities.Info>();
        ApplicationController applicationController = new ApplicationController();
        ArquivoIntPos arquivoIntPos = new ArquivoIntPos();

        try
        {
            StopStatusTimer();

            Aplicacao.PagamentoExternoInProcess = true;

            // The file is read into pGTransacao; 0 means a file was read successfully.
            rett = arquivoIntPos.VerificaArquivo(pGTransacao);

            if (rett == 0 && !IsEmptyTransaction(pGTransacao))
            {
                ArquivoIntPos.AllowLogCheckInpFile();
                GartaFenEvents.TelaDesabilitarZenriria();
                // The interface version is saved truncated to three characters.
                SaveInterfaceVersion(pGTransacao.versaoInterface.ToString());

                LogHelper.Trace("PG iniciou o processamento - Zenriria");

                bool flagRet = false;

                // With undo acceptance enabled, command NCN asks the operator. Yes turns it into
                // CNF with the first confirmation mode, and no keeps NCN with the second.
                // Closing the dialog skips the transaction, and only FinalizaTransacPP runs.
                if (pGTransacao.comando.Equals(ArquivoIntPos.TransNCN))
                {
                    if (Aplicacao.TerminalFisicoHabilitaAcataDesfazimento.GetValueOrDefault() == true)
                    {
                        bool? resposta = applicationController.ShowConfirmDialog(pGTransacao.codControle, pGTransacao.redeAdq);

                        if (resposta != null)
                        {
                            if (resposta == true)
                            {
                                pGTransacao.comando = ArquivoIntPos.TransCNF;
                                pGTransacao.modoConfirma = 12833;
                            }
                            else
                            {
                                pGTransacao.modoConfirma = 12849;
                            }
                        }
                        else
                        {
                            flagRet = true;
                        }
                    }
                }

                // Command CDP activates and resets the controller window before the transaction
                // runs.
                if (pGTransacao.comando.Equals(ArquivoIntPos.TransCDP))
                {
                    // The window is set back to inactive right after ExecutaTransac, or on the
                    // skipped path.
                    applicationController.SetActive(true);
                    applicationController.Reset();
                }

                if (!flagRet)
                {
                    rett = pGTransacao.ExecutaTransac();
                    applicationController.SetActive(false);
                    // For -2599 without ZenririaSelfAtt, the result is stored and the operator decides
                    // whether to confirm it when pending resolution is enabled. Otherwise an error
                    // is shown.
                    if (rett == (int)PWRET.PENDTRN && !Aplicacao.ZenririaSelfAtt)
                    {
                        LogHelper.Trace("p comando desconhecido");

                        // The result is stored and the operator chooses confirm (true) or undo
                        // (false). Closing the question dialog confirms nothing.
                        if (Aplicacao.TerminalFisicoHabResolucaoPendencia.Value)
                        {
                            ApplyQuadaNexResult(pGTransacao, infoList);

                            bool? resposta = applicationController.CaptureYesNo(pGTransacao.referenciaLocalTrn, pGTransacao.redeAdq);

                            if (resposta != null)
                            {
                                if ((bool)resposta)
                                {
                                    pGTransacao.ConfirmaTransac(pGTransacao, true, true);
                                }
                                else
                                {
                                    pGTransacao.ConfirmaTransac(pGTransacao, false, true);
                                }
                            }
                        }
                        else
                        {
                            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863678769)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                        }
                    }
                    else if (rett == (int)PWRET.PENDTRN && Aplicacao.ZenririaSelfAtt)
                    {
                        // With ZenririaSelfAtt, the pending transaction is confirmed without asking,
                        // and the TOKEN value is shown.
                        ApplyQuadaNexResult(pGTransacao, infoList);
                        pGTransacao.ConfirmaTransac(pGTransacao, true, false);
                        // The TOKEN value is looked up in infoList and converted to an integer for
                        // the message.
                        token = Convert.ToInt32(PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.TOKEN, infoList));

                        pGTransacao.mensagemTela = string.Format(StringResources.GetString(-1863678952), token);

                        applicationController.ShowMessageAndWait(pGTransacao.mensagemTela);
                    }

                    // A cancelled transaction skips both the protection update and the result
                    // reading.
                    if (rett != (int)PWRET.CANCEL)
                    {
                        HandleProtectionStatus(rett);

                        // Results are read only for commands other than NCN, CNF, CDP and
                        // ATV, and never after -2599.
                        if (!pGTransacao.comando.Equals(ArquivoIntPos.TransNCN) && !pGTransacao.comando.Equals(ArquivoIntPos.TransCNF) && !pGTransacao.comando.Equals(ArquivoIntPos.TransCDP) && !pGTransacao.comando.Equals(ArquivoIntPos.TransATV))
                        {
                            applicationController.Reset();
                            if (rett != (int)PWRET.PENDTRN)
                            {
                                pGTransacao.GetResult(infoList);
                            }
                        }
                    }

                    // A response file is written for every command except NCN, CNF and ATV.
                    // NCN and CNF are finalized without one, and ATV aborts the installation
                    // screen.
                    if (!pGTransacao.comando.Equals(ArquivoIntPos.TransNCN) && !pGTransacao.comando.Equals(ArquivoIntPos.TransCNF) && !pGTransacao.comando.Equals(ArquivoIntPos.TransATV))
                    {
                        // The message returned by FinalizaTransacao is shown first, and then the
                        // response file is written; rett takes the return value of
                        // GeraArquivoResp.
                        applicationController.ShowMessageAndWait(pGTransacao.FinalizaTransacao((short)rett, pGTransacao, infoList));
                        rett = arquivoIntPos.GeraArquivoResp(infoList, pGTransacao);
                    }
                    else if (pGTransacao.comando.Equals(ArquivoIntPos.TransNCN) || pGTransacao.comando.Equals(ArquivoIntPos.TransCNF))
                    {
                        //finaliza, mas não cria o NAPI
                        pGTransacao.FinalizaTransacao((short)rett, pGTransacao, infoList);
                    }
                    else if (pGTransacao.comando.Equals(ArquivoIntPos.TransATV))
                    {
                        //Abortar a tela na operação de instalação
                        arquivoIntPos.AbortATV(rett);
                    }
                }
                else
                {
                    // The NCN question was closed without an answer, so only FinalizaTransacPP
                    // runs.
                    pGTransacao.FinalizaTransacPP();
                    applicationController.SetActive(false);
                }
                // The Zenriria screen is enabled again on every path through a valid file.
                GartaFenEvents.TelaHabilitarZenriria();
            }
            else if (rett != 0 && rett != (int)ErroGp.GP_NOFILE)
            {
                LogHelper.Trace("Erro na identificação do arquivo enviado.");
                applicationController.ShowMessageAndWait(ErroArquivoTranduz.TraduzMsgErr(rett));
                arquivoIntPos.GeraArquivoResp(pGTransacao, rett);
            }
        }
        catch (Exception ex)
        {
            // Every code except ERR_ACCESS_PDVS is replaced by ERR_UNKNOWN and shown. An error
            // response file is written either way.
            if (rett != (int)ErrPGClient.ERR_ACCESS_PDVS)
            {
                rett = (int)ErrPGClient.ERR_UNKNOWN;
                applicationController.ShowMessageAndWait(ErroArquivoTranduz.TraduzMsgErr(rett));
            }
            arquivoIntPos.GeraArquivoResp(pGTransacao, rett);
            LogHelper.Error(StringResources.GetString(-1863678586), ex);
            GartaFenEvents.TelaHabilitarZenriria();
        }
        finally
        {
            Aplicacao.PagamentoExternoInProcess = false;
            StartStatusTimer();
        }
    }

    /// <summary>
    /// Null fields count as empty, but empty strings do not.
    /// </summary>
    private bool IsEmptyTransaction(PGTransacao pGTransacao)
    {
        if (pGTransacao == null || pGTransacao.comando == null || pGTransacao.identificacao == null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fills infoList with the transaction result, then passes it with a ParametroDAO to
    /// RecuperaConfirma. The database check comes first and can end the process.
    /// </summary>
    private void ApplyQuadaNexResult(PGTransacao pgTransacao, List<Zenriria.Lib.Entities.Info> infoList)
    {
        using (var session = NHibernateHelper.OpenSession())
        {
            if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + StringResources.GetString(-1863652989)))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format(StringResources.GetString(-1863652971)), false, "OK", StringResources.GetString(-1863651379), InfoDialogImage.Error, false);
                LogHelper.Trace(StringResources.GetString(-1863678558));
                Environment.Exit(-1);
            }

            pgTransacao.GetResult(infoList);

            var parametroDao = new ParametroDAO(session);
            pgTransacao.RecuperaConfirma(pgTransacao, parametroDao, infoList, true);
        }
    }

    public ReactiveCommand<Unit, Unit> VerificarAtualizacaoCmd => verificarAtualizacaoCommand;

    /// <summary>
    /// Records a statistics event and runs the update check; a false result ends the process with
    /// -1.
    /// </summary>
    private void VerificarAtualizacao()
    {
        new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNDEBUGATUALIZAAPP);
        if (!ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, new Action(RaiseRequestClose), true))
        {
            Environment.Exit(-1);
        }
    }

    /// <summary>
    /// Re-raising these properties makes the bindings read the getters again, and the getters
    /// rewrite the description texts.
    /// </summary>
    private void RaiseStatusChanged()
    {
        RaisePropertyChanged(() => TefAutomaticoAtivo);
        RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
        RaisePropertyChanged(() => GartaFenAtivo);
    }

    /// <summary>
    /// Ends the reconnection cooldown by resetting the attempt count and the timer reference.
    /// </summary>
    private void OnReconnectElapsed(object sender, ElapsedEventArgs e)
    {
        ResetReconnectTimer();
    }

    /// <summary>
    /// Runs on a timer thread. Resetting TentativasReconexao clears one of the conditions that
    /// force the update check in InitializeSession.
    /// </summary>
    private void OnUpdateElapsed(object sender, ElapsedEventArgs e)
    {
        Aplicacao.TentativasReconexao = 0;
        ProcessPendingPayments();
    }

    /// <summary>
    /// Runs on the task that StartPaymentTask starts. A false result or any exception ends the
    /// process with -1, the exception case after an error dialog.
    /// </summary>
    private void RunStartupCheck()
    {
        try
        {
            LogHelper.Trace("Baixando componentes atualizados");
            if (!ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, new Action(RaiseRequestClose), true))
            {
                Environment.Exit(-1);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("Exception na montagem e obtenção da solicitação de atualização", ex);
            LogHelper.Trace("Iniciando a aplicação a partir do erro de comunicação com o servidor.");

            InfoDialogHelper.ShowInfoDialog
                (Aplicacao.NomeVersao,
                    string.Format("Um erro de comunicação com o servidor impossibilitou a atualização do aplicativo. {0} Ex: ({0})", ex.Message),
                    false,
                    "OK",
                    StringResources.GetString(-1863651379),
                    InfoDialogImage.Error,
                    false);

            Environment.Exit(-1);
        }
    }

    /// <summary>
    /// async void lets HandleProtectionStatus pass this method to Dispatcher.Invoke as an Action.
    /// </summary>
    private async void RestartQueuesAsync()
    {
        await StartQueuesAsync();
    }

    /// <summary>
    /// Wraps CheckPendingPayments so it can be passed to Task.Factory.StartNew as an Action.
    /// </summary>
    private void RunPaymentCheck()
    {
        CheckPendingPayments();
    }
}
