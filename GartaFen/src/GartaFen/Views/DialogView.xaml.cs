/*
 * Modal prompt that collects one answer, typed either as plain text or into a password control.
 * The constructor logs the question, records start statistics, binds a DialogViewModel, and after
 * InitializeComponent subscribes to the password control's changes. Text and password edits are
 * copied into the view model's Answer. When the view model requests close, its result and Answer
 * are copied onto the window, where the caller reads Answer. On Loaded, keyboard focus goes to
 * whichever input matches isPassword.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BO.GartaFen.ValueObjects;
using Common.Extension;
using Common.Log;

namespace GartaFen.Views
{
    /// <summary>
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : ViewBase
    {
        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();
        /// <summary>
        /// Decides which input receives focus on Loaded and whether password changes are forwarded
        /// to the view model.
        /// </summary>
        private bool _isPassword;
        private string _answer;

        public DialogView(string question, string defaultAnswer = "", bool mandatory = false, bool isPassword = false, string buttonTextAllCaps = "OK", bool forceFocus = false)
        {
            LogHelper.Trace("Abrindo DialogView", "Texto bodytext: " + $"{question}");

            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.InfInsiraCodigoAcesso);

            var dialogViewModel = new DialogViewModel(question, defaultAnswer, mandatory, isPassword, buttonTextAllCaps);

            dialogViewModel.OnRequestClose += (s, e) => CloseEventParameters(dialogViewModel);

            Loaded += DialogView_Loaded;
            Closing += CloseWindowEstatistica;

            IsModal = true;
            DataContext = dialogViewModel;

            InitializeComponent();

            ModalState.SetPopupInfo(true);

            // DialogPasswordBox exists only after InitializeComponent, so the subscription must
            // come after it. The handler ignores changes unless _isPassword is true.
            DialogPasswordBox.AddPasswordChanged(passwordBoxChanged);

            _isPassword = isPassword;

            // With forceFocus the window asks to be brought into view and focused immediately,
            // before Loaded also calls Activate.
            if (forceFocus)
            {
                BringIntoView();
                Focus();
            }
        }

        /// <summary>
        /// Stays null until CloseEventParameters copies the view model's answer, so it remains null
        /// if the window closes any other way.
        /// </summary>
        public string Answer
        {
            get { return _answer; }
            set
            {
                _answer = value;
            }
        }

        private void DialogView_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
            if (_isPassword)
            {
                DialogPasswordBox.PasswordInput.Focus();
            }
            else
            {
                DialogTextBox.Focus();
            }
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Estatistica.Eventos.EventoAplicativo.FIMAplicativo);
        }

        /// <summary>
        /// Both casts throw InvalidCastException if the sender is not a TextBox or the DataContext
        /// is not a DialogViewModel.
        /// </summary>
        private void textBoxChanged(object sender, RoutedEventArgs e)
        {
            // If the user types something in the text box, then update the view model (which is the Answer).
            ((DialogViewModel)DataContext).Answer = ((TextBox)sender).Text;
        }

        private void passwordBoxChanged(object sender, EventArgs e)
        {
            if (_isPassword)
            {
                // If the user types something in the password box, then update the view model (which is the Answer).
                ((DialogViewModel)DataContext).Answer = DialogPasswordBox.GetPassword();
            }
        }

        private void CloseEventParameters(DialogViewModel dialogVM)
        {
            DialogResult = dialogVM.BoolResultDialog;
            Close();
            ModalState.SetPopupInfo(false);

            // The answer is copied after Close, so it is still available to the caller once the
            // dialog has returned.
            _answer = dialogVM.Answer;
        }

        private void Window_DragMove(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch (Exception) { }
        }
    }
}
