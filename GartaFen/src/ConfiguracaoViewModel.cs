/*
 * Backs a settings page. The constructor copies the saved flags and printer type from Aplicacao
 * into bindable properties, and ImpressaoRadio_Execute fills the port or printer list for that
 * type and preselects the saved ImpressoraHandle. The save command validates the selection, writes
 * the values back to Aplicacao and persists them through ParametroDAO in an NHibernate session.
 * The other commands run tests, installers, an update, a protection-module flow and a terminal
 * reset. Most of them share the IsBusy flag and the _mainWindow screen lock and unlock. Several of
 * them end by calling _mainWindow.StartQueuesAsync.
 */
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using Microsoft.Win32;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using static Estatistica.Valores.TagsEstatistica;

/// <summary>
/// Every command is built once in the constructor and exposed through a read-only property. The
/// command's action holds all of its behaviour; no command here is given a can-execute condition.
/// </summary>
internal sealed class ConfiguracaoViewModel : AppViewModel
{
    #region Attributes

    private bool _tefAutomaticoAtivo;
    private bool _logarArquivosAtivo;
    private bool _impressaoAutomaticoAtiva;
    /// <summary>
    /// Static, so every instance of this view model shares one value. InstalarProtecao_Execute
    /// resets it to false, ExecutarFluxoPrincipal overwrites it with the flow result, and
    /// ContinuarAposFluxo reads it to pick the message.
    /// </summary>
    private static bool _protecaoInstalada;
    private ImpressoraTipo _impressoraTipo;
    /// <summary>
    /// Caption shown next to the printer target field. ImpressaoRadio_Execute sets it from a
    /// resource that matches the chosen connection type.
    /// </summary>
    private string _impressoraHandleDescricao;
    private string _impressoraEndereco;
    /// <summary>
    /// Selected serial port. The key is the list position and the value is the port name. Key 0 is
    /// the "select" placeholder and a default pair also has key 0, so validation rejects both with
    /// Key &lt;= 0.
    /// </summary>
    private KeyValuePair<int, string> _impressoraPorta;
    private KeyValuePair<int, string> _impressoraImpressora;
    /// <summary>
    /// Built only once per instance by ImpressaoRadio_Execute. Later calls leave the existing list
    /// as it is.
    /// </summary>
    private ObservableCollection<KeyValuePair<int, string>> _impressaoPortas;
    private ObservableCollection<KeyValuePair<int, string>> _impressaoImpressoras;

    /// <summary>
    /// Assigned last in the constructor, so it is still null while the initial property values are
    /// applied. The LogarArquivosAtivo setter uses that null to skip its password prompt during
    /// construction.
    /// </summary>
    private readonly ConfigViewModel _mainWindow;
    private readonly ReactiveCommand<Unit, Unit> _alterarSenhaLojistaCmd;
    private readonly ReactiveCommand<Unit, Unit> _atualizarAgoraCmd;
    private readonly ReactiveCommand<Unit, Unit> _impressaoCmd;
    private readonly ReactiveCommand<Unit, Unit> _impressaoRadioCmd;
    private readonly ReactiveCommand<Unit, Unit> _instalarDependenciasCmd;
    private readonly ReactiveCommand<Unit, Unit> _instalarProtecaoCmd;
    private readonly ReactiveCommand<Unit, Unit> _salvarCmd;
    private readonly ReactiveCommand<Unit, Unit> _testarImpressaoCmd;
    private readonly ReactiveCommand<Unit, Unit> _testarPinpadCmd;
    private readonly ReactiveCommand<Unit, Unit> _zerarTerminalCmd;
    private readonly ReactiveCommand<Unit, Unit> _testarConexaoCmd;
    private readonly ReactiveCommand<Unit, Unit> _testarIPsCmd;

    #endregion

    #region Properties

    public bool TefAutomaticoAtivo 
    {
        get => _tefAutomaticoAtivo;
        set => this.RaiseAndSetIfChanged(ref _tefAutomaticoAtivo, value);
    }

    public bool LogarArquivosAtivo
    {
        get => _logarArquivosAtivo;
        set
        {
            bool? resultado = false;
            // A prompt appears only when the user turns logging off after construction. Turning it
            // on leaves resultado false, which lands in the second branch and keeps the value
            // true.
            if (value == false && _mainWindow != null)
            {
                resultado = InteracaoComView_Confirm();
            }

            // Confirm returns true only when the entered text matches the setting, and then the
            // value stays false. A wrong or cancelled entry gives false, which turns logging back
            // on. Example: the user unticks the box and types a wrong password, so the stored
            // value becomes true again.
            if (_mainWindow != null && resultado.HasValue && resultado.Equals(true))
            {
                value = false;
            }
            else if (_mainWindow != null && resultado.HasValue && resultado.Equals(false))
            {
                value = true;
            }

            // The field is written before RaiseAndSetIfChanged is called, so that call compares
            // the new value against itself.
            _logarArquivosAtivo = value;
            this.RaiseAndSetIfChanged(ref _logarArquivosAtivo, value);
        }
    }


    public bool ImpressaoAutomaticoAtiva
    {
        get => _impressaoAutomaticoAtiva;
        set => this.RaiseAndSetIfChanged(ref _impressaoAutomaticoAtiva, value);
    }

    public ImpressoraTipo ImpressoraTipo
    {
        get => _impressoraTipo;
        set => this.RaiseAndSetIfChanged(ref _impressoraTipo, value);
    }

    /// <summary>
    /// Exposes ImpressoraTipo as three radio buttons. The getter is true only for its own type.
    /// </summary>
    public bool ImpressoraEthernetHabilitada
    {
        get
        {
            return (this._impressoraTipo == ImpressoraTipo.EtherNet);
        }
        // The assigned value is never read. Any assignment, even false, selects EtherNet. It
        // writes the field directly, so listeners of ImpressoraTipo receive no notification; only
        // the three radio properties are raised.
        set
        {
            this._impressoraTipo = ImpressoraTipo.EtherNet;
            base.RaisePropertyChanged(() => this.ImpressoraEthernetHabilitada);
            base.RaisePropertyChanged(() => this.ImpressoraSerialHabilitada);
            base.RaisePropertyChanged(() => this.ImpressoraWindowsHabilitada);
        }
    }

    /// <summary>
    /// Maps ImpressoraTipo.USB, the serial-port option that uses ImpressoraPorta. Like the EtherNet
    /// setter, any assignment selects this type.
    /// </summary>
    public bool ImpressoraSerialHabilitada
    {
        get { return (this._impressoraTipo == ImpressoraTipo.USB); }
        set
        {
            this._impressoraTipo = ImpressoraTipo.USB;
            base.RaisePropertyChanged(() => this.ImpressoraEthernetHabilitada);
            base.RaisePropertyChanged(() => this.ImpressoraSerialHabilitada);
            base.RaisePropertyChanged(() => this.ImpressoraWindowsHabilitada);
        }
    }

    /// <summary>
    /// Maps ImpressoraTipo.Windows, which uses the installed-printer list. Any assignment selects
    /// this type and raises all three radio properties.
    /// </summary>
    public bool ImpressoraWindowsHabilitada
    {
        get { return (this._impressoraTipo == ImpressoraTipo.Windows); }
        set
        {
            this._impressoraTipo = ImpressoraTipo.Windows;
            base.RaisePropertyChanged(() => this.ImpressoraEthernetHabilitada);
            base.RaisePropertyChanged(() => this.ImpressoraSerialHabilitada);
            base.RaisePropertyChanged(() => this.ImpressoraWindowsHabilitada);
        }
    }

    public string ImpressoraHandleDescricao
    {
        get => _impressoraHandleDescricao;
        set => this.RaiseAndSetIfChanged(ref _impressoraHandleDescricao, value);
    }

    public string ImpressoraEndereco
    {
        get => _impressoraEndereco;
        set => this.RaiseAndSetIfChanged(ref _impressoraEndereco, value);
    }

    /// <summary>
    /// Serial selection that Salvar_Execute stores as ImpressoraHandle when the type is USB.
    /// TestarImpressao_Execute also uses it as the port name.
    /// </summary>
    public KeyValuePair<int, string> ImpressoraPorta
    {
        get => _impressoraPorta;
        set => this.RaiseAndSetIfChanged(ref _impressoraPorta, value);
    }

    /// <summary>
    /// Installed-printer selection. Salvar_Execute saves only its Value, the printer name. The key
    /// is a list position and is not stable between runs.
    /// </summary>
    public KeyValuePair<int, string> ImpressoraImpressora
    {
        get => _impressoraImpressora;
        set => this.RaiseAndSetIfChanged(ref _impressoraImpressora, value);
    }

    public ObservableCollection<KeyValuePair<int, string>> ImpressaoPortas
    {
        get => _impressaoPortas;
        set => this.RaiseAndSetIfChanged(ref _impressaoPortas, value);
    }

    public ObservableCollection<KeyValuePair<int, string>> ImpressaoImpressoras
    {
        get => _impressaoImpressoras;
        set => this.RaiseAndSetIfChanged(ref _impressaoImpressoras, value);
    }

    /// <summary>
    /// Read live from Aplicacao each time it is bound. This class never raises a change
    /// notification for it.
    /// </summary>
    public bool ExisteAgendamento => BO.GartaFen.Services.Aplicacao.ExisteAgendamento;

    #endregion

    #region Constructor
    /// <summary>
    /// The command fields are readonly, so they must be assigned here. CreateFromTask is used for
    /// the three actions that await work; the others run synchronously.
    /// </summary>
    internal ConfiguracaoViewModel(ConfigViewModel mainWindows)
    {
        LogHelper.Trace(MethodBase.GetCurrentMethod());

        this._alterarSenhaLojistaCmd = ReactiveCommand.Create(AlterarSenhaLojista_Execute);

        this._atualizarAgoraCmd = ReactiveCommand.Create(Atualizar_Execute);
        this._impressaoCmd = ReactiveCommand.Create(Impressao_Execute);
        _impressaoRadioCmd = ReactiveCommand.Create(ImpressaoRadio_Execute);
        this._instalarProtecaoCmd = ReactiveCommand.CreateFromTask(InstalarProtecao_Execute);
        this._instalarDependenciasCmd = ReactiveCommand.Create(InstalarDependencias_Execute);
        this._testarImpressaoCmd = ReactiveCommand.Create(TestarImpressao_Execute);
        this._salvarCmd = ReactiveCommand.CreateFromTask(Salvar_Execute);
        this._testarPinpadCmd = ReactiveCommand.CreateFromTask(TestarPinpad_Execute);
        this._zerarTerminalCmd = ReactiveCommand.Create(ZerarTerminal_Execute);
        this._testarConexaoCmd = ReactiveCommand.Create(TestarConexao_Execute);
        this._testarIPsCmd = ReactiveCommand.Create(TestarIPs_Execute);

        // These assignments go through the property setters. They raise change notifications, and
        // for LogarArquivosAtivo no password prompt appears because _mainWindow is still null.
        this.TefAutomaticoAtivo = Aplicacao.TefAutomaticoAtivo;
        this.LogarArquivosAtivo = Aplicacao.LogarArquivos;
        this.ImpressaoAutomaticoAtiva = Aplicacao.ImpressaoAutomaticoAtiva;
        this.ImpressoraTipo = Aplicacao.ImpressoraTipo;

        // Must run after ImpressoraTipo is set so that it loads the list and the selection for the
        // saved type.
        ImpressaoRadio_Execute();

        _mainWindow = mainWindows;
    }
    #endregion

    #region Commands

    public ReactiveCommand<Unit, Unit> AlterarSenhaLojistaCmd => _alterarSenhaLojistaCmd;
    public ReactiveCommand<Unit, Unit> AtualizarAgoraCmd => _atualizarAgoraCmd;
    public ReactiveCommand<Unit, Unit> ImpressaoCmd => _impressaoCmd;
    public ReactiveCommand<Unit, Unit> ImpressaoRadioCmd => _impressaoRadioCmd;
    public ReactiveCommand<Unit, Unit> InstalarDependenciasCmd => _instalarDependenciasCmd;
    public ReactiveCommand<Unit, Unit> InstalarProtecaoCmd => _instalarProtecaoCmd;
    public ReactiveCommand<Unit, Unit> SalvarCmd => _salvarCmd;
    public ReactiveCommand<Unit, Unit> TestarImpressaoCmd => _testarImpressaoCmd;
    public ReactiveCommand<Unit, Unit> TestarPinpadCmd => _testarPinpadCmd;
    public ReactiveCommand<Unit, Unit> ZerarTerminalCmd => _zerarTerminalCmd;

    public ReactiveCommand<Unit, Unit> TestarConexaoCmd => _testarConexaoCmd;

    public ReactiveCommand<Unit, Unit> TestarIPsCmd => _testarIPsCmd;


    #endregion

    #region Actions

    /// <summary>
    /// Checks the current shop password before it opens the change view. The statistics event is
    /// recorded even if the user cancels.
    /// </summary>
    private void AlterarSenhaLojista_Execute()
    {
        var estatistica = new Estatistica.LogicaEstatistica();
        estatistica.AdicionaEvento((int)Tags.ESTAT_BTNALTERARSENHALOJISTA);
        var viewPassword = new GartaFen.Views.DialogView(oMain.Properties.Resources.AlterarSenhaLojista, oMain.Properties.Resources.InformeSenhaAtual, mandatory: false, isPassword: true, oMain.Properties.Resources.BuscandoSenhaLojista);
        if (viewPassword.ShowDialog() == true)
        {
            // Compares the entered text with Aplicacao.SenhaLojista. A mismatch shows an error and
            // stops before the change view opens.
            if (viewPassword.Answer != Aplicacao.SenhaLojista)
            {
                InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Erro, oMain.Properties.Resources.SenhaIncorretaLojista, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, false);
                return;
            }

            // This method only opens the change view in password-change mode. It stores no
            // password and does not read the view's result.
            var viewAlteraSenha = new GartaFen.Views.TextInputView(oMain.Properties.Resources.InformeSenhaAtual, oMain.Properties.Resources.InformeNovaSenhaLojista, isPasswordChange: true);
            viewAlteraSenha.ShowDialog();
        }
    }

    
    /// <summary>
    /// Runs the installer only when both the pending package path and its name are set. Otherwise
    /// it reports that the installed version is current.
    /// </summary>
    private void Atualizar_Execute()
    {
        if (!string.IsNullOrEmpty(Aplicacao.PathAplicativoParaInstalar) && !string.IsNullOrEmpty(Aplicacao.NomeAplicativoParaInstalar))
        {
            // RaiseRequestClose is handed to the installer as a callback, so the installer decides
            // when to close this page.
            AppUpdateInstaller.InstallUpdate(RaiseRequestClose);
        }
        else
        {
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, oMain.Properties.Resources.VersaoInstalada, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, false);
        }
    }

    /// <summary>
    /// Returns the opposite of IsBusy.
    /// </summary>
    private bool CanImpressao_Execute()
    {
        return !IsBusy;
    }

    /// <summary>
    /// Shows the first error for the selected printer type and returns false. With automatic
    /// printing off, no check is made and the result is true.
    /// </summary>
    private bool ImpressaoValida_Execute()
    {
        string msg = null;

        if (this.ImpressaoAutomaticoAtiva)
        {
            switch (this.ImpressoraTipo)
            {
                case ImpressoraTipo.USB:
                    
                    // Key 0 is the "select" placeholder and a default pair also has key 0, so
                    // neither counts as a chosen port.
                    if (this.ImpressoraPorta.Key <= 0)
                        msg = oMain.Properties.Resources.SelecioneUmaPorta;

                    break;

                case ImpressoraTipo.EtherNet:
                    
                    if (string.IsNullOrEmpty(this.ImpressoraEndereco))
                        msg = oMain.Properties.Resources.InformeUmEnderecoIP;

                    break;

                case ImpressoraTipo.Windows:
                    
                    if (this.ImpressoraImpressora.Key <= 0)
                        msg = oMain.Properties.Resources.SelecioneUmaImpressora;

                    break;

                // Reached when ImpressoraTipo is not one of the three handled values.
                default:
                    
                    msg = oMain.Properties.Resources.SelecioneUmTipoDeImpressora;

                    break;
            }
        }

        // The message is assigned only inside the automatic-printing branch, so an empty message
        // means the selection is valid.
        if (!string.IsNullOrEmpty(msg))
        {
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Erro, msg, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, false);
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Saves the settings for the current terminal kind. A GartaFen terminal saves the TEF and
    /// printer settings. A QuadaNex terminal saves only the file-logging flag. Any other kind does
    /// nothing. A failed save still closes the page, after logging the error and showing it.
    /// </summary>
    private async Task Salvar_Execute()
    {
        if (Aplicacao.TerminalFisicoIsGartaFen)
        {
            try
            {
                IsBusy = true;
                new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNSALVARCONFIG);

                try
                {
                    // The printer handle is replaced only when automatic printing is on. With it
                    // off, the previously saved handle is kept unchanged.
                    if (this.ImpressaoAutomaticoAtiva)
                    {
                        // A failed validation returns here. The finally block clears IsBusy, but
                        // StartQueuesAsync is skipped and the page stays open.
                        if (!ImpressaoValida_Execute()) { return; }

                        // A type outside the three cases cannot reach this point, because
                        // validation rejects it first. For each valid type the handle is a plain
                        // string: the port name, the IP text or the printer name.
                        switch (this.ImpressoraTipo)
                        {
                            case ImpressoraTipo.USB:

                                Aplicacao.ImpressoraHandle = this.ImpressoraPorta.Value;

                                break;

                            case ImpressoraTipo.EtherNet:

                                Aplicacao.ImpressoraHandle = this.ImpressoraEndereco;

                                break;

                            case ImpressoraTipo.Windows:

                                Aplicacao.ImpressoraHandle = this.ImpressoraImpressora.Value;

                                break;
                        }
                    }

                    Aplicacao.TefAutomaticoAtivo = this.TefAutomaticoAtivo;
                    Aplicacao.ImpressaoAutomaticoAtiva = this.ImpressaoAutomaticoAtiva;
                    Aplicacao.ImpressoraTipo = this.ImpressoraTipo;

                    // Aplicacao.Save writes every value set above. The session is disposed as soon
                    // as the save returns.
                    using (var session = DAO.Helpers.NHibernateHelper.OpenSession())
                    {
                        Aplicacao.Save(new DAO.GartaFen.ParametroDAO(session));
                    }

                    InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.SalvarOk, oMain.Properties.Resources.ConfiguracoesSalvasComSucesso, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.OK, false);

                    RaiseRequestClose();
                }
                catch (Exception ex)
                {
                    LogHelper.Error(oMain.Properties.Resources.FalhaSalvarAlteracoes, ex);
                    InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Erro, oMain.Properties.Resources.AlteracoesNaoRegistradas, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, false);
                    RaiseRequestClose();
                }

                // Runs after a successful save and after a caught save error, but not after the
                // validation return. Only the GartaFen branch restarts the queues.
                await _mainWindow.StartQueuesAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }
        else if (Aplicacao.TerminalFisicoIsQuadaNex)
        {
            try
            {
                IsBusy = true;
                new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNSALVARCONFIG);

                try
                {
                    // For this terminal kind only the logging flag is copied to Aplicacao. The TEF
                    // and printer values are left as they were.
                    Aplicacao.LogarArquivos = this.LogarArquivosAtivo;

                    using (var session = DAO.Helpers.NHibernateHelper.OpenSession())
                    {
                        Aplicacao.Save(new DAO.GartaFen.ParametroDAO(session));
                    }

                    LogHelper.Trace($"LogarArquivos setado para {Aplicacao.LogarArquivos}");
                    InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.SalvarOk, oMain.Properties.Resources.ConfiguracoesSalvasComSucesso, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.OK, false);

                    RaiseRequestClose();
                }
                catch (Exception ex)
                {
                    LogHelper.Error(oMain.Properties.Resources.FalhaSalvarAlteracoes, ex);
                    InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Erro, oMain.Properties.Resources.AlteracoesNaoRegistradas, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, false);
                    RaiseRequestClose();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Fills the target caption, the list and the selection for ImpressoraTipo. The USB and Windows
    /// lists are built on the first call only. Each later call resets the selection to an empty
    /// pair and stops.
    /// </summary>
    private void ImpressaoRadio_Execute()
    {
        switch (this.ImpressoraTipo)
        {
            case ImpressoraTipo.USB:
                this.ImpressoraHandleDescricao = oMain.Properties.Resources.LOGO_PortaCOM;

                // Cleared before the null check. On every call after the first, the port selection
                // ends up as a default pair with key 0, which validation treats as unselected.
                this.ImpressoraPorta = new KeyValuePair<int, string>();

                if (this.ImpressaoPortas == null)
                    this.ImpressaoPortas = new ObservableCollection<KeyValuePair<int, string>>();
                else
                    break;

                this.ImpressaoPortas.Clear();
                this.ImpressaoPortas.Add(new KeyValuePair<int, string>(0, oMain.Properties.Resources.Selecionar));

                // Stays a default pair unless a port name equals the saved handle.
                KeyValuePair<int, string> portaSelecionada = new KeyValuePair<int, string>();

                string[] ports = SerialPort.GetPortNames();

                // Keys start at 1 because position 0 holds the placeholder. Example: ports COM1
                // and COM3 with saved handle "COM3" give (0, placeholder), (1, COM1) and (2,
                // COM3), and the selection is (2, COM3).
                for (int i = 0; i < ports.Length; i++)
                {
                    string port = ports[i];

                    KeyValuePair<int, string> porta = new KeyValuePair<int, string>(i + 1, port);

                    this.ImpressaoPortas.Add(porta);

                    if (port == BO.GartaFen.Services.Aplicacao.ImpressoraHandle)
                        portaSelecionada = porta;
                }

                // No port matched the saved handle, so the placeholder is selected. This also
                // covers a machine with no serial ports.
                if (portaSelecionada.Equals(new KeyValuePair<int, string>()))
                    this.ImpressoraPorta = this.ImpressaoPortas[0];
                else
                    this.ImpressoraPorta = portaSelecionada;

                break;

            case ImpressoraTipo.EtherNet:

                this.ImpressoraHandleDescricao = oMain.Properties.Resources.LOGO_EnderecoIP;
                // The saved handle is shown as the address without any checks. A handle saved for
                // another type appears here as it is.
                this.ImpressoraEndereco = BO.GartaFen.Services.Aplicacao.ImpressoraHandle;

                break;

            case ImpressoraTipo.Windows:

                this.ImpressoraHandleDescricao = oMain.Properties.Resources.LOGO_PortaWindows;

                // Same pattern as the USB branch: the selection is reset first, and the list is
                // built only when it is still null.
                this.ImpressoraImpressora = new KeyValuePair<int, string>();

                if (this.ImpressaoImpressoras == null)
                    this.ImpressaoImpressoras = new ObservableCollection<KeyValuePair<int, string>>();
                else
                    break;

                this.ImpressaoImpressoras.Clear();
                this.ImpressaoImpressoras.Add(new KeyValuePair<int, string>(0, oMain.Properties.Resources.Selecionar_Impressora));

                KeyValuePair<int, string> impressoraSelecionada = new KeyValuePair<int, string>();

                // Lists the printers installed on this Windows machine. The first name equal to
                // the saved handle becomes the selection.
                PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;

                for (int i = 0; i < printers.Count; i++)
                {
                    string printer = printers[i];

                    KeyValuePair<int, string> impressora = new KeyValuePair<int, string>(i + 1, printer);

                    this.ImpressaoImpressoras.Add(impressora);

                    if (printer == BO.GartaFen.Services.Aplicacao.ImpressoraHandle)
                        impressoraSelecionada = impressora;
                }

                // Falls back to the placeholder at index 0 when the saved printer name is not
                // installed.
                if (impressoraSelecionada.Equals(new KeyValuePair<int, string>()))
                    this.ImpressoraImpressora = this.ImpressaoImpressoras[0];
                else
                    this.ImpressoraImpressora = impressoraSelecionada;

                break;
        }
    }


    /// <summary>
    /// Registered as the flow's cancel callback in InstalarProtecao_Execute. It returns false on
    /// every call.
    /// </summary>
    public bool CancelarOperacao()
    {
        return false;
    }

    private async Task ExecutarFluxoPrincipal()
    {
        // Writes the flow's boolean result into the shared static field. If the flow throws, the
        // field keeps the false value that InstalarProtecao_Execute set first.
        _protecaoInstalada = await Zenriria.Lib.Services.Fluxos.FluxoPrincipalAsync(Zenriria.Lib.ValueObjects.Enums.PWOPER.INSTALL);
    }

    /// <summary>
    /// Records the click. If automatic printing is on and no known type is selected, EtherNet
    /// becomes the default.
    /// </summary>
    private void Impressao_Execute()
    {
        new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNIMPRESSAO);

        if (this.ImpressaoAutomaticoAtiva)
        {
            switch (this.ImpressoraTipo)
            {
                case ImpressoraTipo.USB:
                case ImpressoraTipo.EtherNet:
                case ImpressoraTipo.Windows:
                    break;

                default:
                    // Goes through the radio setter, so the field changes and all three radio
                    // properties raise notifications.
                    this.ImpressoraEthernetHabilitada = true;
                    break;
            }
        }
    }

    /// <summary>
    /// When the dependencies are already installed, the user must confirm before a reinstall. A
    /// "No" answer logs the cancellation and returns.
    /// </summary>
    private void InstalarDependencias_Execute()
    {
        LogHelper.Trace(oMain.Properties.Resources.InstalarDependencias);

        if (Aplicacao.AreDependenciesInstalled)
        {
            if (!InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, oMain.Properties.Resources.DependenciasJaInstaladas, true, oMain.Properties.Resources.LOGO_Sim, oMain.Properties.Resources.LOGO_Nao, InfoDialogImage.INFO, false, true).Value)
            {
                LogHelper.Trace(oMain.Properties.Resources.InstalacaoDependenciasCancelada);
                return;
            }
        }

        // Reached directly when the dependencies are missing, or after the user confirms a
        // reinstall.
        DependencyInstaller.InstallDependencies();
    }

    /// <summary>
    /// Locks the screen, marks an external payment as in progress, sets up the flow state, runs the
    /// install flow and hands off to ContinuarAposFluxo. That method releases the lock, IsBusy and
    /// the in-progress flag.
    /// </summary>
    private async Task InstalarProtecao_Execute()
    {
        _protecaoInstalada = false;
        new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNINSTALARPROTECAO);
        _mainWindow.BloquearTela();
        IsBusy = true;
        Aplicacao.PagamentoExternoInProcess = true;

        // Clears earlier flow state before the callback and parameters are set. Without this,
        // values from a previous flow could stay in place.
        Zenriria.Lib.Services.Fluxos.Clear();
        // The callback returns false on every call, so the flow receives no cancellation from this
        // page.
        Zenriria.Lib.Services.Fluxos.CancelarOperacaoFunc = CancelarOperacao;
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTNAME, oMain.Properties.Resources.NomeAutomacao);
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTNAME, oMain.Properties.Resources.NomeAutomacao);
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTVER, oMain.Properties.Resources.NomeAutomacao);
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTVER, oMain.Properties.Resources.NomeAutomacao);
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTDEV, oMain.Properties.Resources.NomeAutomacao);
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTDEV, oMain.Properties.Resources.NomeAutomacao);
        // Fixed values passed as decimal strings.
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.AUTCAP, 903.ToString());
        Zenriria.Lib.Services.Fluxos.ParamsAdd(Zenriria.Lib.ValueObjects.Enums.PWINFO.FISCALREF, 0.ToString());

        // The continuation runs whether the flow succeeded or faulted. If it faulted,
        // _protecaoInstalada stays false from the reset above, and the error message is shown.
        Task fluxo = ExecutarFluxoPrincipal();
        try
        {
            await fluxo;
        }
        catch (Exception ex)
        {
            LogHelper.Error(oMain.Properties.Resources.ModuloProtecao, ex);
        }

        await ContinuarAposFluxo(fluxo);
    }

    /// <summary>
    /// Shows one of three results, then stores a session id, saves the parameters and restarts the
    /// queues. The finally block undoes the lock and flags set in InstalarProtecao_Execute, even if
    /// restarting the queues throws.
    /// </summary>
    private async Task ContinuarAposFluxo(Task fluxo)
    {
        // This specific return code gets its own activator message. Any other failure shows the
        // generic message with the return code in brackets.
        if (!_protecaoInstalada && Zenriria.Lib.Services.Fluxos.RetExecTransac == -2415)
        {
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.ModuloProtecao, oMain.Properties.Resources.ModuloNaoEncontrado_Ativador, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.NOK, false);
        }
        else if (!_protecaoInstalada)
        {
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.ModuloProtecao, $"{oMain.Properties.Resources.ModuloNaoEncontrado_Erro}[{Zenriria.Lib.Services.Fluxos.RetExecTransac}]", false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.NOK, false);
        }
        else
        {
            // Cleared only on success, so a failed install keeps the protection block in place.
            BO.GartaFen.Services.Aplicacao.BloqueadaProtecao = false;
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.ModuloProtecao, oMain.Properties.Resources.ModuloInstalado, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.OK, false);
        }

        // Runs for success and for failure. With no matching result, SessionId becomes null, and
        // that null is saved below.
        BO.GartaFen.Services.Aplicacao.SessionId = this.InstalaSessionId();

        using (var session = DAO.Helpers.NHibernateHelper.OpenSession())
        {
            BO.GartaFen.Services.Aplicacao.Save(new DAO.GartaFen.ParametroDAO(session));
        }

        // Pauses the capture window before the queues restart.
        App.Presentation.CaptureWindow.GetInstance().SuspendCapture();

        try
        {
            await _mainWindow.StartQueuesAsync();
        }
        finally
        {
            _mainWindow.LiberarTela();
            IsBusy = false;
            Aplicacao.PagamentoExternoInProcess = false;
        }
    }

    /// <summary>
    /// Loads the flow's result infos and returns the value of the first entry whose key is
    /// ChaveExternaServidor.
    /// </summary>
    private string InstalaSessionId()
    {
        Zenriria.Lib.Services.Fluxos.FluxoGetResultPwInfos();
        foreach (var info in Zenriria.Lib.Services.Fluxos.ResultsEnviadosComSucesso)
        {
            if (info.PwInfo.Equals(Zenriria.Lib.ValueObjects.Enums.PWINFO.ChaveExternaServidor))
            {
                return info.Value;
            }
        }

        // No entry had that key, so the caller stores null.
        return null;
    }

    /// <summary>
    /// Applies the environment before the update check, so RunUpdateCheck uses the current GartaFen
    /// environment. A false result is shown as having no internet connection. Exceptions are only
    /// logged, and the screen is always unlocked.
    /// </summary>
    private void TestarConexao_Execute()
    {
        try
        {
            // Locks the screen before any work. The finally block unlocks it on both success and
            // exception.
            _mainWindow.BloquearTela();
            IsBusy = true;
            _ = new System.Windows.Threading.DispatcherTimer();

            SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, ApplicationUpdater.ApplyAmbiente);

            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.InstalandoDependencias, oMain.Properties.Resources.InstalandoDependenciasProcessoDemora, false, oMain.Properties.Resources.LOGO_OK , string.Empty, InfoDialogImage.INFO, false);

            SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, ApplicationUpdater.ApplyAmbiente);
            if (ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, RaiseRequestClose, false))
            {
                // Dependencies are installed only when the update check returns true.
                DependencyInstaller.InstallDependencies();

                InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Sucesso, oMain.Properties.Resources.DependenciasInstaladas, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.OK, false);
            }
            else
            {
                InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Sucesso, oMain.Properties.Resources.SemConexãoInternetInstalandoDependencias, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.NOK, false);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(oMain.Properties.Resources.ErroInstalandoDependencias, ex);
        }
        finally
        {
            _mainWindow.LiberarTela();
            IsBusy = false;
        }

    }

    /// <summary>
    /// Builds a fixed, in-memory print request and sends it to the selected target. Any exception
    /// is only logged, and the user sees no dialog for it.
    /// </summary>
    private void TestarImpressao_Execute()
    {
        try
        {
            new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNTESTARIMPRESSAO);

            // With automatic printing off, this check returns true, so a test print is sent
            // without checking the selection.
            if (!ImpressaoValida_Execute())
            {
                return;
            }

            // nameof gives the resource property names as strings, such as "DST24", not the values
            // those resources hold. The ids and the 49-column width are fixed test values.
            var template = new SDKGartaFen.Entities.ImpressoraTemplate
            {
                id = 1,
                nome = oMain.Properties.Resources.TesteConexaoImpressora,
                quantidadeColunas = 49,
                quantidadeLinhasPre = 1,
                quantidadeLinhasPos = 1,
                comandoPre = nameof(oMain.Properties.Resources.DST24),
                comandoPos = nameof(oMain.Properties.Resources.CPC06)
            };

            var printer = new SDKGartaFen.Entities.Impressora
            {
                id = 1,
                nome = oMain.Properties.Resources.ConectandoImpressora,
                impressoraTemplate = template
            };

            var intencao = new SDKGartaFen.Entities.IntencaoImpressaoStatus
            {
                id = 5,
                nome = string.Empty
            };

            var requisicao = new SDKGartaFen.Entities.GartaFenIntencaoImpressao
            {
                id = 1,
                data = oMain.Properties.Resources.Printing_Date,
                referencia = oMain.Properties.Resources.Printing_Reference,
                conteudo = oMain.Properties.Resources.Printing_Content,
                intencaoImpressaoStatus = intencao,
                impressora = printer,
            };


            // The same handle values that Salvar_Execute would save are used here, but nothing is
            // persisted. A type outside the three cases prints nothing.
            switch (this.ImpressoraTipo)
            {
                case ImpressoraTipo.USB:

                    ReceiptPrinter.PrintToSerialPort(requisicao, this.ImpressoraPorta.Value);

                    break;

                case ImpressoraTipo.EtherNet:

                    ReceiptPrinter.PrintToTcpPrinter(requisicao, this.ImpressoraEndereco);

                    break;

                case ImpressoraTipo.Windows:

                    // No printer name is passed, so the dialog chooses the printer. The
                    // ImpressoraImpressora selection is only validated.
                    ReceiptPrinter.PrintToDialog(requisicao);

                    break;

            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(oMain.Properties.Resources.FalhaInesperadaConectarImpressora, ex);
        }
    }

    /// <summary>
    /// Tests the configured addresses and builds a single report. The screen is locked and IsBusy
    /// is set for the whole run, and both are undone in finally.
    /// </summary>
    private void TestarIPs_Execute()
    {
        try
        {
            _mainWindow.BloquearTela();
            IsBusy = true;

            // This dialog is shown before the test starts.
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.TestarIp, oMain.Properties.Resources.Testando_Ips, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.INFO, false);

            SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, ApplicationUpdater.ApplyAmbiente);
            // The environment is applied before the test so it runs against the current GartaFen
            // environment. A false result reports that no configuration was found.
            if (ConexaoHelper.TestaIPs(_sdkGartaFen, out var ips, out var ipsFalhas, out var erros))
            {
                var msg = $"{oMain.Properties.Resources.TestarIpSucessoConf}";

                // One line is added for each reachable address, with the source name, the host and
                // the port put into the resource format string.
                foreach (var ip in ips)
                {
                    msg += $"{Environment.NewLine}{string.Format($"{oMain.Properties.Resources.TestarIpSucessoDetalhes}", ip.Fonte.Nome, ip.Hostname, ip.Port)}";
                }

                // Error texts are appended under a heading only when there is at least one. The
                // failed-address section below uses the same Title_Erros heading.
                if (erros.Count >= 1)
                {
                    msg += $"{Environment.NewLine}{Environment.NewLine}{oMain.Properties.Resources.Title_Erros}{Environment.NewLine}{Environment.NewLine}{oMain.Properties.Resources.Mensagens_Erro}";

                    foreach (var entityErro in erros)
                    {
                        msg += $"{Environment.NewLine}{entityErro}";
                    }

                }

                if (ipsFalhas.Count >= 1)
                {
                    msg += $"{Environment.NewLine}{Environment.NewLine}{oMain.Properties.Resources.Title_Erros}{Environment.NewLine}{Environment.NewLine}{oMain.Properties.Resources.Title_Ips}";

                    foreach (var ipFalha in ipsFalhas)
                    {
                        msg += $"{Environment.NewLine}{ipFalha}";
                    }

                }

                // Only this success dialog is sent through the application dispatcher. The other
                // dialogs in this method are shown directly.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.TestarIp, msg, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.OK, false);
                });
            }
            else
            {
                InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.TestarIp, $"{oMain.Properties.Resources.TestarIpNenhumaConf}", false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.NOK, false);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error($"{oMain.Properties.Resources.TestarIpErro}", ex);
        }
        finally
        {
            _mainWindow.LiberarTela();
            IsBusy = false;
        }
    }

    /// <summary>
    /// The pinpad check runs before IsBusy is set. Its result picks the dialog, and then the queues
    /// are restarted while the page is marked busy.
    /// </summary>
    private async Task TestarPinpad_Execute()
    {
        bool result = PinpadHelper.CheckPinpad();
        new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNTESTARPINPAD);

        if (!result) 
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.TestarPinpadOkTitle, oMain.Properties.Resources.TestarPinpadErroMsg, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.NOK, false);
        else
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.TestarPinpadOkTitle, oMain.Properties.Resources.TestarPinpadOkMsg, false, oMain.Properties.Resources.LOGO_OK, string.Empty, InfoDialogImage.OK, false);

        try
        {
            IsBusy = true;
            await _mainWindow.StartQueuesAsync();
        }
        finally
        {
            IsBusy = false;
        }

    }

    /// <summary>
    /// Requires the configured password and a reason. It then sends a deactivation request for this
    /// terminal, backs up the database and ends the process. Leaving either dialog early returns
    /// without exiting.
    /// </summary>
    private void ZerarTerminal_Execute()
    {
        var estatistica = new Estatistica.LogicaEstatistica();
        estatistica.AdicionaEvento((int)Tags.ESTAT_BTNZERARTERMINAL);
        // TempoInicio and TempoFim bracket each dialog, and the pair is recorded with the matching
        // timer event.
        estatistica.TempoInicio = DateTime.UtcNow;

        var viewPassword = new GartaFen.Views.DialogView(oMain.Properties.Resources.InformeSenha, string.Empty, mandatory: false, isPassword: true, oMain.Properties.Resources.ValidandoSenha);
        if (viewPassword.ShowDialog() != true)
        {
            return;
        }

        estatistica.TempoFim = DateTime.UtcNow;
        estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERRESETTERMINAL);

        // Compared with the LOGO_Senha app setting. A mismatch shows the shop-password error and
        // returns without exiting.
        if (viewPassword.Answer != ConfigurationManager.AppSettings["LOGO_Senha"])
        {
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.Erro, oMain.Properties.Resources.SenhaIncorretaLojista, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, false);
            return;
        }

        // This start time is also used by the later reset timer, so ESTAT_TIMERRESETTERMINAL at
        // the end covers the span from the reason dialog through the server call.
        estatistica.TempoInicio = DateTime.UtcNow;
        var viewInputText = new GartaFen.Views.DialogView(oMain.Properties.Resources.ZeroTerminalMotive, string.Empty, mandatory: false, isPassword: true, oMain.Properties.Resources.LOGO_OK, false);
        // Only an explicit false cancels. A null dialog result continues with the reset.
        if (viewInputText.ShowDialog() == false)
        {
            estatistica.TempoFim = DateTime.UtcNow;
            estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERMOTIVORESET);
            return;
        }

        estatistica.TempoFim = DateTime.UtcNow;
        estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERMOTIVORESET);

        try
        {
            LogHelper.Trace(MethodBase.GetCurrentMethod());

            // From here on, the finally block ends the process on success and on failure.
            _mainWindow.BloquearTela();

            // Blocks the calling thread for two seconds after the screen is locked.
            Thread.Sleep(2000);
            
            SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, ApplicationUpdater.ApplyAmbiente);

            // Re-sends the terminal's own id, type and name with the status set to Desativado.
            var updateRequest = new SDKGartaFen.Entities.TerminalFisicoInsertRequest
            {
                id = Aplicacao.TerminalFisicoId,
                tipo = Aplicacao.TerminalFisicoTipo,
                nome = Aplicacao.TerminalFisicoNome,
                status = SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.Desativado.ToString(),
            };
            // An empty reason is replaced by the default observation text.
            updateRequest.obs = !string.IsNullOrEmpty(viewInputText.Answer) ? viewInputText.Answer : oMain.Properties.Resources.ObservacaoLiberarNovoTerminal;
            updateRequest.AtualizacaoStatus = true;

            // Each nullable flag becomes its bool text, "True" or "False", or stays null when it
            // has no value.
            updateRequest.usaPinPad = (Aplicacao.TerminalFisicoUsaPinPad == null) ? null : Aplicacao.TerminalFisicoUsaPinPad.Value.ToString();
            updateRequest.habilitaAcataDesfazimento = (Aplicacao.TerminalFisicoHabilitaAcataDesfazimento == null) ? null : Aplicacao.TerminalFisicoHabilitaAcataDesfazimento.Value.ToString();
            updateRequest.habTecladoVirtual = (Aplicacao.TerminalFisicoHabTecladoVirtual == null) ? null : Aplicacao.TerminalFisicoHabTecladoVirtual.Value.ToString();

            // The terminal key and the request go to the SDK. An exception here skips the backup
            // and the log banner.
            _sdkGartaFen.TerminalFisicoInsert(Aplicacao.TerminalFisicoKey, updateRequest);

            estatistica.TempoFim = DateTime.UtcNow;
            estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERRESETTERMINAL);

            // The backup runs only after the server call returns without an exception.
            ApplicationUpdater.BackupDatabase(true);

            LogHelper.Trace(
                string.Empty,
                "=====================================================",
                "=== Os dados foram enviados para a apuração. Agora iremos encerrar a aplicação ====",
                string.Format("=== Usuario: {0}\\{1} ===", Environment.UserDomainName.ToString(), Environment.UserName.ToString()),
                string.Format("=== Solicitou zerar o ID {0} ===", Aplicacao.Pessoa.Id),
                string.Format("=== ID Zerado devido: {0} ===", viewInputText.Answer),
                string.Format("=== FIM: {0} ===", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss")),
                "=====================================================");
            
            // The last argument differs from the other dialogs in this class. This success dialog
            // is followed by the process exit in finally.
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.ZerarTerminal, oMain.Properties.Resources.ZerarTerminalOk, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, true);

        }
        catch (Exception ex)
        {
            // The failure is logged and shown, and then the process still exits.
            LogHelper.Error(oMain.Properties.Resources.ZerarTerminalErro, ex);
            InfoDialogHelper.ShowInfoDialog(oMain.Properties.Resources.ZerarTerminal, oMain.Properties.Resources.ZerarTerminalErroMsg, false, oMain.Properties.Resources.LOGO_OK, oMain.Properties.Resources.LOGO_NOK, InfoDialogImage.INFO, true);
        }
        finally
        {
            LogHelper.Trace(oMain.Properties.Resources.SairAplicativo);
            // Ends the process with exit code -1 whether the reset succeeded or failed.
            Environment.Exit(-1);
        }
    }

    /// <summary>
    /// Returns true only when the entered text equals the LOGO_Senha app setting. A cancelled
    /// dialog gives false.
    /// </summary>
    private bool? InteracaoComView_Confirm()
    {
        var dialoconfig = new GartaFen.Views.DialogView(oMain.Properties.Resources.InformeSenha, string.Empty, mandatory: false, isPassword: true, oMain.Properties.Resources.ConfirmandoSenha);
        if (dialoconfig.ShowDialog() != true)
            return false;
        return dialoconfig.Answer != ConfigurationManager.AppSettings["LOGO_Senha"] ? new bool?(false) : new bool?(true);
    }

    #endregion

}
