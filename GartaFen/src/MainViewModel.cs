/*
 * Runs a daily legacy-terminal install cycle for a WPF view model. CreateAsync builds the model,
 * and InitializeAsync starts a one-day System.Timers.Timer; each tick registers the terminal
 * through the SDK, writes the result locally through NHibernate and then runs a payment INSTALL
 * operation. Before each start, ConfiguraSDKGartaFen does several things: it prepares the data,
 * log, update, theme and QuadaNexWeb folders, migrates a database from the deprecated folder,
 * updates the schema, stores the environment and, when the stored database version is behind, runs
 * the embedded SQL upgrade. Shared state lives in static Aplicacao members, which the install step
 * fills, saves and reloads through ParametroDAO. A successful install opens the principal view and
 * asks this window to close; a failed one backs up the database, reports the terminal as suspended
 * and reconfigures.
 */
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Extensions;
using Common.Log;
using Common.Util;
using GartaFen.Base.ViewModels;
using DAO.GartaFen;
using DAO.Helpers;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using NHibernate;
using SDKGartaFen.Entities;
using SDKGartaFen.ValueObjects.Enums;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using GARTAFEN_AMBIENTE = SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE;
using Aplicacao = BO.GartaFen.Services.Aplicacao;

public sealed class MainViewModel : ViewModelBase
{
    #region Constatns

    /// <summary>
    /// Null until the first StartRefreshTimer call, and StopRefreshTimer dereferences it, so a stop
    /// must follow a start.
    /// </summary>
    System.Timers.Timer MyTimer { get; set; }

    #endregion Constatns

    #region Properties

    public string VersaoApp
    {
        get
        {
            return Aplicacao.Versao;
        }
    }

    /// <summary>
    /// The factory runs InitializeAsync before handing out the model, so folders, schema and the
    /// timer are ready first. That work completes synchronously on the caller's thread before the
    /// returned task finishes.
    /// </summary>
    public async static Task<MainViewModel> CreateAsync()
    {
        var model = new MainViewModel();
        await model.InitializeAsync();
        return model;
    }

    /// <summary>
    /// Raises the base close request, the same call the install path makes after a successful
    /// INSTALL.
    /// </summary>
    public void CloseWindow()
    {
        base.RaiseRequestClose();
    }

    #endregion Properties

    #region Privates 

    /// <summary>
    /// Every call reruns ConfiguraSDKGartaFen, which touches the data folders, the schema and the
    /// environment, so restarting the timer is not a lightweight operation.
    /// </summary>
    public void StartRefreshTimer()
    {
        // Create a timer with a one day interval.
        double interval = 24 * 60 * 60 * 1000;

        // Runs before the timer is touched, so every start or restart re-checks folders, schema,
        // environment and database version. An exception here propagates before the timer is
        // created or restarted.
        ConfiguraSDKGartaFen();

        // The interval is 24 × 60 × 60 × 1000 = 86,400,000 ms, which still fits in an int for the
        // trace.
        LogHelper.Trace("SettingUpdateTimer to Interval", new { Interval = (int)interval });


        // The first call creates the timer; later calls reuse it, so the Elapsed handler is
        // subscribed only once.
        if (MyTimer == null)
        {
            MyTimer = new System.Timers.Timer();
            // AutoReset repeats the tick every interval, and TimerEvent_Section stops the timer
            // while a tick is handled and restarts it afterwards.
            MyTimer.AutoReset = true;
            MyTimer.Interval = interval;
            MyTimer.Enabled = true; // add event for when interval occurs.
            MyTimer.Elapsed += TimerEvent;
        }
        else if (MyTimer.Interval != interval)
        {
            MyTimer.Stop();
            MyTimer.Interval = interval;
        }

        // Reached on both paths, including when the timer already exists with the same interval.
        MyTimer.Start();
    }

    public void StopRefreshTimer()
    {
        LogHelper.Trace("StopingUpdateTimer");
        MyTimer.Stop();
    }

    private void TimerEvent_Section()
    {
        // The timer is halted because the install blocks this thread on the dispatcher and can
        // show dialogs, so no second tick starts meanwhile.
        StopRefreshTimer();
        string idLegado;

        // The legacy id comes back through an out parameter and goes into the install request with
        // no null or empty check.
        AmbienteDefaults.GetIdLegado(out idLegado);
        TimerEvent(idLegado);

        // The restart reruns ConfiguraSDKGartaFen, and it happens even after a successful install
        // has requested the window to close.
        StartRefreshTimer();
    }

    /// <summary>
    /// Does one install cycle: SDK registration, local write of the person and parameters, payment
    /// flow setup and the INSTALL operation. Any exception is logged and shown in a dialog, and
    /// IsBusy is cleared in every case.
    /// </summary>
    private void TimerEvent(string idLegado)
    {
        try
        {
            IsBusy = true;
            bool instalado = false;

            // The install body runs on the dispatcher and this thread waits for the returned task,
            // so the finally below clears IsBusy only after the install finishes, and exceptions
            // thrown after its await reach the catch here.
            Application.Current.Dispatcher.Invoke<Task>(async () =>
            {
                var instalaLegadoRequest = new TerminalFisicoInstalaLegadoRequest()
                {
                    IdLegado = idLegado,
                    MaquinaId = Aplicacao.MaquinaId,
                    Chave = Aplicacao.CriaChave()
                };

                // Configuration is rerun only when the SDK field is still null.
                if (_sdkGartaFen == null)
                {
                    ConfiguraSDKGartaFen();
                }

                var instalaResponse = _sdkGartaFen.TerminalFisicoInstalaLegado(instalaLegadoRequest, Aplicacao.Versao);

                // Any non-200 status ends the cycle before local data is touched. A 403 shows a
                // fixed resource message, and other codes show the message from the response.
                if (instalaResponse.StatusCode != 200)
                {
                    if (instalaResponse.StatusCode == 403)
                    {
                        string mensagem = string.Format(StringResources.Get(-1863647456));
                        InfoDialogHelper.ShowInfoDialog("ATENÇÃO", mensagem);
                        return;
                    }

                    InfoDialogHelper.ShowInfoDialog("ATENÇÃO", instalaResponse.Message);
                    return;
                }

                // Fills Aplicacao from the request and response using the Legado population type
                // before any local write.
                Aplicacao.PopulateInitialValues(null, null, instalaLegadoRequest, instalaResponse, PopulateInitialValuesType.Legado, false);

                if (instalaResponse.terminalFisico.Tema != null)
                {
                    Aplicacao.Tema = ThemeMapper.MapTheme(instalaResponse.terminalFisico.Tema);
                }

                if (instalaResponse.terminalFisico.ControleUsuarios != null)
                {
                    Aplicacao.ControleUsuario = ControleUsuarios.Create(instalaResponse.terminalFisico.ControleUsuarios);
                }

                Pessoa pessoa;

                using (ISession session = NHibernateHelper.OpenSession())
                {
                    // Users are imported only when the response carried a user-control block. The
                    // list stays empty unless that block enables user control, and
                    // ImportUsersIfEmpty receives it either way.
                    if (Aplicacao.ControleUsuario != null)
                    {
                        var lista = new List<Usuarios>();
                        if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                        {
                            lista = Usuarios.Create(_sdkGartaFen.UsuariosGetByControleUsuariosId(Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id));
                        }

                        UsersViewModel.ImportUsersIfEmpty(session, lista);
                    }

                    PessoaDAO pessoaDAO = new PessoaDAO(session);
                    // Works as an upsert by PessoaId. A missing row becomes a new Pessoa whose
                    // Data is the current time, while an existing row keeps its Data; the other
                    // fields are overwritten from the response or Aplicacao.
                    pessoa = pessoaDAO.GetById(Aplicacao.PessoaId);

                    if (pessoa == null)
                    {
                        pessoa = new Pessoa();
                        pessoa.Data = DateTime.Now;
                    }

                    pessoa.Id = Aplicacao.PessoaId;
                    pessoa.Status = (byte)instalaResponse.terminalFisico.pessoa.pessoaStatus.id;
                    pessoa.PessoaJuridica = instalaResponse.terminalFisico.pessoa.pessoaJuridica;
                    pessoa.NomeRazaoSocial = instalaResponse.terminalFisico.pessoa.nomeRazaoSocial;
                    pessoa.SobrenomeNomeFantasia = instalaResponse.terminalFisico.pessoa.sobrenomeNomeFantasia;
                    pessoa.CpfCnpj = Aplicacao.PessoaCpfCnpj;
                    pessoa.Email = instalaResponse.terminalFisico.pessoa.email;
                    // This key is later passed to TerminalFisicoInsert when the terminal is
                    // reported as suspended.
                    pessoa.Key = instalaResponse.key;
                    pessoa.DataLogin = DateTime.Now;

                    pessoaDAO.Update(pessoa);
                    // Saves the parameters and reloads them at once with the theme and environment
                    // callbacks, so the in-memory state matches what was persisted.
                    Aplicacao.Save(new ParametroDAO(session));
                    Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session), ApplicationUpdater.ApplyBrandTheme, ApplicationUpdater.ApplyAmbiente);

                    // The flag passed here is false only in the HOMOLOGACAO environment.
                    Fluxos.FluxoInit(Aplicacao.DiretorioQuadaNexWeb, Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.HOMOLOGACAO);
                }

                PaymentFlow.InitializeFlow();
                Fluxos.ParamsAdd(PWINFO.ACTIVATEENV, instalaResponse.terminalFisico.pontoCaptura);
                Fluxos.ParamsAdd(PWINFO.ENV, instalaResponse.terminalFisico.ambientePGW.ToLower());
                Fluxos.ParamsAdd(PWINFO.MENSAGEMSOCIALNETWORK, ConfigurationManager.AppSettings["UrlSocialNetwork"]);
                Fluxos.ParamsAdd(PWINFO.CLITEMODCODCLI, "0");
                Fluxos.ParamsAdd(PWINFO.ACTIVATECPFCNPJ, instalaResponse.terminalFisico.pessoa.cpfCnpj);

                // The capture parameter is added only when usaPinPad has a value; true and false
                // map to different strings.
                if (instalaResponse.terminalFisico.usaPinPad.HasValue)
                {
                    Fluxos.ParamsAdd(PWINFO.CAPTUREINNOCP, instalaResponse.terminalFisico.usaPinPad.Value ? "*** DISABLED ***" : "0");
                }

                // The boolean result chooses between the success branch and the failure branch
                // below.
                instalado = await PaymentFlow.ExecuteOperationAsync(PWOPER.INSTALL);

                if (instalado)
                {
                    Fluxos.FluxoGetResultPwInfos();

                    // If several results carry SESSIONID, the last one wins.
                    foreach (Info info in Fluxos.ResultsEnviadosComSucesso)
                    {
                        if (info.PwInfo.Equals(PWINFO.SESSIONID))
                        {
                            Aplicacao.SessionId = info.Value;
                        }
                    }

                    Fluxos.FluxoIdleProcTime();
                    Aplicacao.IdleProcTime = Fluxos.IdleProcTime;

                    // A second save persists SessionId and IdleProcTime, which were set after the
                    // first save.
                    using (ISession session = NHibernateHelper.OpenSession())
                    {
                        Aplicacao.Save(new ParametroDAO(session));
                    }

                    // The principal view is opened through an async delegate that is not awaited,
                    // so RaiseRequestClose can run before that view has finished opening.
                    Application.Current.Dispatcher.Invoke(new System.Action(async () => await PaymentTerminalManager.ShowPrincipalViewAsync()));

                    RaiseRequestClose();
                }
                else
                {
                    LogHelper.Trace(string.Empty, StringResources.Get(-1863651344), StringResources.Get(-1863657526), StringResources.Get(-1863651344));
                    // The database is backed up before the terminal is reported as suspended.
                    ApplicationUpdater.BackupDatabase(false);

                    // Collects the RESULTMSG values from the flow; when that text is empty, a
                    // resource text becomes the observation instead.
                    string resultado = Fluxos.ResultsEnviadosToString(PWINFO.RESULTMSG);

                    // Reports the same terminal back with status Suspenso, copying its id, type,
                    // name and flags from the install response.
                    var insertRequest = new TerminalFisicoInsertRequest()
                    {
                        id = instalaResponse.terminalFisico.id,
                        tipo = instalaResponse.terminalFisico.Tipo,
                        nome = instalaResponse.terminalFisico.nome,
                        status = SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.Suspenso.ToString()
                    };
                    insertRequest.obs = !string.IsNullOrEmpty(resultado) ? resultado : StringResources.Get(-1863657488);
                    // Flags are sent as ToString text, so a usaPinPad with no value is sent as an
                    // empty string.
                    insertRequest.usaPinPad = instalaResponse.terminalFisico.usaPinPad.ToString();
                    insertRequest.habilitaAcataDesfazimento = instalaResponse.terminalFisico.habAcataDesfazimento.ToString();
                    insertRequest.habTecladoVirtual = instalaResponse.terminalFisico.habTecladoVirtual.ToString();
                    insertRequest.AtualizacaoStatus = true;

                    _sdkGartaFen.TerminalFisicoInsert(pessoa.Key, insertRequest);

                    InfoDialogHelper.ShowInfoDialog("ATENÇÃO", resultado + StringResources.Get(-1863657711));
                    // Reconfigures after the failure, so the state is checked again without
                    // waiting for the next timer start.
                    ConfiguraSDKGartaFen();
                }
            }).GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            // Exceptions from the SDK, the database or the flow arrive here, including those
            // raised after the awaited INSTALL.
            LogHelper.Error("Erro", ex);
            InfoDialogHelper.ShowInfoDialog("ATENÇÃO", ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Prepares the local folders and reports through newApp whether the database file is still
    /// missing after migration; no database connection is opened here.
    /// </summary>
    private static void TestaDatabaseConnection(out bool newApp)
    {
        LogHelper.Trace("");
        
        string datapath = Aplicacao.DiretorioData;
        string databaseFilename = Path.Combine(datapath, Aplicacao.DatabaseName);

        if (!Directory.Exists(Aplicacao.DiretorioData))
        {
            Directory.CreateDirectory(Aplicacao.DiretorioData);
        }
        else
        {
            // An existing data folder is passed to DeleteOldFiles with 45 and an array that names
            // the database file.
            DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioData, 45, new string[] { Aplicacao.DatabaseName });
        }

        //backwards compatibility
        if (Directory.Exists(Aplicacao.DeprecatedApplicationDataFolder))
        {
            // Migration copies only when the new location has no database, so an existing database
            // there is left alone.
            if (!File.Exists(databaseFilename))
            {
                try
                {
                    string deprecatedDbFilename = Path.Combine(Aplicacao.DeprecatedDiretorioData, Aplicacao.DeprecatedDatabaseName);
                    LogHelper.Trace($"Copying DB from {deprecatedDbFilename} to {databaseFilename}");

                    File.Copy(deprecatedDbFilename, databaseFilename);

                    LogHelper.Trace($"Copying DB from {Aplicacao.DeprecatedDiretorioQuadaNexWeb} to {Aplicacao.DiretorioQuadaNexWeb}");
                    Aplicacao.DeprecatedDiretorioQuadaNexWeb.CopyTo(Aplicacao.DiretorioQuadaNexWeb);
                }
                catch (Exception ex)
                {
                    //if we can't decarve our local DB from the deprecated folder this is a serious error that is better to be caught the sooner possible                      
                    LogHelper.Error("Couldn't copy from deprecated folder", ex);
                    // A failed copy is logged and rethrown, which aborts configuration before
                    // newApp is set.
                    throw ex;
                }
            }

            try
            {
                LogHelper.Trace($"Deleting deprecated AppData Folder {Aplicacao.DeprecatedApplicationDataFolder}");
                // Deleting the old folder may fail and is only logged; the next run tries again
                // because the folder still exists, and it skips the copy because the database now
                // exists.
                Directory.Delete(Aplicacao.DeprecatedApplicationDataFolder, true);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Couldn't copy from deprecated folder", ex);
            }
        }

        // Computed after migration, so a copied database counts as an existing app and goes
        // through the version check.
        newApp = !File.Exists(databaseFilename);

        if (!Directory.Exists(Aplicacao.DiretorioLog))
        {
            Directory.CreateDirectory(Aplicacao.DiretorioLog);
        }
        else
        {
            DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioLog, 45, null);
        }

        // The x64 subfolder is created only together with a new updates folder; an existing
        // updates folder is pruned with 7 instead of 45.
        if (!Directory.Exists(Aplicacao.DiretorioAtualizacoes))
        {
            Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes);
            Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes_x64);
        }
        else
        {
            DependencyInstaller.DeleteOldFiles(Aplicacao.DiretorioAtualizacoes, 7, null);
        }

        if (!Directory.Exists(Aplicacao.DiretorioTemas))
        {
            Directory.CreateDirectory(Aplicacao.DiretorioTemas);
        }

        if (!Directory.Exists(Aplicacao.DiretorioQuadaNexWeb))
        {
            Directory.CreateDirectory(Aplicacao.DiretorioQuadaNexWeb);
        }
    }

    /// <summary>
    /// Brings the stored database version up to the app version. A new app only records the
    /// version, an equal version returns, and otherwise the embedded script runs when its version
    /// is newer than the stored one.
    /// </summary>
    private static void ExecuteUpdateDatabase(bool newApp)
    {
        LogHelper.Trace("");

        if (newApp)
        {
            Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
            
            LogHelper.Trace("New app");
            LogHelper.Trace($"SAVING CONFIG AplicacaoVersaoBD: {Aplicacao.AplicacaoVersaoBD}");
            using (NHibernate.ISession session = NHibernateHelper.OpenSession())
            {
                Aplicacao.Save(new ParametroDAO(session));
            }

            return;
        }

        LogHelper.Trace($"AplicacaoVersaoBD: {Aplicacao.AplicacaoVersaoBD}");
        if (Aplicacao.AplicacaoVersaoBD == Aplicacao.Versao) {
            LogHelper.Trace($"Same AplicacaoVersaoBD");
            return;
        }

        LogHelper.Trace("Updating DB");
        LogHelper.Trace(StringResources.Get(-1863652386));

        string versaoScript = StringResources.Get(-1863652382);
        long versaoBdNumero;
        long versaoScriptNumero;

        // An empty stored version is compared as "0".
        Util.VersionSameFormat(string.IsNullOrEmpty(Aplicacao.AplicacaoVersaoBD) ? "0" : Aplicacao.AplicacaoVersaoBD, versaoScript, out versaoBdNumero, out versaoScriptNumero);

        using (NHibernate.ISession session = NHibernateHelper.OpenSession())
        {
            // When the database is already at or past the script version, only the stored version
            // is updated below.
            if (versaoBdNumero >= versaoScriptNumero)
            {
                LogHelper.Trace(StringResources.Get(-1863652555));
            }
            else
            {
                string script;

                // The SQL comes from the resource BO.GartaFen.GartaFenScripts.sql embedded in the
                // BO.GartaFen assembly.
                using (var stream = Assembly.Load(nameof(BO.GartaFen)).GetManifestResourceStream(@"BO.GartaFen.GartaFenScripts.sql"))
                using (var reader = new StreamReader(stream))
                {
                    script = reader.ReadToEnd();
                }

                var atualizacao = new Triple<string, string, string>(versaoScript, script, "Atualização Db para versão do app");

                LogHelper.Trace(StringResources.Get(-1863686529) + atualizacao.GetFirst() + StringResources.Get(-1863686246));
                BdScriptDAO dao = new BdScriptDAO(session);
                dao.Executar(atualizacao.GetSecond());

                NHibernateHelper.Instance.UpdateDataBaseSchema();

                LogHelper.Trace("UPDATE SUCCESS AplicacaoVersaoBD: " + atualizacao.GetFirst() + StringResources.Get(-1863686204));

                // Each script run is recorded in BdHistorico with the script version, a fixed
                // description and the run time.
                BdHistorico bdHistorico = new BdHistorico();
                bdHistorico.AplicacaoVersaoBD = atualizacao.GetFirst();
                bdHistorico.Descricao = atualizacao.GetThird();
                bdHistorico.DataExecucao = DateTime.Now;

                BdHistoricoDAO daoBdHistorico = new BdHistoricoDAO(session);
                daoBdHistorico.Insert(bdHistorico);
            }

            // Both branches reach this point, so the stored version matches the app version and
            // the next configuration returns at the equality check.
            Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
            Aplicacao.Save(new ParametroDAO(session));
            LogHelper.Trace($"SAVING CONFIG AplicacaoVersaoBD: {Aplicacao.AplicacaoVersaoBD}");
        }
    }

    /// <summary>
    /// The steps run in order: folders and newApp first, then schema and environment, and the
    /// version upgrade last, so the upgrade works on an existing schema.
    /// </summary>
    private void ConfiguraSDKGartaFen()
    {
        var newApp = false;
        var ambiente = string.Empty;

        // Garante que exista o diretório para armazenar as configurações e banco de dados

        TestaDatabaseConnection(out newApp);

        using (NHibernate.ISession session = NHibernateHelper.OpenSession())
        {
            // Runs on every configuration, so a fresh database gets its schema here, while
            // ExecuteUpdateDatabase only records the version for it.
            NHibernateHelper.Instance.UpdateDataBaseSchema();
            
            AmbienteDefaults.GetGARTAFEN_AMBIENTE(out ambiente);
            // A missing environment falls back to PRODUCAO.
            if (string.IsNullOrEmpty(ambiente))
            {
                //garantia pra evitar nulo mas faz com que use a configuracao no client e não no config file
                ambiente = "PRODUCAO";
            }

            base.SetGartaFenAmbiente(ambiente, ApplicationUpdater.ApplyAmbiente);

            Aplicacao.SaveGartaFenAmbiente(new ParametroDAO(session), true);
        }

        ////if newApp just save config without update (schemma is alway the latest)
        ExecuteUpdateDatabase(newApp);
    }

    private async Task<int> InitializeAsync()
    {
        StartRefreshTimer();            
        await Task.FromResult(0);
        return 0;
    }

    /// <summary>
    /// This is the Elapsed handler, and it ignores its arguments. With no SynchronizingObject set,
    /// it runs on a thread-pool thread, so the install body is marshalled to the dispatcher.
    /// </summary>
    private void TimerEvent(object sender, ElapsedEventArgs e)
    {
        TimerEvent_Section();
    }

    #endregion Privates
}
