/*
 * Presents the payment flow's messages and data captures in one topmost window, which Fluxos
 * drives through the delegates that RegisterCallbacks installs. Each capture request is moved to
 * the UI thread. There a new CapturaControl is bound to the PW_GetData request and placed in
 * captureHost, and the window runs as a modal dialog. The dialog lasts until the control reports a
 * value, the optional timeout fires, or Escape or NotifyFinished hides the window. Messages
 * between captures replace the control with text and show the window non-modally. Until
 * ReleaseCapture is called, closing only hides the window, so GetInstance keeps returning the same
 * object.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using static BO.GartaFen.ValueObjects.Enums;
using Zenriria.Lib.Helpers;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Capturas;
using Zenriria.Lib.ValueObjects.Structs;
using Zenriria.UI.Controls.Extend;

namespace App.Presentation
{
    public sealed partial class CaptureWindow : Window
    {
        /// <summary>
        /// Windows virtual-key codes sent by the on-screen keypad; digit buttons send their ASCII
        /// characters, which equal the virtual-key codes for 0 to 9.
        /// </summary>
        private const byte VirtualKeyBack = 0x08;
        private const byte VirtualKeyEnter = 0x0D;
        private const byte VirtualKeyEscape = 0x1B;
        private const byte VirtualKeyUp = 0x26;
        private const byte VirtualKeyDown = 0x28;

        /// <summary>
        /// Shared window, created lazily by GetInstance and cleared by ReleaseCapture so that the
        /// next call builds a new one.
        /// </summary>
        private static CaptureWindow instance;
        /// <summary>
        /// Set only by ReleaseCapture; it lets Window_Closing allow the close instead of cancelling
        /// it.
        /// </summary>
        private bool isReleased;
        private bool isOpeningDialog;
        /// <summary>
        /// Capture timeout in milliseconds, read by RunCaptureDialog; null means no timer, and 0
        /// ends every capture before it is shown.
        /// </summary>
        private int? timeout;
        /// <summary>
        /// Static, so the busy flag is shared by every instance and outlives a released window.
        /// </summary>
        private static bool isBusy;
        /// <summary>
        /// Tracks whether the window is shown, so OpenCaptureDialog can hide it first: WPF throws
        /// if ShowDialog is called on a visible window.
        /// </summary>
        private CaptureState state;
        /// <summary>
        /// The control currently collecting input; it is null while a message is shown, so clicks
        /// and keypad presses have nothing to refocus.
        /// </summary>
        private CapturaControl activeCapture;
        private WindowMessageMonitor messageMonitor;
        /// <summary>
        /// Initial values for the operator and supervisor password prompts, read from app settings
        /// once per instance and replaceable through the setters.
        /// </summary>
        private string defaultPassword = ConfigurationManager.AppSettings["StaticOperatorPassword"];
        private string alternatePassword = ConfigurationManager.AppSettings["StaticSupervisorPassword"];
        /// <summary>
        /// One timer reused by every capture; RunCaptureDialog starts it before the modal loop and
        /// stops it afterwards.
        /// </summary>
        private DispatcherTimer timeoutTimer = new DispatcherTimer();

        public CaptureWindow()
        {
            InitializeComponent();
            // Because the Fluxos delegates are installed here, a window built after ReleaseCapture
            // receives all later captures.
            RegisterCallbacks();

            Topmost = true;
        }

        public static CaptureWindow GetInstance()
        {
            // Runs on the UI thread, because a WPF window must be created on the thread that runs
            // it; the first call stores the window and later calls return it.
            return UiThreadInvoker.GetInstance().RunByUiThread(() => instance ?? (instance = new CaptureWindow()));
        }

        public void SetBusy(bool value) => isBusy = value;
        public bool IsBusy()
        {
            return isBusy;
        }

        public int? GetTimeout() => timeout;
        public void SetTimeout(int? value) => timeout = value;

        public string GetDefaultPassword() => defaultPassword;
        public void SetDefaultPassword(string value) => defaultPassword = value;
        public string GetAlternatePassword() => alternatePassword;
        public void SetAlternatePassword(string value) => alternatePassword = value;

        /// <summary>
        /// Points each Fluxos hook at this instance, so the last window to call this receives all
        /// displays and captures.
        /// </summary>
        public void RegisterCallbacks()
        {
            Fluxos.DisplayCallback = DisplayMessage;
            Fluxos.CapturaMenuFunc = CaptureMenu;
            Fluxos.CapturaDigitadaFunc = CaptureTyped;
            Fluxos.CapturaSenhaFunc = CapturePassword;
            Fluxos.CapturaQRCodeFunc = CaptureQrCode;
        }

        public void ShowHomeMessage()
        {
            DisplayMessage("Operação finalizada", true);
        }

        public void DisplayMessage(string message, bool isError)
        {
            Log.PrintThread(nameof(DisplayMessage));
            // Runs on the UI thread because captureHost and the window may only be changed there.
            UiThreadInvoker.GetInstance().RunByUiThread(() =>
            {
                UpdateDisplay(message, isError);
            });
        }

        public Captura CaptureMenu(PW_GetData request)
        {
            Log.PrintThread(nameof(CaptureMenu));

            // The Captura comes back only after the modal dialog run by ShowCapture has ended.
            return UiThreadInvoker.GetInstance().RunByUiThread(() => ShowMenuCapture(request));
        }

        public Captura CaptureTyped(PW_GetData request)
        {
            Log.PrintThread(nameof(CaptureTyped));

            return UiThreadInvoker.GetInstance().RunByUiThread(() => ShowTypedCapture(request));
        }

        public Captura CapturePassword(PW_GetData request)
        {
            Log.PrintThread(nameof(CapturePassword));

            string initialValue = null;
            // Identifier 245 gets the operator prompt and 246 the supervisor prompt; any other
            // identifier keeps its own prompt and gets a null initial value.
            switch (request.wIdentificador)
            {
                case 245:
                    request.szPrompt = "Senha do operador";
                    // When the terminal flag is set and the stored merchant password is non-empty,
                    // that password is used; otherwise the configured default is filled in.
                    initialValue = BO.GartaFen.Services.Aplicacao.TerminalFisicoIsQuadaNex &&
                                   !string.IsNullOrEmpty(BO.GartaFen.Services.Aplicacao.SenhaLojista)
                        ? BO.GartaFen.Services.Aplicacao.SenhaLojista
                        : defaultPassword;
                    break;

                case 246:
                    request.szPrompt = "Senha do supervisor";
                    initialValue = alternatePassword;
                    break;
            }

            // Every password capture is masked and limited to 0 to 6 characters, overriding
            // whatever the request carried.
            request.bOcultarDadosDigitados = 1;
            request.bTamanhoMinimo = 0;
            request.bTamanhoMaximo = 6;
            return CaptureWithValue(request, initialValue);
        }

        public Captura CaptureWithValue(PW_GetData request, string initialValue)
        {
            return UiThreadInvoker.GetInstance().RunByUiThread(() => ShowValueCapture(request, initialValue));
        }

        private Captura CaptureQrCode(PW_GetData request, string qrValue)
        {
            Log.PrintThread(nameof(CaptureQrCode));

            return UiThreadInvoker.GetInstance().RunByUiThread(() => ShowQrCapture(request, qrValue));
        }

        /// <summary>
        /// Hides the window on the UI thread, which ends a running ShowDialog, so the pending
        /// capture call returns.
        /// </summary>
        public void NotifyFinished(bool isVisible)
        {
            UiThreadInvoker.GetInstance().RunByUiThread(() =>
            {
                ApplyFinished(isVisible);
            });
        }

        public void OpenCaptureScreen()
        {
            Log.PrintThread(nameof(OpenCaptureScreen));

            // The keypad is shown only when the terminal flag is true; a null flag hides it.
            keypadGrid.Visibility = BO.GartaFen.Services.Aplicacao.TerminalFisicoHabTecladoVirtual.GetValueOrDefault()
                ? Visibility.Visible
                : Visibility.Collapsed;

            state = CaptureState.Visible;

            // Clearing the hook state means a Cancelled result from an earlier session does not
            // make the next Window_Closing call NotifyFinished.
            if (messageMonitor != null)
                messageMonitor.SetHookState(CaptureResult.None);

            // Show is non-modal, so the caller returns at once while the message stays on screen.
            UiThreadInvoker.GetInstance().RunByUiThread(Show);
        }

        public void OpenCaptureDialog()
        {
            Log.PrintThread(nameof(OpenCaptureDialog));

            // A window already shown with Show is hidden first, because ShowDialog is only allowed
            // on a hidden window.
            if (state == CaptureState.Visible)
                SuspendCapture();

            keypadGrid.Visibility = BO.GartaFen.Services.Aplicacao.TerminalFisicoHabTecladoVirtual.GetValueOrDefault()
                ? Visibility.Visible
                : Visibility.Collapsed;

            state = CaptureState.Visible;

            if (messageMonitor != null)
                messageMonitor.SetHookState(CaptureResult.None);

            UiThreadInvoker.GetInstance().RunByUiThread(() =>
            {
                // ShowDialog blocks in a nested message loop until the window is hidden or closed,
                // through OnCaptureCompleted, NotifyFinished or Window_Closing.
                ShowDialog();
            });
        }

        public void SuspendCapture()
        {
            Log.PrintThread(nameof(SuspendCapture));

            // The state is set before the hide is queued, so any code that checks it next sees
            // Hidden.
            state = CaptureState.Hidden;

            UiThreadInvoker.GetInstance().RunByUiThread(Hide);
        }

        public void ReleaseCapture()
        {
            Log.PrintThread(nameof(ReleaseCapture));
            // Clearing instance and setting isReleased before Close lets Window_Closing allow the
            // close and report the end, and makes GetInstance build a new window afterwards.
            instance = null;
            isReleased = true;
            Close();
        }

        private void PinpadButton_Click(object sender, EventArgs e)
        {
            byte keyDown = 0;
            // Each button is identified by its XAML name: 1 to 9 and 10 enter the digits 1 to 9
            // and 0, 11 and 12 move up and down, 13 is Escape, 14 is Backspace and 15 is Enter.
            var caption = ((Button)sender).Name;

            switch (caption)
            {
                case nameof(pinpadButton15):
                    keyDown = VirtualKeyEnter;
                    break;

                case nameof(pinpadButton11):
                    keyDown = VirtualKeyUp;
                    break;

                case nameof(pinpadButton12):
                    keyDown = VirtualKeyDown;
                    break;

                case nameof(pinpadButton13):
                    keyDown = VirtualKeyEscape;
                    break;

                case nameof(pinpadButton14):
                    keyDown = VirtualKeyBack;
                    break;

                case nameof(pinpadButton10):
                    keyDown = (byte)'0';
                    break;

                case nameof(pinpadButton1):
                    keyDown = (byte)'1';
                    break;

                case nameof(pinpadButton2):
                    keyDown = (byte)'2';
                    break;

                case nameof(pinpadButton3):
                    keyDown = (byte)'3';
                    break;

                case nameof(pinpadButton4):
                    keyDown = (byte)'4';
                    break;

                case nameof(pinpadButton5):
                    keyDown = (byte)'5';
                    break;

                case nameof(pinpadButton6):
                    keyDown = (byte)'6';
                    break;

                case nameof(pinpadButton7):
                    keyDown = (byte)'7';
                    break;

                case nameof(pinpadButton8):
                    keyDown = (byte)'8';
                    break;

                case nameof(pinpadButton9):
                    keyDown = (byte)'9';
                    break;
            }

            // A sender with any other name leaves keyDown at 0, so nothing is sent.
            if (keyDown == 0)
                return;

            KeyboardSimulator.PressKey(keyDown);

            // Focus returns to the capture control after the click, so later key presses go to it.
            if (activeCapture != null)
                activeCapture.Focus();
        }

        /// <summary>
        /// Order matters: the control is bound and its completion callback is set before the window
        /// is hidden and the modal loop starts. control.Captura is read only after that loop ends,
        /// whether by OnCaptureCompleted, NotifyFinished or a timeout.
        /// </summary>
        private Captura ShowCapture(PW_GetData request, CapturaControl control)
        {
            activeCapture = control;
            captureHost.Content = control;
            control.Bind(request);
            control.ParamCapturadoCallback = OnCaptureCompleted;
            // Hiding first ensures ShowDialog starts on a hidden window even when a message left
            // the window shown.
            SuspendCapture();
            RunCaptureDialog();
            return control.Captura;
        }

        private Captura ShowMenuCapture(PW_GetData request) => ShowCapture(request, new CapturaControl());

        private Captura ShowTypedCapture(PW_GetData request) => ShowCapture(request, new CapturaControl());

        /// <summary>
        /// Puts initialValue into szValorInicial so the control starts with it, as CapturePassword
        /// does for stored passwords.
        /// </summary>
        private Captura ShowValueCapture(PW_GetData request, string initialValue)
        {
            request.szValorInicial = initialValue;
            return ShowCapture(request, new CapturaControl());
        }

        /// <summary>
        /// The QR code's content is shown under the prompt.
        /// </summary>
        private Captura ShowQrCapture(PW_GetData request, string qrValue)
        {
            request.szPrompt = request.szPrompt + Environment.NewLine + qrValue;
            return ShowCapture(request, new CapturaControl());
        }

        /// <summary>
        /// Shows a message of the payment library in place of the capture, in red for an error.
        /// </summary>
        private void UpdateDisplay(string message, bool isError)
        {
            activeCapture = null;
            captureHost.Content = new TextBlock
            {
                Text = message,
                TextWrapping = TextWrapping.Wrap,
                Foreground = isError ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Black
            };
            // Opens the window only if it is hidden or has never been shown; during a running
            // capture dialog the text just replaces its content.
            if (state != CaptureState.Visible)
                OpenCaptureScreen();
        }

        /// <summary>
        /// Ends the capture under way as cancelled: hiding the window ends its ShowDialog, so ShowCapture
        /// returns no Captura and Fluxos cancels the operation.
        /// </summary>
        private void ApplyFinished(bool isVisible)
        {
            SuspendCapture();
        }

        /// <summary>
        /// With a timeout of 0 the dialog never opens and ShowCapture returns the control's Captura
        /// without any input. With a timeout of 30000, for example, the dialog is hidden after 30
        /// seconds if nothing completes it first.
        /// </summary>
        private void RunCaptureDialog()
        {
            if (timeout.HasValue)
            {
                if (timeout.Value == 0)
                {
                    NotifyFinished(true);
                    return;
                }

                timeoutTimer.Interval = TimeSpan.FromMilliseconds(timeout.Value);
                timeoutTimer.Tick += TimeoutTimer_Tick;
                timeoutTimer.Start();
            }

            isOpeningDialog = true;
            OpenCaptureDialog();
            isOpeningDialog = false;

            // Stopping the timer after the modal loop returns keeps a late tick from ending the
            // next capture.
            if (timeout.HasValue)
                timeoutTimer.Stop();
        }

        /// <summary>
        /// A click anywhere on the window returns focus to the capture control.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (activeCapture != null)
                activeCapture.Focus();
        }

        /// <summary>
        /// Returns true only when the user answers Sim to the receipt question.
        /// </summary>
        private bool ConfirmClose()
        {
            return InfoDialogHelper.ShowDialog(BO.GartaFen.Services.Aplicacao.NomeVersao,
                "Emitir recibo?",
                true,
                "Sim",
                "NÃO",
                InfoDialogImage.Question,
                false,
                true).Value;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key goes to Fluxos, together with a check that reports whether it is a top-row
            // or number-pad digit.
            Fluxos.FluxoPinPadKeyDown(() => IsDigitKey(e.Key));

            if (e.Key == Key.Escape)
            {
                // Answering NÃO leaves the key unhandled and the capture running.
                if (!ConfirmClose())
                    return;

                NotifyFinished(true);
                e.Handled = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) => messageMonitor = new WindowMessageMonitor(this);

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SuspendCapture();

            // The capture ends when the message monitor recorded a cancel or when the window is
            // being released.
            if ((messageMonitor != null && messageMonitor.GetHookState() == CaptureResult.Cancelled) || isReleased)
                NotifyFinished(true);

            // Unless ReleaseCapture started the close, the close is cancelled and the window is
            // only hidden, so the same instance serves later captures.
            if (!isReleased)
                e.Cancel = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks the D0 to D9 and NumPad0 to NumPad9 ranges, relying on each range having
        /// consecutive Key values.
        /// </summary>
        private bool IsDigitKey(Key key) =>
            key >= Key.D0 && key <= Key.D9 ||
            key >= Key.NumPad0 && key <= Key.NumPad9;

        /// <summary>
        /// Builds a two-option menu request with identifier 45 and the given prompt; Sim maps to
        /// "0" and Não to "1".
        /// </summary>
        public PW_GetData BuildMenuRequest(string prompt)
        {
            return new PW_GetData
            {
                wIdentificador = 45,
                bTipoDeDado = 1,
                szPrompt = prompt,
                bNumOpcoesMenu = 2,
                vszTextoMenu = new TextoMenu[] { new TextoMenu { szTextoMenu = "Sim" }, new TextoMenu { szTextoMenu = "Não" } },
                vszValorMenu = new ValorMenu[] { new ValorMenu { szValorMenu = "0" }, new ValorMenu { szValorMenu = "1" } },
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
        /// Builds an eight-option menu request with identifier 54 and an empty prompt; each label
        /// pairs with the value at the same index.
        /// </summary>
        public PW_GetData BuildOptionsMenuRequest()
        {
            return new PW_GetData
            {
                wIdentificador = 54,
                bTipoDeDado = 1,
                szPrompt = string.Empty,
                bNumOpcoesMenu = 8,
                vszTextoMenu = new TextoMenu[]
                {
                    new TextoMenu { szTextoMenu = "Crédito" },
                    new TextoMenu { szTextoMenu = "Crédito" },
                    new TextoMenu { szTextoMenu = "Débito" },
                    new TextoMenu { szTextoMenu = "Débito" },
                    new TextoMenu { szTextoMenu = "Votar" },
                    new TextoMenu { szTextoMenu = "Crédito" },
                    new TextoMenu { szTextoMenu = "Débito" },
                    new TextoMenu { szTextoMenu = "Cancelar" }
                },
                vszValorMenu = new ValorMenu[]
                {
                    new ValorMenu { szValorMenu = "2" },
                    new ValorMenu { szValorMenu = "a" },
                    new ValorMenu { szValorMenu = "3" },
                    new ValorMenu { szValorMenu = "u" },
                    new ValorMenu { szValorMenu = "5" },
                    new ValorMenu { szValorMenu = "961" },
                    new ValorMenu { szValorMenu = "965" },
                    new ValorMenu { szValorMenu = "1000" }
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
        /// Builds a data request with identifier 37 that takes 1 to 16 characters and carries its
        /// own validation and confirmation messages.
        /// </summary>
        public PW_GetData BuildDataEntryRequest()
        {
            return new PW_GetData
            {
                wIdentificador = 37,
                bTipoDeDado = 2,
                szPrompt = "Digite seu código de segurança",
                bNumOpcoesMenu = 0,
                vszTextoMenu = null,
                vszValorMenu = null,
                szMascaraDeCaptura = "***",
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
                szMsgValidacao = "Valor Inválido",
                szMsgConfirmacao = "Valor confirmado",
                szMsgDadoMaior = "Quantidade grande para operacionalizar",
                szMsgDadoMenor = "Aguardando validação do autorizador",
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
        /// Setting DialogResult on a window shown by ShowDialog starts closing it, which runs
        /// Window_Closing; ShowCapture then reads the Captura from the control.
        /// </summary>
        private void OnCaptureCompleted(Captura captura)
        {
            DialogResult = true;
        }

        /// <summary>
        /// A timeout ends the capture the same way Escape does.
        /// </summary>
        private void TimeoutTimer_Tick(object sender, EventArgs e)
        {
            NotifyFinished(true);
        }

        /// <summary>
        /// None before the first show, Visible after OpenCaptureScreen or OpenCaptureDialog, and
        /// Hidden after SuspendCapture.
        /// </summary>
        private enum CaptureState
        {
            None,
            Visible,
            Hidden
        }
    }
}
