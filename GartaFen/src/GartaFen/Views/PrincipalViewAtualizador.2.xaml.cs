using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Common.Log;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Forms = System.Windows.Forms;
using Resources = GartaFen.Properties.Resources;


namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for PrincipalViewAtualizador.xaml (PrincipalViewAtualizador view, MVVM pattern)
    /// </summary>
    public partial class PrincipalViewAtualizador : ViewBase
    {
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();
        private bool _isExit;
        private Forms.NotifyIcon _notifyIcon;

        #region Construtores
        private PrincipalViewAtualizador()
        {
            IsModal = false;
            _estatistica.AdicionaEvento(TipoEvento.AbriuTelaPrincipal);
        }

        /// <summary>
        /// Factory method for asynchronous initialization.
        /// </summary>
        public static async Task<PrincipalViewAtualizador> CreateAsync()
        {
            // The constructor is private so callers must go through this factory; the window is
            // returned only after InitializeAsync completes.
            var ret = new PrincipalViewAtualizador();
            await ret.InitializeAsync();
            return ret;
        }

        /// <summary>
        /// The view model (the updater engine) is made first, so the XAML finds it when it loads.
        /// </summary>
        private async Task InitializeAsync()
        {
            DataContext = await UpdateWindow.CreateAsync();
            InitializeComponent();
            Loaded += PrincipalLoad;
            NotifyIconInitialize();
        }
        #endregion Construtores

        #region Eventos

        #region PrincipalView

        /// <summary>
        /// Principal View Load event.
        /// </summary>
        private void PrincipalLoad(object sender, EventArgs e)
        {
            // Only the settings button is gated here, by permission 1 on the principal screen, and
            // only when user control is present and enabled.
            if ((Aplicacao.ControleUsuario != null) && (Aplicacao.ControleUsuario.HabControleUsuarios == true)
                && (!UsersViewModel.CheckPermission(Aplicacao.ControleUsuario, 1, TelasAplicacao.PrincipalView)))
            {
                btnConfiguracoes.IsEnabled = false;
            }
        }

        /// <summary>
        /// Configuration Button Click Event
        /// </summary>
        private void BtnConfigAtualiz_Click(object sender, RoutedEventArgs e)
        {
            new Estatistica.LogicaEstatistica().AdicionaEvento(TipoEvento.PrincipalViewToggleButtonConfigurações);
            // If the DataContext is not an UpdateWindow, the settings view receives null.
            WindowHelper.CreateChildView<ConfiguracaoView>(this, () => new ConfiguracaoView(DataContext as UpdateWindow));
        }

        /// <summary>
        /// Click no botao Atualizar, que inicializa a rotina de atualizacao forcada da PGWebLib.dll.
        /// </summary>
        private void BtnAtualizaVersaoPGWebLib(object sender, RoutedEventArgs e)
        {
            (DataContext as UpdateWindow).ForceUpdatePGWebLib();
        }

        /// <summary>
        /// Close Window event
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">Event Args</param>
        private void CloseWindow(object sender = null, EventArgs e = null)
        {
            NotifyIconHideWindow();
        }
        #endregion PrincipalView

        #region NotifyIcon

        /// <summary>
        /// Notify icon windows initializer
        /// </summary>
        private void NotifyIconInitialize()
        {
            if (_notifyIcon != null)
            {
                return;
            }

            // Subscribed once, since the early return above stops a second initialization from
            // adding the handler twice.
            Closing += NotifyIconClosingWindow;

            _notifyIcon = new Forms.NotifyIcon {Text = Aplicacao.NomeVersao};
            _notifyIcon.DoubleClick += (s, args) => NotifyIconShowWindow();
            _notifyIcon.Icon = ToIcon(Icon);
            _notifyIcon.ContextMenuStrip = new Forms.ContextMenuStrip();
            _notifyIcon.ContextMenuStrip.Items.Add(Properties.Resources.PrincipalNotifyIconShow).Click += (sender, e) => NotifyIconShowWindow();
            _notifyIcon.ContextMenuStrip.Items.Add(Properties.Resources.PrincipalNotifyIconExit).Click += (sender, e) => NotifyIconExit();
            _notifyIcon.Visible = true;

            // The handle of the converted icon is released after it has been assigned to the tray
            // icon.
            if (_notifyIcon.Icon != null)
            {
                DestroyIcon(_notifyIcon.Icon.Handle);
            }
        }

        /// <summary>
        /// Notify icon minimize window action 
        /// </summary>
        private void NotifyIconHideWindow() => Hide();

        /// <summary>
        /// Notify icon closing window action
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Cancel Event Args</param>
        private void NotifyIconClosingWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_isExit)
            {
                return;
            }

            // Closing the window only hides it to the tray unless the exit path has set _isExit
            // first.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Notify icon window restore action
        /// </summary>
        private void NotifyIconShowWindow()
        {
            if (IsVisible)
            {
                if (WindowState == WindowState.Minimized)
                {
                    WindowState = WindowState.Normal;
                }

                Activate();
            }
            else
            {
                if (IsInitialized)
                {
                    Show();
                }
            }
        }

        /// <summary>
        /// Notifica icon window close action.
        /// </summary>
        /// <remarks>This method call ends the application framework.</remarks>
        private void NotifyIconExit()
        {
            InfoDialogView window = new InfoDialogView(Aplicacao.NomeVersao, Properties.Resources.PrincipalNotifyQuestionNotifyIconExit, true, Properties.Resources.YesAnswer, Properties.Resources.NoAnswer, InfoDialogImage.Warning, false, true);
            window.ShowDialog();

            // A dialog closed without a result (null) is treated as consent to exit; only an
            // explicit false cancels.
            if (window.DialogResult.HasValue)
            {
                if (!window.DialogResult.Value)
                {
                    return;
                }
            }

            // Must be set before Close so the Closing handler lets the window actually close
            // instead of hiding it.
            _isExit = true;
            Close();

            _notifyIcon.Dispose();
            _notifyIcon = null;
            // The process ends with exit code -1 whichever way the exit was confirmed.
            Environment.Exit(-1);
        }

        /// <summary>
        /// Convert an ImageSource Class to System.Drawing.Icon
        /// </summary>
        /// <param name="imageSource">The ImageSource object</param>
        /// <returns>System.Drawing.Icon</returns>
        private System.Drawing.Icon ToIcon(ImageSource imageSource)
        {
            if (imageSource is null)
            {
                return null;
            }
            var uri = new Uri(imageSource.ToString());

            // Pack URIs (the authority is "application:,,,") are read from the application resources,
            // anything else is tried as a file path.
            if (uri.Scheme == "pack")
            {
                var streamInfo = Application.GetResourceStream(uri);
                if (streamInfo is null)
                {
                    throw new ArgumentException($"Unable to load icon from '{imageSource}'");
                }

                return new System.Drawing.Icon(streamInfo.Stream);
            }

            if (File.Exists(uri.LocalPath))
            {
                // The stream is disposed when the method returns, after the Icon has been built
                // from it.
                using var stream = File.OpenRead(uri.LocalPath);
                return new System.Drawing.Icon(stream);
            }

            return null;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        #endregion NotifyIcon

        #endregion Eventos
    }
}
