using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using GarbeVik.Helpers;
using static GarbeVik.ValueObjects.Enums;

namespace GarbeVik
{
	/// <summary>
	/// Lógica interna para MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
        /// <summary>
        /// Resolves the version and the desktop collection folder, then starts the logger inside
        /// that folder. If the folder cannot be created, the process exits with code -1 once the
        /// dialog is closed.
        /// </summary>
        public MainWindow()
		{
            InitializeComponent();

            // Coleta da versão da aplicação
             Assembly? assembly = Assembly.GetEntryAssembly();
            // This is null when the entry assembly or its version is missing, so every dialog
            // passes _version ?? string.Empty. Version.ToString gives all four parts, such as
            // 1.2.0.0.
            _version = assembly?.GetName().Version?.ToString();

            // Textos de centralização de switch/case
            AppTitleText.Text = _appTitleText;
            TopScreenText.Text = _topInitialText;

            // Chama rotina de configuração de transições e efeitos de banner e botões
            AnimationHelper.ConfigureAnimations(TopScreenBanner);

            // This must run before InitLogger, since the log folder lives inside the desktop
            // folder. A failure here is therefore only shown in the dialog and never traced.
            if (!FolderFileHelper.CreateDesktpFolder(out var desktopFolderPath))
            {
                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar as pastas necessárias para a aplicação. Verifique suas permissões de usuário e tente novamente.");

                dialog.ShowDialog();

                // ShowDialog blocks, so the process ends only after the user closes the message.
                Environment.Exit(-1);
            }
            
            _pgCollectorDesktopFolderPath = desktopFolderPath;
            // For a desktop folder D this gives D\_appFiles, next to the D\LogFiles work folder
            // used during extraction.
            _pgCollectorAppLogsPath = Path.Combine(_pgCollectorDesktopFolderPath, "_appFiles");

            LogHelper.InitLogger(_pgCollectorAppLogsPath);

            LogHelper.Trace(
                $"{Environment.NewLine}=====================================" +
                $"{Environment.NewLine}==     GarbeVik iniciado     ==" +
                $"{Environment.NewLine}=====================================");
        }

        #region Events
        // Clique do botão de fechamento
        private void CloseAppButton_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Botão de fechamento clicado. Aplicação será finalizada.");
            Environment.Exit(0);
        }

        #region BotãoExtractPGWebLibLogs
		// Clique do botão de extração de logs PGWebLib DLL
		private void ExtractPGWebLibLogs_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Click: Botão de extração de logs da PGWebLib DLL.");
            // Every exit path below calls ProcessingInProgress(false) before its dialog. Without
            // it the buttons would stay disabled and the wait cursor would stay on.
            ProcessingInProgress(true);

			LogHelper.Trace($"{Environment.NewLine}---------------------------------------------------------" +
							$"{Environment.NewLine}-- Iniciando processo de extração de logs PGWebLib DLL --" +
							$"{Environment.NewLine}---------------------------------------------------------");

            // The path comes from the label filled by the folder picker in
            // SearchACFolderButton_Click, not from typed input.
            var acFolderPath = TextboxPathAutomation.Text;

            // Se o textbox que guarda o caminho da pasta da automação está vazio, aborta a coleta de logs, caso contrário, continua
            if (string.IsNullOrEmpty(acFolderPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Pasta da automação não preenchida/selecionada! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "A pasta no qual se encontra o executável da automação não foi escolhida. Clique em \"Selecionar\", escolha a pasta da automação e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // The DLL logs are expected in a Log subfolder of the chosen folder, so C:\AC gives
            // C:\AC\Log.
            LogHelper.Trace($"Pasta da automação selecionada: {acFolderPath}.");

            // Define a pasta de logs da DLL para a comercial que foi selecionada na etapa anterior
            var dllLogPath = Path.Combine(acFolderPath, @"Log");

            // Se a pasta de logs da DLL não existe, mostra a mensagem correspondente, caso contrário, continua
            if (!Directory.Exists(dllLogPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Pasta de logs da DLL não encontrada na pasta da automação! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Não foi encontrada uma pasta de logs da PGWebLib DLL no diretório fornecido. " +
                                "Clique em \"Selecionar\", certifique-se de ter escolhido a pasta na qual se encontra o executável da automação comercial que usa a DLL e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // The desktop folder set at startup is checked again before each run, since it may
            // have been removed while the window stayed open.
            var workFolderPath = string.Empty;

            // Verifica se a pasta de coleta de logs existe na área de trabalho do usuário, caso contrário, cria
            if (string.IsNullOrEmpty(_pgCollectorDesktopFolderPath) || !FolderFileHelper.CheckAndCreateFolder(_pgCollectorDesktopFolderPath))
            {
                ProcessingInProgress(false);

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar a pasta de trabalho da aplicação. Verifique suas permissões de usuário, reinicie a aplicação e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // Logs are staged in D\LogFiles, and the zip is then built from that folder into D
            // itself.
            workFolderPath = Path.Combine(_pgCollectorDesktopFolderPath, @"LogFiles");

            // Se ocorre um erro na criação da pasta de trabalho, aborta o processo de coleta, caso contrário, continua
            if (!FolderFileHelper.CheckAndCreateFolder(workFolderPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Pasta de trabalho para cópia de logs não pôde ser criada! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar a pasta para extração dos logs. Verifique suas permissões de usuário e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // --------------------------------------------------
            // Iniciando procedimentos para cópia de logs da DLL
            // --------------------------------------------------
            LogHelper.Trace("Iniciando cópia de logs para a pasta de trabalho...");
            LogHelper.Trace($"Logs serão copiados de: {dllLogPath}");

            // Faz backup dos arquivos para a pasta de trabalho. Se ocorreu algum erro, sai do process e mostra a mensagem de erro, caso contrário continua
            if (!FolderFileHelper.CopyFilesFromFolder(dllLogPath, workFolderPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Não foi possível copiar os logs para a pasta de trabalho! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao copiar os logs para a criação do arquivo zip. Verifique suas permissões de usuário e tente novamente.");

                dialog.ShowDialog();

                return;
            }
            // ------------------------------------------------
            // Fim do procedimento de cópia de logs da DLL
            // ------------------------------------------------

            LogHelper.Trace($"Logs copiados com sucesso para: {workFolderPath}");

            // ------------------------------------------
            // Iniciando procedimentos para envio dos logs
            // ------------------------------------------
            LogHelper.Trace("Iniciando criação de arquivo zip...");

            // Cria o arquivo .zip com base na pasta de trabalho
            if (!ZipHelper.CreateZip(workFolderPath, _pgCollectorDesktopFolderPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Ocorreu um erro ao criar o arquivo zip! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar o arquivo zip com os logs. Verifique se há logs para a criação e as permissões de usuário. Em seguida, tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // LogFiles is removed only after the zip exists. The early returns above leave it in
            // place.
            LogHelper.Trace("Arquivo zip criado!");

            // Deleta a pasta de trabalho após criação do arquivo zip
            FolderFileHelper.DeleteFolder(workFolderPath, true);
            // --------------------------------------------
            // Fim dos procedimentos para envio dos logs
            // --------------------------------------------

            // Fim do processo de extração de logs
            ProcessingInProgress(false);

            // The controls are re-enabled before this modal dialog. Explorer opens only after the
            // user closes it, since ShowDialog blocks.
            var success = new DialogWindow(
                version: _version ?? string.Empty,
                infoText: "Logs coletados com sucesso!");

            success.ShowDialog();

            FolderFileHelper.OpenWinExplorer(_pgCollectorDesktopFolderPath);

            LogHelper.Trace($"{Environment.NewLine}----------------------------------------------------------------------" +
							$"{Environment.NewLine}-- Processo de extração de logs PGWebLib DLL finalizado com sucesso --" +
							$"{Environment.NewLine}----------------------------------------------------------------------");
        }
        #endregion

        #region BotãoExtractPGWinLogs
		// Clique do botão de extração de logs QuadaNex Windows
		private void ExtractPGWinLogs_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Click: Botão de extração de logs do QuadaNex Windows.");
            ProcessingInProgress(true);

			LogHelper.Trace($"{Environment.NewLine}----------------------------------------------------------" +
							$"{Environment.NewLine}-- Iniciando processo de extração de logs QuadaNex Windows --" +
							$"{Environment.NewLine}----------------------------------------------------------");

            // This starts as Found and is lowered by the two checks below. Only the DLL folder
            // missing gives PGWebLibNotFound, only the app folder missing gives PGWinAppNotFound,
            // and both missing gives NoneFound.
            var pgWinFoundFolders = PGWinFoundFolders.Found;

            // Collects one line per missing folder. It is shown alone when nothing is found, and
            // with a partial-collection note when only one folder is missing.
            var errorMessage = string.Empty;

            // Verifica se foi encontrada a pasta de logs da DLL
            if (!Directory.Exists(FolderFileHelper.PGWinDllLogsPath))
            {
                LogHelper.Trace("Pasta de logs da DLL não encontrada na pasta do QuadaNex Windows!");

                pgWinFoundFolders = PGWinFoundFolders.PGWebLibNotFound;
                errorMessage += $"Não foi encontrada a pasta de logs da aplicação (C:\\ProgramData\\QuadaNex\\PGWebLib\\Log)." + Environment.NewLine;
            }

            // Verifica se foi encontrada a pasta de logs do QuadaNex Windows
            if (!Directory.Exists(FolderFileHelper.PGWinAppLogsPath))
            {
                // The DLL check runs first, so any state other than Found here means the DLL
                // folder is missing too.
                if (pgWinFoundFolders == PGWinFoundFolders.Found)
                {
                    pgWinFoundFolders = PGWinFoundFolders.PGWinAppNotFound;
                }
                else
                {
                    pgWinFoundFolders = PGWinFoundFolders.NoneFound;
                }

                LogHelper.Trace("Pasta de logs do QuadaNex Windows não encontrada!");

                errorMessage += $"Não foi encontrada a pasta de logs da aplicação (C:\\ProgramData\\QuadaNex\\Log)." + Environment.NewLine;
            }

            // Se nenhuma pasta de logs foi encontrada, aborta o processo
            if (pgWinFoundFolders == PGWinFoundFolders.NoneFound)
            {
                // The run is aborted only when both folders are missing. With one missing, the
                // other is still collected.
                ProcessingInProgress(false);

                LogHelper.Trace("Nenhum log encontrado para coleta! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: $"{errorMessage}" +
                                "Verifique a(s) pasta(s) de logs e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // Verifica se a pasta de coleta de logs existe na área de trabalho do usuário, caso contrário, cria
            if (string.IsNullOrEmpty(_pgCollectorDesktopFolderPath) || !FolderFileHelper.CheckAndCreateFolder(_pgCollectorDesktopFolderPath))
            {
                ProcessingInProgress(false);

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar a pasta de trabalho da aplicação. Verifique suas permissões de usuário, reinicie a aplicação e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // This is the same staging folder as the DLL-only run, so both runs write to
            // D\LogFiles and zip into D.
            var workFolderPath = Path.Combine(_pgCollectorDesktopFolderPath, @"LogFiles");

            // Se ocorre um erro na criação da pasta de trabalho, aborta o processo de coleta, caso contrário, continua
            if (!FolderFileHelper.CheckAndCreateFolder(workFolderPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Pasta de trabalho para cópia de logs não pôde ser criada! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar a pasta para extração dos logs. Verifique suas permissões de usuário e tente novamente.");

                dialog.ShowDialog();

                return;
            }

            // ------------------------------------------------------------
            // Caso nem todas as pastas de origem dos logs QuadaNex Windows existam 
            // é necessário validar e copiar os arquivos conforme necessidade
            //
            // Iniciando procedimentos para cópia de logs do QuadaNex Windows
            LogHelper.Trace("Iniciando cópia de logs para a pasta de trabalho...");

            // Verifica se a pasta de logs do QuadaNex Windows não existe. Se não existir, pula o processo de cópia de logs
            if (pgWinFoundFolders != PGWinFoundFolders.PGWinAppNotFound)
            {
                // NoneFound never reaches this point, so the app folder is missing only in the
                // PGWinAppNotFound state.
                LogHelper.Trace("Iniciando cópia de arquivos QuadaNex...");
                LogHelper.Trace($"Logs serão copiados de: {FolderFileHelper.PGWinAppLogsPath}");

                // Faz backup dos arquivos para a pasta de trabalho. Se ocorreu algum erro, sai do process e mostra a mensagem de erro, caso contrário continua
                if (!FolderFileHelper.CopyFilesFromFolder(FolderFileHelper.PGWinAppLogsPath, workFolderPath))
                {
                    ProcessingInProgress(false);

                    LogHelper.Trace("Não foi possível copiar os logs QuadaNex para a pasta de trabalho! Extração de logs abortada.");

                    var dialog = new DialogWindow(
                        version: _version ?? string.Empty,
                        infoText: "Ocorreu um erro ao copiar os logs para a criação do arquivo zip. Verifique suas permissões de usuário e tente novamente.");

                    dialog.ShowDialog();

                    return;
                }

                LogHelper.Trace("Logs QuadaNex copiados com sucesso!");
            }

            // Verifica se a pasta de logs do DLL não existe. Se não existir, pula o processo de cópia de logs
            if (pgWinFoundFolders != PGWinFoundFolders.PGWebLibNotFound)
            {
                // Likewise, the DLL folder is missing only in the PGWebLibNotFound state. Both
                // sources are copied into the same work folder.
                LogHelper.Trace("Iniciando cópia de arquivos da DLL...");
                LogHelper.Trace($"Logs serão copiados de: {FolderFileHelper.PGWinDllLogsPath}");

                // Faz backup dos arquivos para a pasta de trabalho. Se ocorreu algum erro, sai do process e mostra a mensagem de erro, caso contrário continua
                if (!FolderFileHelper.CopyFilesFromFolder(FolderFileHelper.PGWinDllLogsPath, workFolderPath))
                {
                    ProcessingInProgress(false);

                    LogHelper.Trace("Não foi possível copiar os logs da DLL para a pasta de trabalho! Extração de logs abortada.");

                    var dialog = new DialogWindow(
                        version: _version ?? string.Empty,
                        infoText: "Ocorreu um erro ao copiar os logs para a criação do arquivo zip. Verifique suas permissões de usuário e tente novamente.");

                    dialog.ShowDialog();

                    return;
                }

                LogHelper.Trace("Logs da DLL copiados com sucesso!");
            }
            // Fim do processo de copia de logs QuadaNex Windows e DLL
            // ------------------------------------------------------------

            LogHelper.Trace($"Logs copiados com sucesso para: {workFolderPath}");

            // ------------------------------------------
            // Iniciando procedimentos para envio dos logs
            LogHelper.Trace("Iniciando criação de arquivo zip...");

            // Cria o arquivo .zip com base na pasta de trabalho
            if (!ZipHelper.CreateZip(workFolderPath, _pgCollectorDesktopFolderPath))
            {
                ProcessingInProgress(false);

                LogHelper.Trace("Ocorreu um erro ao criar o arquivo zip! Extração de logs abortada.");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Ocorreu um erro ao criar o arquivo zip com os logs. Verifique se há logs para a criação e as permissões de usuário. Em seguida, tente novamente.");

                dialog.ShowDialog();

                return;
            }
            // As in the DLL-only run, LogFiles is removed only after a successful zip.
            LogHelper.Trace("Arquivo zip criado!");

            // Deleta a pasta de trabalho após criação do arquivo zip
            FolderFileHelper.DeleteFolder(workFolderPath, true);
            // Fim dos procedimentos para envio dos logs
            // ------------------------------------------

            // Fim do processo de extração de logs
            ProcessingInProgress(false);

            // Caso alguma pasta de logs do QuadaNex Windows e/ou DLL não tenha sido encontrada,
            // mostra a mensagem explicando o ocorrido
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // A non-empty errorMessage means one folder was skipped. The zip still holds the
                // other, and this dialog takes the place of the success message.
                var error = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: $"{errorMessage}" +
                                "Os logs foram coletados apenas parcialmente. " +
                                "É possível que as pastas de logs da aplicação tenham sido previamente deletadas. " +
                                "Verifique as pastas de logs.");

                error.ShowDialog();
            }
            else
            {
                var success = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Logs coletados com sucesso!");

                success.ShowDialog();
            }

            // Abre o diretório da coleta no explorador de arquivos do Windows
            FolderFileHelper.OpenWinExplorer(_pgCollectorDesktopFolderPath);

            LogHelper.Trace($"{Environment.NewLine}-----------------------------------------------------------------------" +
							$"{Environment.NewLine}-- Processo de extração de logs QuadaNex Windows finalizado com sucesso --" +
							$"{Environment.NewLine}-----------------------------------------------------------------------");
        }
        #endregion

        #region BotãoExtrasEfeitos
		// Insere animações de slide-in da seção superior da tela principal
		protected override async void OnContentRendered(EventArgs e)
        {
            // The override must return void, so the awaits run as async void and the UI thread
            // stays free between steps. The banner slides in 1000 ms after the first render, and
            // the option buttons appear 600 ms later, 1.6 s in all.
            base.OnContentRendered(e);

            await Task.Delay(1000);

            AnimationHelper.SlideBannerIn(TopScreenBanner);

            await Task.Delay(600);

            AnimationHelper.ShowMainButtons(PGWinOptionButton, PGWebLibOptionButton);
        }

        // Clique do botão que seleciona a opção de coleta de logs do QuadaNex Windows
        private void PGWinOptionButton_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Opção \"Logs QuadaNex Windows\" selecionada.");
            PGWinLibBannerSlideIn();
        }

        // Clique do botão que seleciona a opção de coleta de logs da DLL
        private void PGWebLibOptionButton_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Opção \"Logs PGWebLib DLL\" selecionada.");
            PGWebLibBannerSlideIn();
        }

		// Insere animações de slide-in da seção superior da tela principal
		private void PGWinLibBannerSlideIn(string text = "")
        {
            // Shows only the QuadaNex Windows extract button and moves the glow to its option
            // button, so exactly one option looks selected.
            AnimationHelper.PGWinOptionAnimation(TopScreenText, TopScreenBanner, text);

            PGWebLibExtractContent.Visibility = Visibility.Collapsed;
            ExtractPGWinLogs.Visibility = Visibility.Visible;

            AnimationHelper.FadeIn(ExtractPGWinLogs);

            PGWebLibOptionButton.Effect = null;

            // With ShadowDepth 0 the shadow sits evenly around the button as an opaque yellow
            // glow, so Direction has no visible effect.
            PGWinOptionButton.Effect = new DropShadowEffect
            {
                Color = new Color { A = 255, R = 255, G = 255, B = 0 },
                Direction = 320,
                ShadowDepth = 0,
                Opacity = 1
            };
        }

        // Insere animações de slide-in da seção superior da tela principal
        private void PGWebLibBannerSlideIn(string text = "")
        {
            // Mirrors PGWinLibBannerSlideIn for the DLL option. The text goes to the banner, and
            // SearchACFolderButton_Click passes a prompt after a folder is chosen.
            AnimationHelper.PGWebLibOptionAnimation(TopScreenText, TopScreenBanner, text);

            ExtractPGWinLogs.Visibility = Visibility.Collapsed;
            PGWebLibExtractContent.Visibility = Visibility.Visible;

            AnimationHelper.FadeIn(PGWebLibExtractContent);

            PGWinOptionButton.Effect = null;

            PGWebLibOptionButton.Effect = new DropShadowEffect
            {
                Color = new Color { A = 255, R = 255, G = 255, B = 0 },
                Direction = 320,
                ShadowDepth = 0,
                Opacity = 1
            };
        }
        #endregion

        #region DemaisBotões
		// Clique de botão de procurar pasta da AC
		private void SearchACFolderButton_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Seleção da pasta da automação comercial iniciada...");

            var selectedPath = FolderFileHelper.SelectFolder();

            // A null result is treated as no selection. The extract button is then disabled again
            // and the banner reset with its default text.
            if (selectedPath is not null)
            {
                LogHelper.Trace($"Pasta selecionada: {selectedPath}");

                TextboxPathAutomation.Text = selectedPath;

                // After a pick, the Select button is dimmed and the extract button is highlighted
                // and enabled.
                SearchACFolderButton.Background = ColorHelper.BrushFromHex(ColorHelper.DisabledButtonColor);

                ExtractPGWebLibLogs.Background = ColorHelper.BrushFromHex(ColorHelper.ActiveButtonColor);
                ExtractPGWebLibLogs.IsEnabled = true;

                PGWebLibBannerSlideIn("Realize a extração dos logs clicando no botão abaixo");
            }
            else
            {
                LogHelper.Trace("Nenhuma pasta selecionada!");

                var dialog = new DialogWindow(
                    version: _version ?? string.Empty,
                    infoText: "Não foi selecionada uma pasta válida. Tente novamente.");

                dialog.ShowDialog();

                SearchACFolderButton.Background = ColorHelper.BrushFromHex(ColorHelper.ActiveButtonColor);

                ExtractPGWebLibLogs.Background = ColorHelper.BrushFromHex(ColorHelper.DisabledButtonColor);
                ExtractPGWebLibLogs.IsEnabled = false;

                PGWebLibBannerSlideIn();
            }
        }

		// Permite mover a janela enquanto botão do mouse esquerdo estiver pressionado
		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left) DragMove();
        }
        #endregion

        #endregion

        #region Private Methods
        // Altera o estado dos botões para evitar conflitos durante o processamento e atualiza o cursor do mouse
        private void ProcessingInProgress(bool isProcessing)
        {
            // Disables every button that can start a run or switch the option while a run is in
            // progress.
            PGWinOptionButton.IsEnabled = !isProcessing;
            ExtractPGWinLogs.IsEnabled = !isProcessing;

            PGWebLibOptionButton.IsEnabled = !isProcessing;
            SearchACFolderButton.IsEnabled = !isProcessing;
            ExtractPGWebLibLogs.IsEnabled = !isProcessing;

            if (isProcessing)
            {
                // OverrideCursor applies to the whole application. Setting it back to null
                // restores each element's own cursor.
                Mouse.OverrideCursor = Cursors.Wait;
            }
            else
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set in the constructor. Being static, the values are shared by every MainWindow
        /// instance.
        /// </summary>
        public static string? _pgCollectorDesktopFolderPath;
        public static string? _pgCollectorAppLogsPath;
        #endregion

        #region Switch/case
        public static readonly string _appTitleText = $"QuadaNex Log{Environment.NewLine}Collector";
        public static readonly string _topInitialText = $"Escolha o produto para a coleta de logs";
        /// <summary>
        /// Replaced in the constructor by the entry assembly version, or by null when none is
        /// found.
        /// </summary>
        public static string? _version = $"Escolha o produto para a coleta de logs";
        #endregion
	}
}
