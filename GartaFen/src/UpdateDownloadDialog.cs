/*
 * Downloads a file from a URL into a folder and exposes the progress as a bindable view-model
 * property. The constructor starts the download at once and attaches one of two completion
 * handlers. The plain handler only asks the view to close. The update handler checks the file's
 * existence and size and its Authenticode signature, and may launch the file elevated with an
 * "update" argument. In its finally block it calls Aplicacao.Save on a fresh NHibernate session,
 * then either exits the process or closes the dialog. CloseAndExecuteAfterDownload takes effect
 * only if it is set before the download completes.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using Zenriria.Lib.Helpers;
using NHibernate;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Net;
using System.Windows;
using System.Windows.Controls;


internal sealed class UpdateDownloadDialog : AppViewModel
{
	private string fileName;

	private string destinationPath;

	private bool boolResultDialog;

	private Action closeAction;

	private bool? closeAndExecuteAfterDownload = null;

	private ProgressBar progressBar = new ProgressBar();

	public UpdateDownloadDialog(string url, string destinationDirectory = null, bool downloadOnly = false)
	{
		this.fileName = Path.GetFileName(url);
		// A null or empty directory falls back to Aplicacao.DiretorioAtualizacoes.
		if (string.IsNullOrEmpty(destinationDirectory))
		{
			this.destinationPath = Path.Combine(Aplicacao.DiretorioAtualizacoes, this.fileName);
		}
		else
		{
			this.destinationPath = Path.Combine(destinationDirectory, this.fileName);
		}
		WebClient client = new WebClient();
		// downloadOnly picks exactly one completion handler, so a plain download never checks or
		// runs the file.
		if (!downloadOnly)
		{
			client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnUpdateDownloadCompleted);
		}
		else
		{
			client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted);
		}
		client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged);
		// DownloadFileAsync returns at once, so the constructor finishes before any handler runs.
		client.DownloadFileAsync(new Uri(url), this.destinationPath);
	}

	public bool BoolResultDialog
	{
		get
		{
			return this.boolResultDialog;
		}
		set
		{
			this.boolResultDialog = value;
		}
	}

	public Action CloseAction
	{
		get
		{
			return this.closeAction;
		}
		set
		{
			this.closeAction = value;
		}
	}

	public bool? CloseAndExecuteAfterDownload
	{
		get
		{
			return this.closeAndExecuteAfterDownload;
		}
		set
		{
			this.closeAndExecuteAfterDownload = value;
		}
	}

	public double CurrentProgress
	{
		get
		{
			return this.progressBar.Value;
		}
		private set
		{
			this.progressBar.Value = value;
			// The raise lets bound views follow the 0–100 percentage that is kept in the progress
			// bar.
			base.RaisePropertyChanged<double>(() => this.CurrentProgress);
		}
	}

	private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
	{
		this.CurrentProgress = args.ProgressPercentage;
	}

	private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs args)
	{
		base.RaiseRequestClose();
	}

	private void OnUpdateDownloadCompleted(object sender, AsyncCompletedEventArgs args)
	{
		try
		{
			string message = null;
			// A missing file or a zero-length file becomes an exception, so it reaches the same
			// catch, log and error dialog as any other failure.
			if (!File.Exists(this.destinationPath))
			{
				message = "Não foi possível atualizar. O arquivo não existe no caminho especificado.";
			}
			else if (new FileInfo(this.destinationPath).Length == 0L)
			{
				message = "Não foi possível atualizar. O arquivo em questão está com tamanho inválido.";
			}
			if (!string.IsNullOrEmpty(message))
			{
				throw new Exception(message);
			}
			AuthenticodeSignature.VerifyFile(this.destinationPath);
			if (this.CloseAndExecuteAfterDownload.HasValue && this.CloseAndExecuteAfterDownload.Value)
			{
				// UseShellExecute together with the "runas" verb asks for elevation. FileName
				// holds the full path of the checked file, and the process is started from its directory.
				Process.Start(new ProcessStartInfo()
				{
					FileName = this.destinationPath,
					UseShellExecute = true,
					Arguments = "update",
					Verb = "runas",
					WorkingDirectory = Path.GetDirectoryName(this.destinationPath)
				});
				Aplicacao.ExisteAgendamento = false;
				Aplicacao.PathAplicativoParaInstalar = string.Empty;
			}
		}
		catch (Exception exception)
		{
			this.BoolResultDialog = false;
			LogHelper.Error("Ocorreu um erro ao executar o instalador da nova versão. Mensagem: ", exception);
			InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Ocorreu um erro ao executar o instalador da nova versão. Mensagem: " + exception.Message, false, "Ok", "fechar", InfoDialogImage.Error, false);
		}
		finally
		{
			// This block runs on success and on failure alike, and it opens and disposes a session
			// only for this save.
			using (ISession session = NHibernateHelper.OpenSession())
			{
				Aplicacao.Save(new ParametroDAO(session));
			}
			this.BoolResultDialog = true;
			// When the flag is true the process exits with code -1, even if the launch failed;
			// otherwise the view is asked to close.
			if (this.CloseAndExecuteAfterDownload.HasValue && this.CloseAndExecuteAfterDownload.Value)
			{
				Environment.Exit(-1);
			}
			else
			{
				base.RaiseRequestClose();
			}
		}
	}
}
