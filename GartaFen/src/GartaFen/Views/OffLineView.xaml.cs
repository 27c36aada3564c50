/*
 * Non-modal window backed by a MainViewModel, created only through CreateAsync, which awaits the
 * view model, hands it the shared SDK reference and adds a tray icon. Until _isExit is set, every
 * close hides the window to the tray instead, and the tray menu can show it again or exit. One
 * button opens manual activation and exits this view silently. The other stops the refresh timer
 * and restarts activation with the stored token behind a loading window. ReiniciaRobot starts the
 * timer again.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using BO.GartaFen.Services;
using Common.Log;
using DAO.GartaFen;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;


#endregion

namespace GartaFen.Views
{

    public partial class OffLineView : ViewBase
    {
        #region Fields

        /// <summary>
        /// Set only in NotifyIconExit; while it is false, NotifyIconClosingWindow cancels every
        /// close and hides the window.
        /// </summary>
        private bool _isExit;
        /// <summary>
        /// Created once by NotifyIconInitialize, then disposed and set to null on exit.
        /// </summary>
        private NotifyIcon _notifyIcon;

        /// <summary>
        /// Static, so all instances share it; it must be assigned before CreateAsync for the new
        /// view model to receive it.
        /// </summary>
        private static SDKGartaFen.SDKGartaFen _sdkGartaFen;

        private string _error;
        [DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        #endregion


        #region CTOR

        /// <summary>
        /// Private so that instances come only from CreateAsync, which finishes the async setup.
        /// </summary>
        private OffLineView()
        {
            IsModal = false;
        }

        #endregion


        #region Properties

        public SDKGartaFen.SDKGartaFen SdkGartaFen
        {
            get { return _sdkGartaFen; }
            set
            {
                _sdkGartaFen = value;
            }
        }
        public string error
        {
            get { return _error; }
            set
            {
                _error = value;
            }
        }
        #endregion

        #region Methods

        #region Static Methods

        public static async Task<OffLineView> CreateAsync()
        {
            LogHelper.Trace(LogHelper.GetStartMethodLog());

            var view = new OffLineView();
            // InitializeAsync sets DataContext and builds the XAML, so the view is not usable
            // until this await completes.
            await view.InitializeAsync();
            return view;
        }

        private async Task InitializeAsync()
        {
            var viewModel = await MainViewModel.CreateAsync();
            // Copies the current SDK reference at creation; assigning SdkGartaFen later does not
            // reach this view model.
            viewModel.SdkGartaFen = _sdkGartaFen;
            viewModel.OnRequestClose += (sender, e) =>
            {
                this.Close();
            };

            DataContext = viewModel;
            InitializeComponent();


            // Runs after InitializeComponent because ToIcon converts the window's Icon, and that
            // is still null before it is assigned.
            NotifyIconInitialize();
        }

        #endregion

        #region Instance Methods



        /// <summary>
        /// Opens the activation window first, then stops the refresh and closes through the view
        /// model, and exits this view silently, with no confirmation, no backup and no process
        /// exit.
        /// </summary>
        private void BtnManualmente_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace(LogHelper.GetStartMethodLog());

            AtivacaoTerminalView view = new AtivacaoTerminalView();
            view.Show();
            view.Focus();

            // The cast assumes DataContext is still the MainViewModel assigned in InitializeAsync.
            var Vmodel = ((MainViewModel)DataContext);
            Vmodel.StopRefreshTimer();
            Vmodel.CloseWindow();

            CloseOffLineView();
        }
        private void BtnNovaTentativa_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace(LogHelper.GetStartMethodLog());
            AmbienteDefaults.GetToken(out var token);
            ((MainViewModel)DataContext).StopRefreshTimer();

            // Invoke runs the async lambda only up to its first await and then returns. The
            // restart, the closing of the loading window and the closing of this window carry on
            // later, when RestartAsync completes.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(async () =>
            {
                LoadingGifView _loadingView = new LoadingGifView();
                _loadingView.Show();
                _loadingView.Focus();
                
                await ActivationService.RestartAsync(token);
                _loadingView.Close();
                
                ((MainViewModel)DataContext).CloseWindow();
                // _isExit is still false here, so NotifyIconClosingWindow cancels this close and
                // the window is hidden rather than closed.
                Close();
            }));
            
        }

        /// <summary>
        /// Only hides the window. The parameters default to null so the method fits an
        /// event-handler signature and can still be called directly.
        /// </summary>
        private void CloseWindow(object sender = null, EventArgs e = null)
        {
            NotifyIconHideWindow();
        }

        private void NotifyIconInitialize()
        {
            // Makes repeated calls do nothing, so the Closing handler and the tray icon are added
            // only once.
            if (_notifyIcon != null)
            {
                return;
            }

            Closing += NotifyIconClosingWindow;

            _notifyIcon = new NotifyIcon { Text = Aplicacao.NomeVersao };
            _notifyIcon.DoubleClick += (s, args) => NotifyIconShowWindow();
            _notifyIcon.Icon = ToIcon(Icon);

            _notifyIcon.ContextMenuStrip = new ContextMenuStrip();
            _notifyIcon.ContextMenuStrip.Items.Add("Mostrar").Click += (sender, e) => NotifyIconShowWindow();
            _notifyIcon.ContextMenuStrip.Items.Add("Sair").Click += (sender, e) => NotifyIconExit();

            _notifyIcon.Visible = true;

            if (_notifyIcon.Icon != null)
            {
                DestroyIcon(_notifyIcon.Icon.Handle);
            }
        }

        private void NotifyIconHideWindow()
        {
            Hide();
        }

        /// <summary>
        /// Turns a close into a hide unless NotifyIconExit has set _isExit first.
        /// </summary>
        private void NotifyIconClosingWindow(object sender, CancelEventArgs e)
        {
            if (!_isExit)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// A visible window is restored from minimized and brought to the front. A hidden one is
        /// shown again, but only once it is initialized.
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
        /// With silence set, it skips the confirmation, the backup and the process exit. Otherwise
        /// it stops only when DialogResult is false, so a dialog closed without a choice (null)
        /// still leads to exit.
        /// </summary>
        private void NotifyIconExit(bool silence = false)
        {
            if (!silence)
            {
                var dialog = new InfoDialogView(Aplicacao.NomeVersao, "Tem certeza que deseja sair da aplicação?", true, "Sim", "Não");
                dialog.ShowDialog();
                if ((dialog.DialogResult != null) && (!dialog.DialogResult.Value))
                {
                    return;
                }
            }

            // Set before Close so that NotifyIconClosingWindow lets this close go through.
            _isExit = true;
            Close();
            _notifyIcon.Dispose();
            _notifyIcon = null;

            if (!silence)
            {
                // Backs up the database, then ends the whole process with exit code -1.
                ApplicationUpdater.BackupDatabase(true);
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Returns null for a null source or a missing file. It throws when a pack URI names no
        /// resource; otherwise it builds the icon from the resource stream or the file.
        /// </summary>
        private Icon ToIcon(ImageSource imageSource)
        {
            if (imageSource == null)
            {
                return null;
            }

            // Pack URIs (the authority is "application:,,,") are read from application resources;
            // anything else is treated as a file path.
            var uri = new Uri(imageSource.ToString());

            if (uri.Scheme == "pack")
            {
                var resourceInfo = System.Windows.Application.GetResourceStream(uri);
                if (resourceInfo == null)
                {
                    throw new ArgumentException($"Image Source '{imageSource}' not defined in executing assembly.");
                }
                return new Icon(resourceInfo.Stream);
            }

            if (!System.IO.File.Exists(uri.LocalPath))
            {
                return null;
            }

            using (var stream = System.IO.File.OpenRead(uri.LocalPath))
            {
                return new Icon(stream);
            }
        }

        #endregion

        #endregion

        #region Public Methods


        /// <summary>
        /// Public route to a silent exit: the window closes for real and the tray icon is removed,
        /// but the process keeps running.
        /// </summary>
        public void CloseOffLineView()
        {
            NotifyIconExit(true);
        }

        /// <summary>
        /// Restarts the refresh timer on the same view model whose timer both buttons stop.
        /// </summary>
        public void ReiniciaRobot()
        {
            var viewModel = (MainViewModel)DataContext;
            viewModel.StartRefreshTimer();
        }
        #endregion
    }
}
