using System;
using ReactiveUI;
using static BO.GartaFen.ValueObjects.Enums;

/// <summary>
/// View model of the info dialog (InfoDialogView): title, text and button texts; OK gives
/// true, the second button false, and either asks the window to close.
/// </summary>
internal sealed class InfoDialogViewModel : AppViewModel
{
    public InfoDialogViewModel(string title, string body, bool choiceModal, string buttonOkText, string buttonCancelText, InfoDialogImage infoDialogImage, bool noStatistics)
    {
        Title = title;
        Body = body;
        ButtonOkText = buttonOkText;
        ButtonCancelText = buttonCancelText;

        OkCmd = ReactiveCommand.Create(() => Responde(true));
        CancelarCmd = ReactiveCommand.Create(() => Responde(false));
    }

    public string Title { get; }

    public string Body { get; }

    public string ButtonOkText { get; }

    public string ButtonCancelText { get; }

    public bool? BoolResultDialog { get; private set; }

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCmd { get; }

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelarCmd { get; }

    private void Responde(bool resposta)
    {
        BoolResultDialog = resposta;
        RaiseRequestClose();
    }
}

/// <summary>
/// View model of the text window (InfoTextView): title, subtitle and text; OK asks the
/// window to close.
/// </summary>
internal sealed class InfoDialog : AppViewModel
{
    public InfoDialog(string titulo, string subtitulo, string body, InfoDialogImage infoDialogImage)
    {
        Titulo = titulo;
        Subtitulo = subtitulo;
        Body = body;

        OkCmd = ReactiveCommand.Create(RaiseRequestClose);
    }

    public string Titulo { get; }

    public string Subtitulo { get; }

    public string Body { get; }

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OkCmd { get; }
}
