/*
 * View model that keeps PGWebLib updated and exposes its version and a pending-update alert for
 * binding. The private constructor does all startup work synchronously and then starts a
 * System.Timers.Timer. The timer runs ExecRefresh on a pool thread, every 24 hours normally or
 * every second while an update is pending. Each refresh, and ForceUpdatePGWebLib, stops the timer,
 * reruns the checks and restarts it with a newly chosen interval.
 */
using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BO.GartaFen;
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using Estatistica;
using Zenriria.Lib.Services;
using ReactiveUI;
using SDKGartaFen;
using SDKGartaFen.Entities;
using static SDKGartaFen.ValueObjects.GartaFenEnums;
using static Estatistica.Valores.TagsEstatistica;

internal sealed class UpdateWindow : ConfigViewModel {
	private System.Timers.Timer _periodicTimer;
	private Visibility _isVisibleAlertPGWebLib;
	private string _versaoPGWebLib;
	private readonly ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _atualizaPGWebLibCmd;
	private string _pgWebLibAttempts = ConfigurationManager.AppSettings["PGWebLibAttempts"];
	
	public Visibility IsVisibleAlertPGWebLib
	{
		
			get
			{
				return _isVisibleAlertPGWebLib;
			}
			
			set
			{
				this.RaiseAndSetIfChanged(ref this._isVisibleAlertPGWebLib, value, "IsVisibleAlertPGWebLib");
			}
		}
	public string VersaoPGWebLib {
		
			get
			{
				return _versaoPGWebLib;
			}
			
			set
			{
				this.RaiseAndSetIfChanged(ref this._versaoPGWebLib, value, "VersaoPGWebLib");
			}
		}
		
		/// <summary>
		/// The constructor already does all the work, so InitializeAsync completes at once and only
		/// sets ExecutouInicializacao.
		/// </summary>
		public async static System.Threading.Tasks.Task<UpdateWindow> CreateAsync()
		{
			var instance = new UpdateWindow();
			await instance.InitializeAsync();
			return instance;
		}

		/// <summary>
		/// The constructor has already started the timer, so this second call only restarts it,
		/// with a new interval if the update flag changed.
		/// </summary>
		public static void Launch()
		{
				UpdateWindow vm = new UpdateWindow();
				vm.StartPeriodicTimer(false);
		}
		
		private async Task<int> InitializeAsync(){
			ExecutouInicializacao = true;
			return await Task.FromResult(0);
		}

	private UpdateWindow() : base(true)
	{
		ShowingErrorMessage = string.Empty;
		
		SetGartaFenBrandTheme(ApplicationUpdater.ApplyBrandTheme);
		SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, ApplicationUpdater.ApplyAmbiente);
		
		LogHelper.Trace(new String[]{"Add taskbar notification"});
		
		ApplicationUpdater.HandleInstallLoop();
		// Registers RefreshVersion with UpdateState, which can call it back to re-read the version
		// and re-raise the status flags.
		UpdateState.InitParametros(RefreshVersion);
		UpdateState.MigrarBanco();
		
		ExecuteStartupSequence();
		
		_atualizaPGWebLibCmd = ReactiveUI.ReactiveCommand.Create(ForceUpdatePGWebLib);
		
		InsereTerminalFisico();
		
		// Release notes appear once and never for app-type terminals. The flag is cleared and
		// saved through a short-lived NHibernate session, so later starts skip the notes.
		if (Aplicacao.MostrarNotasAtualizacao && !Aplicacao.TerminalFisicoIsAppPGWebLib) 
		{
			ApplicationUpdater.ShowVersionMessages(_sdkGartaFen);

			Aplicacao.MostrarNotasAtualizacao = false;
			
			using (NHibernate.ISession Session = NHibernateHelper.OpenSession())
			{
				IParametroDAO parametroDAO = new ParametroDAO(Session);
				Aplicacao.Save(parametroDAO);
			}
	
		}
	}
	
	private void StartPeriodicTimer(bool inicio) {
		VersaoPGWebLib = Zenriria.Lib.Services.PGWebLib.PW_fVersion();
		// Cria timer para verificar libs
		double interval;
		// Example: with no pending update the interval is 86,400,000 ms (24 hours); with a pending
		// update it is 1,000 ms, so the next refresh comes almost at once.
		if(!Aplicacao.PGWebLib.ExisteAtualizacao)
		{
			interval = TimeSpan.FromHours(24).TotalMilliseconds;
		}
		else
		{
			interval = TimeSpan.FromSeconds(1).TotalMilliseconds;
		}

		LogHelper.Trace(AppResources.TextPGWebLibTimerStarted, new { Interval = (int) interval });


		if (_periodicTimer == null)
		{
			_periodicTimer = new System.Timers.Timer();
			_periodicTimer.AutoReset = true;
			_periodicTimer.Interval = interval;
			_periodicTimer.Enabled = true;
			_periodicTimer.Elapsed += PeriodicTimer;
		}
		else if(_periodicTimer.Interval != interval)
		{
			_periodicTimer.Stop();
			_periodicTimer.Interval = interval;
		}

		_periodicTimer.Start();
	}

	private void PauseTimer() {
		LogHelper.Trace(new String[]{"Pausing PGWebLib timer"});
		_periodicTimer.Stop();
	}

	/// <summary>
	/// Runs once, from the constructor. The update check is skipped while an update is pending, and
	/// a failed check only shows an error dialog.
	/// </summary>
	private void ExecuteStartupSequence() {
		if (!Aplicacao.AreDependenciesInstalled) {
			DependencyInstaller.InstallDependencies();
		}
		
		LogicaEstatistica.EnviaEstatistica(_sdkGartaFen, Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);
		
		ApplicationUpdater.ConfigurePGWebLib();
		UpdateAlertVisibility();
		
		if (!Aplicacao.PGWebLib.ExisteAtualizacao && !ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, RaiseRequestClose, true))
		{
			InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Não foi possível verificar as atualizações.", false, AppResources.TextDetails, AppResources.TextOk, InfoDialogImage.Error, false);
		}

		UpdateState.Refresh();
		DependencyInstaller.DeleteOldLogs();
		
		StartPeriodicTimer(false);	
	}

	/// <summary>
	/// Timer callback, run on a pool thread. The timer is stopped for the whole refresh and
	/// restarted at the end with an interval chosen from the new state.
	/// </summary>
	private void ExecRefresh() {
		PauseTimer();

		// With an update pending, only the library configuration and the alert are refreshed.
		// Otherwise the full dependency, statistics and update path runs.
		if (Aplicacao.PGWebLib.ExisteAtualizacao)
		{
			ApplicationUpdater.ConfigurePGWebLib();
			UpdateAlertVisibility();
		}
		else
		{
			if (!Aplicacao.AreDependenciesInstalled) {
				DependencyInstaller.InstallDependencies();
			}

			LogicaEstatistica.EnviaEstatistica(_sdkGartaFen, Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);

			ApplicationUpdater.ConfigurePGWebLib();
			UpdateAlertVisibility();

			// The flag is read again after ConfigurePGWebLib, and the initial process is scheduled
			// only while no update is pending.
			if (!Aplicacao.PGWebLib.ExisteAtualizacao)
			{
				StartProcessoInicial();
			}

			UpdateState.Refresh();
			DependencyInstaller.DeleteOldLogs();
		}

		StartPeriodicTimer(false);
	}

	private void StartProcessoInicial() {
		LogHelper.Trace(new String[]{"ProcessoInicial: agendado"});
		// Runs on a thread-pool task stored in the shared static ConfigViewModel.paymentTask, so
		// it does not block the timer thread.
		ConfigViewModel.paymentTask = Task.Factory.StartNew(new Action(ProcessoInicialOperation));
	}

	private void InsereTerminalFisico() {
		TerminalFisicoInsertRequest request = new TerminalFisicoInsertRequest
		{
			id = Aplicacao.TerminalFisicoId,
			tipo = Aplicacao.TerminalFisicoTipo,
			nome = Aplicacao.TerminalFisicoNome,
			obs = "Atualização",
			AtualizacaoStatus = true,
			status = (Aplicacao.BloqueadaProtecao ? SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.Bloqueado : SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus.Ativo).ToString(),
			usaPinPad = Aplicacao.TerminalFisicoUsaPinPad?.ToString(),
			habilitaAcataDesfazimento = Aplicacao.TerminalFisicoHabilitaAcataDesfazimento?.ToString(),
			habTecladoVirtual = Aplicacao.TerminalFisicoHabTecladoVirtual?.ToString()
		};

		_sdkGartaFen.TerminalFisicoInsert(Aplicacao.TerminalFisicoKey, request);
	}

	private void UpdateAlertVisibility() {
		if (Aplicacao.PGWebLib.ExisteAtualizacao)
		{
			IsVisibleAlertPGWebLib = Visibility.Visible;
			return;
		}
		
		IsVisibleAlertPGWebLib = Visibility.Hidden;
	}
	
	public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> AtualizaPGWebLibCmd {
		
			get
			{
				return _atualizaPGWebLibCmd;
			}
		}
		
		/// <summary>
		/// Bound through AtualizaPGWebLibCmd. Records a statistics event and pauses the timer. If
		/// the update check fails the process exits with -1; otherwise the timer restarts.
		/// </summary>
		internal void ForceUpdatePGWebLib() {
			new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNATUALIZARVERSAOPGWEBLIB);

			PauseTimer();

			if (!ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, RaiseRequestClose, false))
			{
				Environment.Exit(-1);
			}

			StartPeriodicTimer(false);
		}
	private void RefreshVersion() {
		
		VersaoPGWebLib = Zenriria.Lib.Services.PGWebLib.PW_fVersion();
		
		RaisePropertyChanged(() => TefAutomaticoAtivo);
		RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
		RaisePropertyChanged(() => GartaFenAtivo);

	}
		
	private void PeriodicTimer(Object sender, System.Timers.ElapsedEventArgs e) {
		ExecRefresh();
	}

	/// <summary>
	/// Background body of the initial process. A failed update check ends the process with code -1.
	/// Any exception is logged and shown in an error dialog before the same exit.
	/// </summary>
	private void ProcessoInicialOperation() {
		try
		{
			LogHelper.Trace(new String[]{"ProcessoInicial: inicializado"});
			if (!ApplicationUpdater.RunUpdateCheck(_sdkGartaFen, RaiseRequestClose, true))
			{
				System.Environment.Exit(-1);
			}
		}
		catch (Exception ex)
		{
			LogHelper.Error(AppResources.TextExceptionInitializingPGWebLib, ex);
			LogHelper.Trace(new String[]{"ProcessoInicial: exitando o processo com codigo -1"});
			InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, String.Format(AppResources.TextErrorOccured + " {0}", ex.Message), false, AppResources.TextDetails, AppResources.TextOk, InfoDialogImage.Error, false);
			System.Environment.Exit(-1);
		}
	}
}
