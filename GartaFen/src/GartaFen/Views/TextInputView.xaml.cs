/*
 * Dialog that asks either for one line of text or, in password mode, for a new password typed
 * twice. The constructor builds the view model and shows only the inputs for the chosen mode,
 * giving focus to the first one. Password boxes push their values into the view model from change
 * handlers. When the view model requests closing, the window copies its boolean result into
 * DialogResult, records the closing statistic and closes.
 */
using System;
using System.Windows;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;
using Common;
using Common.Log;

namespace GartaFen.Views
{
    /// <summary>
    /// Interação lógica para TextInputView.xam
    /// </summary>
    public partial class TextInputView : ViewBase
    {
        /// <summary>
        /// Gates both password handlers, so typing into the password boxes does nothing in text
        /// mode.
        /// </summary>
        private bool _isPasswordChange;
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();

        public TextInputView(string textTitle, string textQuestion, bool isPasswordChange)
        {
            IsModal = false;

            LogHelper.Trace("Iniciando construtor TextInputView");
            LogHelper.Trace("Abrindo janela de texto com titulo: " + textTitle);
            LogHelper.Trace("Abrindo janela de texto com a pergunta: " + textQuestion);
            LogHelper.Trace("Flag de isPasswordChange: " + isPasswordChange);
            // Start time paired with TempoFim, which is set in CloseEventParameters.
            _estatistica.TempoInicio = DateTime.UtcNow;

            _estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewTextInput);

            _isPasswordChange = isPasswordChange;
            var textInputViewModel = new TextInputViewModel(textTitle, textQuestion, isPasswordChange);
            // The closure captures this view model instance, so the result is read from the same
            // object that raised the request.
            textInputViewModel.OnRequestClose += (s, e) => CloseEventParameters(textInputViewModel);
            DataContext = textInputViewModel;

            InitializeComponent();

            // Handlers are attached in both modes; the _isPasswordChange check makes them no-ops
            // in text mode.
            PasswordBoxNovaSenha.AddPasswordChanged(NewPasswordBoxChanged);
            PasswordBoxRepetirSenha.AddPasswordChanged(NewPasswordRepeatedBoxChanged);

            if (isPasswordChange)
            {
                // Hidden, not Collapsed, keeps the unused control's layout space, so both modes
                // share one layout.
                TextBoxTexto.Visibility = Visibility.Hidden;
                PasswordBoxNovaSenha.Visibility = Visibility.Visible;
                PasswordBoxRepetirSenha.Visibility = Visibility.Visible;
                PasswordBoxNovaSenha.Focus();
            }
            else
            {
                TextBoxTexto.Visibility = Visibility.Visible;
                PasswordBoxNovaSenha.Visibility = Visibility.Hidden;
                PasswordBoxRepetirSenha.Visibility = Visibility.Hidden;
                TextBoxTexto.Focus();
            }
        }

        private void CloseEventParameters(TextInputViewModel textInputViewModel)
        {
            // DialogResult is set before Close so the caller sees the view model's result.
            DialogResult = textInputViewModel.BoolResultDialog;
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)EventoEstatistica.FecharViewTextInput);
            Close();
        }

        private void NewPasswordBoxChanged(object sender, EventArgs e)
        {
            if (_isPasswordChange)
            {
                ((TextInputViewModel)DataContext).NewPassword = PasswordBoxNovaSenha.GetPassword();
            }
        }

        private void NewPasswordRepeatedBoxChanged(object sender, EventArgs e)
        {
            if (_isPasswordChange)
            {
                ((TextInputViewModel)DataContext).NewPasswordRepeated = PasswordBoxRepetirSenha.GetPassword();
            }
        }
    }
}
