using ReactiveUI;
using System;
using System.Windows;
using Common.Log;
using static Estatistica.Valores.TagsEstatistica;

/// <summary>
/// Interação lógica para JanelaPublicaMensagemBox.xam
/// </summary>
internal sealed class QuestionDialogViewModel : AppViewModel
{
    private string _ButtonText;
    private bool _DialogResult;
    private string _Question;
    private string _TextForeground;
    private string _UserAnswer;
    private bool _UserAnswerMandatory;
    private bool _UserAnswerPassword;
    private Visibility _VisibilityPasswordBox;
    private Visibility _VisibilityTextBox;

    /// <summary>
    /// A password prompt forces the answer to be optional, whatever userAnswerMandatory says.
    /// </summary>
    public QuestionDialogViewModel(string question, string userAnswer = "", bool userAnswerMandatory = false, bool userAnswerPassword = false, string buttonText = "OK")
    {
        LogHelper.Trace("Método CONSTRUTOR JanelaPublicaMensagemBox");

        ButtonText = buttonText;

        Question = question;

        // Save turns this to Red to flag an empty mandatory answer, and nothing here resets it to
        // Black.
        TextForeground = "Black";

        Answer = userAnswer;

        _UserAnswerMandatory = userAnswerMandatory;

        _UserAnswerPassword = userAnswerPassword;

        if (_UserAnswerPassword)
        {
            VisibilityPasswordBox = Visibility.Visible;
            VisibilityTextBox = Visibility.Hidden;

            // Mandatory checks only Answer, not the password box, so enforcing it for passwords
            // would block OK.
            _UserAnswerMandatory = false;
        }
        else
        {
            VisibilityPasswordBox = Visibility.Hidden;
            VisibilityTextBox = Visibility.Visible;
        }

        OkCmd = ReactiveCommand.Create(() => Save());
        CancelarCmd = ReactiveCommand.Create(() => Cancel());

        OkCmd.ThrownExceptions.Subscribe(ex => { });
    }

    /// <summary>
    /// Resposta para o usuario digitar.
    /// </summary>
    public string Answer
    {
        get => _UserAnswer;
        set
        {
            _UserAnswer = value;

            RaisePropertyChanged(() => Answer);
        }
    }

    /// <summary>
    /// Texto no botão da direita.
    /// </summary>
    public string ButtonText
    {
        get => _ButtonText;

        private set
        {
            _ButtonText = value;

            RaisePropertyChanged(() => ButtonText);
        }
    }

    /// <summary>
    /// Retorno de resultado da Janela.
    /// </summary>
    public bool BoolResultDialog
    {
        get => _DialogResult;
        set => _DialogResult = value;
    }

    /// <summary>
    /// Identificar se no campo de resposta o usuario deve digitar a senha do PINPAD.
    /// </summary>
    public bool IsPassword => _UserAnswerPassword;

    /// <summary>
    /// Identificar no campo de texto precisa digitar algo.
    /// </summary>
    public bool Mandatory => _UserAnswerMandatory;

    /// <summary>
    /// Texto da pergunta.
    /// </summary>
    public string Question
    {
        get => _Question;

        private set
        {
            _Question = value;

            RaisePropertyChanged(() => Question);
        }
    }

    /// <summary>
    /// Propriedade que muda a cor da fonte.
    /// </summary>
    public string TextForeground
    {
        get => _TextForeground;
        set
        {
            _TextForeground = value;

            RaisePropertyChanged(() => TextForeground);
        }
    }

    /// <summary>
    /// Tela visível da senha.
    /// </summary>
    public Visibility VisibilityPasswordBox
    {
        get => _VisibilityPasswordBox;

        private set
        {
            _VisibilityPasswordBox = value;

            RaisePropertyChanged(() => VisibilityPasswordBox);
        }
    }

    /// <summary>
    /// Tela visível da resposta.
    /// </summary>
    public Visibility VisibilityTextBox
    {
        get => _VisibilityTextBox;

        private set
        {
            _VisibilityTextBox = value;

            RaisePropertyChanged(() => VisibilityTextBox);
        }
    }

    /// <summary>
    /// Botão de OK no Background.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCmd
    {
        get;
    }

    /// <summary>
    /// Botão de CANCELAR no Background.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelarCmd
    {
        get;
    }

    #region Métodos

    /// <summary>
    /// Botão de OK da Janela.
    /// </summary>
    private void Save()
    {
        // Event 0 is logged on every OK press, including rejected empty answers; Cancel logs event
        // 47.
        new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNOK);

        if (!Mandatory)
        {
            BoolResultDialog = true; RaiseRequestClose(); return;
        }
        else
        {
            // Null and empty block closing, but whitespace is accepted.
            if (string.IsNullOrEmpty(Answer))
            {
                TextForeground = "Red"; return;
            }
            else
            {
                BoolResultDialog = true; RaiseRequestClose(); return;
            }
        }
    }

    /// <summary>
    /// Botão de CANCELAR da Janela.
    /// </summary>
    private void Cancel()
    {
        new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNCANCELAR);

        BoolResultDialog = false; RaiseRequestClose();
    }

    #endregion Métodos
}
