/*
 * Shows a topmost WPF window as an on-screen pin pad and routes the payment flows' display and
 * capture requests to it. The constructor stores its DisplayMessage and Run…Capture methods in the
 * static Fluxos callbacks. Each of these packs its arguments into a small context object and hands
 * a delegate to ApplicationHost.RunByUiThread, returning that call's Captura. ExecuteCapture
 * places a capture control in captureHost, binds it to a PW_GetData request and shows the window
 * modally, with an optional DispatcherTimer while the modal show runs. The Closing handler cancels
 * every close unless CloseWindow set closeRequested first.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using BO.GartaFen.Services;
using Common.GartaFen.Utils.Helpers;
using Zenriria.Lib.Helpers;
using Zenriria.Lib.Enums;
using GartaFen.Base.Helpers;
using Zenriria.Lib.Services;
using SDKGartaFen.ValueObjects.Enums;
using BO.GartaFen.ValueObjects.Enums;
using BO.GartaFen.Manager;
using DAO.GartaFen;
using Common.Log;
using System.Windows.Threading;
using Zenriria.UI.Controls.Extend;
using Zenriria.Lib.ValueObjects.Structs;
using Zenriria.Lib.ValueObjects.Capturas;
using String = System.String;

namespace App.Controls
{
    public sealed partial class PinPadWindow : Window
    {
        /// <summary>
        /// Static, so it is shared by every window of this type. In this class it is only ever
        /// cleared, by CloseWindow.
        /// </summary>
        private static PinPadWindow instance;
        /// <summary>
        /// Set only by CloseWindow. Window_Closing lets the close go ahead only when this is true
        /// and cancels it otherwise.
        /// </summary>
        private bool closeRequested;
        /// <summary>
        /// True only while ShowCaptureModal is inside its blocking ShowModalForInput call.
        /// </summary>
        private bool isShowingModal;
        /// <summary>
        /// Timeout in milliseconds for ShowCaptureModal. Null means no timer. Zero makes
        /// ShowCaptureModal call SetWindowVisible(true) and return without showing the modal.
        /// </summary>
        private int? timeout;
        /// <summary>
        /// Static, so the flag is shared by every window of this type even though it is read and
        /// written through instance methods.
        /// </summary>
        private static bool captureEnabled;
        /// <summary>
        /// Static flag that is set while the Escape confirmation is pending and cleared once the
        /// cancel is confirmed.
        /// </summary>
        private static bool keypadEnabled;
        /// <summary>
        /// Read from appSettings under a decoded key. If the key is absent,
        /// ConfigurationManager.AppSettings yields null. RunPasswordCapture uses it as a default
        /// value.
        /// </summary>
        private string adminPassword = ConfigurationManager.AppSettings[StringDecoder.DecodeString(-1820042312)];
        /// <summary>
        /// Read from appSettings under a decoded key. RunPasswordCapture uses it as the default for
        /// identifier 246.
        /// </summary>
        private string operatorPassword = ConfigurationManager.AppSettings[StringDecoder.DecodeString(-1820058773)];
        /// <summary>
        /// Set to Visible by the ShowFor… methods and to Hidden by HideForInput. ShowModalForInput
        /// reads it to decide whether it must hide the window first.
        /// </summary>
        private DisplayState displayState;
        /// <summary>
        /// The control last placed by ExecuteCapture. Keypad clicks and mouse-downs give it focus
        /// again so that keystrokes reach it.
        /// </summary>
        private CapturaControl currentCaptureControl;
        private SessionMonitor sessionMonitor;
        /// <summary>
        /// A single timer shared by all modal captures. Its interval is reset on each
        /// ShowCaptureModal call that has a non-zero timeout.
        /// </summary>
        private DispatcherTimer timeoutTimer = new DispatcherTimer();

        /// <summary>
        /// Win32 call used by BringWindowToFront after restoring the window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        /// <summary>
        /// Win32 call. BringWindowToFront passes command 9, which is SW_RESTORE.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr handle, int command);

        public PinPadWindow()
        {
            // Must run first so that the XAML-named elements, such as environmentLabel, exist
            // before UpdateEnvironmentLabel touches them.
            InitializeComponent();
            // Points the static Fluxos callbacks at this instance, so the most recently
            // constructed window receives all flow requests.
            RegisterFluxoCallbacks();
            Topmost = true;
            UpdateEnvironmentLabel();
        }

        /// <summary>
        /// Returns the window produced by running DelegateCache.Instance.CreateWindow through
        /// RunByUiThread. The factory delegate is created on first use and cached in
        /// DelegateCache.CachedInstanceFactory.
        /// </summary>
        public static PinPadWindow GetInstance()
        {
            return ApplicationHost.GetCurrent().RunByUiThread<PinPadWindow>(DelegateCache.CachedInstanceFactory ?? (DelegateCache.CachedInstanceFactory = DelegateCache.Instance.CreateWindow));
        }

        /// <summary>
        /// Restores the window if it is minimised, then asks Windows to give it the foreground. The
        /// handle is zero until the window has been shown once.
        /// </summary>
        private void BringWindowToFront(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            ShowWindow(handle, 9);
            SetForegroundWindow(handle);
        }

        public void SetCaptureEnabled(bool enabled)
        {
            captureEnabled = enabled;
        }

        public bool IsCaptureEnabled()
        {
            return captureEnabled;
        }

        public int? GetTimeout()
        {
            return timeout;
        }

        /// <summary>
        /// Takes effect on the next ShowCaptureModal call. A timer that is already running keeps
        /// its old interval.
        /// </summary>
        public void SetTimeout(int? value)
        {
            timeout = value;
        }

        public string GetAdminPassword()
        {
            return adminPassword;
        }

        /// <summary>
        /// Overwrites only this instance's value. The appSettings entry is not changed.
        /// </summary>
        public void SetAdminPassword(string password)
        {
            adminPassword = password;
        }

        public string GetOperatorPassword()
        {
            return operatorPassword;
        }

        public void SetOperatorPassword(string password)
        {
            operatorPassword = password;
        }

        /// <summary>
        /// Fluxos holds these as static delegates, so calling this again on another instance
        /// redirects all later flow requests to that instance.
        /// </summary>
        public void RegisterFluxoCallbacks()
        {
            Fluxos.DisplayCallback = DisplayMessage;
            Fluxos.CapturaMenuFunc = RunMenuCapture;
            Fluxos.CapturaDigitadaFunc = RunTypedCapture;
            Fluxos.CapturaSenhaFunc = RunPasswordCapture;
            Fluxos.CapturaQRCodeFunc = RunQrCodeCapture;
        }

        public void ShowStartupMessage()
        {
            // The true argument sets ShowAsDialog in DisplayMessage's context.
            DisplayMessage(StringDecoder.DecodeString(-1820060918), true);
        }

        public void DisplayMessage(string message, bool showAsDialog)
        {
            // Captures owner, text and dialog flag in a context object so that its Show method can
            // run later through RunByUiThread without needing arguments.
            DisplayMessageContext context = new DisplayMessageContext();
            context.Owner = this;
            context.Message = message;
            context.ShowAsDialog = showAsDialog;
            Log.PrintThread(StringDecoder.DecodeString(-1820042425));
            ApplicationHost.GetCurrent().RunByUiThread(new Action(context.Show));
        }

        public Captura RunMenuCapture(PW_GetData requestData)
        {
            MenuCaptureContext context = new MenuCaptureContext();
            context.Owner = this;
            context.RequestData = requestData;
            Log.PrintThread(StringDecoder.DecodeString(-1820042396));
            // Returns whatever Captura the menu context's Capture produces, as returned by
            // RunByUiThread.
            return ApplicationHost.GetCurrent().RunByUiThread<Captura>(new Func<Captura>(context.Capture));
        }

        public Captura RunTypedCapture(PW_GetData requestData)
        {
            TypedCaptureContext context = new TypedCaptureContext();
            context.Owner = this;
            context.RequestData = requestData;
            Log.PrintThread(StringDecoder.DecodeString(-1820042487));
            return ApplicationHost.GetCurrent().RunByUiThread<Captura>(new Func<Captura>(context.Capture));
        }

        /// <summary>
        /// Adjusts the request for password entry, then delegates to RunCaptureWithDefault. The
        /// identifier picks the prompt and the default value. Any identifier other than 245 or 246
        /// keeps its own prompt and gets a null default.
        /// </summary>
        public Captura RunPasswordCapture(PW_GetData requestData)
        {
            Log.PrintThread(StringDecoder.DecodeString(-1820042454));
            string defaultValue = null;
            switch (requestData.wIdentificador)
            {
                case 245:
                    requestData.szPrompt = StringDecoder.DecodeString(-1820042552);
                    // For identifier 245, Aplicacao.SenhaLojista takes precedence, but only when
                    // TerminalFisicoIsQuadaNex is true and the value is non-empty. Otherwise the
                    // configured adminPassword is used.
                    if (Aplicacao.TerminalFisicoIsQuadaNex && !string.IsNullOrEmpty(Aplicacao.SenhaLojista))
                    {
                        defaultValue = Aplicacao.SenhaLojista;
                    }
                    else
                    {
                        defaultValue = adminPassword;
                    }
                    break;
                case 246:
                    requestData.szPrompt = StringDecoder.DecodeString(-1820042539);
                    defaultValue = operatorPassword;
                    break;
            }
            // Applied to every identifier: typed data is hidden, and the length may range from 0
            // to 6, so an empty entry passes the length check.
            requestData.bOcultarDadosDigitados = 1;
            requestData.bTamanhoMinimo = 0;
            requestData.bTamanhoMaximo = 6;
            return RunCaptureWithDefault(requestData, defaultValue);
        }

        /// <summary>
        /// Public entry that any caller can use to run a digit capture with a preset DefaultValue.
        /// RunPasswordCapture uses it.
        /// </summary>
        public Captura RunCaptureWithDefault(PW_GetData requestData, string defaultValue)
        {
            DigitCaptureContext context = new DigitCaptureContext();
            context.Owner = this;
            context.RequestData = requestData;
            context.DefaultValue = defaultValue;
            return ApplicationHost.GetCurrent().RunByUiThread<Captura>(new Func<Captura>(context.Capture));
        }

        /// <summary>
        /// Unlike the other Run… methods, this one also takes a default value. Both values are
        /// copied into the context before Capture runs through RunByUiThread.
        /// </summary>
        private Captura RunQrCodeCapture(PW_GetData requestData, string defaultValue)
        {
            QrCodeCaptureContext context = new QrCodeCaptureContext();
            context.Owner = this;
            context.DefaultValue = defaultValue;
            context.RequestData = requestData;
            Log.PrintThread(StringDecoder.DecodeString(-1820042526));
            return ApplicationHost.GetCurrent().RunByUiThread<Captura>(new Func<Captura>(context.Capture));
        }

        public void EnableKeypad()
        {
            keypadEnabled = true;
        }

        public void DisableKeypad()
        {
            keypadEnabled = false;
        }

        /// <summary>
        /// Packs the flag and the owner into a VisibilityContext and runs its Apply through
        /// RunByUiThread. Timeout, cancel and closing paths all pass true.
        /// </summary>
        public void SetWindowVisible(bool isVisible)
        {
            VisibilityContext context = new VisibilityContext();
            context.IsVisible = isVisible;
            context.Owner = this;
            ApplicationHost.GetCurrent().RunByUiThread(new Action(context.Apply));
        }

        /// <summary>
        /// Non-modal show. It refreshes the keypad visibility, marks the state Visible and moves
        /// the session monitor to Active before Show runs.
        /// </summary>
        public void ShowForInput()
        {
            Log.PrintThread(StringDecoder.DecodeString(-1820042623));
            UpdateKeypadVisibility();
            displayState = DisplayState.Visible;
            // sessionMonitor stays null until Window_Loaded runs, so a call made earlier skips the
            // session update.
            if (sessionMonitor != null)
            {
                sessionMonitor.SetState(SessionState.Active);
            }
            ApplicationHost.GetCurrent().RunByUiThread(new Action(ShowWindowCore));
        }

        public void ShowModalForInput()
        {
            Log.PrintThread(StringDecoder.DecodeString(-1820042602));
            // In WPF, ShowDialog throws on a window that is already visible, so a window shown by
            // ShowForInput is hidden first.
            if (displayState == DisplayState.Visible)
            {
                HideForInput();
            }
            UpdateKeypadVisibility();
            displayState = DisplayState.Visible;
            if (sessionMonitor != null)
            {
                sessionMonitor.SetState(SessionState.Active);
            }
            // ShowDialogCore calls ShowDialog, so this call is expected to block until the dialog
            // ends. ShowCaptureModal relies on that to stop its timer afterwards.
            ApplicationHost.GetCurrent().RunByUiThread(new Action(ShowDialogCore));
        }

        public void HideForInput()
        {
            Log.PrintThread(StringDecoder.DecodeString(-1820042591));
            displayState = DisplayState.Hidden;
            ApplicationHost.GetCurrent().RunByUiThread(new Action(HideWindowCore));
        }

        /// <summary>
        /// Clears the static instance and sets closeRequested before Close, so that Window_Closing
        /// lets this close go ahead instead of cancelling it.
        /// </summary>
        public void CloseWindow()
        {
            Log.PrintThread(StringDecoder.DecodeString(-1820042570));
            instance = null;
            closeRequested = true;
            Close();
        }

        private void UpdateKeypadVisibility()
        {
            // A null TerminalFisicoHabTecladoVirtual counts as false, so the keypad grid is
            // collapsed.
            if (Aplicacao.TerminalFisicoHabTecladoVirtual.GetValueOrDefault())
            {
                virtualKeypadGrid.Visibility = Visibility.Visible;
            }
            else
            {
                virtualKeypadGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void UpdateEnvironmentLabel()
        {
            // The environment label is shown for every environment except PRODUCAO.
            if (Aplicacao.GartaFenAmbiente != GARTAFEN_AMBIENTE.PRODUCAO)
            {
                environmentLabel.Visibility = Visibility.Visible;
            }
            else
            {
                environmentLabel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps each on-screen button to a key code and sends it through VirtualKeyboard.PressKey.
        /// The codes match Windows virtual-key codes: 48–57 are the digits 0–9, 27 is Escape, 8 is
        /// Backspace, 38 and 40 are the Up and Down arrows, and 13 is Enter.
        /// </summary>
        private void KeypadButton_Click(object sender, EventArgs e)
        {
            byte key = 0;
            if (sender == keypadButton1) key = 49;
            else if (sender == keypadButton2) key = 50;
            else if (sender == keypadButton3) key = 51;
            else if (sender == keypadButton4) key = 52;
            else if (sender == keypadButton5) key = 53;
            else if (sender == keypadButton6) key = 54;
            else if (sender == keypadButton7) key = 55;
            else if (sender == keypadButton8) key = 56;
            else if (sender == keypadButton9) key = 57;
            else if (sender == keypadButton10) key = 27;
            else if (sender == keypadButton11) key = 48;
            else if (sender == keypadButton12) key = 8;
            else if (sender == keypadButton13) key = 38;
            else if (sender == keypadButton14) key = 40;
            else if (sender == keypadButton15) key = 13;

            // Zero means the sender matched none of the buttons, so nothing is sent.
            if (key != 0)
            {
                VirtualKeyboard.PressKey(key);
                if (currentCaptureControl != null)
                {
                    // Clicking a button moves focus onto it, so focus is returned to the capture
                    // control so that the simulated key lands there.
                    currentCaptureControl.Focus();
                }
            }
        }

        /// <summary>
        /// The order of steps matters: the callback is attached before Bind, and the window is
        /// hidden before the modal show, because ShowDialog needs a hidden window. The Captura is
        /// read only after ShowCaptureModal returns, that is, once the modal show has ended.
        /// </summary>
        private Captura ExecuteCapture(PW_GetData requestData, CapturaControl control)
        {
            currentCaptureControl = control;
            captureHost.Content = control;
            // OnParamCapturado sets DialogResult, which in WPF asks the modal window to close once
            // the control reports its value.
            control.ParamCapturadoCallback = OnParamCapturado;
            control.Bind(requestData);
            HideForInput();
            ShowCaptureModal();
            return control.Captura;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            UpdateEnvironmentLabel();
        }

        /// <summary>
        /// Wraps the modal show with the optional timeout. For example, timeout 30000 starts a
        /// 30-second timer whose Tick calls SetWindowVisible(true), and the timer is stopped once
        /// the modal call returns. Timeout 0 skips the modal entirely.
        /// </summary>
        private void ShowCaptureModal()
        {
            if (timeout.HasValue)
            {
                if (timeout.Value == 0)
                {
                    SetWindowVisible(true);
                    return;
                }
                timeoutTimer.Interval = TimeSpan.FromMilliseconds(timeout.Value);
                // A handler is added on each call that reaches this line.
                timeoutTimer.Tick += TimeoutTimer_Tick;
                timeoutTimer.Start();
            }
            // The flag is raised only for the duration of the blocking call.
            isShowingModal = true;
            ShowModalForInput();
            isShowingModal = false;
            if (timeout.HasValue)
            {
                timeoutTimer.Stop();
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (currentCaptureControl != null)
            {
                currentCaptureControl.Focus();
            }
        }

        /// <summary>
        /// Shows a yes/no question dialog titled with Aplicacao.NomeVersao. Reading .Value throws
        /// if the dialog returns null.
        /// </summary>
        private bool ConfirmCancel()
        {
            return MessageDialog.Show(Aplicacao.NomeVersao, StringDecoder.DecodeString(-1820042868), true, StringDecoder.DecodeString(-1820065489), StringDecoder.DecodeString(-1820065503), InfoDialogImage.Question, false, true).Value;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The digit test is passed as a delegate, so Fluxos decides whether and when to
            // evaluate it against the pressed key.
            Fluxos.FluxoPinPadKeyDown(() => IsDigitKey(e.Key));
            // On Escape, the keypad flag is raised while the user confirms. Declining returns and
            // leaves the flag set. Confirming calls SetWindowVisible(true) and clears it.
            if (e.Key == Key.Escape)
            {
                EnableKeypad();
                if (!ConfirmCancel())
                {
                    return;
                }
                SetWindowVisible(true);
                DisableKeypad();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
            // Created here rather than in the constructor, so the ShowFor… methods skip session
            // updates until the window has loaded.
            sessionMonitor = new SessionMonitor(this);
        }

        /// <summary>
        /// Every close first hides the window. The close is cancelled unless CloseWindow requested
        /// it, so a user's close request keeps the instance alive.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            HideForInput();
            // SetWindowVisible(true) runs when the session monitor reports Ending or when the
            // close was requested through CloseWindow.
            if ((sessionMonitor != null && sessionMonitor.GetState() == SessionState.Ending) || closeRequested)
            {
                SetWindowVisible(true);
            }
            if (!closeRequested)
            {
                e.Cancel = true;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private bool IsDigitKey(Key key)
        {
            // Accepts the top-row digit keys and the numeric keypad digits, comparing the Key enum
            // ranges D0–D9 and NumPad0–NumPad9.
            return (key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9);
        }

        /// <summary>
        /// Builds a two-option menu request with identifier 45, data type 1 and shortcut keys on.
        /// The text and value arrays pair by index, and their length matches bNumOpcoesMenu = 2.
        /// </summary>
        public PW_GetData CreateMenuRequest(string prompt)
        {
            return new PW_GetData
            {
                wIdentificador = 45,
                bTipoDeDado = 1,
                szPrompt = prompt,
                bNumOpcoesMenu = 2,
                vszTextoMenu = new TextoMenu[]
                {
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820065489) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042990) }
                },
                vszValorMenu = new ValorMenu[]
                {
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820057805) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820057909) }
                },
                szMascaraDeCaptura = string.Empty,
                bTiposEntradaPermitidos = 0,
                bTamanhoMinimo = 0,
                bTamanhoMaximo = 0,
                ulValorMinimo = 0,
                ulValorMaximo = 0,
                bOcultarDadosDigitados = 0,
                bValidacaoDado = 0,
                bAceitaNulo = 0,
                szValorInicial = string.Empty,
                bTeclasDeAtalho = 1,
                szMsgValidacao = string.Empty,
                szMsgConfirmacao = string.Empty,
                szMsgDadoMaior = string.Empty,
                szMsgDadoMenor = string.Empty,
                bCapturarDataVencCartao = 0,
                ulTipoEntradaCartao = 0,
                bItemInicial = 0,
                bNumeroCapturas = 1,
                szMsgPrevia = string.Empty,
                bTipoEntradaCodigoBarras = 0,
                bOmiteMsgAlerta = 0,
                bStartFromLeft = 0,
                bNotificarCancelamento = 0
            };
        }

        /// <summary>
        /// Builds an eight-option menu request with identifier 54 and an empty prompt. The eight
        /// text entries pair by index with the eight value entries, and bNumOpcoesMenu must match
        /// both array lengths.
        /// </summary>
        public PW_GetData CreateMainMenuRequest()
        {
            return new PW_GetData
            {
                wIdentificador = 54,
                bTipoDeDado = 1,
                szPrompt = string.Empty,
                bNumOpcoesMenu = 8,
                vszTextoMenu = new TextoMenu[]
                {
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042972) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042972) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042952) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042952) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042957) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042972) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820042952) },
                    new TextoMenu { szTextoMenu = StringDecoder.DecodeString(-1820043067) }
                },
                vszValorMenu = new ValorMenu[]
                {
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043047) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043054) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043029) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043012) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043019) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043122) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043129) },
                    new ValorMenu { szValorMenu = StringDecoder.DecodeString(-1820043112) }
                },
                szMascaraDeCaptura = string.Empty,
                bTiposEntradaPermitidos = 0,
                bTamanhoMinimo = 0,
                bTamanhoMaximo = 0,
                ulValorMinimo = 0,
                ulValorMaximo = 0,
                bOcultarDadosDigitados = 0,
                bValidacaoDado = 0,
                bAceitaNulo = 0,
                szValorInicial = string.Empty,
                bTeclasDeAtalho = 1,
                szMsgValidacao = string.Empty,
                szMsgConfirmacao = string.Empty,
                szMsgDadoMaior = string.Empty,
                szMsgDadoMenor = string.Empty,
                bCapturarDataVencCartao = 0,
                ulTipoEntradaCartao = 0,
                bItemInicial = 0,
                bNumeroCapturas = 1,
                szMsgPrevia = string.Empty,
                bTipoEntradaCodigoBarras = 0,
                bOmiteMsgAlerta = 0,
                bStartFromLeft = 0,
                bNotificarCancelamento = 0
            };
        }

        /// <summary>
        /// Builds a digit-entry request with identifier 37 and data type 2. It accepts 1 to 16
        /// characters through the decoded capture mask, with validation on, no null input and the
        /// minimum value set to 1. There are no menu arrays, so both are null with an option count
        /// of 0.
        /// </summary>
        public PW_GetData CreateDigitsRequest()
        {
            return new PW_GetData
            {
                wIdentificador = 37,
                bTipoDeDado = 2,
                szPrompt = StringDecoder.DecodeString(-1820043119),
                bNumOpcoesMenu = 0,
                vszTextoMenu = null,
                vszValorMenu = null,
                szMascaraDeCaptura = StringDecoder.DecodeString(-1820043099),
                bTiposEntradaPermitidos = 1,
                bTamanhoMinimo = 1,
                bTamanhoMaximo = 16,
                ulValorMinimo = 1,
                ulValorMaximo = -1,
                bOcultarDadosDigitados = 0,
                bValidacaoDado = 1,
                bAceitaNulo = 0,
                szValorInicial = string.Empty,
                bTeclasDeAtalho = 0,
                szMsgValidacao = StringDecoder.DecodeString(-1820043188),
                szMsgConfirmacao = StringDecoder.DecodeString(-1820043154),
                szMsgDadoMaior = StringDecoder.DecodeString(-1820043147),
                szMsgDadoMenor = StringDecoder.DecodeString(-1820043244),
                bCapturarDataVencCartao = 0,
                ulTipoEntradaCartao = 0,
                bItemInicial = 0,
                bNumeroCapturas = 1,
                szMsgPrevia = string.Empty,
                bTipoEntradaCodigoBarras = 0,
                bOmiteMsgAlerta = 0,
                bStartFromLeft = 0,
                bNotificarCancelamento = 0
            };
        }

        /// <summary>
        /// Exceptions from Show are logged and swallowed, so callers going through RunByUiThread
        /// see no failure.
        /// </summary>
        private void ShowWindowCore()
        {
            try
            {
                Show();
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringDecoder.DecodeString(-1820022806), ex);
            }
        }

        /// <summary>
        /// Exceptions from ShowDialog, such as showing a window that is already visible, are logged
        /// and swallowed rather than passed to the caller.
        /// </summary>
        private void ShowDialogCore()
        {
            try
            {
                ShowDialog();
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringDecoder.DecodeString(-1820022796), ex);
            }
        }

        /// <summary>
        /// Logs and swallows any exception from Hide.
        /// </summary>
        private void HideWindowCore()
        {
            try
            {
                Hide();
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringDecoder.DecodeString(-1820022884), ex);
            }
        }

        /// <summary>
        /// In WPF, setting DialogResult throws unless the window was opened with ShowDialog. Here
        /// that failure is logged and the captured value is not otherwise used.
        /// </summary>
        private void OnParamCapturado(Captura captura)
        {
            try
            {
                DialogResult = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(StringDecoder.DecodeString(-1820022866), ex);
            }
        }

        /// <summary>
        /// Does not stop the timer itself. ShowCaptureModal stops it once the modal call returns,
        /// so this can fire again on every interval until then.
        /// </summary>
        private void TimeoutTimer_Tick(object sender, EventArgs e)
        {
            SetWindowVisible(true);
        }

        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Filled lazily by GetInstance and reused, so the factory delegate is created only
            /// once.
            /// </summary>
            public static Func<PinPadWindow> CachedInstanceFactory;
            public static Func<bool> CachedIsEnabledFunc;
            /// <summary>
            /// The shared instance whose CreateWindow method the cached factory points to.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();
        }

        private sealed partial class DisplayMessageContext
        {
            /// <summary>
            /// Each context class holds the owning window plus the arguments needed by its
            /// delegate, so the delegate run through RunByUiThread takes no parameters.
            /// </summary>
            public PinPadWindow Owner;
            public string Message;
            public bool ShowAsDialog;
        }

        private sealed partial class MenuCaptureContext
        {
            public PinPadWindow Owner;
            public PW_GetData RequestData;
        }

        private sealed partial class DigitCaptureContext
        {
            /// <summary>
            /// DefaultValue carries the prefilled value chosen by RunPasswordCapture, or the one
            /// passed in directly to RunCaptureWithDefault.
            /// </summary>
            public PinPadWindow Owner;
            public PW_GetData RequestData;
            public string DefaultValue;
        }

        private sealed partial class TypedCaptureContext
        {
            public PinPadWindow Owner;
            public PW_GetData RequestData;
        }

        private sealed partial class QrCodeCaptureContext
        {
            public PinPadWindow Owner;
            public string DefaultValue;
            public PW_GetData RequestData;
        }

        private sealed partial class VisibilityContext
        {
            /// <summary>
            /// Copied from SetWindowVisible's argument before Apply runs.
            /// </summary>
            public bool IsVisible;
            public PinPadWindow Owner;
        }
    }
}
