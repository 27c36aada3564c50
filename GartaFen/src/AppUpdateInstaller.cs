/*
 * Downloads, checks and launches updates for the panel and its PGWebLib component, and lets the
 * user run an update now, postpone it or schedule it. Downloads go into
 * Aplicacao.DiretorioAtualizacoes (and its x64 counterpart), each file passes
 * AuthenticodeSignature.VerifyFile before it is used, and the pending-install state lives in
 * static Aplicacao fields that are written to the database through ParametroDAO after each change.
 * A normal update runs DownloadUpdate or DownloadUpdateSilently, then InstallUpdate(resposta,
 * callback), which checks CanInstall and IsInstallerReady, then ScheduleInstall, which asks the
 * user and ends in InstallUpdate(callback) and LaunchInstaller. LaunchInstaller always ends the
 * process.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using GartaFen.Views;
using DAO.GartaFen;
using DAO.Helpers;
using Zenriria.Lib.Helpers;
using Zenriria.Lib.Services;
using NHibernate;
using SDKGartaFen.Entities;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;

public static class AppUpdateInstaller
{
	/// <summary>
	/// Evaluated at each use, so it follows Aplicacao.NomeAplicativoParaInstalar as SavePendingUpdate
	/// sets it.
	/// </summary>
	public static string InstallerPath => Path.Combine(Aplicacao.DiretorioAtualizacoes, Aplicacao.NomeAplicativoParaInstalar);

	/// <summary>
	/// Fire-and-forget: being async void, callers cannot await it or see its exceptions, so every
	/// failure is caught and logged here. Both the x86 and x64 builds are downloaded, verified and
	/// recorded in Aplicacao.PGWebLib, then ConfigurePGWebLib and UpdateState.Refresh are called.
	/// The finally block persists Aplicacao whether the download succeeded or not.
	/// </summary>
	public static async void UpdatePGWebLibSilently(AtualizacaoAppResponse resposta)
	{
		LogHelper.Trace("Iniciando download das atualizações");
		string text = "PGWebLibX64.exe";
		try
		{
			LogHelper.Trace("Baixando nova versão da PGWebLib (" + resposta.PGWebLibFile.Versao + ")...");
			string path = resposta.PGWebLibFile.Path;
			// The x64 URL is built by cutting as many trailing characters from the x86 URL as
			// "PGWebLibX64.exe" has (15) and appending that name. For example,
			// ".../ABCDEFGHIJK.exe" becomes ".../PGWebLibX64.exe". A URL shorter than 15
			// characters makes Remove throw, which the catch below logs.
			string pathX64 = string.Format("{0}{1}", resposta.PGWebLibFile.Path.Remove(resposta.PGWebLibFile.Path.Length - text.Length), text);
			string fileName = Path.GetFileName(path);
			string caminhoAtualizacao = Path.Combine(Aplicacao.DiretorioAtualizacoes, fileName);
			// The x64 copy keeps the x86 file name and differs only in its directory.
			string caminhoAtualizacaoX64 = Path.Combine(Aplicacao.DiretorioAtualizacoes_x64, fileName);
			// Earlier copies are removed first so that FileMode.Create below always writes a fresh
			// file.
			DependencyInstaller.DeleteFile(caminhoAtualizacao);
			DependencyInstaller.DeleteFile(caminhoAtualizacaoX64);
			HttpResponseMessage result = await Aplicacao.ApplicationHttpClient.GetAsync(path);
			// Records the currently installed x86 and x64 paths, which go into CaminhoApp and
			// CaminhoApp_x64 of the new PGWebLibApp.
			PGWebLib.PW_FileIsExist(out string caminhoApp, out string caminhoAppX64, true);
			using (FileStream fileStream = new FileStream(caminhoAtualizacao, FileMode.Create))
			{
				await result.Content.CopyToAsync(fileStream);
			}
			result = await Aplicacao.ApplicationHttpClient.GetAsync(pathX64);
			using (FileStream fileStream = new FileStream(caminhoAtualizacaoX64, FileMode.Create))
			{
				await result.Content.CopyToAsync(fileStream);
			}
			// Both files are verified before Aplicacao.PGWebLib is replaced. A VerifyFile
			// exception skips the assignment and ConfigurePGWebLib and goes to the catch.
			AuthenticodeSignature.VerifyFile(caminhoAtualizacao);
			AuthenticodeSignature.VerifyFile(caminhoAtualizacaoX64);
			Aplicacao.PGWebLib = new PGWebLibApp
			{
				CaminhoApp = caminhoApp,
				CaminhoApp_x64 = caminhoAppX64,
				CaminhoAtualizacao = caminhoAtualizacao,
				CaminhoAtualizacao_x64 = caminhoAtualizacaoX64,
				ExisteAtualizacao = true
			};
			LogHelper.Trace("Download da nova versão da PGWebLib (" + resposta.Aplicativo.Versao + ") concluída!");
			ApplicationUpdater.ConfigurePGWebLib();
			UpdateState.Refresh();
		}
		catch (Exception ex2)
		{
			LogHelper.Error("Ao fazer o download da nova versão da PGWebLib (" + resposta.Aplicativo.Versao + "), aconteceu o seguinte erro:", ex2);
		}
		finally
		{
			using (ISession session = NHibernateHelper.OpenSession())
			{
				Aplicacao.Save(new ParametroDAO(session));
			}
		}
	}

	/// <summary>
	/// Opens a DownloadView for the application file. A dialog result of true ends the method.
	/// False or null (GetValueOrDefault turns null into false) logs the failure and shows a
	/// warning.
	/// </summary>
	public static void ShowManualUpdate(AtualizacaoManualResponse resposta)
	{
		LogHelper.Trace("Iniciando download das atualizações");
		if (new DownloadView(resposta.Aplicativo.Path, null, false, true).ShowDialog().GetValueOrDefault())
		{
			return;
		}
		LogHelper.Trace("Download de arquivos para atualização não concluído. Havendo falhas, tente realizar o download novamente!");
		InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Ocorreu um problema fazer o download de um ou mais arquivos para atualizações. Havendo falhas, tente realizar o download novamente!", false, "Sim", "Não", InfoDialogImage.Warning, false);
	}

	/// <summary>
	/// Fire-and-forget download of the panel installer. On success concluido is set, and only after
	/// the finally block has persisted state is InstallUpdate(resposta, callback) called.
	/// </summary>
	public static async void DownloadUpdateSilently(AtualizacaoAppResponse resposta, Action callback)
	{
		LogHelper.Trace("Iniciando download das atualizações");
		bool concluido = false;
		string path = resposta.Aplicativo.Path;
		string fileName = Path.GetFileName(path);
		try
		{
			LogHelper.Trace("Baixando nova versão do Painel de Atualização (" + resposta.Aplicativo.Versao + ")...");
			string caminhoAtualizacao = Path.Combine(Aplicacao.DiretorioAtualizacoes, fileName);
			DependencyInstaller.DeleteFile(caminhoAtualizacao);
			HttpResponseMessage result = await Aplicacao.ApplicationHttpClient.GetAsync(path);
			// A non-success HTTP status throws here, so an error page is never written to disk as
			// the installer.
			result.EnsureSuccessStatusCode();
			using (FileStream fileStream = new FileStream(caminhoAtualizacao, FileMode.Create))
			{
				await result.Content.CopyToAsync(fileStream);
			}
			LogHelper.Trace("Download da nova versão do Painel de Atualização (" + resposta.Aplicativo.Versao + ") concluída!");
			concluido = true;
		}
		catch (Exception ex2)
		{
			// Clearing the pending-install fields on failure stops a later run from using a
			// partial file. CanInstall returns false while NomeAplicativoParaInstalar is empty,
			// and InstallUpdate also requires PathAplicativoParaInstalar to be non-empty.
			Aplicacao.PathAplicativoParaInstalar = string.Empty;
			Aplicacao.IdAplicativoParaInstalar = 0;
			Aplicacao.NomeAplicativoParaInstalar = string.Empty;
			Aplicacao.ExisteAtualizacaoObrigatoria = false;
			LogHelper.Error("Ao fazer o download da nova versão da PGWebLib (" + resposta.Aplicativo.Versao + "), aconteceu o seguinte erro:", ex2);
		}
		finally
		{
			using (ISession session = NHibernateHelper.OpenSession())
			{
				// The database file is located as DiretorioData + connection DataSource + ".db".
				// If it is absent, a dialog is shown and nothing is saved. If it is present,
				// Aplicacao is persisted.
				if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".db"))
				{
					InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, string.Format("Base de dados não encontrada, o aplicativo será fechado.", Array.Empty<object>()), false, "Sim", "Não", InfoDialogImage.Warning, false);
					LogHelper.Trace("Base de dados não encontrada, o aplicativo será fechado.");
				}
				else
				{
					Aplicacao.Save(new ParametroDAO(session));
				}
			}
		}
		if (concluido)
		{
			InstallUpdate(resposta, callback);
		}
	}

	/// <summary>
	/// Shows a warning dialog whose answer is not read, then opens a DownloadView. When that dialog
	/// returns true, InstallUpdate(resposta, callback) continues the flow. Otherwise the user is
	/// told the download did not finish.
	/// </summary>
	public static void DownloadUpdate(AtualizacaoAppResponse resposta, Action callback)
	{
		string messageBody = "Existe uma versão mais recente da interface do Painel de Atualização." + Environment.NewLine + Environment.NewLine + "Deseja prosseguir? Caso não queira a atualização não será possível utilizar o painel.";
		InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, messageBody, false, "Sim", "Não", InfoDialogImage.Warning, false);
		LogHelper.Trace("Iniciando download das atualizações");
		if (new DownloadView(resposta.Aplicativo.Path, null, false, false).ShowDialog().GetValueOrDefault())
		{
			LogHelper.Trace("Download de arquivos para atualização concluído!");
			InstallUpdate(resposta, callback);
			return;
		}
		LogHelper.Trace("Download das atualizações não concluído. Havendo falhas, tente realizar o download novamente!");
		InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Ocorreu um problema fazer o download de um ou mais arquivos para atualizações. Havendo falhas, tente realizar o download novamente!", false, "Sim", "Não", InfoDialogImage.Warning, false);
	}

	/// <summary>
	/// Runs two blocking DownloadView dialogs, x86 into DiretorioAtualizacoes and x64 into
	/// DiretorioAtualizacoes_x64, which is created first. The x64 file is expected under the name
	/// "PGWebLibX64.exe". If either signature check throws, the error is logged and
	/// Aplicacao.PGWebLib is left unchanged. Otherwise it is replaced and ConfigurePGWebLib is
	/// called.
	/// </summary>
	public static void UpdatePGWebLib(AtualizacaoAppResponse resposta, Action callback)
	{
		string text = "PGWebLibX64.exe";
		// Same URL rewrite as in UpdatePGWebLibSilently. Here it sits outside any try, so a URL
		// shorter than 15 characters throws to the caller.
		string path = string.Format("{0}{1}", resposta.PGWebLibFile.Path.Remove(resposta.PGWebLibFile.Path.Length - text.Length), text);
		Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes_x64);
		PGWebLib.PW_FileIsExist(out var caminhoApp, out var caminhoAppX64, true);
		DownloadView downloadView = new DownloadView(resposta.PGWebLibFile.Path, Aplicacao.DiretorioAtualizacoes, true, true);
		downloadView.ShowDialog();
		downloadView.Close();
		new DownloadView(path, Aplicacao.DiretorioAtualizacoes_x64, true, true).ShowDialog();
		string caminhoAtualizacao = Path.Combine(Aplicacao.DiretorioAtualizacoes, Path.GetFileName(resposta.PGWebLibFile.Path));
		string caminhoAtualizacaoX64 = Path.Combine(Aplicacao.DiretorioAtualizacoes_x64, text);
		try
		{
			AuthenticodeSignature.VerifyFile(caminhoAtualizacao);
			AuthenticodeSignature.VerifyFile(caminhoAtualizacaoX64);
		}
		catch (Exception ex)
		{
			LogHelper.Error("Ao verificar a nova versão da PGWebLib, aconteceu o seguinte erro:", ex);
			return;
		}
		Aplicacao.PGWebLib = new PGWebLibApp
		{
			CaminhoApp = caminhoApp,
			CaminhoApp_x64 = caminhoAppX64,
			CaminhoAtualizacao = caminhoAtualizacao,
			CaminhoAtualizacao_x64 = caminhoAtualizacaoX64,
			ExisteAtualizacao = true
		};
		ApplicationUpdater.ConfigurePGWebLib();
	}

	/// <summary>
	/// Stores what to install and how, then persists it. Turning scheduling off also clears any
	/// existing schedule.
	/// </summary>
	public static void SavePendingUpdate(string caminho, string nome, int id, bool obrigatoria, bool permiteAgendamento)
	{
		Aplicacao.PathAplicativoParaInstalar = caminho;
		Aplicacao.NomeAplicativoParaInstalar = nome;
		Aplicacao.IdAplicativoParaInstalar = id;
		Aplicacao.ExisteAtualizacaoObrigatoria = obrigatoria;
		if (!permiteAgendamento)
		{
			Aplicacao.ExisteAgendamento = false;
		}
		Aplicacao.PermiteAgendamento = permiteAgendamento;
		// For a non-mandatory update the schedule time becomes now, so CanInstall's time check
		// passes at once: Compare(earlier-or-equal time, Now) is not greater than zero.
		if (!Aplicacao.ExisteAtualizacaoObrigatoria)
		{
			Aplicacao.DataHoraAgendamento = DateTime.Now;
		}
		using ISession session = NHibernateHelper.OpenSession();
		Aplicacao.Save(new ParametroDAO(session));
	}

	/// <summary>
	/// Proceeds to ScheduleInstall only when CanInstall passes, a path to install is recorded and
	/// the installer file exists with non-zero length. Otherwise it returns silently.
	/// </summary>
	public static void InstallUpdate(AtualizacaoAppResponse resposta, Action callback)
	{
		LogHelper.Trace("Instalado o executável do aplicativo de atualizações...");
		if (CanInstall())
		{
			LogHelper.Trace("Existe executável ou confirmou a instalação do aplicativo de atualizações");
			if (!string.IsNullOrEmpty(Aplicacao.PathAplicativoParaInstalar) && IsInstallerReady())
			{
				ScheduleInstall(callback);
			}
		}
	}

	/// <summary>
	/// Each dialog returns bool?, and branches test true, false and null separately. Branch order:
	/// an existing schedule, then mandatory with scheduling allowed, then optional with scheduling
	/// allowed, and last no scheduling at all. A postponement sets DataHoraAgendamento to now plus
	/// one day and persists it. Every "install now" outcome calls InstallUpdate(callback), which
	/// ends in LaunchInstaller and the process exit.
	/// </summary>
	public static void ScheduleInstall(Action callback)
	{
		string text = "Existe uma atualização disponível." + Environment.NewLine + "Deseja prosseguir?";
		bool? flag = false;
		if (Aplicacao.ExisteAgendamento || Aplicacao.PermiteAgendamento)
		{
			if (Aplicacao.ExisteAgendamento)
			{
				LogHelper.Trace("Existe agendamento");
				// Acts only when DateHelper.IsNotAfter returns true for the stored time against
				// now. Otherwise no dialog is shown and the method returns at the end of this
				// branch.
				if (DateHelper.IsNotAfter(Aplicacao.DataHoraAgendamento, DateTime.Now))
				{
					LogHelper.Trace($"Hora do agendamento chegou - {Aplicacao.DataHoraAgendamento}");
					text = "Qual ação quer realizar?";
					flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
					LogHelper.Trace($"Resultado do questionamento sobre se vai disparar a atualização ou reagendar - {flag}");
					// A false answer leads to a confirmation dialog. True or null skips to
					// installing now.
					if (flag.HasValue && !flag.Value)
					{
						text = "Tem certeza que deseja atualizar o painel?";
						flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
						LogHelper.Trace($"Resultado do 2o questionamento sobre se vai disparar a atualização ou reagendar - {flag}");
						if (flag.HasValue && flag.Value)
						{
							// A successful ScheduleDefaultInstall ends the method. If it fails, a
							// warning is shown and the install runs immediately.
							if (ScheduleDefaultInstall(callback))
							{
								return;
							}
							InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Ocorreu um problema ao tentar fazer a atualização do painel.", false, "Sim", "Não", InfoDialogImage.Warning, false);
							LogHelper.Trace("Disparar a atualização agora");
							InstallUpdate(callback);
							ApplicationUpdater.ExitApplication();
						}
						else
						{
							// A mandatory update cannot simply be postponed. A false answer to
							// this prompt calls ExitApplication, and InstallUpdate follows on the
							// next line.
							if (Aplicacao.ExisteAtualizacaoObrigatoria)
							{
								text = "Essa versão do painel é obrigatória, para continuar é necessário atualizá-la. Deseja instalar a versão agora?";
								flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
								LogHelper.Trace($"Resultado do 3o questionamento sobre se vai disparar a atualização ou reagendar - {flag}");
								if (flag.HasValue && !flag.Value)
								{
									ApplicationUpdater.ExitApplication();
								}
								InstallUpdate(callback);
								ApplicationUpdater.ExitApplication();
							}
							else
							{
								Aplicacao.DataHoraAgendamento = DateTime.Now.AddDays(1.0);
								using ISession session = NHibernateHelper.OpenSession();
								Aplicacao.Save(new ParametroDAO(session));
							}
						}
					}
					else
					{
						InstallUpdate(callback);
						ApplicationUpdater.ExitApplication();
					}
				}
			}
			else if (Aplicacao.ExisteAtualizacaoObrigatoria)
			{
				LogHelper.Trace("Existe atualização obrigatória");
				// Loops until UpdateScheduler.Schedule accepts a one-hour schedule. The text is
				// extended on each pass with +=. A non-true answer exits the loop through the
				// confirmation path, which installs.
				do
				{
					text += " Essa versão do painel é obrigatória, para continuar é necessário atualizá-la. Qual ação deseja realizar?";
					flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
					LogHelper.Trace($"Resultado do 1o questionamento sobre se vai disparar a atualização ou agendar mais tarde - {flag}");
					if (!flag.HasValue || !flag.Value)
					{
						text = "Essa versão do painel é obrigatória, mesmo que tente não conseguirá utilizar sem instalar as novas versões. Fazer o agendamento - confirme a atualização?";
						flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
						LogHelper.Trace($"Resultado do 3o questionamento sobre se vai disparar a atualização ou reagendar - {flag}");
						if (flag.HasValue && !flag.Value)
						{
							ApplicationUpdater.ExitApplication();
						}
						InstallUpdate(callback);
						ApplicationUpdater.ExitApplication();
						return;
					}
					// Reached only on a true answer. The warning is shown before the Schedule
					// attempt in the loop condition runs.
					InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Ocorreu um problema ao tentar fazer a atualização do painel.", false, "Sim", "Não", InfoDialogImage.Warning, false);
				}
				while (!UpdateScheduler.Schedule(IntervaloAgendamento.HorasUma, Aplicacao.IdAplicativoParaInstalar, Path.GetFileName(InstallerPath), Aplicacao.PathAplicativoParaInstalar, StringDecoder.DecodeString(-1820062427), StringDecoder.DecodeString(-1820062508)));
				LogHelper.Trace($"Novo agendamento disparando em {Aplicacao.DataHoraAgendamento}");
			}
			else
			{
				LogHelper.Trace("Há opção de atualizar agora ou agendar para um dos intervalos oferecidos");
				// Same loop as the mandatory case, except that a false confirmation postpones by
				// one day instead of forcing the install.
				do
				{
					text += " Qual ação deseja realizar?";
					flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
					LogHelper.Trace($"Resultado do 1o questionamento sobre se vai disparar a atualização ou agendar mais tarde - {flag}");
					if (!flag.HasValue || !flag.Value)
					{
						text = "Qual ação quer realizar?";
						flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
						LogHelper.Trace($"Resultado do questionamento sobre se vai confirmar o agendamento da atualização - {flag}");
						if (flag.HasValue && !flag.Value)
						{
							Aplicacao.DataHoraAgendamento = DateTime.Now.AddDays(1.0);
							using ISession session = NHibernateHelper.OpenSession();
							Aplicacao.Save(new ParametroDAO(session));
							return;
						}
						InstallUpdate(callback);
						ApplicationUpdater.ExitApplication();
						return;
					}
					InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Ocorreu um problema ao tentar fazer a atualização do painel.", false, "Sim", "Não", InfoDialogImage.Warning, false);
				}
				while (!UpdateScheduler.Schedule(IntervaloAgendamento.HorasUma, Aplicacao.IdAplicativoParaInstalar, Path.GetFileName(InstallerPath), Aplicacao.PathAplicativoParaInstalar, StringDecoder.DecodeString(-1820062427), StringDecoder.DecodeString(-1820062508)));
				LogHelper.Trace($"Novo agendamento disparando em {Aplicacao.DataHoraAgendamento}");
			}
			return;
		}
		// Reached when there is no schedule and scheduling is not allowed. The mandatory case
		// never postpones: a false answer calls ExitApplication, and execution still falls through
		// to the install below.
		if (Aplicacao.ExisteAtualizacaoObrigatoria)
		{
			LogHelper.Trace("Existe atualização obrigatória");
			if (Aplicacao.ExisteAgendamento)
			{
				Aplicacao.ExisteAgendamento = false;
				using (ISession session = NHibernateHelper.OpenSession())
				{
					Aplicacao.Save(new ParametroDAO(session));
				}
			}
			text += " Essa versão do painel é obrigatória, para continuar é necessário atualizá-la. Qual ação deseja realizar?";
			flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
			LogHelper.Trace($"Resultado do 3o questionamento sobre se vai disparar a atualização ou reagendar - {flag}");
			if (flag.HasValue && !flag.Value)
			{
				ApplicationUpdater.ExitApplication();
			}
		}
		else
		{
			LogHelper.Trace("Exibindo alerta de atualização");
			if (Aplicacao.ExisteAgendamento)
			{
				Aplicacao.ExisteAgendamento = false;
				using (ISession session = NHibernateHelper.OpenSession())
				{
					Aplicacao.Save(new ParametroDAO(session));
				}
			}
			text += "Qual ação quer realizar?";
			flag = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, text, true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
			LogHelper.Trace($"Resultado do questionamento sobre se vai confirmar o agendamento da atualização - {flag}");
			// Only an explicit false postpones by one day. True or null falls through to the
			// install below.
			if (flag.HasValue && !flag.Value)
			{
				Aplicacao.DataHoraAgendamento = DateTime.Now.AddDays(1.0);
				using ISession session = NHibernateHelper.OpenSession();
				Aplicacao.Save(new ParametroDAO(session));
				return;
			}
		}
		InstallUpdate(callback);
		ApplicationUpdater.ExitApplication();
	}

	/// <summary>
	/// Any exception while reading the file, such as an invalid path or an access error, is
	/// reported as not ready instead of being thrown.
	/// </summary>
	public static bool IsInstallerReady()
	{
		try
		{
			return File.Exists(InstallerPath) && new FileInfo(InstallerPath).Length != 0;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Removes the file named "1" in the updates directory, if it is present, before the installer
	/// runs.
	/// </summary>
	private static void DeleteMarkerFile()
	{
		string text = Aplicacao.DiretorioAtualizacoes + "\\1";
		if (File.Exists(text))
		{
			File.Delete(text);
			LogHelper.Trace("Arquivo de marcação apagado!");
		}
	}

	/// <summary>
	/// Runs every check without stopping at the first failure, so when several fail, the log shows
	/// the message of the last one. An empty NomeAplicativoParaInstalar returns false without a
	/// logged reason.
	/// </summary>
	internal static bool CanInstall()
	{
		bool result = true;
		string text = null;
		if ((ConfigViewModel.paymentTask != null && !ConfigViewModel.paymentTask.IsCompleted) || Aplicacao.PagamentoExternoInProcess)
		{
			result = false;
			text = "Existem rotinas em andamento, o agendamento não pode ser realizado no momento.";
		}
		if (App.Presentation.CaptureWindow.GetInstance().IsBusy())
		{
			result = false;
			text = "Cliente em uso, o agendamento não pode ser realizado no momento.";
		}
		// The time check applies when a schedule exists or the update is optional. Example:
		// scheduled 10:00 and now 09:30 gives Compare > 0, so the install is deferred. A mandatory
		// update with no schedule skips this check.
		if (Aplicacao.ExisteAgendamento || !Aplicacao.ExisteAtualizacaoObrigatoria)
		{
			if (DateTime.Compare(Aplicacao.DataHoraAgendamento, DateTime.Now) > 0)
			{
				result = false;
				text = "Horário ainda não corresponde ao programado.";
			}
		}
		if (string.IsNullOrEmpty(Aplicacao.NomeAplicativoParaInstalar))
		{
			result = false;
		}
		if (!string.IsNullOrEmpty(text))
		{
			LogHelper.Trace("Agendamento para atualização adiado! Motivo: " + text);
		}
		return result;
	}

	/// <summary>
	/// Sets the flags for the next start (show release notes, previous version, dependencies to
	/// reinstall), deletes the marker and persists all of it before the callback and
	/// LaunchInstaller run. If any step throws, a dialog is shown and ExitApplication is called.
	/// </summary>
	internal static void InstallUpdate(Action callback)
	{
		try
		{
			Aplicacao.MostrarNotasAtualizacao = true;
			Aplicacao.VersaoAnterior = Aplicacao.Versao;
			Aplicacao.AreDependenciesInstalled = false;
			DeleteMarkerFile();
			using (ISession session = NHibernateHelper.OpenSession())
			{
				Aplicacao.Save(new ParametroDAO(session));
			}
			// callback may be null. It runs before the installer starts.
			callback?.Invoke();
			LaunchInstaller();
		}
		catch (Exception ex)
		{
			LogHelper.Error("Ao executar o aplicativo para atualização, aconteceu o seguinte erro:", ex);
			LogHelper.Trace("Fechando o painel para atualizá-lo");
			InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Ocorreu um problema na execução do instalador e o processo de atualização não pôde ser concluído.\r\n" + ex.Message, false, "Sim", "Não", InfoDialogImage.Warning, false);
			ApplicationUpdater.ExitApplication();
		}
	}

	/// <summary>
	/// Fails with an explanatory exception when the installer is missing or empty, then verifies
	/// its signature before starting it.
	/// </summary>
	internal static void LaunchInstaller()
	{
		try
		{
			string text = null;
			if (!File.Exists(InstallerPath))
			{
				text = "Ausência do executável de atualização.";
			}
			else if (new FileInfo(InstallerPath).Length == 0L)
			{
				text = "Instalador com size 0.";
			}
			if (!string.IsNullOrEmpty(text))
			{
				throw new Exception(text);
			}
			AuthenticodeSignature.VerifyFile(InstallerPath);
			// With UseShellExecute set, WorkingDirectory is where the executable named in FileName
			// is looked up. The "runas" verb requests elevation, and "/S" is passed to the
			// installer.
			Process.Start(new ProcessStartInfo
			{
				FileName = Path.GetFileName(InstallerPath),
				UseShellExecute = true,
				Arguments = "/S",
				Verb = "runas",
				WorkingDirectory = Aplicacao.DiretorioAtualizacoes
			});
		}
		catch (Exception ex)
		{
			LogHelper.Error("Ao executar o aplicativo para atualização, aconteceu o seguinte erro:", ex);
			InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, $"Ocorreu um problema na execução do instalador e o processo de atualização não pôde ser concluído.\r\n {ex.Message}", false, "Sim", "Não", InfoDialogImage.Warning, false);
		}
		finally
		{
			// Runs on success and on failure. Clearing PathAplicativoParaInstalar makes
			// InstallUpdate(resposta, callback) decline to proceed until a new path is saved.
			// Environment.Exit(-1) then ends the process in both cases.
			Aplicacao.PathAplicativoParaInstalar = string.Empty;
			using (ISession session = NHibernateHelper.OpenSession())
			{
				Aplicacao.Save(new ParametroDAO(session));
			}
			Environment.Exit(-1);
		}
	}

	/// <summary>
	/// Passes a null response, which ScheduleInstallWithInterval does not read.
	/// </summary>
	internal static bool ScheduleDefaultInstall(Action callback)
	{
		return ScheduleInstallWithInterval(null, callback);
	}

	/// <summary>
	/// Returns false only when the interval resolves to Inexistente. Otherwise it returns true
	/// after either a schedule is registered or the user chooses to install now.
	/// </summary>
	internal static bool ScheduleInstallWithInterval(AtualizacaoAppResponse resposta, Action callback)
	{
		IntervaloAgendamento result;
		if (!Aplicacao.ExisteAtualizacaoObrigatoria)
		{
			result = IntervaloAgendamento.HorasTres;
		}
		else
		{
			// For mandatory updates the allowed interval comes from the stored string. A failed
			// parse leaves result at the enum's zero value.
			Enum.TryParse<IntervaloAgendamento>(Aplicacao.IntervaloPermitido, out result);
		}
		if (result == IntervaloAgendamento.Inexistente)
		{
			return false;
		}
		// Schedules using the enum member one numeric step above the resolved interval.
		IntervaloAgendamento intervalo = result + 1;
		bool? flag2;
		do
		{
			if (UpdateScheduler.Schedule(intervalo, Aplicacao.IdAplicativoParaInstalar, Path.GetFileName(InstallerPath), Aplicacao.PathAplicativoParaInstalar, StringDecoder.DecodeString(-1820062427), StringDecoder.DecodeString(-1820062508)))
			{
				return true;
			}
			// If scheduling fails, the user is asked again. A true answer leaves the loop and
			// installs now. False or null retries Schedule.
			flag2 = InfoDialogHelper.ShowDialog(Aplicacao.NomeVersao, "Qual ação quer realizar?", true, "Disparar Atualização", "Agendar", InfoDialogImage.Warning, false, true);
		}
		while (!flag2.HasValue || !flag2.Value);
		InstallUpdate(callback);
		ApplicationUpdater.ExitApplication();
		return true;
	}
}
