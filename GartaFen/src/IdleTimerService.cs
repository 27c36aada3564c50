/*
 * Runs the payment side of a terminal application. It listens on two Azure Service Bus queues, one
 * for payment requests and one for print jobs, and stores incoming payments in a local NHibernate
 * database. Each stored payment is later driven through a numbered status loop that calls the card
 * library and the GartaFen server one step at a time, while QuadaNex terminals also read request
 * files and write response files. Status properties return a colour name and set a description for
 * the UI, and are raised again whenever the queue, connection or protection state changes. Two
 * timers, the static ProcessingTask and the shared Aplicacao.PagamentoExternoInProcess flag keep
 * payment work from overlapping; the longer paths raise the flag while they work and restart the
 * timers in a finally block.
 */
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
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;
using BO.Exceptions;
using Common.Log;
using Common.Util;
using GartaFen.Base.Helpers;
using DAO.GartaFen;
using DAO.Helpers;
using Estatistica;
using Microsoft.Azure.ServiceBus;
using Microsoft.Azure.ServiceBus.InteropExtensions;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NHibernate;
using GALMEZA.Cliente.Arquivos;
using ReactiveUI;
using IntencaoVenda = BO.GartaFen.Entities.IntencaoVenda;
using QueueClient = Microsoft.Azure.ServiceBus.QueueClient;
using Timer = System.Timers.Timer;
using TerminalFisicoStatus = SDKGartaFen.ValueObjects.GartaFenEnums.TerminalFisicoStatus;

internal partial class IdleTimerService : ProcessingServiceBase
{
	/// <summary>
	/// Local payment states stored in PagamentoExternoStatusLocal, each selecting one handler in
	/// ProcessPendingPayment. A sale whose card output carries no pending data walks 0, 5, 10, 15,
	/// 20, 25, 40, 45, 50, 55, 60; nothing uses 30 or 35.
	/// </summary>
	private const byte StatusBuscaServidor = 0;
	private const byte StatusIniciaPagamento = 5;
	private const byte StatusValidaLocal = 10;
	private const byte StatusExecutaTef = 15;
	private const byte StatusTefExecutado = 20;
	private const byte StatusIniciaConfirmacao = 25;
	private const byte StatusIniciaFinalizacao = 40;
	private const byte StatusFinalizacaoEnviada = 45;
	private const byte StatusConfirmaTef = 50;
	private const byte StatusTefConfirmado = 55;
	private const byte StatusFinalizado = 60;

	/// <summary>
	/// Values of PagamentoExterno.Tipo tested in BuildPaymentOperation, BuildReceiptText and
	/// ConfirmTefPayment; any other value makes BuildPaymentOperation return PWOPER_NULL.
	/// </summary>
	private const byte TipoVenda = 5;
	private const byte TipoReembolso = 10;
	private const byte TipoCarteiraDigital = 15;

	/// <summary>
	/// Return codes from the card library and the request-file reader, compared by name in
	/// AddTransactionResult, SetProtectionBlocked and ProcessQuadaNexFile. ResultadoSemArquivo is
	/// also the starting value in ProcessQuadaNexFile, and a file check that returns it is passed
	/// over without a message or a response file.
	/// </summary>
	private const int ResultadoSucesso = 0;
	private const int ResultadoSemArquivo = -2001;
	private const int ResultadoTransacaoPendente = -2599;
	private const int ResultadoProtecaoBloqueada = -2415;
	private const int ResultadoErroProtecao = -2596;
	private const int ResultadoIgnorarStatus = -2491;
	private const int ResultadoConfirmado = -2497;
	private const int ResultadoConfirmadoOffline = -2493;
	private const int ResultadoDllNaoInicializada = 208;
	private const int ResultadoErroParametro = 1;

	/// <summary>
	/// The first two are the modes passed to PW_iConfirmation to either confirm or undo a card
	/// transaction; the last two are written into PGTransacao.modoConfirma after the operator
	/// answers the undo question in ProcessQuadaNexFile.
	/// </summary>
	private const uint ConfirmacaoAutomatica = 289;
	private const uint DesfazimentoAutomatico = 471345;
	private const double ModoConfirmaManual = 12833;
	private const double ModoDesfazManual = 12849;

	/// <summary>
	/// Static, so every instance sees the same background task; CanRunTransaction and
	/// QueuePaymentCheck refuse new work while it exists and has not completed.
	/// </summary>
	public static Task ProcessingTask;

	/// <summary>
	/// Repeating timer created by StartPrintQueueTimer, firing into OnTimerElapsed every 500 ms on
	/// QuadaNex terminals and every 1000 ms elsewhere; it is stopped while a payment runs and
	/// restarted afterwards.
	/// </summary>
	private Timer PrintQueueTimer;

	/// <summary>
	/// Repeating five-minute timer whose Elapsed handler sets monitoringActive back to true, which
	/// lets CheckConnection act again after PauseMonitoring cleared it.
	/// </summary>
	private Timer ReconnectTimer;

	/// <summary>
	/// Backing fields for the description properties below; they are written only through those
	/// setters, which post the change to the UI thread.
	/// </summary>
	private string tefTransactionStatus;

	private string printingStatusDescription;

	private string gartaFenStatusDescription;

	private string pinpadStatusDescription;

	private string protectionStatusDescription;

	/// <summary>
	/// Service Bus receivers; null means no listener, and the Start methods rely on that to decide
	/// whether to close, skip or create one.
	/// </summary>
	private QueueClient tefQueueClient;

	private QueueClient printQueueClient;

	/// <summary>
	/// Backing field of ExecutouInicializacao; InitializeAsync writes this field, not the property.
	/// </summary>
	private bool initializationCompleted;

	/// <summary>
	/// Set once a handler is registered on the payment queue; TefAutomaticoAtivo stays red until
	/// then.
	/// </summary>
	private bool tefQueueRegistered;

	/// <summary>
	/// Socket error text for the payment queue, set by HandleQueueException and cleared at the
	/// start of every payment message; while it has text, TefAutomaticoAtivo shows it in red.
	/// </summary>
	private string tefErrorMessage;

	private bool printQueueRegistered;

	/// <summary>
	/// Socket error text for the print queue, set by HandleQueueException and cleared at the start
	/// of every print message.
	/// </summary>
	private string printingErrorMessage;

	/// <summary>
	/// Collects error texts while one print message is handled; ProcessPrintMessageAsync shows them
	/// together in one dialog at its end and then empties it.
	/// </summary>
	private string showingErrorMessage;

	/// <summary>
	/// True for the instance built on the application-start path; StopPrintQueueTimer then leaves
	/// the print timer alone.
	/// </summary>
	private bool isStartup;

	/// <summary>
	/// Set when the queue handler reports an exception with no inner exception; cleared only after
	/// the server recreates the queues.
	/// </summary>
	private bool connectionLost;

	/// <summary>
	/// Counts queue recovery attempts; once it passes three, recovery waits for the one-minute
	/// retry timer, which sets it back to zero.
	/// </summary>
	private int retryCount;

	/// <summary>
	/// Non-null while the one-minute wait runs; RecreateQueues does nothing more than count until
	/// OnRetryTimerElapsed clears it.
	/// </summary>
	private Timer retryTimer;

	/// <summary>
	/// Guards RecreateQueues against re-entry while its dialogs and server call are in progress.
	/// </summary>
	private bool recreatingQueues;

	private readonly ReactiveCommand<Unit, Unit> checkUpdateCommand;

	/// <summary>
	/// Read once per instance from the application settings and sent as the PWINFO_AUTHMNGTUSER
	/// data source for refunds.
	/// </summary>
	private string appConfigValue = ConfigurationManager.AppSettings.Get("QuadaNexProntoEntrega1");

	/// <summary>
	/// Static and starts true; PauseMonitoring clears it, the reconnect timer sets it again, and
	/// CheckConnection acts only while it is true.
	/// </summary>
	private static bool monitoringActive = true;

	/// <summary>
	/// With false, the constructor performs the whole interactive startup synchronously: theme and
	/// environment, server connection, connection monitoring, the startup sequence, pinpad
	/// monitoring and a status report to the server. With true it only records the previous version
	/// after an app update. Queue listeners are not opened here; CreateAsync does that.
	/// </summary>
	internal IdleTimerService(bool isOnAplicacaoStart)
	{
		isStartup = isOnAplicacaoStart;
		if (!isOnAplicacaoStart)
		{
			ShowingErrorMessage = string.Empty;
			SetGartaFenBrandTheme(AppUpdater.ApplyBrandTheme);
			SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, AppUpdater.ApplyAmbienteTheme);
			LogHelper.Trace("TelaPrincipalViewModel()");
			AppUpdater.EnsureGartaFenConnection();
			// Any connection change raises the TEF, print and server status properties again
			// through RaiseStatusChanged.
			ConnectionMonitor.Subscribe(RaiseStatusChanged);
			ConnectionMonitor.Start();
			// Runs before SendTerminalStatus, so the terminal name reported to the server is the
			// one SyncTerminalsFromServer may have just stored.
			RunStartupSequence();
			if (TerminalFisicoUsaPP)
			{
				PinpadMonitor.Start();
			}
			// Reports the current protection state as Ativo or Bloqueado every time the
			// interactive constructor runs, unlike SetProtectionBlocked, which reports only
			// changes.
			SendTerminalStatus();
			if (Aplicacao.MostrarNotasAtualizacao)
			{
				using ISession session = NHibernateHelper.OpenSession();
				// The database file is DiretorioData plus the data source plus ".GartaFen.db".
				// Without it the app shows a dialog and exits with -1, and the same check guards
				// the sessions opened in this class.
				if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
				{
					MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
					LogHelper.Trace("TelaPrincipalViewModel() - Envio de Estatística - Result False");
					Environment.Exit(-1);
				}
				Aplicacao.Save(new ParametroDAO(session));
			}
		}
		else if (Aplicacao.IsAtualizacaoApp)
		{
			// After an update the current version is kept as the previous one, and Aplicacao.Save
			// persists the parameters through a fresh session.
			Aplicacao.VersaoAnterior = Aplicacao.Versao;
			using ISession session = NHibernateHelper.OpenSession();
			Aplicacao.Save(new ParametroDAO(session));
		}
		if (Aplicacao.TerminalFisicoIsQuadaNex)
		{
			// Applies on both constructor paths for QuadaNex terminals.
			ArquivoIntPos.AllowLogCheckInpFile();
		}
		LogHelper.Trace($"TelaPrincipalViewModel() - Logado {Aplicacao.Pessoa?.Id}");
	}

	public string VersaoApp => Aplicacao.Versao;

	public string TerminalFisicoNome => Aplicacao.TerminalFisicoNome;

	public string PessoaSobrenomeNomeFantasia => Aplicacao.Pessoa.SobrenomeNomeFantasia;

	/// <summary>
	/// Formats the CpfCnpj digits with the company or the personal mask: for a company
	/// 11222333000144 becomes 11.222.333/0001-44, and for a person 01234567890 parses to
	/// 1234567890, with the zero placeholders restoring the leading zero as 012.345.678-90. A value
	/// that is not a plain unsigned number gives an empty string.
	/// </summary>
	public string PersonTaxId
	{
		get
		{
			if (ulong.TryParse(Aplicacao.Pessoa.CpfCnpj, out ulong cpfCnpjLong))
			{
				if (Aplicacao.Pessoa.PessoaJuridica)
				{
					return String.Format(@"{0:00\.000\.000\/0000\-00}", cpfCnpjLong);
				}
				else
				{
					return String.Format(@"{0:000\.000\.000\-00}", cpfCnpjLong);
				}
			}
			return String.Empty;
		}
	}

	/// <summary>
	/// Returns a colour name for the payment queue indicator and, as a side effect, sets
	/// TefStatusTransacao. The checks run in order and the first failing one decides: not a
	/// GartaFen terminal or the feature off gives Gray, while offline, no handler yet, a socket
	/// error or a lost connection gives Red. Only when every check passes is the description
	/// cleared and GreenYellow returned.
	/// </summary>
	public string TefAutomaticoAtivo
	{
		get
		{
			if (!Aplicacao.TerminalFisicoIsGartaFen)
			{
				TefStatusTransacao = String.Format(StringDecoder.DecodeString(-1820034434), EnumHelper.GetDescription(TerminalFisicoTipo.GartaFen));
				return "Gray";
			}
			if (!Aplicacao.TefAutomaticoAtivo)
			{
				TefStatusTransacao = StringDecoder.DecodeString(-1820034539);

				return "Gray";
			}
			else if (!GartaFenAtivo)
			{
				TefStatusTransacao = StringDecoder.DecodeString(-1820034506);
				return "Red";
			}
			else if (!tefQueueRegistered)
			{
				TefStatusTransacao = StringDecoder.DecodeString(-1820034568);
				return "Red";
			}
			else if (!String.IsNullOrEmpty(tefErrorMessage))
			{
				TefStatusTransacao = tefErrorMessage;
				return "Red";
			}
			else if (connectionLost)
			{
				TefStatusTransacao = StringDecoder.DecodeString(-1820034642);
				return "Red";
			}

			TefStatusTransacao = null;

			return "GreenYellow";
		}
	}

	/// <summary>
	/// The write goes through the thread invoker onto the UI thread, whichever thread calls the
	/// setter, and RaiseAndSetIfChanged notifies only when the value differs.
	/// </summary>
	public string TefStatusTransacao
	{
		get { return tefTransactionStatus; }
		set { ((ThreadInvoker)ApplicationHost.GetThreadInvoker()).RunByUiThread(() => this.RaiseAndSetIfChanged(ref tefTransactionStatus, value)); }
	}

	/// <summary>
	/// Same order of checks as TefAutomaticoAtivo, applied to the print queue with
	/// printQueueRegistered and printingErrorMessage.
	/// </summary>
	public string ImpressaoAutomaticoAtiva
	{
		get
		{
			if (!Aplicacao.TerminalFisicoIsGartaFen)
			{
				TefStatusTransacao = String.Format(StringDecoder.DecodeString(-1820034434), EnumHelper.GetDescription(TerminalFisicoTipo.GartaFen));
				return "Gray";
			}
			if (!Aplicacao.ImpressaoAutomaticoAtiva)
			{
				ImpressaoStatusDescricao = StringDecoder.DecodeString(-1820034712);

				return "Gray";
			}
			else if (!GartaFenAtivo)
			{
				ImpressaoStatusDescricao = StringDecoder.DecodeString(-1820034506);
				return "Red";
			}
			else if (!printQueueRegistered)
			{
				ImpressaoStatusDescricao = StringDecoder.DecodeString(-1820034809);
				return "Red";
			}
			else if (!String.IsNullOrEmpty(printingErrorMessage))
			{
				TefStatusTransacao = printingErrorMessage;
				return "Red";
			}
			else if (connectionLost)
			{
				TefStatusTransacao = StringDecoder.DecodeString(-1820034866);
				return "Red";
			}

			ImpressaoStatusDescricao = null;

			return "GreenYellow";
		}
	}

	public string ImpressaoStatusDescricao
	{
		get { return printingStatusDescription; }
		set { ((ThreadInvoker)ApplicationHost.GetThreadInvoker()).RunByUiThread(() => this.RaiseAndSetIfChanged(ref printingStatusDescription, value)); }
	}

	/// <summary>
	/// True only when the connection monitor reports both online and server reachable; on false it
	/// also sets the description, and on true it leaves the previous description as it was.
	/// </summary>
	public bool GartaFenAtivo
	{
		get
		{
			if (!ConnectionMonitor.IsOnline() || !ConnectionMonitor.IsServerReachable())
			{
				GartaFenStatusDescricao = StringDecoder.DecodeString(-1820034506);
				return false;
			}

			return true;
		}
	}

	public string GartaFenStatusDescricao
	{
		get { return gartaFenStatusDescription; }
		set { ((ThreadInvoker)ApplicationHost.GetThreadInvoker()).RunByUiThread(() => this.RaiseAndSetIfChanged(ref gartaFenStatusDescription, value)); }
	}

	/// <summary>
	/// Three-way on the nullable Aplicacao.PinpadAtivo: true gives GreenYellow, false gives Red and
	/// null gives Gray, each with its own description.
	/// </summary>
	public string PinpadAtivo
	{
		get
		{
			if (Aplicacao.PinpadAtivo == true)
			{
				PinpadStatusDescricao = StringDecoder.DecodeString(-1820034821);
				return "GreenYellow";
			}
			else if (Aplicacao.PinpadAtivo == false)
			{
				PinpadStatusDescricao = StringDecoder.DecodeString(-1820034937);
				return "Red";
			}
			else
				PinpadStatusDescricao = StringDecoder.DecodeString(-1820034910);
			return "Gray";
		}
	}

	/// <summary>
	/// Red while Aplicacao.BloqueadaProtecao is set, which SetProtectionBlocked controls from card
	/// results; GreenYellow otherwise.
	/// </summary>
	public string Protecao
	{
		get
		{
			if (Aplicacao.BloqueadaProtecao)
			{
				ProtecaoStatusDescricao = StringDecoder.DecodeString(-1820035001);
				return "Red";
			}
			else
				ProtecaoStatusDescricao = StringDecoder.DecodeString(-1820034962);
			return "GreenYellow";
		}
	}

	public string PinpadStatusDescricao
	{
		get { return pinpadStatusDescription; }
		set { ((ThreadInvoker)ApplicationHost.GetThreadInvoker()).RunByUiThread(() => this.RaiseAndSetIfChanged(ref pinpadStatusDescription, value)); }
	}

	public string ProtecaoStatusDescricao
	{
		get { return protectionStatusDescription; }
		set { ((ThreadInvoker)ApplicationHost.GetThreadInvoker()).RunByUiThread(() => this.RaiseAndSetIfChanged(ref protectionStatusDescription, value)); }
	}

	/// <summary>
	/// Reloads the theme on every read. NaoRedirect gives null, the whitelabel case gives the
	/// theme's WhitelabelUrl (null when there is no theme), and every other value,
	/// KioskSelfDelivery included, gives a fixed address.
	/// </summary>
	public string ButtonRedirectUrl
	{
		get
		{
			TemaConverter.Load();
			switch (Aplicacao.RedirectUrl)
			{
				case RedirectButtonUrl.NaoRedirect:
					return null;
				case RedirectButtonUrl.KioskIFood:
					return Aplicacao.Tema?.WhitelabelUrl;
				case RedirectButtonUrl.KioskSelfDelivery:
				default:
					return StringDecoder.DecodeString(-1820034956);
			}
		}
	}

	/// <summary>
	/// Hidden only for NaoRedirect; every other value, unknown ones included, shows the button.
	/// </summary>
	public bool ShowRedirectUrlButton
	{
		get
		{
			switch (Aplicacao.RedirectUrl)
			{
				case RedirectButtonUrl.NaoRedirect:
					return false;
				case RedirectButtonUrl.KioskSelfDelivery:
				case RedirectButtonUrl.KioskIFood:
				default:
					return true;
			}
		}
	}

	public bool ExecutouInicializacao
	{
		get { return initializationCompleted; }
		set { this.RaiseAndSetIfChanged(ref initializationCompleted, value); }
	}

	public string ShowingErrorMessage
	{
		get { return showingErrorMessage; }
		set { showingErrorMessage = value; }
	}

	/// <summary>
	/// Builds the interactive instance, which has already run the startup sequence in its
	/// constructor, then opens the payment queue before the print queue and marks initialization
	/// done. Without this call the queues stay closed until RefreshStatusAsync runs.
	/// </summary>
	public static async Task<IdleTimerService> CreateAsync()
	{
		var viewmodel = new IdleTimerService(false);

		await viewmodel.InitializeAsync();

		return viewmodel;
	}

	private async Task InitializeAsync()
	{
		await StartTefQueueAsync();

		await StartPrintQueueAsync();

		initializationCompleted = true;
	}

	/// <summary>
	/// Raises the four indicators again, then calls both queue starters; since each starter returns
	/// early when its client exists, this mainly opens a queue enabled since the last call or
	/// closes one that was disabled.
	/// </summary>
	internal async Task RefreshStatusAsync()
	{
		RaisePropertyChanged(() => TefAutomaticoAtivo);
		RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
		RaisePropertyChanged(() => PinpadAtivo);
		RaisePropertyChanged(() => Protecao);

		await StartTefQueueAsync();

		await StartPrintQueueAsync();
	}

	/// <summary>
	/// Both checks run even when the first one fails, so with a busy task and no server the logged
	/// reason is the offline one. A running ProcessingTask blocks only terminals that are not
	/// AppPGWebLib, while a payment already in progress blocks all of them.
	/// </summary>
	private bool CanRunTransaction()
	{
		bool check = true;
		string message = null;

		if ((ProcessingTask != null && !ProcessingTask.IsCompleted && !Aplicacao.TerminalFisicoIsAppPGWebLib) || Aplicacao.PagamentoExternoInProcess)
		{
			check = false;
			message = StringDecoder.DecodeString(-1820063420);
		}
		if (!GartaFenAtivo)
		{
			check = false;
			message = StringDecoder.DecodeString(-1820063386);
		}
		if (!String.IsNullOrEmpty(message))
		{
			LogHelper.Trace(String.Format(StringDecoder.DecodeString(-1820047411), message));
		}
		return check;
	}

	/// <summary>
	/// Keeps at most the first three characters, so "2.15.0" is stored as "2.1" and "12" stays
	/// "12", then persists the parameters. Any failure is logged and not rethrown, except that a
	/// missing database file still ends the process.
	/// </summary>
	private void SaveInterfaceVersion(string versaoApp)
	{
		Aplicacao.VersaoInterface = versaoApp.Length > 3 ? versaoApp.Substring(0, 3) : versaoApp;

		try
		{
			using ISession session = NHibernateHelper.OpenSession();

			if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
			{
				MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

				Common.Log.LogHelper.Trace("AtualizarVersaoApp() - Envio de Estatística - Result False");

				Environment.Exit(-1);
			}

			Aplicacao.Save(new ParametroDAO(session));
		}
		catch (Exception e)
		{
			Common.Log.LogHelper.Error("AtualizarVersaoApp()", e);
		}
	}

	/// <summary>
	/// Fetches this physical terminal's terminals from the server and mirrors them into the local
	/// database; only GartaFen terminals do this. A missing or non-200 response asks whether to
	/// retry: a No answer exits the process and any other answer calls this method again
	/// recursively. The first terminal's name becomes the terminal name shown and reported.
	/// </summary>
	private void SyncTerminalsFromServer()
	{
		if (!Aplicacao.TerminalFisicoIsGartaFen)
		{
			return;
		}

		try
		{
			var filter = new SDKGartaFen.Entities.TerminalFilterRequest()
			{
				terminalFisicoId = Aplicacao.TerminalFisicoId
			};

			var response = _sdkGartaFen.TerminalGetByFiltros(Aplicacao.TerminalFisicoKey, filter);

			if (response is null || response.StatusCode != 200)
			{
				var retValue = MessageDialog.Show(Aplicacao.NomeVersao, "Ocorreu um problema ao buscar planos disponiveis para assinatura. Deseja tentar novamente?", true, StringDecoder.DecodeString(-1820065489), StringDecoder.DecodeString(-1820065503), InfoDialogImage.Exclamation, false, true);

				if (retValue.HasValue && !retValue.Value)
				{
					Environment.Exit(-1);
				}
				else
				{
					SyncTerminalsFromServer();
				}
			}

			if (response.terminais.Count > 0)
			{
				Aplicacao.TerminalFisicoNome = response.terminais[0].terminalFisico.nome;
			}

			using var session = NHibernateHelper.OpenSession();

			if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
			{
				MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

				LogHelper.Trace("InitializeAsync() - Envio de Estatística - Result False");

				Environment.Exit(-1);
			}

			TerminalDAO terminalDAO = new TerminalDAO(session);
			PessoaDAO pessoaDAO = new PessoaDAO(session);

			foreach (var t in response.terminais)
			{
				var terminal = terminalDAO.GetById(t.id);

				if (terminal is null)
				{
					// A terminal whose person is missing locally gets the person inserted first,
					// keyed with this terminal's key; if that insert fails the terminal is
					// skipped, since it needs the person reference.
					var pessoa = pessoaDAO.GetById(t.pessoa.id);

					if (pessoa is null)
					{
						try
						{
							pessoa = new Pessoa();
							pessoa.Id = t.pessoa.id;
							pessoa.Status = (byte)t.pessoa.pessoaStatus.id;
							pessoa.PessoaJuridica = t.pessoa.pessoaJuridica;
							pessoa.NomeRazaoSocial = t.pessoa.nomeRazaoSocial;
							pessoa.SobrenomeNomeFantasia = t.pessoa.sobrenomeNomeFantasia;
							pessoa.CpfCnpj = t.pessoa.cpfCnpj;
							pessoa.Email = t.pessoa.email;
							pessoa.Key = Aplicacao.TerminalFisicoKey;
							pessoaDAO.Insert(pessoa);
						}
						catch (Exception e)
						{
							Common.Log.LogHelper.Error("ObterTerminaisParaAtualizar() - Pessoa", e);
							continue;
						}
					}

					try
					{
						terminal = BO.GartaFen.Entities.Terminal.SdkToEntity(t);

						terminal.Pessoa = pessoa;

						terminalDAO.Insert(terminal);
					}
					catch (Exception e)
					{
						Common.Log.LogHelper.Error("ObterTerminaisParaAtualizar() - Terminal", e);
					}
				}
				else
				{
					// An existing terminal is deleted and the server's version saved through
					// Update; each terminal has its own try, so one failure does not stop the
					// loop.
					try
					{
						terminalDAO.Delete(terminal);
						terminal = BO.GartaFen.Entities.Terminal.SdkToEntity(t);
						terminalDAO.Update(terminal);
					}
					catch (Exception e)
					{
						Common.Log.LogHelper.Error("ObterTerminaisParaAtualizar() - AtualizarTerminal", e);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Common.Log.LogHelper.Error("ObterTerminaisParaAtualizar()", ex);
		}
	}

	/// <summary>
	/// Same open and close pattern as StartTefQueueAsync, for the print queue: nothing for
	/// non-GartaFen terminals, closes and clears the client when printing is off, and does nothing
	/// when a client already exists. The finally raises the indicator again whether registration
	/// worked or threw.
	/// </summary>
	private async Task StartPrintQueueAsync()
	{
		if (!Aplicacao.TerminalFisicoIsGartaFen)
		{
			return;
		}

		if (!Aplicacao.ImpressaoAutomaticoAtiva)
		{
			if (printQueueClient != null)
			{
				await printQueueClient.CloseAsync();
				printQueueClient = null;
			}
			return;
		}

		if (printQueueClient != null)
		{
			return;
		}

		try
		{
			try
			{
				// PeekLock with AutoComplete off keeps each message on the queue until the handler
				// calls CompleteAsync, and one concurrent call means print jobs are handled
				// strictly one at a time.
				var options = new MessageHandlerOptions(HandleQueueException)
				{
					AutoComplete = false,
					MaxConcurrentCalls = 1
				};

				printQueueClient = new QueueClient(Aplicacao.QueueConnection, Aplicacao.TerminalFisicoImpressaoQueueName, ReceiveMode.PeekLock, null);
				printQueueClient.RegisterMessageHandler(ProcessPrintMessageAsync, options);

				printQueueRegistered = true;

				LogHelper.Trace(StringDecoder.DecodeString(-1820036506) + Aplicacao.TerminalFisicoImpressaoQueueName + StringDecoder.DecodeString(-1820036595));
			}
			catch (Exception ex)
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820036506) + Aplicacao.TerminalFisicoImpressaoQueueName + StringDecoder.DecodeString(-1820036577), ex);
			}
		}
		finally
		{
			RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
		}
	}

	/// <summary>
	/// Handles one print job. When printing is off or a local job is still marked Imprimindo, the
	/// message is left uncompleted and comes back after its lock expires. Otherwise it is completed
	/// first, and the job then runs through start on the server, a local update, printing, finish
	/// on the server and a second local update, each in its own try so a failing step adds to
	/// ShowingErrorMessage and the next one still runs.
	/// </summary>
	private async Task ProcessPrintMessageAsync(Message message, CancellationToken cancellationToken)
	{
		printingErrorMessage = null;
		RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);

		if (!Aplicacao.ImpressaoAutomaticoAtiva)
		{
			return;
		}

		using (ISession session = NHibernateHelper.OpenSession())
		{
			if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
			{
				MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
				LogHelper.Trace(StringDecoder.DecodeString(-1820036591));
				Environment.Exit(-1);
			}

			var intencaoImpressaoDAO = new IntencaoImpressaoDAO(session);
			IntencaoImpressao printRequest = intencaoImpressaoDAO.GetByStatus(IntencaoImpressaoStatus.Imprimindo);
			if (printRequest != null)
			{
				return;
			}

			SDKGartaFen.Entities.IntencaoImpressaoResponse printResponse = null;

			try
			{
				string messageBody = string.Empty;

				try
				{
					await printQueueClient.CompleteAsync(message.SystemProperties.LockToken);

					messageBody = message.GetBody<string>();

					var json = JsonConvert.DeserializeObject<JObject>(messageBody);
					// The job sits under one property of the JSON body and is read as an
					// IntencaoImpressao; its Id is what the server start and finish calls refer
					// to.
					printRequest = JsonConvert.DeserializeObject<IntencaoImpressao>(json[StringDecoder.DecodeString(-1820036654)].ToString());

					var iniciarRequest = new SDKGartaFen.Entities.IntencaoImpressaoIniciar()
					{
						intencaoImpressaoId = printRequest.Id
					};

					printResponse = _sdkGartaFen.IntencaoImpressaoIniciarImpressao(Aplicacao.TerminalFisicoKey, iniciarRequest);
				}
				catch (Exception ex)
				{
					LogHelper.Error(StringDecoder.DecodeString(-1820036614) + messageBody, ex);
				}

				try
				{
					printRequest.Pessoa = Aplicacao.Pessoa;
					printRequest.Data = DateTime.Now;
					// The local record gets status 10 and the content returned by the server start
					// call.
					printRequest.Status = 10;
					printRequest.Conteudo = printResponse.intencaoImpressao.conteudo;
					new IntencaoImpressaoDAO(session).Update(printRequest);
				}
				catch (Exception ex)
				{
					LogHelper.Error(StringDecoder.DecodeString(-1820036791), ex);
					ShowingErrorMessage = ShowingErrorMessage + StringDecoder.DecodeString(-1820036741);
				}

				SDKGartaFen.Entities.IntencaoImpressaoResponse finalizeResponse = null;

				try
				{
					string printerHandle = Aplicacao.ImpressoraHandle;
					bool printed = false;

					// Serial and Windows printers need a configured handle and show a dialog
					// without one; the PinPad case prints without a handle. Any other printer
					// type, or a missing handle, leaves printed false.
					switch (Aplicacao.ImpressoraTipo)
					{
						case ImpressoraTipo.Serial:
							if (string.IsNullOrEmpty(Aplicacao.ImpressoraHandle))
							{
								MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820036821), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
							}
							else
							{
								printed = ReceiptPrinter.PrintSerial(printResponse.intencaoImpressao, printerHandle);
							}
							break;

						case ImpressoraTipo.Windows:
							if (string.IsNullOrEmpty(Aplicacao.ImpressoraHandle))
							{
								MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820036910), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
							}
							else
							{
								printed = ReceiptPrinter.Print(printResponse.intencaoImpressao, printerHandle);
							}
							break;

						case ImpressoraTipo.PinPad:
							printed = ReceiptPrinter.Print(printResponse.intencaoImpressao);
							break;
					}

					var finalizarRequest = new SDKGartaFen.Entities.IntencaoImpressaoFinalizar()
					{
						intencaoImpressaoId = printRequest.Id,
						status = printed ? 15 : 25
					};

					finalizeResponse = _sdkGartaFen.IntencaoImpressaoFinalizarImpressao(Aplicacao.TerminalFisicoKey, finalizarRequest);
				}
				catch (Exception ex)
				{
					LogHelper.Error(StringDecoder.DecodeString(-1820036972), ex);
					ShowingErrorMessage = ShowingErrorMessage + StringDecoder.DecodeString(-1820037028);
				}

				try
				{
					// The local record is reloaded by the id in the finish response and stamped
					// with status 15 and the returned content.
					printRequest = new IntencaoImpressaoDAO(session).GetById(finalizeResponse.intencaoImpressao.id);
					if (printRequest != null)
					{
						printRequest.Data = DateTime.Now;
						printRequest.Status = 15;
						printRequest.Conteudo = finalizeResponse.intencaoImpressao.conteudo;
						new IntencaoImpressaoDAO(session).Update(printRequest);
					}
				}
				catch (Exception ex)
				{
					LogHelper.Error(StringDecoder.DecodeString(-1820036791), ex);
					ShowingErrorMessage = ShowingErrorMessage + StringDecoder.DecodeString(-1820037002);
				}
			}
			catch (GartaFenException ex)
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820037088), ex);
			}
			catch (Exception ex)
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820037088), ex);
			}
		}

		// Errors from all the steps above are shown once, together, then cleared for the next job.
		if (!string.IsNullOrEmpty(ShowingErrorMessage))
		{
			MessageDialog.Show(StringDecoder.DecodeString(-1820033066), ShowingErrorMessage, false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
			ShowingErrorMessage = string.Empty;
		}
	}

	/// <summary>
	/// Opens the payment queue listener only for GartaFen terminals with automatic TEF on. Turning
	/// the feature off closes and drops the client, and an existing client makes the call a no-op,
	/// so repeated calls create at most one client.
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
			try
			{
				var options = new MessageHandlerOptions(HandleQueueException)
				{
					AutoComplete = false,
					MaxConcurrentCalls = 1
				};

				tefQueueClient = new QueueClient(Aplicacao.QueueConnection, Aplicacao.TerminalFisicoTefQueueName, ReceiveMode.PeekLock, null);
				tefQueueClient.RegisterMessageHandler(ProcessTefMessageAsync, options);

				tefQueueRegistered = true;

				LogHelper.Trace(StringDecoder.DecodeString(-1820033046) + Aplicacao.TerminalFisicoTefQueueName + StringDecoder.DecodeString(-1820036595));
			}
			catch (UnauthorizedAccessException ex)
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820033046) + Aplicacao.TerminalFisicoTefQueueName + StringDecoder.DecodeString(-1820036577), ex);

				try
				{
					using (var reader = new StreamReader(new TcpClient(StringDecoder.DecodeString(-1820033029), 13).GetStream()))
					{
						string response = reader.ReadToEnd();
						// Characters 7 to 23 of the reply, 17 characters, are parsed with a fixed
						// format and taken as UTC.
						DateTime serverTime = DateTime.ParseExact(response.Substring(7, 17), StringDecoder.DecodeString(-1820033145), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);

						LogHelper.Trace(
							string.Empty,
							StringDecoder.DecodeString(-1820033105),
							string.Format(StringDecoder.DecodeString(-1820033089), response.Replace(StringDecoder.DecodeString(-1820033191), string.Empty)),
							string.Format(StringDecoder.DecodeString(-1820033199), serverTime),
							string.Format(StringDecoder.DecodeString(-1820033165), DateTime.UtcNow),
							string.Format(StringDecoder.DecodeString(-1820033235), DateTime.Now));

						TimeZoneInfo timeZone = TimeZoneInfo.Local;

						LogHelper.Trace(
							string.Empty,
							StringDecoder.DecodeString(-1820033329),
							string.Format(StringDecoder.DecodeString(-1820033317), timeZone.Id),
							string.Format(StringDecoder.DecodeString(-1820033393), timeZone.DisplayName),
							string.Format(StringDecoder.DecodeString(-1820033373), timeZone.StandardName),
							string.Format(StringDecoder.DecodeString(-1820033449), timeZone.DaylightName),
							string.Format(StringDecoder.DecodeString(-1820033525), timeZone.SupportsDaylightSavingTime));
					}
				}
				catch (Exception)
				{
				}

				MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820033473), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
			}
			catch (Exception ex)
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820033046) + Aplicacao.TerminalFisicoTefQueueName + StringDecoder.DecodeString(-1820036577), ex);
			}
		}
		finally
		{
			RaisePropertyChanged(() => TefAutomaticoAtivo);
		}
	}

	/// <summary>
	/// Stores a payment request taken from the queue. In the second phase it raises
	/// PagamentoExternoInProcess and always clears it in the finally, including on the early return
	/// for a body without the expected property. Nothing here runs the card; the stored payment is
	/// run by ProcessPendingPayment when CheckPendingPayments loads it through GetNaoFinalizado.
	/// </summary>
	private async Task ProcessTefMessageAsync(Message message, CancellationToken cancellationToken)
	{
		tefErrorMessage = null;
		string dialogTitle = StringDecoder.DecodeString(-1820033655);
		string messageBody = null;

		try
		{
			// The message is completed when TEF is disabled or once no payment is running; while
			// one runs, it is left uncompleted and redelivered after the lock expires.
			messageBody = message.GetBody<string>();

			LogHelper.Trace(StringDecoder.DecodeString(-1820033619), new LogValue<string>(messageBody));

			RaisePropertyChanged(() => TefAutomaticoAtivo);

			if (!Aplicacao.TefAutomaticoAtivo)
			{
				await tefQueueClient.CompleteAsync(message.SystemProperties.LockToken);
				LogHelper.Error(StringDecoder.DecodeString(-1820033607) + messageBody);
				return;
			}

			if (Aplicacao.PagamentoExternoInProcess)
			{
				LogHelper.Trace(StringDecoder.DecodeString(-1820033681) + messageBody);
				return;
			}

			await tefQueueClient.CompleteAsync(message.SystemProperties.LockToken);
		}
		catch (Exception ex)
		{
			// A failure to read or complete the message stops here, before any database work.
			LogHelper.Error(StringDecoder.DecodeString(-1820033773), ex);
			return;
		}

		try
		{
			try
			{
				using (ISession session = NHibernateHelper.OpenSession())
				{
					if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
					{
						MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
						LogHelper.Trace(StringDecoder.DecodeString(-1820033850));
						Environment.Exit(-1);
					}

					Aplicacao.PagamentoExternoInProcess = true;

					var json = JsonConvert.DeserializeObject<JObject>(messageBody);

					if (json[StringDecoder.DecodeString(-1820033911)] == null)
					{
						LogHelper.Trace(StringDecoder.DecodeString(-1820033904) + messageBody);
						return;
					}

					var gartaFenPagamentoExterno = JsonConvert.DeserializeObject<SDKGartaFen.Entities.GartaFenPagamentoExterno>(
						json[StringDecoder.DecodeString(-1820033911)].ToString(),
						new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });

					var pagamentoExternoDAO = new PagamentoExternoDAO(session);

					// A local payment with the same id is deleted and rebuilt from the message, so
					// a redelivered or repeated request replaces the stored copy instead of adding
					// a second one.
					PagamentoExterno pagamentoExterno = pagamentoExternoDAO.GetById(gartaFenPagamentoExterno.id);
					if (pagamentoExterno != null)
					{
						pagamentoExternoDAO.Delete(pagamentoExterno);
					}

					pagamentoExterno = PagamentoExterno.Create(gartaFenPagamentoExterno);

					// When the message names a terminal, that terminal must already be in the
					// local database; if not, the app shows a dialog, starts a new copy of its own
					// executable and exits.
					if (json[StringDecoder.DecodeString(-1820033911)][StringDecoder.DecodeString(-1820033958)] != null)
					{
						var gartaFenTerminal = JsonConvert.DeserializeObject<SDKGartaFen.Entities.GartaFenTerminal>(
							json[StringDecoder.DecodeString(-1820033911)][StringDecoder.DecodeString(-1820033958)][StringDecoder.DecodeString(-1820033946)].ToString());

						var terminalDAO = new TerminalDAO(session);
						var terminal = terminalDAO.GetById(gartaFenTerminal.id);

						if (terminal is null)
						{
							LogHelper.Trace(string.Format(StringDecoder.DecodeString(-1820033931), gartaFenTerminal.id));

							MessageDialog.Show(dialogTitle, StringDecoder.DecodeString(-1820033993) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820034052) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820034178), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

							Process.Start(Application.ResourceAssembly.Location);
							Environment.Exit(-1);
						}

						pagamentoExterno.TerminalId = terminal.Id;
					}

					// A sale intent carried by the message is always inserted as new, and the
					// payment is linked to it.
					if (gartaFenPagamentoExterno.intencaoVenda != null)
					{
						var intencaoVendaDAO = new IntencaoVendaDAO(session);
						var intencaoVenda = IntencaoVenda.Create(gartaFenPagamentoExterno.intencaoVenda);
						intencaoVendaDAO.Insert(intencaoVenda);
						intencaoVenda.Add(pagamentoExterno);
					}

					// The original payment, which refunds read their original transaction data
					// from, is replaced the same way as the main one and linked before the main
					// payment is inserted.
					if (gartaFenPagamentoExterno.pagamentoExternoOriginal != null)
					{
						var pagamentoExternoOriginal = pagamentoExternoDAO.GetById(gartaFenPagamentoExterno.pagamentoExternoOriginal.id);
						if (pagamentoExternoOriginal != null)
						{
							pagamentoExternoDAO.Delete(pagamentoExternoOriginal);
						}

						pagamentoExternoOriginal = PagamentoExterno.CreatePagamentoExternoOriginal(gartaFenPagamentoExterno.pagamentoExternoOriginal);
						pagamentoExternoDAO.Insert(pagamentoExternoOriginal);
						pagamentoExterno.PagamentoExternoOriginal = pagamentoExternoOriginal;
					}

					pagamentoExternoDAO.Insert(pagamentoExterno);
				}
			}
			catch (Exception ex)
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820033773), ex);
			}
		}
		finally
		{
			Aplicacao.PagamentoExternoInProcess = false;
		}
	}

	/// <summary>
	/// Called by the Service Bus client for receive errors on either queue. A socket error in the
	/// inner exception is shown on the indicator of the queue whose entity path matches, and an
	/// exception with no inner exception marks the connection lost on both. Then, while retryCount
	/// is at most three, it asks RecreateQueues to recover.
	/// </summary>
	private Task HandleQueueException(ExceptionReceivedEventArgs args)
	{
		if (args.ExceptionReceivedContext != null)
		{
			LogHelper.Error(string.Format(StringDecoder.DecodeString(-1820047931), args.ExceptionReceivedContext.Action, args.ExceptionReceivedContext.Endpoint, args.ExceptionReceivedContext.EntityPath, args.ExceptionReceivedContext.ClientId));
		}

		if (args.Exception.InnerException != null)
		{
			if (args.Exception.InnerException is SocketException socketException)
			{
				LogHelper.Error(string.Format(StringDecoder.DecodeString(-1820047950), socketException.ErrorCode, socketException.Message, socketException.SocketErrorCode.ToString(), socketException));

				if (args.ExceptionReceivedContext != null)
				{
					// The entity path tells the two queues apart; a socket error from any other
					// path is only logged.
					if (args.ExceptionReceivedContext.EntityPath.Equals(Aplicacao.TerminalFisicoTefQueueName))
					{
						tefErrorMessage = string.Format(StringDecoder.DecodeString(-1820048076), socketException.ErrorCode, socketException.SocketErrorCode.ToString());
						RaisePropertyChanged(() => TefAutomaticoAtivo);
					}
					else if (args.ExceptionReceivedContext.EntityPath.Equals(Aplicacao.TerminalFisicoImpressaoQueueName))
					{
						printingErrorMessage = string.Format(StringDecoder.DecodeString(-1820048076), socketException.ErrorCode, socketException.SocketErrorCode.ToString());
						RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
					}
				}
			}
			else
			{
				LogHelper.Error(StringDecoder.DecodeString(-1820048169), args.Exception.InnerException);
			}
		}
		else
		{
			// With no inner exception both indicators turn red and stay so until RecreateQueues
			// succeeds.
			connectionLost = true;
			RaisePropertyChanged(() => TefAutomaticoAtivo);
			RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
		}

		// Counting example: the first four errors reach RecreateQueues with retryCount 0 to 3; the
		// fourth raises it to 4, which starts the retry timer, and later errors skip recovery
		// until that timer or a successful recreation sets it back to 0.
		if (retryCount <= 3)
		{
			RecreateQueues();
		}

		LogHelper.Error(StringDecoder.DecodeString(-1820048141), args.Exception);

		return Task.CompletedTask;
	}

	/// <summary>
	/// Tells the user, then asks the server to recreate this terminal's queues. A call made while a
	/// recreation runs is ignored, and every other call raises the attempt count, even while the
	/// retry timer is pending. Success clears the lost-connection state and the count; a non-200
	/// answer or an exception shows an error and leaves the count as it is.
	/// </summary>
	private void RecreateQueues()
	{
		if (recreatingQueues)
		{
			return;
		}

		retryCount++;

		if (retryTimer != null)
		{
			return;
		}

		if (retryCount > 3)
		{
			StartRetryTimer();
			return;
		}

		try
		{
			recreatingQueues = true;

			MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820048238) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820048373) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820048411), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

			// Only a 200 from the server counts as success.
			if (_sdkGartaFen.TerminalFisicoRecriarFilas(Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisico.Id).StatusCode != 200)
			{
				MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820048449) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820048537), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Error, false);
			}
			else
			{
				connectionLost = false;
				RaisePropertyChanged(() => TefAutomaticoAtivo);
				RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
				retryCount = 0;

				MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820048683), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Information, false);
			}

			recreatingQueues = false;
		}
		catch (Exception)
		{
			recreatingQueues = false;

			MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820048449) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820048537), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Error, false);
		}
	}

	/// <summary>
	/// One-shot timer: AutoReset false and a 60000 ms interval make it fire once, a minute later,
	/// into OnRetryTimerElapsed.
	/// </summary>
	private void StartRetryTimer()
	{
		retryTimer = new Timer();

		MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820048716) + Environment.NewLine + Environment.NewLine + StringDecoder.DecodeString(-1820048872), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

		retryTimer.AutoReset = false;

		retryTimer.Interval = 60000;

		retryTimer.Enabled = true;

		retryTimer.Elapsed += OnRetryTimerElapsed;
	}

	/// <summary>
	/// Clears both the count and the timer reference, so the next queue error starts a fresh series
	/// of up to three recreations.
	/// </summary>
	private void ResetRetryTimer()
	{
		retryCount = 0;
		retryTimer = null;
	}

	/// <summary>
	/// Loads the card library's parameter lists for one payment and returns the operation to run.
	/// The payment id, sale intent id and reference go in as merchant data 1 to 3. Sales add
	/// amounts and card options, refunds add the original transaction data, and digital wallet
	/// payments run the admin operation; an unknown type returns PWOPER_NULL. The acquirer name is
	/// always sent in upper case.
	/// </summary>
	private PWOPER BuildPaymentOperation(PagamentoExterno pagamentoExterno, BO.GartaFen.Entities.Terminal terminal)
	{
		PWOPER operacao = PWOPER.PWOPER_NULL;

		Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA1, ConvertEx.ToStringNullSafe(pagamentoExterno.Id, false));

		if (pagamentoExterno.IntencaoVenda != null)
		{
			Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA2, ConvertEx.ToStringNullSafe(pagamentoExterno.IntencaoVenda.Id, false));
			if (!String.IsNullOrEmpty(pagamentoExterno.IntencaoVenda.Referencia))
			{
				Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA3, ConvertEx.ToStringNullSafe(pagamentoExterno.IntencaoVenda.Referencia, false));
			}
		}

		switch (pagamentoExterno.Tipo)
		{
			case TipoVenda:
				this.AddPaymentParams(pagamentoExterno);
				operacao = PWOPER.PWOPER_SALE;
				break;

			case TipoReembolso:
				string recebido;
				this.AddPaymentDataSources(pagamentoExterno, out recebido);
				operacao = PWOPER.PWOPER_SALEVOID;
				var adquirente = pagamentoExterno.Adquirente;
				// CheckVoidType may rewrite the acquirer through ref, which is written back to the
				// payment, and may choose another void operation; a null result keeps
				// PWOPER_SALEVOID.
				var check = Common.Util.PWHelper.CheckVoidType(ref adquirente);
				pagamentoExterno.Adquirente = adquirente;
				if (check != null)
				{
					operacao = check.Value;
				}
				break;

			case TipoCarteiraDigital:
				operacao = PWOPER.PWOPER_ADMIN;
				break;

			default:
				break;
		}

		if (!String.IsNullOrEmpty(pagamentoExterno.Adquirente))
		{
			Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_AUTHSYST, pagamentoExterno.Adquirente.ToUpper());
		}

		// Except for refunds, the merchant id is the person's CpfCnpj, replaced by the terminal's
		// IdentificadorTef when that is set, with dots, dashes and slashes removed:
		// 11.222.333/0001-44 is sent as 11222333000144.
		if (pagamentoExterno.Tipo != TipoReembolso)
		{
			var retornoCpfCnpj = pagamentoExterno.Pessoa.CpfCnpj;
			if (terminal != null && !string.IsNullOrEmpty(terminal.IdentificadorTef))
			{
				retornoCpfCnpj = terminal.IdentificadorTef;
			}
			Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHCNPJCPF, retornoCpfCnpj.Replace(".", string.Empty).Replace("-", string.Empty).Replace("/", string.Empty));
		}

		return operacao;
	}

	/// <summary>
	/// Adds sale parameters; without a sale intent only the fixed currency and data-source entries
	/// are added. The total drops commas and dots, so a value printing as 12,50 is sent as 1250.
	/// </summary>
	private void AddPaymentParams(PagamentoExterno pagamentoExterno)
	{
		Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_BOARDINGTAX, "2");
		Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_TIPAMOUNT, "2");

		Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CURRENCY, StringDecoder.DecodeString(-1820048905));
		Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CURREXP, StringDecoder.DecodeString(-1820057909));

		if (pagamentoExterno.IntencaoVenda != null)
		{
			Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_TOTAMNT, pagamentoExterno.IntencaoVenda.ValorFinalFormat.ToString().Replace(",", string.Empty).Replace(".", string.Empty));
			// FormaPagamentoId picks the payment and card type codes: 21 and 32 give 1 and 1, 22
			// and 33 give 1 and 2, 23 gives 1 and 4, 25 gives payment type 8 alone, and 20, 24 or
			// any other id add neither.
			switch (pagamentoExterno.IntencaoVenda.FormaPagamentoId)
			{
				case 21:
				case 32:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 1.ToString());
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, 1.ToString());
					break;

				case 22:
				case 33:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 1.ToString());
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, 2.ToString());
					break;

				case 23:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 1.ToString());
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, 4.ToString());
					break;

				case 25:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 8.ToString());
					break;

				case 20:
				case 24:
					break;
			}

			// FinType 8 wins outright; otherwise the first match applies: one installment or
			// FinType 1 gives 1, TipoParcelamento 1 or FinType 2 gives 2, TipoParcelamento 2 or
			// FinType 4 gives 4, and no match adds no finance type. Three installments with
			// TipoParcelamento 2 and no FinType give 4.
			if (pagamentoExterno.FinType == 8)
			{
				Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_FINTYPE, 8.ToString());
			}
			else
			{
				if (pagamentoExterno.IntencaoVenda.QuantidadeParcelas == 1 ||
					pagamentoExterno.FinType == 1)
				{
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_FINTYPE, 1.ToString());
				}
				else if (pagamentoExterno.TipoParcelamento == 1 ||
						pagamentoExterno.FinType == 2)
				{
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_FINTYPE, 2.ToString());
				}
				else if (pagamentoExterno.TipoParcelamento == 2 ||
						pagamentoExterno.FinType == 4)
				{
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_FINTYPE, 4.ToString());
				}
			}

			// The installment count is sent for every form except 20.
			if (pagamentoExterno.IntencaoVenda.FormaPagamentoId != 20)
			{
				Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_INSTALLMENTS, pagamentoExterno.IntencaoVenda.QuantidadeParcelas.ToString());
			}
		}
	}

	/// <summary>
	/// Fills refund parameters: the configured management user, the sale intent's amount both as
	/// original amount and as total, the same payment and card type table as for sales, and, when
	/// an original payment exists, its acquirer, date and references. The out value is VIRTMERCH
	/// from the original acquirer response, or null when there is no original payment, no response
	/// or no such value.
	/// </summary>
	private void AddPaymentDataSources(PagamentoExterno pagamentoExterno, out string recebido)
	{
		recebido = null;
		Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_AUTHMNGTUSER, appConfigValue);
		if (pagamentoExterno.IntencaoVenda != null)
		{
			Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_TRNORIGAMNT, pagamentoExterno.IntencaoVenda.ValorFinalFormat.ToString().Replace(",", string.Empty).Replace(".", string.Empty));
			Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_TOTAMNT, pagamentoExterno.IntencaoVenda.ValorFinalFormat.ToString().Replace(",", string.Empty).Replace(".", string.Empty));
			switch (pagamentoExterno.IntencaoVenda.FormaPagamentoId)
			{
				case 21:
				case 32:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 1.ToString());
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, 1.ToString());
					break;

				case 22:
				case 33:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 1.ToString());
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, 2.ToString());
					break;

				case 23:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 1.ToString());
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, 4.ToString());
					break;

				case 25:
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, 8.ToString());
					break;

				case 24:
				default:
					break;
			}
		}

		if (pagamentoExterno.PagamentoExternoOriginal != null)
		{
			if (!String.IsNullOrEmpty(pagamentoExterno.PagamentoExternoOriginal.Adquirente))
			{
				Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_AUTHSYST, pagamentoExterno.PagamentoExternoOriginal.Adquirente.ToUpper());
			}

			// A missing acquirer date is sent as DateTime.MinValue in yyyyMMddHHmmss form, which
			// is 00010101000000.
			Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_TRNORIGDATE,
				pagamentoExterno.PagamentoExternoOriginal.DataAdquirente.HasValue
					? pagamentoExterno.PagamentoExternoOriginal.DataAdquirente.Value.ToString("yyyyMMddHHmmss")
					: DateTime.MinValue.ToString("yyyyMMddHHmmss"));

			// The stored acquirer response is read as key/value text: AUTLOCREF becomes the
			// original local reference, AUTEXTREF the original NSU, and VIRTMERCH is added to both
			// lists.
			var respostaAdquirente = pagamentoExterno.PagamentoExternoOriginal.RespostaAdquirente;
			if (!String.IsNullOrEmpty(respostaAdquirente))
			{
				var pagamentoExternoOriginalLocRef =
					KeyValueExtensions.GetValue(respostaAdquirente, PWINFO.PWINFO_AUTLOCREF);
				if (!string.IsNullOrEmpty(pagamentoExternoOriginalLocRef))
				{
					Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_TRNORIGLOCREF, pagamentoExternoOriginalLocRef);
				}

				var pagamentoExternoOriginalNsu =
					KeyValueExtensions.GetValue(respostaAdquirente, PWINFO.PWINFO_AUTEXTREF);
				if (!string.IsNullOrEmpty(pagamentoExternoOriginalNsu))
				{
					Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_TRNORIGNSU, pagamentoExternoOriginalNsu);
				}

				recebido = KeyValueExtensions.GetValue(respostaAdquirente, PWINFO.PWINFO_VIRTMERCH);
				if (!string.IsNullOrEmpty(recebido))
				{
					Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_VIRTMERCH, recebido);
					Zenriria.Lib.Services.Fluxos.ParamsAdd(PWINFO.PWINFO_VIRTMERCH, recebido);
				}

				if (!string.IsNullOrEmpty(pagamentoExternoOriginalNsu))
				{
					Zenriria.Lib.Services.Fluxos.ParamsFonteDadosAdd(PWINFO.PWINFO_TRNORIGNSU, pagamentoExternoOriginalNsu);
				}
			}
		}
	}

	/// <summary>
	/// Shows the card result to the user; an empty message shows nothing. Success and both
	/// confirmed codes show the text as it is, the protection error code adds the RESULTID value
	/// from the received data between two fixed texts, and any other code is formatted together
	/// with its number.
	/// </summary>
	private void AddTransactionResult(short error, string mensagem, string tef_recebido)
	{
		string endMensagem;
		PGWebHelper pgWebHelper = new PGWebHelper();

		if (String.IsNullOrEmpty(mensagem)) return;

		string terminalId = KeyValueExtensions.GetValue(tef_recebido, PWINFO.PWINFO_RESULTID);

		string mens = mensagem;

		if (error == ResultadoConfirmado || error == ResultadoConfirmadoOffline || error == ResultadoSucesso)
		{
			endMensagem = mens;
		}
		else if (error == ResultadoErroProtecao)
		{
			endMensagem = mens + StringDecoder.DecodeString(-1820049002) + terminalId + StringDecoder.DecodeString(-1820048992);
		}
		else
		{
			endMensagem = String.Format(StringDecoder.DecodeString(-1820048968), mens, error);
		}
		pgWebHelper.ShowMessage(endMensagem);
	}

	/// <summary>
	/// Builds the text stored as a record's Recebido: the raw card output, then a line with
	/// AUTLOCREF and a line with the execution return, or -1 when there is none. Keys the output
	/// lacks are appended with empty values: AUTHSYST always, INSTALLMENTS for sales and AUTEXTREF
	/// for wallet payments.
	/// </summary>
	private string BuildReceiptText(PagamentoExterno pagamentoExterno, string recebido)
	{
		StringBuilder resultado = new StringBuilder();
		resultado.Append(recebido);
		resultado.AppendLine(String.Format(StringDecoder.DecodeString(-1820049081), KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_AUTLOCREF)));
		resultado.AppendLine(String.Format(StringDecoder.DecodeString(-1820049047), Zenriria.Lib.Services.Fluxos.RetExecTransac.GetValueOrDefault(-1)));

		if (KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_AUTHSYST) == null)
		{
			resultado.AppendLine(String.Format("{0}={1}", PWINFO.PWINFO_AUTHSYST, String.Empty));
		}

		// When RESULTMSG is present but empty and CNCPPMSG has text, CNCPPMSG is masked with the
		// pattern below, which keeps the first character of an address-like text and hides the
		// rest of the part before the at-sign; every occurrence of the RESULTMSG key name is then
		// replaced by that key, =, and the masked text.
		if (KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_RESULTMSG) != null && KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_RESULTMSG) == String.Empty &&
			!String.IsNullOrEmpty(KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_CNCPPMSG)))
		{
			var obfuscatedEmail = Regex.Replace(KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_CNCPPMSG),
				@"(^[a-zA-Z0-9_.+-])[a-zA-Z0-9_.+-]+(.*@.*$)", @"$1x...@$2");

			resultado = resultado.Replace(String.Format("{0}", PWINFO.PWINFO_RESULTMSG.ToString()),
				String.Format("{0}={1}", PWINFO.PWINFO_RESULTMSG.ToString(), obfuscatedEmail));
		}

		if (pagamentoExterno.Tipo == TipoVenda)
		{
			if (KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_INSTALLMENTS) == null)
			{
				resultado.AppendLine(String.Format("{0}={1}", PWINFO.PWINFO_INSTALLMENTS, String.Empty));
			}
		}
		else if (pagamentoExterno.Tipo == TipoCarteiraDigital)
		{
			if (KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_AUTEXTREF) == null)
			{
				resultado.AppendLine(String.Format("{0}={1}", PWINFO.PWINFO_AUTEXTREF, String.Empty));
			}
		}
		return resultado.ToString();
	}

	private void EnableMonitoring()
	{
		monitoringActive = true;
	}

	/// <summary>
	/// Stops the reconnect timer, except on AppPGWebLib terminals where it is left alone, and
	/// clears monitoringActive, so CheckConnection does nothing until StartReconnectTimer restarts
	/// the timer and it fires.
	/// </summary>
	public void PauseMonitoring()
	{
		Zenriria.Lib.Helpers.Log.PrintThread("AutomacaoPausarTarefaAgendada()");

		if (!Aplicacao.TerminalFisicoIsAppPGWebLib) ReconnectTimer.Stop();

		monitoringActive = false;
	}

	/// <summary>
	/// Creates the repeating 300000 ms timer once and starts it; later calls only start it again,
	/// so restarting after a pause never adds a second handler.
	/// </summary>
	public void StartReconnectTimer()
	{
		Zenriria.Lib.Helpers.Log.PrintThread("StartActionTrancacao()");

		if (ReconnectTimer is null)
		{
			ReconnectTimer = new Timer();

			ReconnectTimer.AutoReset = true;

			ReconnectTimer.Interval = 300000;

			ReconnectTimer.Elapsed += OnMonitorTimerElapsed;

			ReconnectTimer.Enabled = true;
		}

		ReconnectTimer.Start();
	}

	/// <summary>
	/// Same create-once pattern as StartReconnectTimer, so the Elapsed handler is attached only
	/// once however often the print timer is restarted.
	/// </summary>
	public void StartPrintQueueTimer()
	{
		Zenriria.Lib.Helpers.Log.PrintThread("ReceberAgendamento()");

		if (PrintQueueTimer is null)
		{
			PrintQueueTimer = new Timer();

			PrintQueueTimer.AutoReset = true;

			if (Aplicacao.TerminalFisicoIsQuadaNex)
			{
				PrintQueueTimer.Interval = 500;
			}
			else
			{
				PrintQueueTimer.Interval = 1000;
			}

			PrintQueueTimer.Elapsed += OnTimerElapsed;

			PrintQueueTimer.Enabled = true;
		}

		PrintQueueTimer.Start();
	}

	/// <summary>
	/// Acts only while monitoring is active, and first stops the print timer and pauses monitoring.
	/// If AppUpdater.ShouldReconnect agrees, it resets the reconnect attempts and runs
	/// RunExternalPayment; otherwise it checks for a pending install. Both paths restart the print
	/// timer, and the reconnect timer except on AppPGWebLib terminals.
	/// </summary>
	public void CheckConnection()
	{
		if (monitoringActive)
		{
			StopPrintQueueTimer();

			PauseMonitoring();

			if (AppUpdater.ShouldReconnect())
			{
				Aplicacao.TentativasReconexao = 0;

				RunExternalPayment();

				StartPrintQueueTimer();

				if (!Aplicacao.TerminalFisicoIsAppPGWebLib) StartReconnectTimer();

				return;
			}

			AppUpdater2.CheckPendingInstall(RaiseRequestClose);

			StartPrintQueueTimer();

			if (!Aplicacao.TerminalFisicoIsAppPGWebLib) StartReconnectTimer();
		}
	}

	/// <summary>
	/// Leaves the timer running on the application-start instance, where isStartup is true.
	/// </summary>
	public void StopPrintQueueTimer()
	{
		Zenriria.Lib.Helpers.Log.PrintThread("ScanPausar()");

		if (!isStartup) PrintQueueTimer.Stop();
	}

	/// <summary>
	/// Runs from the interactive constructor in this order: statistics in the background, the
	/// update check below, payment state refresh, file clean-up, terminal sync, then both timers.
	/// </summary>
	private void RunStartupSequence()
	{
		TaskGate.Run(LogicaEstatistica.EnviaEstatistica, _sdkGartaFen, Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);

		// The update check is forced for GartaFen terminals, after more than three reconnect
		// attempts, right after an app update, or when a mandatory update has no schedule. A
		// failed check exits.
		if (Aplicacao.TerminalFisicoIsGartaFen
			|| Aplicacao.TentativasReconexao > 3
			|| Aplicacao.IsAtualizacaoApp
			|| (Aplicacao.ExisteAtualizacaoObrigatoria && !Aplicacao.ExisteAgendamento))
		{
			if (!AppUpdater.CheckForAppUpdate(_sdkGartaFen, RaiseRequestClose, true))
			{
				Environment.Exit(-1);
			}
		}

		PaymentStateHelper.Refresh();

		FileHelper.CleanUp();

		SyncTerminalsFromServer();

		StartPrintQueueTimer();

		StartReconnectTimer();
	}

	/// <summary>
	/// Starts the background update check when CanRunTransaction allows it. The in-process flag is
	/// raised only around these steps and cleared when they return; the background task itself is
	/// tracked only through ProcessingTask.
	/// </summary>
	private void RunExternalPayment()
	{
		if (!CanRunTransaction())
		{
			LogHelper.Trace(String.Format("PagamentoIndicarEmOperacao() - Nao foi executado"));
			return;
		}

		StopPrintQueueTimer();

		Aplicacao.PagamentoExternoInProcess = true;

		TaskGate.Run(LogicaEstatistica.EnviaEstatistica, _sdkGartaFen, Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);

		StartBackgroundProcessing();

		PaymentStateHelper.Refresh();

		FileHelper.CleanUp();

		StartPrintQueueTimer();

		if (!Aplicacao.TerminalFisicoIsAppPGWebLib) StartReconnectTimer();

		Aplicacao.PagamentoExternoInProcess = false;
	}

	/// <summary>
	/// The task is kept in the static ProcessingTask, which CanRunTransaction and QueuePaymentCheck
	/// consult before starting more work.
	/// </summary>
	private void StartBackgroundProcessing()
	{
		LogHelper.Trace("Inicializando de Thread AutomacaoReceberRequisicoesAsync()");

		ProcessingTask = Task.Factory.StartNew(RunBackgroundCheck);
	}

	/// <summary>
	/// Only ResultadoProtecaoBloqueada sets the blocked flag, and any other result clears it. The
	/// indicators are refreshed on the dispatcher every time, but the server gets the new Ativo or
	/// Bloqueado status only when the flag actually changed: unblocked followed by -2415 reports
	/// Bloqueado, and a second -2415 reports nothing.
	/// </summary>
	private void SetProtectionBlocked(int statusPG)
	{
		bool mudancaDeStatus = false;

		if (statusPG == ResultadoProtecaoBloqueada)
		{
			if (!Aplicacao.BloqueadaProtecao)
			{
				mudancaDeStatus = true;
			}

			Aplicacao.BloqueadaProtecao = true;
		}
		else
		{
			if (Aplicacao.BloqueadaProtecao)
			{
				mudancaDeStatus = true;
			}

			Aplicacao.BloqueadaProtecao = false;
		}

		// RefreshUiAsync is async void, so Invoke returns once it reaches its first await, not
		// when the queues have been checked again.
		System.Windows.Application.Current.Dispatcher.Invoke(new Action(RefreshUiAsync));

		if (mudancaDeStatus)
		{
			SDKGartaFen.Entities.TerminalFisicoInsertRequest request = new SDKGartaFen.Entities.TerminalFisicoInsertRequest()
			{
				id = Aplicacao.TerminalFisicoId,

				tipo = Aplicacao.TerminalFisicoTipo,

				nome = Aplicacao.TerminalFisicoNome,

				obs = "Verificando serviços disponíveis...",

				AtualizacaoStatus = true,

				status = Aplicacao.BloqueadaProtecao
					? TerminalFisicoStatus.Bloqueado.ToString()
					: TerminalFisicoStatus.Ativo.ToString(),

				usaPinPad = Aplicacao.TerminalFisicoUsaPinPad?.ToString(),

				habilitaAcataDesfazimento = Aplicacao.TerminalFisicoHabilitaAcataDesfazimento?.ToString(),

				habTecladoVirtual = Aplicacao.TerminalFisicoHabTecladoVirtual?.ToString()
			};

			_sdkGartaFen.TerminalFisicoInsert(Aplicacao.TerminalFisicoKey, request);
		}
	}

	/// <summary>
	/// Sends the full terminal description with status Ativo, or Bloqueado when protection is
	/// blocked, whatever was reported before.
	/// </summary>
	private void SendTerminalStatus()
	{
		SDKGartaFen.Entities.TerminalFisicoInsertRequest request = new SDKGartaFen.Entities.TerminalFisicoInsertRequest()
		{
			id = Aplicacao.TerminalFisicoId,

			tipo = Aplicacao.TerminalFisicoTipo,

			nome = Aplicacao.TerminalFisicoNome,

			obs = "Verificando serviços disponíveis...",

			AtualizacaoStatus = true,

			status = !Aplicacao.BloqueadaProtecao
					? TerminalFisicoStatus.Ativo.ToString()
					: TerminalFisicoStatus.Bloqueado.ToString(),

			usaPinPad = Aplicacao.TerminalFisicoUsaPinPad?.ToString(),

			habilitaAcataDesfazimento = Aplicacao.TerminalFisicoHabilitaAcataDesfazimento?.ToString(),

			habTecladoVirtual = Aplicacao.TerminalFisicoHabTecladoVirtual?.ToString()
		};
		_sdkGartaFen.TerminalFisicoInsert(Aplicacao.TerminalFisicoKey, request);
	}

	private void QueuePaymentCheck()
	{
		// && binds tighter than ||, so this skips when a processing task is still running, when a
		// payment is running, or when a GartaFen terminal is offline.
		if (ProcessingTask != null
			&& !ProcessingTask.IsCompleted
			|| Aplicacao.PagamentoExternoInProcess
			|| (!GartaFenAtivo && Aplicacao.TerminalFisicoIsGartaFen))
		{
			return;
		}

		// The check runs on a pool thread and becomes the new ProcessingTask, so later calls skip
		// until it ends.
		ProcessingTask = Task.Factory.StartNew(RunPaymentCheck);
	}

	/// <summary>
	/// On GartaFen terminals it loads one unfinished payment, if any, and drives it through
	/// ProcessPendingPayment, which returns at once for null. On QuadaNex terminals it then looks
	/// for a request file.
	/// </summary>
	private void CheckPendingPayments()
	{
		if (Aplicacao.TerminalFisicoIsGartaFen)
		{
			using (var session = NHibernateHelper.OpenSession())
			{
				if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
				{
					MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

					LogHelper.Trace("PagamentoExternoVerificarStatus() - Envio de Estatística - Result False");

					Environment.Exit(-1);
				}

				PagamentoExterno pagamentoExterno = new PagamentoExternoDAO(session).GetNaoFinalizado();

				if (pagamentoExterno != null)
				{
					PaymentStateHelper.ContinuePayment();
				}

				// The session stays open for the whole status loop, so every handler saves through
				// the same session.
				ProcessPendingPayment(pagamentoExterno, session);
			}
		}

		if (Aplicacao.TerminalFisicoIsQuadaNex)
		{
			ProcessQuadaNexFile();
		}
	}

	/// <summary>
	/// Drives one payment through its local status values until it reaches StatusFinalizado or an
	/// exception ends the loop. Each pass calls one handler, which normally moves the status
	/// forward and saves; a handler that returns without a change makes the next pass repeat the
	/// same step. Monitoring and the print timer are paused while it runs, and the finally clears
	/// the in-process flag and restarts both timers on every exit.
	/// </summary>
	private void ProcessPendingPayment(PagamentoExterno pagamentoExterno, ISession session)
	{
		try
		{
			if (pagamentoExterno == null)
			{
				return;
			}

			PauseMonitoring();

			StopPrintQueueTimer();

			Aplicacao.PagamentoExternoInProcess = true;

			var counter = 0;

			while (true)
			{
				LogHelper.Trace("PagamentoExternoContingenciaQuadaNex()", new Triple<int, string, int>(counter, pagamentoExterno.ToString(), pagamentoExterno.ContadorRequisicaoServidor));

				// Each pass shows the current local status text on the payment indicator;
				// StatusFinalizado clears it.
				TefStatusTransacao = pagamentoExterno.PagamentoExternoStatusLocalString;

				// ContadorRequisicaoServidor rises with each server answer the handlers receive,
				// so a repeated step reaches this limit. The count is reset, and after a
				// five-second pause and a dialog the terminal is checked on the server: a 401
				// resets the app and exits, anything else goes to CheckReturnCode.
				if (pagamentoExterno.ContadorRequisicaoServidor > Aplicacao.PagamentoExternoQtdeMaxReqServidor)
				{
					pagamentoExterno.ContadorRequisicaoServidor = 0;

					Common.Log.LogHelper.Error(String.Format("PagamentoExternoContingenciaQuadaNex() - ContadorPagamentoExterno -  Foram realizadas muitas tentativas"));

					Thread.Sleep(5000);

					MessageDialog.Show(Aplicacao.NomeVersao, "Foram realizadas muitas tentativas consulte a página de suporte", false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

					var result = _sdkGartaFen.TerminalFisicoGetById(Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisico.Id);

					if (result.StatusCode == 401)
					{
						Common.Log.LogHelper.Error("PagamentoExternoContingenciaQuadaNex() - Terminal Físico UnAuthorized");

						MessageDialog.Show(Aplicacao.NomeVersao, "Terminal não autorizado, impossível realizar operação.", false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

						AppUpdater.ResetAndExit();
					}
					else
					{
						AppUpdater.CheckReturnCode(result.TerminalFisico.Status);
					}
				}

				// Status values step by five, from 0 to 60, and normally only move forward. The
				// exception is ConfirmPaymentWithQuadaNex, which can send the payment back to
				// StatusExecutaTef so the card runs again.
				switch (pagamentoExterno.PagamentoExternoStatusLocal)
				{
					case StatusBuscaServidor:
						MarkPaymentStarted(pagamentoExterno, session);
						break;

					case StatusIniciaPagamento:
						SetPaymentInOperation(pagamentoExterno, session);
						break;

					case StatusValidaLocal:
						MarkPaymentAwaitingTef(pagamentoExterno, session);
						break;

					case StatusExecutaTef:
						RunTefTransaction(pagamentoExterno, session);
						break;

					case StatusTefExecutado:
						MarkPaymentAwaitingConfirmation(pagamentoExterno, session);
						break;

					case StatusIniciaConfirmacao:
						ConfirmPaymentWithQuadaNex(pagamentoExterno, session);
						break;

					case StatusIniciaFinalizacao:
						FinalizePayment(pagamentoExterno, session);
						break;

					case StatusFinalizacaoEnviada:
						CheckTransactionResult(pagamentoExterno, session);
						break;

					case StatusConfirmaTef:
						ConfirmTefPayment(pagamentoExterno, session);
						break;

					case StatusTefConfirmado:
						CompletePayment(pagamentoExterno, session);
						break;

					// Clears the indicator and restarts the timers before returning; the finally
					// then does the same again.
					case StatusFinalizado:
						TefStatusTransacao = null;
						Aplicacao.PagamentoExternoInProcess = false;

						StartPrintQueueTimer();
						StartReconnectTimer();
						return;
				}
				counter++;
			}
		}
		catch (Exception ex)
		{
			Common.Log.LogHelper.Error("PagamentoExternoContingenciaQuadaNex() - ContadorPagamentoExterno", ex);
			return;
		}
		finally
		{
			Aplicacao.PagamentoExternoInProcess = false;

			StartPrintQueueTimer();
			StartReconnectTimer();
		}
	}

	/// <summary>
	/// Moves 0 to StatusIniciaPagamento and saves; there is no server call in this step.
	/// </summary>
	private void MarkPaymentStarted(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusPendente()");

		var repoPagamentoExterno = new PagamentoExternoDAO(session);

		pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaPagamento;

		repoPagamentoExterno.Update(pagamentoExterno);
	}

	/// <summary>
	/// Tells the server the payment is in operation and fills local data from its answer. A 200
	/// adds the person, sale intent and original payment where missing, copies the acquirer and
	/// installment settings and moves to StatusValidaLocal; a 400 ends the payment with the
	/// server's message. A null response or any other code returns without saving, so the step
	/// repeats on the next pass.
	/// </summary>
	private void SetPaymentInOperation(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusInicio()");
		SDKGartaFen.Entities.GartaFenPagamentoExterno gartaFenPagamentoExterno;
		BO.GartaFen.Entities.Transacao transacao = null;

		PagamentoExternoDAO repository = new PagamentoExternoDAO(session);

		if (pagamentoExterno.Transacoes != null)
			transacao = pagamentoExterno.Transacoes.Where(w => w.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.BUSCA_PE_SERVIDOR).FirstOrDefault();

		// The BUSCA_PE_SERVIDOR record is reused across retries, so repeated passes keep one
		// record holding the latest answer.
		if (transacao is null)
		{
			transacao = BO.GartaFen.Entities.Transacao.CreatePESetOperacao();

			pagamentoExterno.Add(transacao);
		}

		SDKGartaFen.Entities.PagamentoExternoRequestSetOperacao requestSetOperacao = new SDKGartaFen.Entities.PagamentoExternoRequestSetOperacao()
		{
			pagamentoExternoId = pagamentoExterno.Id
		};

		var response = _sdkGartaFen.PagamentoExternoSetEmOperacao(Aplicacao.TerminalFisicoKey, requestSetOperacao);

		if (response is null)
		{
			return;
		}
		pagamentoExterno.ContadorRequisicaoServidor++;

		switch (response.StatusCode)
		{
			case 200:
				gartaFenPagamentoExterno = response.pagamentoExterno;

				// Only missing links are filled: the person is looked up or created, and the sale
				// intent is created or updated from the server copy before the payment is added to
				// it.
				if (pagamentoExterno.Pessoa is null)
				{
					var gartaFenPessoa = gartaFenPagamentoExterno.pessoa;
					var pessoaDAO = new PessoaDAO(session);
					var pessoa = pessoaDAO.GetById(gartaFenPessoa.id);

					if (pessoa is null)
					{
						pessoa = Pessoa.Create(gartaFenPessoa);
						pessoaDAO.Insert(pessoa);
					}

					pagamentoExterno.Pessoa = pessoa;
				}

				if (pagamentoExterno.IntencaoVenda is null && gartaFenPagamentoExterno.intencaoVenda != null)
				{
					var intencaoVendaDAO = new IntencaoVendaDAO(session);
					var intencaoVenda = intencaoVendaDAO.GetById(gartaFenPagamentoExterno.intencaoVenda.id);

					if (intencaoVenda is null)
					{
						intencaoVenda = IntencaoVenda.Create(gartaFenPagamentoExterno.intencaoVenda);
						intencaoVendaDAO.Insert(intencaoVenda);
					}
					else
					{
						IntencaoVenda.Update(intencaoVenda, gartaFenPagamentoExterno.intencaoVenda);
						intencaoVendaDAO.Update(intencaoVenda);
					}
					intencaoVenda.Add(pagamentoExterno);
				}

				if (gartaFenPagamentoExterno.pagamentoExternoOriginal != null)
				{
					var pagamentoExternoOriginal = repository.GetById(gartaFenPagamentoExterno.pagamentoExternoOriginal.id);

					if (pagamentoExternoOriginal is null)
					{
						pagamentoExternoOriginal = PagamentoExterno.CreatePagamentoExternoOriginal(gartaFenPagamentoExterno.pagamentoExternoOriginal);
						repository.Insert(pagamentoExternoOriginal);
					}
					else
					{
						PagamentoExterno.UpdatePagamentoExternoOriginal(pagamentoExternoOriginal, gartaFenPagamentoExterno.pagamentoExternoOriginal);
						repository.Update(pagamentoExternoOriginal);
					}

					pagamentoExterno.PagamentoExternoOriginal = pagamentoExternoOriginal;
				}

				if (!String.IsNullOrEmpty(gartaFenPagamentoExterno.adquirente))
				{
					pagamentoExterno.Adquirente = gartaFenPagamentoExterno.adquirente.ToUpper();
				}

				pagamentoExterno.TipoParcelamento = (byte?)gartaFenPagamentoExterno.tipoParcelamento;
				pagamentoExterno.FinType = (byte?)gartaFenPagamentoExterno.finType;

				pagamentoExterno.PagamentoExternoStatusLocal = StatusValidaLocal;

				break;

			case 400:
				pagamentoExterno.PagamentoExternoStatusLocal = StatusFinalizado;

				MessageDialog.Show(StringDecoder.DecodeString(-1820045832), response.Message, false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
				break;

			default:
				return;
		}

		// The raw JSON answer and its status code are kept on the record for both 200 and 400.
		transacao.Recebido = response.CompleteJsonResponse;
		transacao.Retorno = response.StatusCode;

		repository.Update(pagamentoExterno);
	}

	/// <summary>
	/// Moves StatusValidaLocal to StatusExecutaTef and saves, with no other check.
	/// </summary>
	private void MarkPaymentAwaitingTef(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusValidacao()");

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		pagamentoExterno.PagamentoExternoStatusLocal = StatusExecutaTef;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Runs the card operation at most once per TEF record. If a TEF record already exists the card
	/// is not run; the status jumps to StatusIniciaFinalizacao and the record's text is rebuilt
	/// from a fixed string. Otherwise the terminal is found by id, or by IdentificadorTef equal to
	/// AplicacaoHelper.IpTefGet(), the operation is built, and the result text, return code and
	/// protection state are stored before the move to StatusTefExecutado.
	/// </summary>
	private void RunTefTransaction(PagamentoExterno pagamentoExterno, ISession session)
	{
		short statusFunction = 0;

		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusExecuta()");

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		BO.GartaFen.Entities.Transacao transacao = null;

		if (pagamentoExterno.Transacoes != null)
			transacao = pagamentoExterno.Transacoes.Where(w => w.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.TEF).FirstOrDefault();

		if (transacao != null)
		{
			LogHelper.Trace(" => ExecutarTefAgendado() => Já foi para Fila. Sair Finalizar");
			pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;

			transacao.Recebido = BuildReceiptText(pagamentoExterno, StringDecoder.DecodeString(-1820046039));

			pagamentoExternoDAO.Update(pagamentoExterno);

			return;
		}

		TefExecutor.Prepare();

		BO.GartaFen.Entities.Terminal terminal = null;
		TerminalDAO repTerminal = new TerminalDAO(session);
		if (pagamentoExterno.TerminalId > 0)
		{
			terminal = repTerminal.GetById(pagamentoExterno.TerminalId);
		}
		else
		{
			terminal = repTerminal.FirstOrDefault(t => t.IdentificadorTef == AplicacaoHelper.IpTefGet());
		}

		var operacao = BuildPaymentOperation(pagamentoExterno, terminal);

		if (transacao is null)
		{
			transacao = BO.GartaFen.Entities.Transacao.CreateTEFTransaction();
			pagamentoExterno.Add(transacao);
		}

		// The new TEF record is saved before the card runs, so if the process stops during Execute
		// the next run takes the existing-record branch above instead of running the card again.
		pagamentoExternoDAO.Update(pagamentoExterno);

		TefExecutor.Execute(operacao, out statusFunction);

		var recebido = TefExecutor.GetReceivedData();

		this.AddTransactionResult(statusFunction, TefExecutor.ResultMessage, recebido);

		transacao.Recebido = BuildReceiptText(pagamentoExterno, recebido);

		transacao.Retorno = Zenriria.Lib.Services.Fluxos.RetExecTransac;

		SetProtectionBlocked(statusFunction);

		pagamentoExterno.PagamentoExternoStatusLocal = StatusTefExecutado;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Moves StatusTefExecutado to StatusIniciaConfirmacao and saves.
	/// </summary>
	private void MarkPaymentAwaitingConfirmation(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusExecutado");

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaConfirmacao;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Deals with a pending earlier transaction reported in the card output. When any of the five
	/// pending fields is missing, or the server lookup fails or finds nothing, the payment moves on
	/// to StatusIniciaFinalizacao. Otherwise the pending transaction is confirmed when the first
	/// match's sale intent status is 10, 18 or 19 and undone for any other status; after a
	/// successful call the TEF record is removed and the status goes back to StatusExecutaTef, so
	/// the card runs again for this payment.
	/// </summary>
	private void ConfirmPaymentWithQuadaNex(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusConfirmacao()");

		BO.GartaFen.Entities.Transacao transacao = null;
		bool isConfirmado = false;

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		if (pagamentoExterno.Transacoes != null)
		{
			transacao = pagamentoExterno.Transacoes.Where(w => w.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.TEF).FirstOrDefault();
		}

		if (transacao is null)
		{
			pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;
			pagamentoExternoDAO.Update(pagamentoExterno);

			return;
		}

		string recebido = transacao.Recebido;

		string pendenteReqNum = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_PNDREQNUM),
			pendenteLocRef = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_PNDAUTLOCREF),
			pendenteExtRef = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_PNDAUTEXTREF),
			pendenteVirtMerch = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_PNDVIRTMERCH),
			pendenteAuthSyst = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_PNDAUTHSYST);

		if (String.IsNullOrEmpty(pendenteReqNum) || String.IsNullOrEmpty(pendenteLocRef)
			|| String.IsNullOrEmpty(pendenteExtRef)
			|| String.IsNullOrEmpty(pendenteVirtMerch)
			|| String.IsNullOrEmpty(pendenteAuthSyst))
		{
			pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;
			pagamentoExternoDAO.Update(pagamentoExterno);

			return;
		}

		// The server is searched by the pending local reference, sent as trnNsu; only the first
		// match is used.
		SDKGartaFen.Entities.PagamentoExternoRequestFilter requestFilter = new SDKGartaFen.Entities.PagamentoExternoRequestFilter()
		{
			trnNsu = pendenteLocRef
		};

		var filterResponse = _sdkGartaFen.PagamentoExternoGetByFiltros(Aplicacao.TerminalFisicoKey, requestFilter);
		if (filterResponse == null)
		{
			pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;
			pagamentoExternoDAO.Update(pagamentoExterno);

			return;
		}
		pagamentoExterno.ContadorRequisicaoServidor++;

		if (filterResponse.StatusCode == 200)
		{
			if (filterResponse.pagamentosExternos.Count == 0)
			{
				pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;
				pagamentoExternoDAO.Update(pagamentoExterno);

				return;
			}

			isConfirmado = false;

			int statusId =
				filterResponse.pagamentosExternos[0].intencaoVenda.intencaoVendaStatus.id;
			if (statusId == 10
				|| statusId == 18
				|| statusId == 19)
			{
				isConfirmado = true;
			}
			else
			{
				isConfirmado = false;
			}

			if (Zenriria.Lib.Services.PGWebLib.PW_iConfirmation(
					isConfirmado
						? ConfirmacaoAutomatica
						: DesfazimentoAutomatico,
					pendenteReqNum,
					pendenteLocRef,
					pendenteExtRef,
					pendenteVirtMerch,
					pendenteAuthSyst) != ResultadoSucesso)
			{
				pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;
				pagamentoExternoDAO.Update(pagamentoExterno);

				return;
			}

			// Removing the TEF record is what lets RunTefTransaction run the card again instead of
			// skipping to finalization.
			pagamentoExterno.Remove(transacao);

			pagamentoExterno.PagamentoExternoStatusLocal = StatusExecutaTef;

			pagamentoExternoDAO.Update(pagamentoExterno);

			return;
		}

		pagamentoExterno.PagamentoExternoStatusLocal = StatusIniciaFinalizacao;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Sends the stored card output and its unique id to the server, reusing or creating the
	/// FINALIZAR record. A 200 or 400 moves to StatusFinalizacaoEnviada and stores the response on
	/// that record; a null response or any other code returns without saving, so the call repeats
	/// on the next pass.
	/// </summary>
	private void FinalizePayment(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace(StringDecoder.DecodeString(-1820046229));

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		BO.GartaFen.Entities.Transacao transacao = null;

		if (pagamentoExterno.Transacoes != null)
			transacao = pagamentoExterno.Transacoes.FirstOrDefault(f => f.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.TEF);

		string recebido = null;

		if (transacao != null)
		{
			recebido = transacao.Recebido;
		}

		transacao = null;

		if (pagamentoExterno.Transacoes != null)
			transacao = pagamentoExterno.Transacoes.FirstOrDefault(f => f.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.FINALIZAR);

		if (transacao is null)
		{
			transacao = BO.GartaFen.Entities.Transacao.CreatePEFinalizar();
			pagamentoExterno.Add(transacao);
		}

		// The full card output is sent as quadaNexWeb, with PWINFO_UNIQUEID taken from it.
		// recebido is null when no TEF record exists.
		SDKGartaFen.Entities.PagamentoExternoRequestFinalizar requestFinalizar = new SDKGartaFen.Entities.PagamentoExternoRequestFinalizar()
		{
			idUnico = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_UNIQUEID),
			pagamentoExternoId = pagamentoExterno.Id,
			quadaNexWeb = recebido
		};

		var response = _sdkGartaFen.PagamentoExternoFinalizar(Aplicacao.TerminalFisicoKey, requestFinalizar);

		if (response is null)
		{
			return;
		}

		pagamentoExterno.ContadorRequisicaoServidor++;

		if (response.StatusCode == 200 || response.StatusCode == 400)
		{
			pagamentoExterno.PagamentoExternoStatusLocal = StatusFinalizacaoEnviada;
		}
		else
		{
			return;
		}

		transacao.Recebido = response.CompleteJsonResponse;
		transacao.Retorno = response.StatusCode;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Goes to StatusConfirmaTef when the FINALIZAR record has a return code, and to
	/// StatusFinalizado when the record is missing or has none.
	/// </summary>
	private void CheckTransactionResult(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusFinalizacao()");

		BO.GartaFen.Entities.Transacao transacaoFinalizar = null;

		if (pagamentoExterno.Transacoes != null)
			transacaoFinalizar = pagamentoExterno.Transacoes.FirstOrDefault(f => f.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.FINALIZAR);

		int? retorno = null;

		if (transacaoFinalizar != null)
		{
			retorno = transacaoFinalizar.Retorno;
		}

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		pagamentoExterno.PagamentoExternoStatusLocal = retorno.HasValue ? StatusConfirmaTef : StatusFinalizado;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// When the card output asks for confirmation, confirms or undoes the transaction through
	/// PW_iConfirmation. It confirms only when the finalize call returned 200 and the payment is a
	/// sale with intent status 10, a refund with status 20, or any wallet payment; everything else
	/// is undone. A failed call returns with the status unchanged, so the step repeats; afterwards
	/// a TEF_CONFIRMACAO record stores CNFREQ and the library's Ret, and the status moves to
	/// StatusTefConfirmado.
	/// </summary>
	private void ConfirmTefPayment(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace(StringDecoder.DecodeString(-1820046377));

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		BO.GartaFen.Entities.Transacao transacao = null;

		if (pagamentoExterno.Transacoes != null)
			transacao = pagamentoExterno.Transacoes.FirstOrDefault(f => f.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.TEF);

		if (transacao is null)
		{
			LogHelper.Trace(StringDecoder.DecodeString(-1820046439));
			return;
		}

		string recebido = transacao.Recebido;
		string confirmacaoRequerida = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_CNFREQ);

		// Any other CNFREQ value skips the library call and goes straight to recording the
		// confirmation.
		if (confirmacaoRequerida == StringDecoder.DecodeString(-1820057805))
		{
			string reqNum = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_REQNUM);
			string locRef = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_AUTLOCREF);
			string extRef = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_AUTEXTREF);
			string virtMerch = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_VIRTMERCH);
			string authSyst = KeyValueExtensions.GetValue(recebido, PWINFO.PWINFO_AUTHSYST);

			BO.GartaFen.Entities.Transacao transacaoFinalizar = null;

			if (pagamentoExterno.Transacoes != null)
				transacaoFinalizar = pagamentoExterno.Transacoes.FirstOrDefault(f => f.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.FINALIZAR);

			bool isConfirmado = false;

			if (transacaoFinalizar != null && transacaoFinalizar.Retorno.Value == 200)
			{
				var response = JsonConvert.DeserializeObject<SDKGartaFen.Entities.PagamentoExternoResponse>(transacaoFinalizar.Recebido);

				switch (pagamentoExterno.Tipo)
				{
					case TipoVenda:
						if (response.pagamentoExterno.intencaoVenda.intencaoVendaStatus.id == 10)
						{
							isConfirmado = true;
						}
						break;

					case TipoReembolso:
						if (response.pagamentoExterno.intencaoVenda.intencaoVendaStatus.id == 20)
						{
							isConfirmado = true;
						}
						break;

					case TipoCarteiraDigital:
						isConfirmado = true;
						break;
				}
			}

			if (Zenriria.Lib.Services.PGWebLib.PW_iConfirmation(
					isConfirmado ? ConfirmacaoAutomatica : DesfazimentoAutomatico,
					reqNum,
					locRef,
					extRef,
					virtMerch,
					authSyst) != ResultadoSucesso)
			{
				return;
			}
		}

		BO.GartaFen.Entities.Transacao transacaoConfirmacao = null;

		if (pagamentoExterno.Transacoes != null)
			transacaoConfirmacao = pagamentoExterno.Transacoes.FirstOrDefault(f => f.PagamentoExternoTransacaoTipo == (int)PE_TRANSACAO_TIPO.TEF_CONFIRMACAO);

		if (transacaoConfirmacao is null)
		{
			transacaoConfirmacao = BO.GartaFen.Entities.Transacao.CreateTEFConfirm();
			pagamentoExterno.Add(transacaoConfirmacao);
		}

		pagamentoExterno.PagamentoExternoStatusLocal = StatusTefConfirmado;

		transacaoConfirmacao.Recebido = String.Format("{0}={1}", PWINFO.PWINFO_CNFREQ, confirmacaoRequerida);
		transacaoConfirmacao.Retorno = (int)Zenriria.Lib.Services.Fluxos.Ret;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Last step: moves to StatusFinalizado, which ends the loop on its next pass.
	/// </summary>
	private void CompletePayment(PagamentoExterno pagamentoExterno, ISession session)
	{
		LogHelper.Trace("PagamentoExternoContingenciaQuadaNexStatusConfirmado()");

		var pagamentoExternoDAO = new PagamentoExternoDAO(session);

		pagamentoExterno.PagamentoExternoStatusLocal = StatusFinalizado;

		pagamentoExternoDAO.Update(pagamentoExterno);
	}

	/// <summary>
	/// Processes one request file. A valid request runs through the card library and, for most
	/// commands, ends with a response file; a file check error other than success or no file shows
	/// the translated error and writes an error response, and no file does nothing. The in-process
	/// flag is raised throughout, and the finally clears it and restarts the timers.
	/// </summary>
	private void ProcessQuadaNexFile()
	{
		PGTransacao pGTransacao = new PGTransacao();
		int statusFunction = ResultadoSemArquivo;
		List<Info> saida = new List<Info>();
		PGWebHelper pgWebHelper = new PGWebHelper();
		ArquivoIntPos arquivoIntPos = new ArquivoIntPos();
		int count_show_frame = 0;

		try
		{
			StopPrintQueueTimer();

			Aplicacao.PagamentoExternoInProcess = true;

			// The file check returns a status and is given pGTransacao, whose command and
			// identification are tested next.
			statusFunction = arquivoIntPos.VerificaArquivo(pGTransacao);
			if (statusFunction == ResultadoSucesso && !IsInvalidTransaction(pGTransacao))
			{
				PauseMonitoring();

				ArquivoIntPos.AllowLogCheckInpFile();

				PaymentStateHelper.ContinuePayment();

				SaveInterfaceVersion(pGTransacao.versaoInterface.ToString());

				LogHelper.Trace("-------- AutomacaoReceberRequisicoesTask() --------");

				var interruptEscritaArquivoRetorno = false;

				// For CancelarTransacao with undo acceptance enabled the operator is asked: yes
				// turns the command into DesfazerTransacao with the manual confirm mode, no keeps
				// it with the manual undo mode, and no answer skips the library call and goes to
				// FinalizaTransacPP.
				if (pGTransacao.comando.Equals("CancelarTransacao") &&
					Aplicacao.TerminalFisicoHabilitaAcataDesfazimento.GetValueOrDefault())
				{
					var haPendente1 =
						pgWebHelper.AskUndoPending(pGTransacao.codControle,
							pGTransacao.redeAdq);
					if (haPendente1.HasValue)
					{
						if (haPendente1.Value)
						{
							pGTransacao.comando =
								"DesfazerTransacao";
							pGTransacao.modoConfirma =
								ModoConfirmaManual;
						}
						else
						{
							pGTransacao.modoConfirma =
								ModoDesfazManual;
						}
					}
					else
					{
						interruptEscritaArquivoRetorno = true;
					}
				}

				if (pGTransacao.comando.Equals("RetirarTransacaoLimboUltimaTransacao"))
				{
					pgWebHelper.SetProcessing(true);
					pgWebHelper.ClearMessages();
				}

				if (!interruptEscritaArquivoRetorno)
				{
					statusFunction = pGTransacao.ExecutaTransac();

					pgWebHelper.SetProcessing(false);

					// A pending result is handled one of two ways. Without ZenririaSelfAtt, and
					// only when pending resolution is enabled, the operator chooses whether to
					// confirm, and no answer does nothing. With ZenririaSelfAtt it is confirmed
					// automatically and the RESULTID value, converted to a number, is formatted
					// into the screen message.
					if (statusFunction == ResultadoTransacaoPendente &&
						!(Aplicacao.ZenririaSelfAtt))
					{
						LogHelper.Trace("AutomacaoReceberRequisicoesTask() - PW_NOT_INSTALLED");

						var habilitaPendente =
							Aplicacao.TerminalFisicoHabResolucaoPendencia;

						if (habilitaPendente.Value)
						{
							SaveTransactionResult(pGTransacao, saida);

							var haPendente2 =
								pgWebHelper.AskConfirmPending(
									pGTransacao.referenciaLocalTrn,
									pGTransacao.redeAdq);
							if (haPendente2.HasValue)
							{
								if (haPendente2.Value)
								{
									pGTransacao.ConfirmaTransac(
										pGTransacao, true,
										true);
								}
								else
								{
									pGTransacao.ConfirmaTransac(
										pGTransacao, false,
										true);
								}
							}
						}
						else
						{
							MessageDialog.Show(Aplicacao.NomeVersao, string.Format(StringDecoder.DecodeString(-1820046605)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);
						}
					}
					else if (statusFunction == ResultadoTransacaoPendente &&
							 Aplicacao.ZenririaSelfAtt)
					{
						SaveTransactionResult(pGTransacao, saida);
						pGTransacao.ConfirmaTransac(pGTransacao, true, false);

						count_show_frame = Convert.ToInt32(
							PGTransacao.ProcuraItemNaListaPWInfo(
								PWINFO.PWINFO_RESULTID, saida));

						pGTransacao.mensagemTela = string.Format(
							StringDecoder.DecodeString(-1820046754), count_show_frame);

						pgWebHelper.ShowMessage(pGTransacao.mensagemTela);
					}

					// ResultadoIgnorarStatus skips both the protection update and result
					// collection; results are collected only for commands other than the four
					// special ones and only when nothing is pending.
					if (statusFunction != ResultadoIgnorarStatus)
					{
						SetProtectionBlocked(statusFunction);

						if (!pGTransacao.comando.Equals("CancelarTransacao") &&
							!pGTransacao.comando.Equals("DesfazerTransacao") &&
							!pGTransacao.comando.Equals(
								"RetirarTransacaoLimboUltimaTransacao") &&
							!pGTransacao.comando.Equals("ConsultarCartaoHost") &&
							statusFunction != ResultadoTransacaoPendente)
						{
							pGTransacao.GetResult(saida);
						}
					}

					pGTransacao.GetIdleProcTime();

					// The ending depends on the command: ordinary commands finish the transaction,
					// show the message on failure and write the response file, whose result
					// replaces statusFunction; cancel and undo only finish the transaction;
					// ConsultarCartaoHost aborts through AbortATV.
					if (!pGTransacao.comando.Equals("CancelarTransacao") &&
						!pGTransacao.comando.Equals("DesfazerTransacao") &&
						!pGTransacao.comando.Equals("ConsultarCartaoHost"))
					{
						var mensagem_retorno =
							pGTransacao.FinalizaTransacao(
								(short)statusFunction,
								pGTransacao, saida);
						if (statusFunction != ResultadoSucesso)
						{
							pgWebHelper.ShowMessage(
								mensagem_retorno);
						}

						pgWebHelper.Finish();

						statusFunction =
							arquivoIntPos.GeraArquivoResp(saida,
								pGTransacao);

						LogHelper.Trace(string.Format("-------- FIM TRANSACAO --------- STATUS {0}",
								mensagem_retorno));
					}
					else if (pGTransacao.comando.Equals("CancelarTransacao") ||
							 pGTransacao.comando.Equals(
								 "DesfazerTransacao"))
					{
						pGTransacao.FinalizaTransacao(
							(short)statusFunction,
							pGTransacao, saida);
					}
					else if (pGTransacao.comando.Equals(
								 "ConsultarCartaoHost"))
					{
						arquivoIntPos.AbortATV(statusFunction);
					}
				}
				else
				{
					pGTransacao.FinalizaTransacPP();
					pgWebHelper.SetProcessing(false);
				}
			}
			else if (statusFunction != ResultadoSucesso && statusFunction != ResultadoSemArquivo)
			{
				LogHelper.Trace("AutomacaoReceberRequisicoesTask() - Verifica Arquivo - PinpadConstantes.CODIGO_ERRO_SUCESSO");

				pgWebHelper.ShowMessage(ErroArquivoTranduz.TraduzMsgErr(statusFunction));

				arquivoIntPos.GeraArquivoResp(pGTransacao, statusFunction);
			}
		}
		catch (Exception ex)
		{
			// An exception turns the code into ResultadoErroParametro unless it already says the
			// library was not initialised, and that code is written to the response file.
			if (statusFunction != ResultadoDllNaoInicializada)
			{
				statusFunction = ResultadoErroParametro;
				pgWebHelper.ShowMessage(ErroArquivoTranduz.TraduzMsgErr(statusFunction));
			}
			arquivoIntPos.GeraArquivoResp(pGTransacao, statusFunction);

			Common.Log.LogHelper.Error("AutomacaoReceberRequisicoesTask()", ex);
		}
		finally
		{
			Aplicacao.PagamentoExternoInProcess = false;

			StartPrintQueueTimer();

			StartReconnectTimer();
		}
	}

	/// <summary>
	/// A missing request object, command or identification makes the request invalid, and
	/// ProcessQuadaNexFile then does nothing with it, since an error response is written only when
	/// the file check itself failed.
	/// </summary>
	private bool IsInvalidTransaction(PGTransacao pGTransacao)
	{
		if (pGTransacao == null || pGTransacao.comando == null || pGTransacao.identificacao == null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Collects the library results into saida and hands them, with the parameter store of a fresh
	/// session, to RecuperaConfirma before the pending question is asked.
	/// </summary>
	private void SaveTransactionResult(PGTransacao pGTransacao, List<Info> saida)
	{
		using (ISession session = NHibernateHelper.OpenSession())
		{
			if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".GartaFen.db"))
			{
				MessageDialog.Show(Aplicacao.NomeVersao, String.Format(StringDecoder.DecodeString(-1820057526)), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

				LogHelper.Trace("AutomacaoReceberRequisicaoAsyncResultado() - Envio de Estatística - Result False");

				Environment.Exit(-1);
			}

			pGTransacao.GetResult(saida);
			ParametroDAO parametroDAO = new ParametroDAO(session);
			pGTransacao.RecuperaConfirma(pGTransacao, parametroDAO, saida, true);
		}
	}

	public ReactiveCommand<Unit, Unit> VerificarAtualizacaoCmd => checkUpdateCommand;

	/// <summary>
	/// Records statistics event 51 and forces an update check; a false result exits the process.
	/// </summary>
	private void VerificarAtualizacao()
	{
		new LogicaEstatistica().AdicionaEvento(51);

		if (!AppUpdater.CheckForAppUpdate(_sdkGartaFen, RaiseRequestClose, true))
		{
			Environment.Exit(-1);
		}
	}

	/// <summary>
	/// Subscribed to the connection monitor in the constructor.
	/// </summary>
	private void RaiseStatusChanged()
	{
		RaisePropertyChanged(() => TefAutomaticoAtivo);
		RaisePropertyChanged(() => ImpressaoAutomaticoAtiva);
		RaisePropertyChanged(() => GartaFenAtivo);
	}

	/// <summary>
	/// Fires once, a minute after StartRetryTimer, and allows queue recovery again.
	/// </summary>
	private void OnRetryTimerElapsed(object source, ElapsedEventArgs e)
	{
		ResetRetryTimer();
	}

	/// <summary>
	/// Fires every five minutes and lets CheckConnection act again.
	/// </summary>
	private void OnMonitorTimerElapsed(object source, ElapsedEventArgs e)
	{
		EnableMonitoring();
	}

	/// <summary>
	/// Body of the ProcessingTask started by RunExternalPayment: a forced update check in which a
	/// false result ends the process, and so does an exception, after a dialog with its message.
	/// </summary>
	private void RunBackgroundCheck()
	{
		try
		{
			LogHelper.Trace(StringDecoder.DecodeString(-1820036191));

			if (!AppUpdater.CheckForAppUpdate(_sdkGartaFen, RaiseRequestClose, true))
			{
				Environment.Exit(-1);
			}
		}
		catch (Exception ex)
		{
			LogHelper.Error(StringDecoder.DecodeString(-1820047093), ex);
			LogHelper.Trace(StringDecoder.DecodeString(-1820053831));

			MessageDialog.Show(Aplicacao.NomeVersao, string.Format(StringDecoder.DecodeString(-1820036336), ex.Message), false, StringDecoder.DecodeString(-1820055833), StringDecoder.DecodeString(-1820055816), InfoDialogImage.Exclamation, false);

			Environment.Exit(-1);
		}
	}

	/// <summary>
	/// Lets the dispatcher call the async status refresh through a plain Action.
	/// </summary>
	private async void RefreshUiAsync()
	{
		await RefreshStatusAsync();
	}

	/// <summary>
	/// Body of the task started by QueuePaymentCheck.
	/// </summary>
	private void RunPaymentCheck()
	{
		CheckPendingPayments();
	}
}
