/*
 * Modal question dialog that collects a text or password answer through a QuestionDialogViewModel.
 * Typed text and password changes are copied into the view model's Answer. When the view model
 * requests closing, its result becomes DialogResult and its answer is exposed through the Answer
 * property. Statistics record the opening and, on Closing, the end time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Common.Log;
using Estatistica;
using static Estatistica.Valores.TagsEstatistica;

namespace GartaFen.Views
{
    ///<summary>
    /// Interaction logic for DialogView.xaml
    ///</summary>
    public partial class DialogView : ViewBase
    {
        private LogicaEstatistica _estatistica = new LogicaEstatistica();

        /// <summary>
        /// Set from the constructor argument. It decides which input gets focus on load and whether
        /// password changes are copied to the view model.
        /// </summary>
        private bool _isPassword;

        public DialogView(string question, string defaultAnswer = "", bool mandatory = false, bool isPassword = false, string buttonTextAllCaps = "OK", bool forceFocus = false)
        {
            LogHelper.Trace("Entrando em DialogView", "Pergunta: " + question);
            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWDIALOG);

            var dialogVm = new QuestionDialogViewModel(question, defaultAnswer, mandatory, isPassword, buttonTextAllCaps);
            IsModal = true;

            Loaded += DialogView_Loaded;

            dialogVm.OnRequestClose += (s, e) => { CloseEventParameters(dialogVm); };

            Closing += CloseWindowEstatistica;

            DataContext = dialogVm;
            InitializeComponent();
            WindowVisibilityHelper.SetViewsVisibility(true);

            // eventos do password
            DialogPasswordBox.AddPasswordChanged(new EventHandler(passwordBoxChanged));

            // Set after the password handler is attached. This still works because
            // passwordBoxChanged reads the flag each time it fires, not when it is attached.
            _isPassword = isPassword;

            if (forceFocus)
            {
                BringIntoView();
                Focus();
            }
        }

        /// <summary>
        /// Runs once the window is loaded, when focus calls take effect: activates the window and
        /// focuses either the password input or the text box.
        /// </summary>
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
            _estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWDIALOG);
        }

        /// <summary>
        /// Pushes each text change into the view model's Answer, whichever input mode is active.
        /// </summary>
        private void textBoxChanged(object sender, RoutedEventArgs e)
        {
            ((QuestionDialogViewModel)DataContext).Answer = ((TextBox)sender).Text;
        }

        private void passwordBoxChanged(Object sender, EventArgs e)
        {
            if (_isPassword)
            {
                ((QuestionDialogViewModel)DataContext).Answer = DialogPasswordBox.GetPassword();
            }
        }

        /// <summary>
        /// Closing fires inside Close, so statistics are recorded before Answer is copied from the
        /// view model for callers to read.
        /// </summary>
        private void CloseEventParameters(QuestionDialogViewModel dialogVm)
        {
            DialogResult = dialogVm.BoolResultDialog;

            Close();
            WindowVisibilityHelper.SetViewsVisibility(false);
            Answer = dialogVm.Answer;
        }


        /// <summary>
        /// Same swallowed DragMove as the other views: a press that cannot start a drag does
        /// nothing.
        /// </summary>
        private void Window_DragMove(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }
        string _answer;

        public string Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }
    }
}
