using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using ReactiveUI;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Interação lógica para JanelaConfigPinScreen.xam
/// </summary>
internal sealed class InputDialogViewModel : AppViewModel
{
    private bool _DialogResult;
    private string _InputText;
    /// <summary>
    /// Fixed at construction; it decides whether OK validates and saves or just closes.
    /// </summary>
    private readonly bool _IsPasswordChange;
    private string _NewPassword;
    private string _NewPasswordRepeated;
    private string _TextQuestion;
    private string _TextTitle;

    public InputDialogViewModel(string title, string question, bool isPasswordChange)
    {
        LogHelper.Trace("Método CONSTRUTOR JanelaConfigPinScreen");

        _IsPasswordChange = isPasswordChange;

        TextQuestion = question;

        TextTitle = title;

        // Save and Cancel raise the close request only on success or when backing out.
        OkCmd = ReactiveCommand.Create(() => Save());
        CancelarCmd = ReactiveCommand.Create(() => Cancel());

        OkCmd.ThrownExceptions.Subscribe(ex => { });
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
    /// Valor retornado da resposta.
    /// </summary>
    public string InputText
    {
        get => _InputText;
        set
        {
            _InputText = value;

            RaisePropertyChanged(() => InputText);
        }
    }

    /// <summary>
    /// Indica se a janela é usada para mudar a senha do lojista.
    /// </summary>
    public bool IsPasswordChange => _IsPasswordChange;

    /// <summary>
    /// Senha nova para mudar a senha do lojista
    /// </summary>
    public string NewPassword
    {
        get => _NewPassword;
        set => _NewPassword = value;
    }

    /// <summary>
    /// Repete a senha nova para confirmar a mudança da senha do lojista
    /// </summary>
    public string NewPasswordRepeated
    {
        get => _NewPasswordRepeated;
        set => _NewPasswordRepeated = value;
    }

    /// <summary>
    /// Texto da pergunta.
    /// </summary>
    public string TextQuestion
    {
        get => _TextQuestion;

        private set
        {
            _TextQuestion = value;

            RaisePropertyChanged(() => TextQuestion);
        }
    }

    /// <summary>
    /// Título da janela.
    /// </summary>
    public string TextTitle
    {
        get => _TextTitle;

        private set
        {
            _TextTitle = value;

            RaisePropertyChanged(() => TextTitle);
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
    /// Método salva a senha nova do lojista nos parâmetros.
    /// </summary>
    private void Save()
    {
        if (_IsPasswordChange)
        {
            // The mismatch message is also shown when either field is empty.
            if (!string.Equals(NewPassword, NewPasswordRepeated) || string.IsNullOrEmpty(NewPassword) || string.IsNullOrEmpty(NewPasswordRepeated))
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "As senhas inseridas são diferentes", false, "OK", "CANCELAR", InfoDialogImage.Question, false);
                return;
            }

            // Must be 1 to 4 ASCII digits; for example "0123" passes and "12345" fails. The empty
            // case was already rejected above.
            if (!Regex.Match(NewPassword, @"^[0-9]+$").Success || NewPassword.Length > 4)
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Senha deve ser apenas caracteres numéricos e conter no máximo 4 digitos", false, "OK", "CANCELAR", InfoDialogImage.Question, false);
                return;
            }

            // The window stays open on a failed save, so the user can retry.
            BoolResultDialog = PersistirDados();

            if (BoolResultDialog)
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Senha alterada com sucesso", false, "OK", "CANCELAR", InfoDialogImage.OK, false);
                RaiseRequestClose();
            }
            else
            {
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Não foi possível alterar a senha, consulte o LOG para maiores detalhes", false, "OK", "CANCELAR", InfoDialogImage.Question, false);
            }
        }
        else
        {
            // In question mode, OK closes with a true result, unlike cancel.
            BoolResultDialog = true; RaiseRequestClose();
        }
    }

    /// <summary>
    /// Método atualiza a senha do ParametroDAO.
    /// </summary>
    private bool PersistirDados()
    {
        // Set before the try, so a failed save leaves the new PIN in memory but not stored.
        Aplicacao.SenhaLojista = NewPassword;

        try
        {
            using NHibernate.ISession session = DAO.Helpers.NHibernateHelper.OpenSession();
            Aplicacao.Save(new DAO.GartaFen.ParametroDAO(session));

            return true;
        }
        catch (Exception ex)
        {
            LogHelper.Error($@"Erro ao tentar salvar a mudança da senha do PIN", ex);
            return false;
        }
    }

    /// <summary>
    /// Botão de CANCELAR da Janela.
    /// </summary>
    private void Cancel()
    {
        BoolResultDialog = false; RaiseRequestClose();
    }

    #endregion Métodos
}
