/*
 * Main updater window that can only be built through an async factory, because its view model is
 * created asynchronously and becomes the DataContext before the XAML is loaded. It also puts the
 * application in the system tray. Closing the window hides it, and the tray menu reopens it or
 * ends the process after a confirmation. On load, the settings button is disabled when user access
 * control denies that screen. After rendering, a label shows only outside the production
 * environment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;
using Common;
using Common.Log;
using UIElement = System.Windows.UIElement;

namespace GartaFen.Views
{
    /// <summary>
    /// Interação lógica para PrincipalViewAtualizador.xaml
    /// </summary>
    public partial class PrincipalViewAtualizador : ViewBase
    {
        /// <summary>
        /// Set only by NotifyIconExit; while false, every Closing is cancelled and the window is
        /// hidden instead.
        /// </summary>
        private bool _isExit;
        /// <summary>
        /// Created once by NotifyIconInitialize; disposed and set to null on exit.
        /// </summary>
        private NotifyIcon _notifyIcon;

        /// <summary>
        /// Records the opening event in the constructor; later events in this class use fresh
        /// instances.
        /// </summary>
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        /// <summary>
        /// Private so callers must go through CreateAsync, which runs InitializeAsync before the
        /// window is handed out.
        /// </summary>
        private PrincipalViewAtualizador()
        {
            IsModal = false;

            _estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewAtualizador);
        }

        /// <summary>
        /// Callers must await this; the returned window already has its view model, XAML, event
        /// handlers and tray icon in place.
        /// </summary>
        public static async Task<PrincipalViewAtualizador> CreateAsync()
        {
            var ret = new PrincipalViewAtualizador();
            await ret.InitializeAsync();
            return ret;
        }

        private async Task InitializeAsync()
        {
            // The view model is assigned before InitializeComponent, so the XAML elements are
            // created with it already in place.
            var viewBaserVm = await AtualizadorViewModel.CreateAsync();
            DataContext = viewBaserVm;

            InitializeComponent();
            OpacityControl.Initialize(this);

            Loaded += PrincipalLoad;
            ContentRendered += PrincipalViewAtualizador_ContentRendered;

            // Runs last and converts the window's Icon property as it stands at this point.
            NotifyIconInitialize();
        }

        private void PrincipalLoad(object sender, EventArgs e)
        {
            // The settings button is disabled only when user control is enabled and the access
            // check for the configuration screen fails; with no user control object it keeps its
            // XAML state.
            if (Aplicacao.ControleUsuario != null)
            {
                if (Aplicacao.ControleUsuario?.HabControleUsuarios == true &&
                    !ControleUsuariosViewModel.GetAcessoFuncionalidade(Aplicacao.ControleUsuario, 1, TelasAplicacao.ControlePAYConfiguracoes))
                {
                    btnConfiguracoes.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Opens ConfiguracaoView over this window's own view model, so the settings screen works
        /// on the same AtualizadorViewModel instance.
        /// </summary>
        private void BtnConfigAtualiz_Click(object sender, RoutedEventArgs e)
        {
            var estatistica = new Estatistica.LogicaEstatistica();
            estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewConfigAtualizador);

            ViewNavigator.ShowView<ConfiguracaoView>(this, () => new ConfiguracaoView(DataContext as AtualizadorViewModel));
        }

        /// <summary>
        /// Delegates the update entirely to the view model taken from DataContext.
        /// </summary>
        private void BtnAtualizaVersaoPGWebLib(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as AtualizadorViewModel;
            viewModel.ExecutaAtualizacaoPgWebLib();
        }

        #region métodos de controle da janela

        /// <summary>
        /// Only hides the window; the process and tray icon stay alive.
        /// </summary>
        private void CloseWindow(object sender = null, EventArgs e = null)
        {
            NotifyIconHideWindow();
        }

        private void NotifyIconInitialize()
        {
            // The guard keeps Closing from being subscribed twice and the tray icon from being
            // duplicated.
            if (_notifyIcon != null) return;

            Closing += NotifyIconClosingWindow;

            _notifyIcon = new NotifyIcon
            {
                Text = Aplicacao.NomeVersao
            };
            // A double-click and the "Abrir" menu item share one path; "Sair" goes through the
            // exit confirmation.
            _notifyIcon.DoubleClick += (s, args) => NotifyIconShowWindow();
            _notifyIcon.Icon = ToIcon(Icon);

            _notifyIcon.ContextMenuStrip = new ContextMenuStrip();
            _notifyIcon.ContextMenuStrip.Items.Add("Abrir").Click += (s, e) => NotifyIconShowWindow();
            _notifyIcon.ContextMenuStrip.Items.Add("Sair").Click += (s, e) => NotifyIconExit();
            _notifyIcon.Visible = true;

            if (_notifyIcon.Icon != null) DestroyIcon(_notifyIcon.Icon.Handle);
        }

        private void NotifyIconHideWindow()
        {
            Hide();
        }

        /// <summary>
        /// The window is only really closed once _isExit is true; otherwise the close is cancelled
        /// and the window just disappears to the tray.
        /// </summary>
        private void NotifyIconClosingWindow(object sender, CancelEventArgs e)
        {
            if (_isExit) return;

            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// A hidden window is shown only if it finished initialization; a visible one is restored
        /// from minimized and brought to the front.
        /// </summary>
        private void NotifyIconShowWindow()
        {
            if (!IsVisible)
            {
                if (IsInitialized)
                {
                    Show();
                }
            }
            else
            {
                if (WindowState == WindowState.Minimized)
                {
                    WindowState = WindowState.Normal;
                }

                Activate();
            }
        }

        private void NotifyIconExit()
        {
            var mesageDialog = new InfoDialogView(Aplicacao.NomeVersao, "Deseja fechar o GartaFen DCC?", true, "Não",
                "Sim", InfoDialogImage.Warning);
            mesageDialog.ShowDialog();

            // Only an explicit false result cancels; true or null carries on to exit.
            if (mesageDialog.DialogResult != null && mesageDialog.DialogResult.Value == false)
                return;

            // _isExit must be set before Close, or NotifyIconClosingWindow would cancel the close
            // and merely hide the window.
            _isExit = true;
            Close();
            // Disposing removes the tray icon before Environment.Exit ends the process.
            _notifyIcon.Dispose();
            _notifyIcon = null;
            System.Environment.Exit(-1);
        }

        /// <summary>
        ///     Converte um ImageSource em um System.Drawing.Icon.
        ///     Basta passar a propriedade Icon da janela.
        /// </summary>
        /// <param name="imageSource"></param>
        /// <returns></returns>
        private Icon ToIcon(System.Windows.Media.ImageSource imageSource)
        {
            if (imageSource == null)
            {
                return null;
            }

            // The URI is parsed from the image source's string form; a string that is not an
            // absolute URI makes the Uri constructor throw.
            var uri = new Uri(imageSource.ToString());
            // URIs with the "pack" scheme are read from application resources, and a missing
            // resource throws. Anything else is treated as a file path, and a missing file returns
            // null.
            if (uri.Scheme.StartsWith("pack"))
            {
                var resourceStream = System.Windows.Application.GetResourceStream(uri);

                if (resourceStream == null)
                {
                    throw new ArgumentException(string.Format("Can't read icon from URI {0}", imageSource));
                }

                return new Icon(resourceStream.Stream);
            }
            else
            {
                var filePath = uri.LocalPath;
                if (!System.IO.File.Exists(filePath)) return null;

                // The using block closes the file once the Icon has been constructed.
                using (var stream = System.IO.File.OpenRead(filePath))
                {
                    return new Icon(stream);
                }
            }
        }

        /// <summary>
        /// Native user32 import that releases an icon handle and returns true on success.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr handle);

        #endregion

        /// <summary>
        /// Runs after the content is rendered: the non-production label is made visible for any
        /// environment other than PRODUCTION and collapsed for PRODUCTION.
        /// </summary>
        private void PrincipalViewAtualizador_ContentRendered(object sender, EventArgs e)
        {
            if (Aplicacao.GartaFenAmbiente != SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE.PRODUCTION)
            {
                txtVersaoNaoProdutiva.Visibility = Visibility.Visible;
            }
            else
            {
                txtVersaoNaoProdutiva.Visibility = Visibility.Collapsed;
            }
        }
    }
}
