/*
 * Activates this machine as a payment terminal through the GartaFen SDK and prepares the local
 * database and payment flow library for use. There are three entry paths: AtivarCmd, bound to a
 * form that holds either installation credentials or a capture point; InstalaPGWebLibAsync, which
 * takes a capture point and document as arguments; and RunOnUiThreadAsync, which takes a legacy
 * installation id. Each path sends an install request. On status 200 it copies the response into
 * Aplicacao, applies theme and user control, imports users and upserts the Pessoa row. It then
 * saves and reloads parameters before initializing or extracting the flow library. Outcomes are
 * reported through the TerminalAtivadoAsyncFunc and TerminalOffLinaAsyncFunc callbacks, which the
 * owner must set before starting a path.
 */
using Common.Log;
using SDKGartaFen.Entities;
using System;
using System.Configuration;
using System.Reflection;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using ReactiveUI;
using GartaFen.Base.ViewModels;
using Zenriria.Lib.Services;
using BO.GartaFen.Services;
using DAO.GartaFen;
using SDKGartaFen.ValueObjects;
using SDKGartaFen.ValueObjects.Enums;
using DAO.Helpers;
using static BO.GartaFen.ValueObjects.Enums;
using GALMEZA.Cliente;
using AtualizadorPGWebLib;
using Zenriria.Lib.ValueObjects.Enums;
using BO.GartaFen.Entities;
using System.Collections.Generic;
using Zenriria.Lib.Entities;
using static Estatistica.Valores.TagsEstatistica;

internal sealed partial class TerminalActivationViewModel : AppViewModel
{
    /// <summary>
    /// Awaited once an activation succeeds. When left null, TerminalAtivadoExecute returns a
    /// completed task and nothing is signalled.
    /// </summary>
    private Func<Task> _terminalAtivadoAsyncFunc;
    /// <summary>
    /// Awaited only by the legacy path, on every failure it handles after the request is sent,
    /// instead of exiting the process.
    /// </summary>
    private Func<Task> _terminalOffLinaAsyncFunc;
    private string _cpfCnpj;
    private string _instalacaoId;
    private string _senha;
    private string _pontoCaptura;
    /// <summary>
    /// Chooses between the capture-point request (true) and the installation id plus password
    /// request (false) in AtivarExecute and CanAtivarExecute.
    /// </summary>
    private bool _isAtivaPGWebLib;
    private readonly ReactiveCommand<Unit, Unit> _ativarCmd;

    /// <summary>
    /// A null key selects PGWebLib mode and keeps cpfCnpj and pontoCaptura. Any non-null key
    /// selects credentials mode and ignores both arguments. The install loop and the dependency
    /// install then run synchronously inside the constructor, before any command exists.
    /// </summary>
    public TerminalActivationViewModel(string key = null, string pontoCaptura = null, string cpfCnpj = null) : base()
    {
        LogHelper.Trace(MethodBase.GetCurrentMethod().DeclaringType.Name);
        if (key == null)
        {
            // Written to the field directly, so no change notification is raised during
            // construction.
            _isAtivaPGWebLib = true;
            CpfCnpj = cpfCnpj;
            PontoCaptura = pontoCaptura;
        }
        else
            _isAtivaPGWebLib = false;

        ApplicationUpdater.HandleInstallLoop();

        if (!Aplicacao.AreDependenciesInstalled)
            DependencyInstaller.InstallDependencies();

        // The command is built only when key is an empty string. A null key has already switched
        // PGWebLib mode on, and a non-empty key fails IsNullOrEmpty. In both of those cases
        // AtivarCmd stays null, so bindings must cope with a null command.
        if (String.IsNullOrEmpty(key) && !_isAtivaPGWebLib)
        {
            // CanAtivarExecute gates execution, so the command is disabled while fields are
            // missing or while IsBusy is true.
            _ativarCmd = ReactiveCommand.CreateFromTask(AtivarExecute, CanAtivarExecute);

            // AtivarExecute catches everything inside its try block. This box therefore shows only
            // exceptions raised outside it, such as from the trace call before the try or from the
            // finally block.
            _ativarCmd.ThrownExceptions.Subscribe(ex => MessageBox.Show(ex.Message));
        }
    }

    #region Events

    public Func<Task> TerminalAtivadoAsyncFunc
    {
        get { return _terminalAtivadoAsyncFunc; }
        set { _terminalAtivadoAsyncFunc = value; }
    }

    private Task TerminalAtivadoExecute()
    {
        return _terminalAtivadoAsyncFunc != null ? _terminalAtivadoAsyncFunc() : Task.CompletedTask;
    }

    public Func<Task> TerminalOffLinaAsyncFunc
    {
        get { return _terminalOffLinaAsyncFunc; }
        set { _terminalOffLinaAsyncFunc = value; }
    }

    private Task TerminalOffLinaExecute()
    {
        return _terminalOffLinaAsyncFunc != null ? _terminalOffLinaAsyncFunc() : Task.CompletedTask;
    }

    #endregion

    #region Properties

    public bool IsAtivaPGWebLib
    {
        get { return _isAtivaPGWebLib; }
        // Raising the change lets CanAtivarExecute switch between its two field rules while the
        // form is open.
        set { this.RaiseAndSetIfChanged(ref _isAtivaPGWebLib, value); }
    }

    public string PontoCaptura
    {
        get { return _pontoCaptura; }
        set { this.RaiseAndSetIfChanged(ref _pontoCaptura, value); }
    }

    public string CpfCnpj
    {
        get { return _cpfCnpj; }
        set { this.RaiseAndSetIfChanged(ref _cpfCnpj, value); }
    }

    public string InstalacaoId
    {
        get { return _instalacaoId; }
        set { this.RaiseAndSetIfChanged(ref _instalacaoId, value); }
    }

    public string Senha
    {
        get { return _senha; }
        set { this.RaiseAndSetIfChanged(ref _senha, value); }
    }

    public ReactiveCommand<Unit, Unit> AtivarCmd
    {
        get { return _ativarCmd; }
    }

    #endregion

    /// <summary>
    /// Runs under AtivarCmd. It sends the install request for the current mode, then completes the
    /// local setup on status 200. In credentials mode it also captures payment parameters. Whatever
    /// the outcome, unless the process exits, the finally block clears IsBusy and asks the window
    /// to close.
    /// </summary>
    private async Task AtivarExecute()
    {
        LogHelper.Trace(MethodBase.GetCurrentMethod().DeclaringType.Name);
        try
        {
            // IsBusy feeds CanAtivarExecute, so the command stays disabled until the finally block
            // resets it, which blocks a second concurrent activation.
            IsBusy = true;

            Estatistica.LogicaEstatistica estatistica = new Estatistica.LogicaEstatistica();
            estatistica.AdicionaEvento((int)Tags.ESTAT_BTNATIVAR);

            TerminalFisicoInstalaRequest request = null;
            TerminalFisicoInstalaPGWebLibRequest requestPGWebLib = null;
            TerminalFisicoInstalaResponse response;
            Pessoa pessoa = null;

            var cpfEhDoSistema = true; // nao foi informado cpf e exibe CPF no cupom

            if (CpfCnpj.EndsWith("!")) // CPF nao pode ser exibido usar como parametro final = !
            {
                cpfEhDoSistema = false;
                // TrimEnd removes every trailing '!' character, so "123!!" becomes "123". The
                // value is written back through the property, so the form shows the trimmed text.
                CpfCnpj = CpfCnpj.TrimEnd(new Char[] { '!' });
            }
            
            // Credentials mode sends installation id and password, and PGWebLib mode sends the
            // capture point instead. Each request carries a freshly created key from CriaChave.
            if (!_isAtivaPGWebLib)
            {
                request = new TerminalFisicoInstalaRequest()
                {
                    CpfCnpj = CpfCnpj,
                    InstalacaoId = InstalacaoId,
                    Senha = Senha,
                    MaquinaId = Aplicacao.MaquinaId,

                    Chave = Aplicacao.CriaChave(),
                };

                response = _sdkGartaFen.TerminalFisicoInstala(request, Aplicacao.Versao);
            } 
            else
            {
                requestPGWebLib = new TerminalFisicoInstalaPGWebLibRequest()
                {
                    CpfCnpj = CpfCnpj,
                    Pdc = PontoCaptura,
                    MaquinaId = Aplicacao.MaquinaId,

                    Chave = Aplicacao.CriaChave(),
                };

                response = _sdkGartaFen.TerminalFisicoInstalaPGWebLib(requestPGWebLib, Aplicacao.Versao);
            }

            // Only 200 continues with setup. A 403 shows a fixed message, and any other code shows
            // the server's message; in both cases the window then closes through the finally
            // block.
            if (response.StatusCode == 200)
            {
                // Exactly one of the two requests is non-null here, and the final flag tells
                // PopulateInitialValues which one to read.
                Aplicacao.PopulateInitialValues(request, requestPGWebLib, null, response, PopulateInitialValuesType.QuadaNexWindows, _isAtivaPGWebLib);
                
                if (response.terminalFisico.Tema != null)
                {
                    Aplicacao.Tema = ThemeMapper.MapTheme(response.terminalFisico.Tema);                        
                    // When the theme asks for a whitelabel URL but gives none, the redirect falls
                    // back to the QuadaNex portal. The other two activation paths never set RedirectUrl.
                    if (Aplicacao.Tema.ShouldUseWhitelabelUrl)
                        Aplicacao.RedirectUrl = string.IsNullOrEmpty(Aplicacao.Tema.WhitelabelUrl) ? RedirectButtonUrl.QuadaNex : RedirectButtonUrl.WhitelabelUrl;
                    else
                        Aplicacao.RedirectUrl = RedirectButtonUrl.QuadaNex;
                }
                // When the response carries no user control, Aplicacao.ControleUsuario keeps
                // whatever value it already had.
                if (response.terminalFisico.ControleUsuarios != null)
                    Aplicacao.ControleUsuario = ControleUsuarios.Create(response.terminalFisico.ControleUsuarios);

                // User import, person upsert, parameter save and load, and flow library setup all
                // share this one session.
                using (var session = NHibernateHelper.OpenSession())
                {
                    if (Aplicacao.ControleUsuario != null)
                    {
                        var usuarios = new List<Usuarios>();

                        // With user control disabled, an empty list is passed, so
                        // ImportUsersIfEmpty receives no remote users.
                        if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                        {
                            usuarios = Usuarios.Create(_sdkGartaFen.UsuariosGetByControleUsuariosId(Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id));
                        }

                        UsersViewModel.ImportUsersIfEmpty(session, usuarios);
                    }

                    // Upsert: an existing row keeps its original Data, and only a new row gets the
                    // current time as Data.
                    PessoaDAO pessoaDAO = new PessoaDAO(session);
                    pessoa = pessoaDAO.GetById(Aplicacao.PessoaId);
                    if (pessoa == null)
                    {
                        pessoa = new Pessoa();
                        pessoa.Data = DateTime.Now;
                    }

                    // Every field below is overwritten from the response. The exception is
                    // CpfCnpj, which comes from Aplicacao.PessoaCpfCnpj as set by
                    // PopulateInitialValues.
                    pessoa.Id = Aplicacao.PessoaId;
                    pessoa.Status = (byte)response.terminalFisico.pessoa.pessoaStatus.id;
                    pessoa.PessoaJuridica = response.terminalFisico.pessoa.pessoaJuridica;
                    pessoa.NomeRazaoSocial = response.terminalFisico.pessoa.nomeRazaoSocial;
                    pessoa.SobrenomeNomeFantasia = response.terminalFisico.pessoa.sobrenomeNomeFantasia;
                    pessoa.CpfCnpj = Aplicacao.PessoaCpfCnpj;
                    pessoa.Email = response.terminalFisico.pessoa.email;
                    pessoa.Key = response.key;
                    pessoa.DataLogin = DateTime.Now;

                    pessoaDAO.Update(pessoa);

                    // Save must come before Load, because Load reads the parameters back and runs
                    // the brand theme and environment callbacks on them.
                    Aplicacao.Save(new ParametroDAO(session));
                    Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session),
                        ApplicationUpdater.ApplyBrandTheme, ApplicationUpdater.ApplyAmbiente);
                    if (!_isAtivaPGWebLib)
                    {
                        // FluxoInit runs after Load and reads GartaFenAmbiente from it. Any
                        // environment other than Sandbox passes true.
                        Fluxos.FluxoInit(Aplicacao.DiretorioQuadaNexWeb, Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Sandbox);                           
                    }                        
                    else
                    {
                        // PGWebLib mode extracts the library here instead of running FluxoInit.
                        Fluxos.FluxoExtraiPGWebLib(Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Sandbox);
                    }
                }

                // PGWebLib mode stops after signalling success. It captures no payment parameters
                // and does not restart.
                if (_isAtivaPGWebLib)
                {
                    await TerminalAtivadoExecute();
                }
                else
                {
                    // The parameters below are queued after InitializeFlow and before
                    // CAPTUREPARAMS, which consumes them.
                    PaymentFlow.InitializeFlow();

                    Fluxos.ParamsAdd(PWINFO.PWCNF_PWDVR_PATH, response.terminalFisico.pontoCaptura);
                    Fluxos.ParamsAdd(PWINFO.PWINFO_AUTHSOURCE, response.terminalFisico.ambientePGW.ToLower());

                    // When the document ended with '!', no customer id is sent at all.
                    if (cpfEhDoSistema)
                        Fluxos.ParamsAdd(PWINFO.PWINFO_CUSTOMER_ID, response.terminalFisico.pessoa.cpfCnpj);

                    Fluxos.ParamsAdd(PWINFO.PWINFO_APPVERSION, ConfigurationManager.AppSettings["pgWebServiceSearchInterval"]);

                    // A null usaPinPad sends nothing, true sends "1" and false sends an empty
                    // string.
                    if(response.terminalFisico.usaPinPad != null)
                        Fluxos.ParamsAdd(PWINFO.PWINFO_USA_CTLS_COM_PINPAD, response.terminalFisico.usaPinPad.Value ? "1" : "");

                    if (await PaymentFlow.ExecuteOperationAsync(PWOPER.CAPTUREPARAMS))
                    {
                        // On this path the success callback runs before the session id and idle
                        // time are read and saved. The legacy path runs it after saving.
                        await TerminalAtivadoExecute();

                        Fluxos.FluxoGetResultPwInfos();

                        // Each matching entry overwrites SessionId, so the last one in the list
                        // wins.
                        foreach (var info in Fluxos.ResultsEnviadosComSucesso)
                        {
                            if (info.PwInfo.Equals(PWINFO.PWINFO_TEF_ONDEMAND_SESSIONID)) // pegar o valor do sessionid
                                Aplicacao.SessionId = info.Value;
                        }

                        Fluxos.FluxoIdleProcTime();
                        Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
                        // A second session persists SessionId and IdleProcTime, which were set
                        // after the first save.
                        using (var session = NHibernateHelper.OpenSession())
                        {
                            Aplicacao.Save(new ParametroDAO(session));
                        }

                        // ReiniciarSistema exits the process, so when this condition holds, the
                        // update check below never runs.
                        if (Fluxos.FluxoComprovanteCompleto())
                            System.Windows.Application.Current.Dispatcher.Invoke(() => ReiniciarSistema());

                        // The process exits with -1 only for QuadaNex terminals whose update check
                        // returns false.
                        if (Aplicacao.TerminalFisicoIsQuadaNex && !ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, RaiseRequestClose, true))
                            Environment.Exit(-1);
                    }
                    else
                    {
                        // Failure branch: back up the database, report the terminal to the server
                        // with Error status, show the result and exit.
                        LogHelper.Trace(string.Empty, "----------", "ERRO GET INFO PWOPER.CAPTUREPARAMS", "----------");

                        ApplicationUpdater.BackupDatabase(true);
                        // An empty function result is reported as "Falha desconhecida" in obs,
                        // while the dialog shows the raw text.
                        var resultado = Fluxos.ResultsEnviadosToString(PWINFO.PWINFO_FUNCRESULT);

                        TerminalFisicoInsertRequest terminalFisicoInsert = new TerminalFisicoInsertRequest()
                        {
                            id = response.terminalFisico.id,
                            tipo = response.terminalFisico.Tipo,
                            nome = response.terminalFisico.nome,
                            status = GartaFenEnums.TerminalFisicoStatus.Error.ToString(),
                            obs = !string.IsNullOrEmpty(resultado) ? resultado : "Falha desconhecida",
                            usaPinPad = response.terminalFisico.usaPinPad?.ToString(),
                            habilitaAcataDesfazimento = response.terminalFisico.habAcataDesfazimento.ToString(),
                            habTecladoVirtual = response.terminalFisico.habTecladoVirtual.ToString(),
                            AtualizacaoStatus = true
                        };
                        // pessoa.Key was taken from response.key during the upsert above.
                        _sdkGartaFen.TerminalFisicoInsert(pessoa.Key, terminalFisicoInsert);

                        InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", resultado + " CancelloSandbox==", false, "OK", "Cancelar", InfoDialogImage.Warning, false);
                        Environment.Exit(-1);
                    }
                }
            }
            else if (response.StatusCode == 403)
            {
                InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", "Acesso não autorizado.", false, "OK", "Cancelar", InfoDialogImage.Warning, false);
            }
            else
            {
                InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", response.Message, false, "OK", "Cancelar", InfoDialogImage.Warning, false);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("[GestaoDispositivoViewModel] AtivarExecute", ex);

            InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", ex.Message, false, "OK", "Cancelar", InfoDialogImage.Warning, false);
        }
        finally
        {
            IsBusy = false;
            // Runs after every outcome that does not end the process, including 403, other errors
            // and exceptions.
            RaiseRequestClose();
        }

        return;
    }

    /// <summary>
    /// Performs the PGWebLib activation from the given arguments instead of the form properties.
    /// Unlike AtivarExecute, it leaves RedirectUrl untouched, does not close the window and exits
    /// the process on an exception. Every path that returns yields 0, so the result carries no
    /// status.
    /// </summary>
    public async Task<int> InstalaPGWebLibAsync(string pontoCaptura, string cpfCnpj)
    {
        LogHelper.Trace(MethodBase.GetCurrentMethod().DeclaringType.Name);
        try
        {
            Estatistica.LogicaEstatistica estatistica = new Estatistica.LogicaEstatistica();
            IsBusy = true;
            estatistica.AdicionaEvento((int)Tags.ESTAT_BTNATIVAR);

            TerminalFisicoInstalaPGWebLibRequest request = new TerminalFisicoInstalaPGWebLibRequest()
            {
                CpfCnpj = cpfCnpj,
                Pdc = pontoCaptura,
                MaquinaId = Aplicacao.MaquinaId,

                Chave = Aplicacao.CriaChave(),
            };
            var response = _sdkGartaFen.TerminalFisicoInstalaPGWebLib(request, Aplicacao.Versao);

            // A failed status shows a dialog and returns 0 without firing either callback.
            if (response.StatusCode != 200)
            {
                if (response.StatusCode == 403)
                    InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", "Acesso não autorizado.", false, "OK", "Cancelar", InfoDialogImage.Warning, false);
                else
                    InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", response.Message, false, "OK", "Cancelar", InfoDialogImage.Warning, false);

                return await Task.FromResult(0);
            }

            // Uses the PGWebLib type, where AtivarExecute passes QuadaNexWindows for the same
            // request kind.
            Aplicacao.PopulateInitialValues(null, request, null, response, PopulateInitialValuesType.PGWebLib, true);

            if (response.terminalFisico.Tema != null)
            {
                Aplicacao.Tema = ThemeMapper.MapTheme(response.terminalFisico.Tema);
            }
            if (response.terminalFisico.ControleUsuarios != null)
                Aplicacao.ControleUsuario = ControleUsuarios.Create(response.terminalFisico.ControleUsuarios);

            using (var session = NHibernateHelper.OpenSession())
            {
                if (Aplicacao.ControleUsuario != null)
                {
                    var usuarios = new List<Usuarios>();

                    if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                    {
                        usuarios = Usuarios.Create(_sdkGartaFen.UsuariosGetByControleUsuariosId(Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id));
                    }

                    UsersViewModel.ImportUsersIfEmpty(session, usuarios);
                }

                PessoaDAO pessoaDAO = new PessoaDAO(session);
                var pessoa = pessoaDAO.GetById(Aplicacao.PessoaId);
                if (pessoa == null)
                {
                    pessoa = new Pessoa();
                    pessoa.Data = DateTime.Now;
                }

                pessoa.Id = Aplicacao.PessoaId;
                pessoa.Status = (byte)response.terminalFisico.pessoa.pessoaStatus.id;
                pessoa.PessoaJuridica = response.terminalFisico.pessoa.pessoaJuridica;
                pessoa.NomeRazaoSocial = response.terminalFisico.pessoa.nomeRazaoSocial;
                pessoa.SobrenomeNomeFantasia = response.terminalFisico.pessoa.sobrenomeNomeFantasia;
                pessoa.CpfCnpj = Aplicacao.PessoaCpfCnpj;
                pessoa.Email = response.terminalFisico.pessoa.email;
                pessoa.Key = response.key;
                pessoa.DataLogin = DateTime.Now;

                pessoaDAO.Update(pessoa);

                Aplicacao.Save(new ParametroDAO(session));
                Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session),
                    ApplicationUpdater.ApplyBrandTheme, ApplicationUpdater.ApplyAmbiente);

                Fluxos.FluxoExtraiPGWebLib(Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Sandbox);
            }

            // NotificaTerminalAtivado is async void, so Invoke returns when it reaches its first
            // await. The callback may still be running when this method returns.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(NotificaTerminalAtivado));
        }
        catch (Exception ex)
        {
            LogHelper.Error("[GestaoDispositivoViewModel] InstalaPGWebLib", ex);

            InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", ex.Message, false, "OK", "Cancelar", InfoDialogImage.Warning, false);
            // An exception here ends the process, while AtivarExecute only shows it and closes the
            // window.
            Environment.Exit(-1);
        }
        finally
        {
            IsBusy = false;
        }

        return await Task.FromResult(0);
    }

    /// <summary>
    /// The 0 comes back once the legacy activation has finished, i.e. has opened the main or the
    /// offline window (or shown its error).
    /// </summary>
    public async Task<int> RunOnUiThreadAsync(string instalacaoId)
    {
        await System.Windows.Application.Current.Dispatcher.Invoke(() => TerminalAtivadoWithLegacy(instalacaoId));

        return await Task.FromResult(0);
    }

    /// <summary>
    /// Legacy activation, awaited through the dispatcher by RunOnUiThreadAsync. It always sends the
    /// customer id and an empty CPF_CUPOM value. Every failure it handles after the request is sent
    /// routes to TerminalOffLinaAsyncFunc instead of exiting, except an exception, which only shows
    /// a dialog and fires no callback.
    /// </summary>
    private async Task TerminalAtivadoWithLegacy(string instalacaoId)
    {
        LogHelper.Trace(MethodBase.GetCurrentMethod().DeclaringType.Name);
        try
        {
            IsBusy = true;

            // Only the legacy id, machine id and a fresh key identify this installation.
            TerminalFisicoInstalaLegadoRequest request = new TerminalFisicoInstalaLegadoRequest()
            {
                IdLegado = instalacaoId,
                MaquinaId = Aplicacao.MaquinaId,

                Chave = Aplicacao.CriaChave(),
            };
            // If this call throws, pessoa stays null and control goes straight to the catch.
            var response = _sdkGartaFen.TerminalFisicoInstalaLegado(request, Aplicacao.Versao);
            Pessoa pessoa = null;

            if (response.StatusCode == 200)
            {
                Aplicacao.PopulateInitialValues(null, null, request, response, PopulateInitialValuesType.Legado, false);
                
                if (response.terminalFisico.Tema != null)
                {
                    Aplicacao.Tema = ThemeMapper.MapTheme(response.terminalFisico.Tema);
                }
                if (response.terminalFisico.ControleUsuarios != null)
                    Aplicacao.ControleUsuario = ControleUsuarios.Create(response.terminalFisico.ControleUsuarios);

                using (var session = NHibernateHelper.OpenSession())
                {
                    if (Aplicacao.ControleUsuario != null)
                    {
                        var usuarios = new List<Usuarios>();

                        if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                        {
                            usuarios = Usuarios.Create(_sdkGartaFen.UsuariosGetByControleUsuariosId(Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id));
                        }

                        UsersViewModel.ImportUsersIfEmpty(session, usuarios);
                    }

                    PessoaDAO pessoaDAO = new PessoaDAO(session);
                    pessoa = pessoaDAO.GetById(Aplicacao.PessoaId);
                    if (pessoa == null)
                    {
                        pessoa = new Pessoa();
                        pessoa.Data = DateTime.Now;
                    }

                    pessoa.Id = Aplicacao.PessoaId;
                    pessoa.Status = (byte)response.terminalFisico.pessoa.pessoaStatus.id;
                    pessoa.PessoaJuridica = response.terminalFisico.pessoa.pessoaJuridica;
                    pessoa.NomeRazaoSocial = response.terminalFisico.pessoa.nomeRazaoSocial;
                    pessoa.SobrenomeNomeFantasia = response.terminalFisico.pessoa.sobrenomeNomeFantasia;
                    pessoa.CpfCnpj = Aplicacao.PessoaCpfCnpj;
                    pessoa.Email = response.terminalFisico.pessoa.email;
                    pessoa.Key = response.key;
                    pessoa.DataLogin = DateTime.Now;

                    pessoaDAO.Update(pessoa);

                    Aplicacao.Save(new ParametroDAO(session));
                    Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session),
                        ApplicationUpdater.ApplyBrandTheme, ApplicationUpdater.ApplyAmbiente);

                    // The legacy path always runs FluxoInit, never the PGWebLib extraction.
                    Fluxos.FluxoInit(Aplicacao.DiretorioQuadaNexWeb, Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Sandbox);
                }

                PaymentFlow.InitializeFlow();

                Fluxos.ParamsAdd(PWINFO.PWCNF_PWDVR_PATH, response.terminalFisico.pontoCaptura);
                Fluxos.ParamsAdd(PWINFO.PWINFO_AUTHSOURCE, response.terminalFisico.ambientePGW.ToLower());
                Fluxos.ParamsAdd(PWINFO.PWINFO_APPVERSION, ConfigurationManager.AppSettings["pgWebServiceSearchInterval"]);
                // CPF_CUPOM is queued only on this path, and always as an empty string.
                Fluxos.ParamsAdd(PWINFO.PWINFO_CPF_CUPOM, "");
                Fluxos.ParamsAdd(PWINFO.PWINFO_CUSTOMER_ID, response.terminalFisico.pessoa.cpfCnpj);

                if (response.terminalFisico.usaPinPad != null)
                    Fluxos.ParamsAdd(PWINFO.PWINFO_USA_CTLS_COM_PINPAD, response.terminalFisico.usaPinPad.Value ? "1" : "");

                if (await PaymentFlow.ExecuteOperationAsync(PWOPER.CAPTUREPARAMS))
                {
                    Fluxos.FluxoGetResultPwInfos();

                    foreach (var info in Fluxos.ResultsEnviadosComSucesso)
                    {
                        if (info.PwInfo.Equals(PWINFO.PWINFO_TEF_ONDEMAND_SESSIONID))
                            Aplicacao.SessionId = info.Value;
                    }

                    Fluxos.FluxoIdleProcTime();
                    Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
                    using (var session = NHibernateHelper.OpenSession())
                    {
                        Aplicacao.Save(new ParametroDAO(session));
                    }

                    // Here the success callback runs only after SessionId and IdleProcTime have
                    // been saved.
                    await TerminalAtivadoExecute();

                    if (Fluxos.FluxoComprovanteCompleto())
                        System.Windows.Application.Current.Dispatcher.Invoke(() => ReiniciarSistema());

                    if (Aplicacao.TerminalFisicoIsQuadaNex && !ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, RaiseRequestClose, true))
                        Environment.Exit(-1);
                }
                else
                {
                    LogHelper.Trace(string.Empty, "----------", "ERRO GET INFO PWOPER.CAPTUREPARAMS LEGADO", "----------");

                    // Passes false where the credentials path passes true.
                    ApplicationUpdater.BackupDatabase(false);
                    var resultado = Fluxos.ResultsEnviadosToString(PWINFO.PWINFO_FUNCRESULT);

                    TerminalFisicoInsertRequest terminalFisicoInsert = new TerminalFisicoInsertRequest()
                    {
                        id = response.terminalFisico.id,
                        tipo = response.terminalFisico.Tipo,
                        nome = response.terminalFisico.nome,
                        status = GartaFenEnums.TerminalFisicoStatus.Error.ToString(),
                        obs = !string.IsNullOrEmpty(resultado) ? resultado : "Falha desconhecida",
                        usaPinPad = response.terminalFisico.usaPinPad?.ToString(),
                        habilitaAcataDesfazimento = response.terminalFisico.habAcataDesfazimento.ToString(),
                        habTecladoVirtual = response.terminalFisico.habTecladoVirtual.ToString(),
                        AtualizacaoStatus = true
                    };
                    _sdkGartaFen.TerminalFisicoInsert(pessoa.Key, terminalFisicoInsert);

                    InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", resultado + " CancelloSandbox==", false, "OK", "Cancelar", InfoDialogImage.Warning, false);

                    // The process keeps running, and the owner is told to go offline instead.
                    await TerminalOffLinaExecute();
                }
            }
            else if (response.StatusCode == 403)
            {
                InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", "Acesso não autorizado.", false, "OK", "Cancelar", InfoDialogImage.Warning, false);

                await TerminalOffLinaExecute();
            }
            else
            {
                InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", response.Message, false, "OK", "Cancelar", InfoDialogImage.Warning, false);

                await TerminalOffLinaExecute();
            }
        }
        catch (Exception ex)
        {
            // No callback fires from this catch, so the caller's await completes without either
            // signal.
            LogHelper.Error("[GestaoDispositivoViewModel] AtivarExecute", ex);

            InfoDialogHelper.ShowInfoDialog("Terminal - QuadaNex", ex.Message, false, "OK", "Cancelar", InfoDialogImage.Warning, false);
        }
        finally
        {
            IsBusy = false;
        }

        return;
    }

    /// <summary>
    /// Emits whenever any of the six properties changes. Example: with isLib false, CpfCnpj "1",
    /// Senha "x" and an empty InstalacaoId, the result is false. With isLib true, CpfCnpj "1" and
    /// PontoCaptura "7", it is true unless IsBusy is set.
    /// </summary>
    public IObservable<bool> CanAtivarExecute
    {
        get
        {
            return this.WhenAnyValue(
                x => x.IsBusy, x => x.CpfCnpj,
                x => x.InstalacaoId, x => x.Senha, x => x.PontoCaptura, x => x.IsAtivaPGWebLib,
                (isBusy, cpfCnpj, instalacaoId, senha, pontoCap, isLib) =>
                    (
                        (isLib && !String.IsNullOrEmpty(cpfCnpj) && !String.IsNullOrEmpty(pontoCap)) || (!isLib && !String.IsNullOrEmpty(cpfCnpj) && !String.IsNullOrEmpty(senha) && !String.IsNullOrEmpty(instalacaoId))
                    ) 
                    && isBusy == false);
        }
    }

    /// <summary>
    /// Being async void, a fault in the callback is raised on the dispatcher rather than returned
    /// to InstalaPGWebLibAsync, whose catch does not see it.
    /// </summary>
    private async void NotificaTerminalAtivado()
    {
        await TerminalAtivadoExecute();
    }

    /// <summary>
    /// Starts a new copy of the program and ends this one, so the next start reads what the
    /// activation stored.
    /// </summary>
    private static void ReiniciarSistema()
    {
        // A new instance of the running executable is started, and this process then exits with
        // code 0.
        System.Diagnostics.Process.Start(Environment.ProcessPath);
        Environment.Exit(0);
    }
}
