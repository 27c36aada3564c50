/*
 * Drives terminal activation against the GartaFen SDK, in a form mode (the Ativar command) and in
 * a library mode (RequestPgWebLibInstallAsync, when IsAtivaPGWebLib is true). In form mode,
 * CallAtivar runs InstalaTerminalFisico on a worker task. That step sends the install request,
 * fills Aplicacao, and saves the Pessoa and parameters through an NHibernate session.
 * ChamaMetodoTerminalIntalaAsync then runs the TerminalFisicoInstala operation, and
 * FinalizaInstalacao either stores the session results or reports the error to the server and ends
 * the process. The worker step hands TerminalFisicoResponse, _InstalacaoConcluida and
 * _GartaFenInfoException to the steps that follow it. In form mode, and at the end of
 * RequestPgWebLibInstallAsync, success invokes the TerminalAtivadoAsyncFunc callback.
 */
using Estatistica;
using System;
using System.Net;
using System.Reactive;
using System.Windows;
using SDKGartaFen.Entities;
using BO.GartaFen.Services;
using Common.Util;
using BO.GartaFen.ValueObjects.Enums;
using ReactiveUI;
using Common.Log;
using System.Threading.Tasks;
using Zenriria.Lib.ValueObjects.Enums;
using BO.GartaFen.Entities;
using SDKGartaFen.ValueObjects.Enums;
using DAO.GartaFen;
using DAO.Helpers;


internal sealed partial class TerminalActivationViewModel : ProcessingServiceBase
{
    /// <summary>
    /// Each input is set through RaiseAndSetIfChanged, so the WhenAnyValue in CanAtivarExecute
    /// re-evaluates on every change.
    /// </summary>
    private string _CpfCnpj = null;
    private string _InstalacaoId = null;
    private string _Senha = null;

    private string _PontoCaptura = null;

    /// <summary>
    /// Fixed by the constructor; it decides whether the command is created, which SDK request is
    /// sent and which flow runs after installation.
    /// </summary>
    private bool _IsAtivaPGWebLib;


    /// <summary>
    /// Continuation supplied by the owner and run after a successful activation; it may stay null.
    /// </summary>
    private Func<Task> _TerminalAtivadoAsyncFunc;

    public Func<Task> TerminalAtivadoAsyncFunc
    {
        get => _TerminalAtivadoAsyncFunc;
        set => _TerminalAtivadoAsyncFunc = value;
    }

    /// <summary>
    /// When no callback was assigned, nothing runs and the returned task completes at once.
    /// </summary>
    private async Task CallTerminalAtivadoAsyncFunc()
    {
        if (_TerminalAtivadoAsyncFunc != null)
            await _TerminalAtivadoAsyncFunc();
    }

    public bool IsAtivaPGWebLib
    {
        get => _IsAtivaPGWebLib;
        set => this.RaiseAndSetIfChanged(ref _IsAtivaPGWebLib, value);
    }
    public string PontoCaptura
    {
        get => _PontoCaptura;
        set => this.RaiseAndSetIfChanged(ref _PontoCaptura, value);
    }


    public string CpfCnpj
    {
        get => _CpfCnpj;
        set => this.RaiseAndSetIfChanged(ref _CpfCnpj, value);
    }

    public string InstalacaoId
    {
        get => _InstalacaoId;
        set => this.RaiseAndSetIfChanged(ref _InstalacaoId, value);
    }

    public string Senha
    {
        get => _Senha;
        set => this.RaiseAndSetIfChanged(ref _Senha, value);
    }

    /// <summary>
    /// AtivarEnabled and AtivarText change together, only through SetActivationState.
    /// </summary>
    private bool _AtivarEnabled = true;
    public bool AtivarEnabled
    {
        get => _AtivarEnabled;
        set => this.RaiseAndSetIfChanged(ref _AtivarEnabled, value);
    }

    private string _AtivarText = "Ativar";
    public string AtivarText
    {
        get => _AtivarText;
        set => this.RaiseAndSetIfChanged(ref _AtivarText, value);
    }

    /// <summary>
    /// Assigned only in form mode by the constructor, so in library mode AtivarCmd returns null.
    /// </summary>
    private readonly ReactiveCommand<Unit, Unit> _AtivarCmd;
    public ReactiveCommand<Unit, Unit> AtivarCmd => _AtivarCmd;

    /// <summary>
    /// AvaliaInputOperador sets this to true and clears it only when CpfCnpj carried the suffix.
    /// ChamaMetodoTerminalIntalaAsync reads it to decide whether PWCNF_CNPJ_REDE_CAP is added.
    /// </summary>
    private Boolean _GartaFenInfoException = false;
    /// <summary>
    /// Written on the worker task by InstalaTerminalFisico, then passed by CallAtivar to
    /// ChamaMetodoTerminalIntalaAsync and FinalizaInstalacao.
    /// </summary>
    private SDKGartaFen.Entities.TerminalFisicoInstalaResponse TerminalFisicoResponse;
    /// <summary>
    /// The only success signal from InstalaTerminalFisico, which swallows its exceptions;
    /// CallAtivar resets it before each run.
    /// </summary>
    Boolean _InstalacaoConcluida = false;

    /// <summary>
    /// cpfCnpj and pontoCaptura are stored only in library mode; in form mode they are ignored and
    /// the operator types the values. The connection check and FileHelper.CleanUp run in both
    /// modes.
    /// </summary>
    public TerminalActivationViewModel(bool isAtivaPGWebLib = false, String pontoCaptura = null, String cpfCnpj = null)
    {
        LogHelper.Trace("AtivaViewModel");

        if (isAtivaPGWebLib)
        {
            IsAtivaPGWebLib = true;
            CpfCnpj = cpfCnpj;
            PontoCaptura = pontoCaptura;
        }
        else
        {
            IsAtivaPGWebLib = false;
        }
        AppUpdater.EnsureGartaFenConnection();
        FileHelper.CleanUp(true);

        if (!IsAtivaPGWebLib)
        {
            _AtivarCmd = ReactiveCommand.CreateFromTask(
                () => CallAtivar(),
                canExecute: CanAtivarExecute,
                outputScheduler: null);

            // Exceptions from CallAtivar arrive here, where the button is reset and the error
            // logged; without a subscriber ReactiveUI sends them to its default exception handler.
            AtivarCmd
                .ThrownExceptions.Subscribe(TrataErroAtivacao);
        }
    }

    /// <summary>
    /// Runs the form-mode activation: disable the button, install on a worker task, then either
    /// call back (library mode) or run the PGWeb installation and finish it, and finally request
    /// the view to close.
    /// </summary>
    private async Task CallAtivar()
    {
        LogHelper.Trace("AtivaViewModel: CallAtivar");
        IsBusy = true;
        Estatistica.LogicaEstatistica logicaEstatistica = new LogicaEstatistica();
        logicaEstatistica.AdicionaEvento(40);   // Tela de Ativação

        SetActivationState(true);
        _InstalacaoConcluida = false;

        // InstalaTerminalFisico is synchronous and catches everything itself, so this await never
        // faults; the outcome is read from _InstalacaoConcluida instead.
        await Task
            .Factory
            .StartNew(InstalaTerminalFisico);

        // On failure the view stays open with the button re-enabled, so the operator can correct
        // the inputs and retry.
        if (_InstalacaoConcluida == false)
        {
            SetActivationState(false);
            IsBusy = false;
            return;
        }

        if (IsAtivaPGWebLib == true)
        {
            await CallTerminalAtivadoAsyncFunc();
        }
        else
        {
            try
            {
                // FinalizaInstalacao is async void. The call returns at its first pending await,
                // so its remaining steps can run after the RaiseRequestClose below, and an
                // exception they raise after that point does not reach this catch.
                Boolean instalacaoOk = await ChamaMetodoTerminalIntalaAsync(TerminalFisicoResponse);
                FinalizaInstalacao(instalacaoOk, TerminalFisicoResponse);
            }
            catch (Exception ex)
            {
                // The error is shown, but execution still falls through to IsBusy = false and
                // RaiseRequestClose.
                SetActivationState(false);

                LogHelper.Error("A Inicialização da PGWebLib falhou com a exceção: ", ex);
                MessageDialog.Show(StringDecoder.DecodeString(-1820059115), ex.Message, false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
            }
        }

        IsBusy = false;
        RaiseRequestClose();
    }

    /// <summary>
    /// true disables the button and shows the aguarde description; false re-enables it with the
    /// ativa description.
    /// </summary>
    public void SetActivationState(bool boolIsBusy)
    {
        if(boolIsBusy == true)
        {
            AtivarEnabled = false;
            AtivarText = EnumHelper.GetDescription(EtapaAtivacao.aguarde);
        }
        else
        {
            AtivarEnabled = true;
            AtivarText = EnumHelper.GetDescription(EtapaAtivacao.ativa);
        }
    }

    /// <summary>
    /// Subscriber for AtivarCmd.ThrownExceptions; it restores the button so a failed run does not
    /// leave it disabled.
    /// </summary>
    private void TrataErroAtivacao(Exception ex)
    {
        SetActivationState(false);
        LogHelper.Error(StringDecoder.DecodeString(-1820059568), ex);
    }


    /// <summary>
    /// The getter builds a new observable on each access. It is true only when the view model is
    /// not busy and one of two input sets is complete. In form mode, a non-empty CpfCnpj alone is
    /// enough, or else InstalacaoId and Senha together; for example null, "A" and "B" gives true.
    /// In library mode, both CpfCnpj and PontoCaptura must be non-empty, so "123" with a null
    /// PontoCaptura gives false.
    /// </summary>
    public IObservable<bool> CanAtivarExecute =>
    this.WhenAnyValue(
            viewModel => viewModel.IsBusy,
            viewModel => viewModel.CpfCnpj,
            viewModel => viewModel.InstalacaoId,
            viewModel => viewModel.Senha,
            viewModel => viewModel.PontoCaptura,
            viewModel => viewModel.IsAtivaPGWebLib,

                (isBusy, cpfCnpj, instalacaoId, senha, pontoCaptura, isAtivaPGWebLib) =>
                isBusy == false
                && (!string.IsNullOrEmpty(cpfCnpj)
                    || (!isAtivaPGWebLib
                        && !string.IsNullOrEmpty(instalacaoId)
                        && !string.IsNullOrEmpty(senha)))
                && (!isAtivaPGWebLib
                        || !string.IsNullOrEmpty(pontoCaptura))
        );

    /// <summary>
    /// Library-mode activation using the pdc and cpfCnpj arguments instead of the bound properties.
    /// Every path that returns gives 0, whether the request was refused or activation succeeded.
    /// Any exception after the request is logged and shown, and then the process exits with -1.
    /// </summary>
    public async Task<int> RequestPgWebLibInstallAsync(string pdc, string cpfCnpj)
    {
        LogHelper.Trace("AtivaViewModel: CallAtivar");
        TerminalFisicoInstalaPGWebLibRequest terminalFisicoPGWebLibRequest = null;

        try
        {
            try
            {
                Estatistica.LogicaEstatistica logicaEstatistica = new LogicaEstatistica();
                IsBusy = true;
                logicaEstatistica.AdicionaEvento(40);   // Tela de Ativação

                terminalFisicoPGWebLibRequest = new TerminalFisicoInstalaPGWebLibRequest()
                {
                    CpfCnpj = cpfCnpj,
                    Pdc = pdc,
                    MaquinaId = Aplicacao.MaquinaId,
                    Chave = Aplicacao.CriaChave()
                };

                // Only status 200 counts as success. 403 shows a fixed dialog and any other status
                // shows the server's Message, and both return 0 without changing Aplicacao.
                TerminalFisicoInstalaResponse terminalFisicoResponse = _sdkGartaFen.TerminalFisicoInstalaPGWebLib(terminalFisicoPGWebLibRequest, Aplicacao.Versao);

                if (terminalFisicoResponse.StatusCode != 200)
                {
                    if (terminalFisicoResponse.StatusCode == (int)HttpStatusCode.Forbidden)
                    {
                        MessageDialog.Show(StringDecoder.DecodeString(-1820059115), StringDecoder.DecodeString(-1820053049), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
                        return 0;
                    }

                    MessageDialog.Show(StringDecoder.DecodeString(-1820059115), terminalFisicoResponse.Message, false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
                    return 0;
                }

                // Populated as PgWebQuadaNex with the library-mode flag forced to true, unlike
                // AvaliaInicializacaoQuadaNex, which uses Legado and IsAtivaPGWebLib.
                Aplicacao.PopulateInitialValues(
                    null /* TerminalFisicoInstalaRequest */,
                    terminalFisicoPGWebLibRequest,
                    null /* TerminalFisicoInstalaLegadoRequest */,
                    terminalFisicoResponse,
                    PopulateInitialValuesType.PgWebQuadaNex,
                    true);

                // Unlike AvaliaInicializacaoQuadaNex, this path sets Tema without touching
                // Aplicacao.RedirectUrl.
                if (terminalFisicoResponse.terminalFisico.Tema != null)
                {
                    Aplicacao.Tema = TemaConverter.Create(terminalFisicoResponse.terminalFisico.Tema);
                }

                if (terminalFisicoResponse.terminalFisico.ControleUsuarios != null)
                {
                    Aplicacao.ControleUsuario = ControleUsuarios.Create(terminalFisicoResponse.terminalFisico.ControleUsuarios);
                }

                // The persistence below matches AvaliaInicializacaoQuadaNex, except that PGWebLib
                // extraction runs inside the same using block.
                using (var mySession = NHibernateHelper.OpenSession())
                {
                    if (Aplicacao.ControleUsuario != null)
                    {
                        // When ControleUsuario exists but HabControleUsuarios is not true, an
                        // empty list still goes to IncluirUsuarios.
                        var userList = new System.Collections.Generic.List<Usuarios>();
                        if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                        {
                            userList =
                                Usuarios.Create(
                                    _sdkGartaFen.UsuariosGetByControleUsuariosId(
                                        Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id
                                    ));
                        }
                        ControleUsuariosViewModel.IncluirUsuarios(mySession, userList);
                    }

                    var pessoaDAO = new PessoaDAO(mySession);

                    var pessoaLocal = pessoaDAO.GetById(Aplicacao.PessoaId);

                    // A new Pessoa gets Data set once, on first activation; an existing row keeps
                    // its Data while every other field below is overwritten from the response.
                    if (pessoaLocal == null)
                    {
                        pessoaLocal = new BO.GartaFen.Entities.Pessoa();
                        pessoaLocal.Data = DateTime.Now;
                    }
                    pessoaLocal.Id = Aplicacao.PessoaId;
                    // Convert.ToByte throws when the status id does not fit a byte (0 to 255); the
                    // outer catch then ends the process.
                    pessoaLocal.Status = Convert.ToByte(terminalFisicoResponse.terminalFisico.pessoa.pessoaStatus.id);
                    pessoaLocal.PessoaJuridica = terminalFisicoResponse.terminalFisico.pessoa.pessoaJuridica;
                    pessoaLocal.NomeRazaoSocial = terminalFisicoResponse.terminalFisico.pessoa.nomeRazaoSocial;
                    pessoaLocal.SobrenomeNomeFantasia = terminalFisicoResponse.terminalFisico.pessoa.sobrenomeNomeFantasia;
                    pessoaLocal.CpfCnpj = Aplicacao.PessoaCpfCnpj;
                    pessoaLocal.Email = terminalFisicoResponse.terminalFisico.pessoa.email;
                    pessoaLocal.Key = terminalFisicoResponse.key;
                    pessoaLocal.DataLogin = DateTime.Now;

                    pessoaDAO.Update(pessoaLocal);

                    // Parameters are saved and then loaded again on the same session, with the two
                    // theme callbacks passed to Load.
                    Aplicacao.Save(new ParametroDAO(mySession));

                    // Busca os dados da Pessoa em gravados no banco local
                    Aplicacao.Load(
                        new ParametroDAO(mySession),
                        new PessoaDAO(mySession),
                        AppUpdater.ApplyBrandTheme,
                        AppUpdater.ApplyAmbienteTheme
                    );

                    // The first flag is true except in the Desenvolvimento environment.
                    Zenriria.Lib.Services.Fluxos.FluxoExtraiPGWebLib(Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Desenvolvimento, true);
                }

                // Runs the callback on the UI thread. ChamaTerminalAtivado is async void, so
                // Invoke returns once the callback first yields.
                Application.Current.Dispatcher.Invoke(() => ChamaTerminalAtivado());
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringDecoder.DecodeString(-1820059075), ex);
                MessageDialog.Show(StringDecoder.DecodeString(-1820059115), ex.Message, false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
                // Any failure after a 200 response ends the application with exit code -1 instead
                // of returning.
                System.Environment.Exit(-1);
            }
        }
        finally
        {
            IsBusy = false;
        }

        return 0;
    }

    /// <summary>
    /// An async void wrapper, so the callback can be passed as a plain Action to Dispatcher.Invoke.
    /// </summary>
    private async void ChamaTerminalAtivado()
    {
        await CallTerminalAtivadoAsyncFunc();
    }

    /// <summary>
    /// Non-library mode initialises the flows from the QuadaNexWeb directory, while library mode
    /// extracts PGWebLib. In both, the flag is true outside Desenvolvimento.
    /// </summary>
    private void ExecutaFluxoExtraiPGWebLib()
    {
        // Called by InstalaTerminalFisico after the local data is saved; an exception here leaves
        // _InstalacaoConcluida false.
        using (var mySession = NHibernateHelper.OpenSession())
        {
            if (IsAtivaPGWebLib == false)
            {
                Zenriria.Lib.Services.Fluxos.FluxoInit(Aplicacao.DiretorioQuadaNexWeb, Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Desenvolvimento);
            }
            else
            {
                Zenriria.Lib.Services.Fluxos.FluxoExtraiPGWebLib(Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.Desenvolvimento, true);
            }
        }
    }

    /// <summary>
    /// Builds the flow parameters from the install response, then runs the TerminalFisicoInstala
    /// operation; its boolean result decides which branch FinalizaInstalacao takes.
    /// </summary>
    private async Task<Boolean> ChamaMetodoTerminalIntalaAsync(TerminalFisicoInstalaResponse terminalFisico)
    {
        // Called before any ParamsAdd below.
        FluxoHelper.PreparaParametros();

        // PGWebLib - Salva o Ponto de Captura informado indepentende do QuadaNex Legado
        Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.DEFINICAO_PDC, terminalFisico.terminalFisico.pontoCaptura);

        // QuadaNexWeb - Verifica se foi passado o ambiente PROD ou HOM e ajusta antes
        Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWCNF_AMBIENTE_CAP, terminalFisico.terminalFisico.ambientePGW.ToLower());

        // The network CNPJ is added only when the operator's CpfCnpj did not end with the suffix
        // handled in AvaliaInputOperador.
        if (_GartaFenInfoException == true)
        {
            Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWCNF_CNPJ_REDE_CAP, terminalFisico.terminalFisico.pessoa.cpfCnpj);
        }

        // The value comes from app settings under a key given by StringDecoder; a missing key
        // yields null from AppSettings, and that null is what gets added.
        Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWCNF_ALGORITMO_PDC, System.Configuration.ConfigurationManager.AppSettings[StringDecoder.DecodeString(-1820058773)]);

        // When usaPinPad is absent, the parameter is left unset; true maps to "1" and false to
        // "0".
        if (terminalFisico.terminalFisico.usaPinPad.HasValue)
        {
            Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_DISPONIVELPINPAD, terminalFisico.terminalFisico.usaPinPad.Value ? "1" : "0");
        }

        return await FluxoHelper.ExecutaOperacaoAsync(PWOPER.TerminalFisicoInstala);
    }

    /// <summary>
    /// On success, runs the callback first, then collects session results, saves them and checks
    /// for updates. On failure, backs up the database, reports status Erro to the server, shows the
    /// message and exits with -1.
    /// </summary>
    private async void FinalizaInstalacao(bool isSucesso, TerminalFisicoInstalaResponse terminalFisicoResponse)
    {
        if (isSucesso)
        {
            await CallTerminalAtivadoAsyncFunc();

            Zenriria.Lib.Services.Fluxos.FluxoGetResultPwInfos();
            // When several SESSIONID results exist, the last one wins; when none exist, SessionId
            // keeps its previous value.
            foreach (var info in Zenriria.Lib.Services.Fluxos.ResultsEnviadosComSucesso)
            {
                if (info.PwInfo.Equals(PWINFO.PWINFO_SESSIONID))
                {
                    Aplicacao.SessionId = info.Value;
                }
            }

            Zenriria.Lib.Services.Fluxos.FluxoIdleProcTime();
            Aplicacao.IdleProcTime = Zenriria.Lib.Services.Fluxos.IdleProcTime;

            // Saved after SessionId and IdleProcTime are assigned above.
            using (var mySession = NHibernateHelper.OpenSession())
                Aplicacao.Save(new ParametroDAO(mySession));

            if (Zenriria.Lib.Services.Fluxos.FluxoComprovanteCompleto())
            {
                // FluxoComprovanteCompleto decides whether NotificaComprovanteCompleto is called
                // on the UI thread.
                Application.Current.Dispatcher.Invoke(() => NotificaComprovanteCompleto());
            }

            // Only QuadaNex terminals are checked for updates, and a failed check ends the
            // process.
            if (Aplicacao.TerminalFisicoIsQuadaNex && !AppUpdater.CheckForAppUpdate(_sdkGartaFen, RaiseRequestClose, true))
            {
                System.Environment.Exit(-1);
            }
            return;
        }

        // Failure path: reached when the installation operation returned false.
        LogHelper.Trace(string.Empty, StringDecoder.DecodeString(-1820056126), StringDecoder.DecodeString(-1820059163), StringDecoder.DecodeString(-1820056126));
        AppUpdater.BackupDatabase(true);

        string mensagemErro = Zenriria.Lib.Services.Fluxos.ResultsEnviadosToString(PWINFO.PWINFO_RESULTMSG);

        var terminalFisicoInsert = new TerminalFisicoInsertRequest()
        {
            id = terminalFisicoResponse.terminalFisico.id,
            tipo = terminalFisicoResponse.terminalFisico.Tipo,
            nome = terminalFisicoResponse.terminalFisico.nome,
            status = SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.Erro.ToString()
        };
        // The flow's result message is used when present, otherwise a fixed text.
        terminalFisicoInsert.obs = !string.IsNullOrEmpty(mensagemErro) ? mensagemErro : StringDecoder.DecodeString(-1820059244);
        // A null usaPinPad stays null; bool.ToString gives "True" or "False", so true becomes
        // "True".
        terminalFisicoInsert.usaPinPad = terminalFisicoResponse.terminalFisico.usaPinPad?.ToString();
        terminalFisicoInsert.habilitaAcataDesfazimento = terminalFisicoResponse.terminalFisico.habAcataDesfazimento.ToString();
        terminalFisicoInsert.habTecladoVirtual = terminalFisicoResponse.terminalFisico.habTecladoVirtual.ToString();
        terminalFisicoInsert.AtualizacaoStatus = true;

        // The Erro status is sent before the dialog, because the process exits right after it.
        _sdkGartaFen.TerminalFisicoInsert(terminalFisicoResponse.key, terminalFisicoInsert);

        MessageDialog.Show(StringDecoder.DecodeString(-1820059115), mensagemErro + StringDecoder.DecodeString(-1820059205), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
        System.Environment.Exit(-1);
    }

    /// <summary>
    /// Sends the install request that matches the mode and turns any non-200 answer into an
    /// exception after showing a dialog. The caller receives the out values only on success.
    /// </summary>
    private void AvaliaInputOperador(out TerminalFisicoInstalaRequest terminalFisico, out TerminalFisicoInstalaPGWebLibRequest terminalFisicoPGWebLibRequest, out TerminalFisicoInstalaResponse terminalFisicoResponse)
    {
        // Defaults to true; only a CpfCnpj with the suffix clears it.
        _GartaFenInfoException = true;
        terminalFisico = null;
        terminalFisicoPGWebLibRequest = null;
        terminalFisicoResponse = null;

        // All trailing '+' characters are trimmed, so "123++" becomes "123". A null CpfCnpj makes
        // EndsWith throw, and InstalaTerminalFisico catches it.
        if (CpfCnpj.EndsWith(StringDecoder.DecodeString(-1820059502)))
        {
            _GartaFenInfoException = false;
            CpfCnpj = CpfCnpj.TrimEnd('+');
        }

        if (!IsAtivaPGWebLib)
        {
            terminalFisico = new TerminalFisicoInstalaRequest()
            {
                CpfCnpj = CpfCnpj,
                InstalacaoId = InstalacaoId,
                Senha = Senha,
                MaquinaId = Aplicacao.MaquinaId,
                Chave = Aplicacao.CriaChave()
            };

            terminalFisicoResponse = _sdkGartaFen.TerminalFisicoInstala(terminalFisico, Aplicacao.Versao);
        }
        else
        {
            terminalFisicoPGWebLibRequest = new TerminalFisicoInstalaPGWebLibRequest()
            {
                CpfCnpj = CpfCnpj,
                Pdc = PontoCaptura,
                MaquinaId = Aplicacao.MaquinaId,
                Chave = Aplicacao.CriaChave()
            };

            terminalFisicoResponse = _sdkGartaFen.TerminalFisicoInstalaPGWebLib(terminalFisicoPGWebLibRequest, Aplicacao.Versao);
        }

        // 403 becomes UnauthorizedAccessException and any other status becomes an Exception
        // carrying the server message; in both cases the button is re-enabled first.
        if (terminalFisicoResponse.StatusCode != 200)
        {
            SetActivationState(false);

            if (terminalFisicoResponse.StatusCode == (int)HttpStatusCode.Forbidden)
            {
                MessageDialog.Show(StringDecoder.DecodeString(-1820059115), StringDecoder.DecodeString(-1820053049), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
                throw new UnauthorizedAccessException(StringDecoder.DecodeString(-1820059484));

            }

            MessageDialog.Show(StringDecoder.DecodeString(-1820059115), terminalFisicoResponse.Message, false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Erro, false);
            throw new Exception(terminalFisicoResponse.Message);
        }
    }
    /// <summary>
    /// Runs on the worker task started by CallAtivar. It sends the request, fills Aplicacao and the
    /// local database, then runs the flow. Completion is reported only through
    /// _InstalacaoConcluida, because every exception is caught and logged here.
    /// </summary>
    private void InstalaTerminalFisico()
    {
        try
        {
            SDKGartaFen.Entities.TerminalFisicoInstalaRequest terminalFisico;
            SDKGartaFen.Entities.TerminalFisicoInstalaPGWebLibRequest terminalFisicoPGWebLibRequest;
            SDKGartaFen.Entities.TerminalFisicoInstalaResponse terminalFisicoResponse;

            AvaliaInputOperador(out terminalFisico, out terminalFisicoPGWebLibRequest, out terminalFisicoResponse);

            // Stored before the later steps, so the response stays available even if one of them
            // throws.
            TerminalFisicoResponse = terminalFisicoResponse;
            AvaliaInicializacaoQuadaNex(terminalFisico, terminalFisicoPGWebLibRequest, terminalFisicoResponse);

            ExecutaFluxoExtraiPGWebLib();
            _InstalacaoConcluida = true;

        }
        catch (Exception ex)
        {
            SetActivationState(false);
            LogHelper.Error("O método utilizado para a inicialização do Sistema falhou com a exceção: ", ex);
            _InstalacaoConcluida = false;
        }
    }

    /// <summary>
    /// Populates Aplicacao as Legado, passing the current mode flag, then saves the theme, users,
    /// Pessoa and parameters locally.
    /// </summary>
    private void AvaliaInicializacaoQuadaNex(SDKGartaFen.Entities.TerminalFisicoInstalaRequest terminalFisico, SDKGartaFen.Entities.TerminalFisicoInstalaPGWebLibRequest terminalFisicoPGWebLibRequest, SDKGartaFen.Entities.TerminalFisicoInstalaResponse terminalFisicoResponse)
    {
        Aplicacao.PopulateInitialValues(
            terminalFisico,
            terminalFisicoPGWebLibRequest,
            null /* TerminalFisicoInstalaLegadoRequest */,
            terminalFisicoResponse,
            PopulateInitialValuesType.Legado,
            IsAtivaPGWebLib);

        if (terminalFisicoResponse.terminalFisico.Tema != null)
        {
            Aplicacao.Tema = TemaConverter.Create(terminalFisicoResponse.terminalFisico.Tema);

            // With a theme: when ShouldUseWhitelabelUrl is true, an empty WhitelabelUrl gives
            // Nenhum and a non-empty one gives Whitelabel; when it is false, the result is Padrao.
            // Without a theme, RedirectUrl keeps its previous value.
            if (Aplicacao.Tema.ShouldUseWhitelabelUrl)
            {
                Aplicacao.RedirectUrl = string.IsNullOrEmpty(Aplicacao.Tema.WhitelabelUrl) ? RedirectButtonUrl.Nenhum : RedirectButtonUrl.Whitelabel;
            }
            else
            {
                Aplicacao.RedirectUrl = RedirectButtonUrl.Padrao;
            }
        }

        // A null ControleUsuarios leaves any earlier Aplicacao.ControleUsuario in place, and that
        // object is what the block below uses.
        if (terminalFisicoResponse.terminalFisico.ControleUsuarios != null)
        {
            Aplicacao.ControleUsuario = ControleUsuarios.Create(terminalFisicoResponse.terminalFisico.ControleUsuarios);
        }
        using (var mySession = NHibernateHelper.OpenSession())
        {
            if (Aplicacao.ControleUsuario != null)
            {
                var userList = new System.Collections.Generic.List<Usuarios>();
                if (Aplicacao.ControleUsuario?.HabControleUsuarios == true)
                {
                    userList =
                        Usuarios.Create(
                            _sdkGartaFen.UsuariosGetByControleUsuariosId(
                                Aplicacao.TerminalFisicoKey, Aplicacao.ControleUsuario.Id
                            ));
                }
                ControleUsuariosViewModel.IncluirUsuarios(mySession, userList);
            }

            var pessoaDAO = new PessoaDAO(mySession);

            // The row is keyed by Aplicacao.PessoaId, which PopulateInitialValues above has just
            // filled.
            var pessoaLocal = pessoaDAO.GetById(Aplicacao.PessoaId);

            if (pessoaLocal == null)
            {
                pessoaLocal = new BO.GartaFen.Entities.Pessoa();
                pessoaLocal.Data = DateTime.Now;
            }
            pessoaLocal.Id = Aplicacao.PessoaId;
            pessoaLocal.Status = Convert.ToByte(terminalFisicoResponse.terminalFisico.pessoa.pessoaStatus.id);
            pessoaLocal.PessoaJuridica = terminalFisicoResponse.terminalFisico.pessoa.pessoaJuridica;
            pessoaLocal.NomeRazaoSocial = terminalFisicoResponse.terminalFisico.pessoa.nomeRazaoSocial;
            pessoaLocal.SobrenomeNomeFantasia = terminalFisicoResponse.terminalFisico.pessoa.sobrenomeNomeFantasia;
            pessoaLocal.CpfCnpj = Aplicacao.PessoaCpfCnpj;
            pessoaLocal.Email = terminalFisicoResponse.terminalFisico.pessoa.email;
            pessoaLocal.Key = terminalFisicoResponse.key;
            pessoaLocal.DataLogin = DateTime.Now;

            pessoaDAO.Update(pessoaLocal);

            // Parameters are saved and then loaded on the same session, after the Pessoa update.
            Aplicacao.Save(new ParametroDAO(mySession));

            // Busca os dados da Pessoa em gravados no banco local
            Aplicacao.Load(
                new ParametroDAO(mySession),
                new PessoaDAO(mySession),
                AppUpdater.ApplyBrandTheme,
                AppUpdater.ApplyAmbienteTheme
            );
        }
    }
}
