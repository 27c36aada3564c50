/*
 * Dialog that collects either a plain text answer or a new password typed twice, depending on
 * isPasswordChange, with an InputDialogViewModel as its DataContext. The password boxes are not
 * bound; change handlers copy their contents into the view model. When the view model raises
 * OnRequestClose, the window copies BoolResultDialog into DialogResult, stamps the close time and
 * event on the same recorder that stamped the opening, and closes.
 */
using System;
using Common.Log;
using static BO.GartaFen.ValueObjects.Enums;


namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for TextInputView.xaml (TextInputView view, MVVM pattern)
    /// </summary>
    public partial class TextInputView : ViewBase
    {
        #region Atributos
        /// <summary>
        /// Kept so the password change handlers can ignore changes when the dialog is in text mode.
        /// </summary>
        private bool _isPasswordChange;
        private Estatistica.LogicaEstatistica _estatistica;
        #endregion Atributos

        #region Construtores

        /// <summary>
        /// TextInputView window class constructor
        /// </summary>
        /// <param name="textTitle">Title short text</param>
        /// <param name="textQuestion">Title question text</param>
        /// <param name="isPasswordChange">Specify this window is changing the user password</param>
        public TextInputView(string textTitle, string textQuestion, bool isPasswordChange)
        {
            // One recorder is held for the dialog's whole life, so TempoInicio and TempoFim are
            // set on the same object.
            _estatistica = new Estatistica.LogicaEstatistica();
            LogHelper.Trace("Inicio");
            LogHelper.Trace("textTitle = " + textTitle);
            LogHelper.Trace("textQuestion = " + textQuestion);
            LogHelper.Trace($"isPasswordChange = {isPasswordChange}");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento(TipoEvento.AbriuTelaTexto);

            IsModal = false;
            _isPasswordChange = isPasswordChange;
            InputDialogViewModel textInputViewModel = new InputDialogViewModel(textTitle, textQuestion, isPasswordChange);
            // Closing is driven by the view model; the window only reacts to its request.
            textInputViewModel.OnRequestClose += (s, e) => this.CloseEventParameters(textInputViewModel);
            this.DataContext = textInputViewModel;
            InitializeComponent();
            // The handlers are attached after InitializeComponent, because the named password
            // boxes are assigned during that call.
            PasswordBoxNovaSenha.AddPasswordChanged(NewPasswordBoxChanged);
            PasswordBoxRepetirSenha.AddPasswordChanged(NewPasswordRepeatedBoxChanged);

            // Hidden controls keep their layout space; focus goes to the first input shown for the
            // chosen mode.
            if (isPasswordChange)
            {
                TextBoxTexto.Visibility = System.Windows.Visibility.Hidden;
                PasswordBoxNovaSenha.Visibility = System.Windows.Visibility.Visible;
                PasswordBoxRepetirSenha.Visibility = System.Windows.Visibility.Visible;
                PasswordBoxNovaSenha.Focus();
            }
            else
            {
                TextBoxTexto.Visibility = System.Windows.Visibility.Visible;
                PasswordBoxNovaSenha.Visibility = System.Windows.Visibility.Hidden;
                PasswordBoxRepetirSenha.Visibility = System.Windows.Visibility.Hidden;
                TextBoxTexto.Focus();
            }
        }
        #endregion Construtores

        #region Eventos
        /// <summary>
        /// Pass parameters to the calling view
        /// </summary>
        /// <param name="textInputViewModel">The calling view model</param>
        private void CloseEventParameters(InputDialogViewModel textInputViewModel)
        {
            // Copied before Close so that a caller reading DialogResult gets the view model's
            // answer.
            this.DialogResult = textInputViewModel.BoolResultDialog;
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento(TipoEvento.FechouTelaTexto);
            this.Close();
        }

        /// <summary>
        /// Password New SecureText changed action
        /// </summary>
        private void NewPasswordBoxChanged(object sender, EventArgs e)
        {
            // The guard leaves the view model's password properties untouched when the dialog is
            // in text mode.
            if (_isPasswordChange)
            {
                ((InputDialogViewModel)DataContext).NewPassword = PasswordBoxNovaSenha.GetPassword();
            }
        }

        /// <summary>
        /// Password New SecureText repeated changed action
        /// </summary>
        private void NewPasswordRepeatedBoxChanged(object sender, EventArgs e)
        {
            if (_isPasswordChange)
            {
                ((InputDialogViewModel)DataContext).NewPasswordRepeated = PasswordBoxRepetirSenha.GetPassword();
            }
        }
        #endregion Eventos

    }
}
