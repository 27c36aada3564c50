/*
 * Shows modal floating message dialogs from any thread by running their creation and display on
 * the application's UI dispatcher. One helper hands back the dialog's result, and the other only
 * waits for the dialog to close.
 */
using System.Windows;
using static BO.GartaFen.ValueObjects.Enums;
using SDKGartaFen;
using Zenriria.UI.WPF.Framework.Dialogs;

public static class InfoDialogHelper
{
    public static bool? ShowDialog(string title, string message, bool buttonCancelVisible, string buttonOkText, string buttonCancelText, InfoDialogImage infoDialogImage, bool playSound, bool useDefault = false)
    {
        bool? isSim = null;
        // Invoke runs synchronously, so the caller blocks until the dialog closes, and isSim is
        // assigned before it is returned.
        Application.Current.Dispatcher.Invoke(() =>
        {
            var msg = MensageDialogFlutuante.Create(
                title,
                message,
                buttonOkText,
                buttonCancelVisible ? buttonCancelText : null,
                MensageDialogFlutuante.IconInfo.Information);
            isSim = msg.ShowDialog();
        });

        return isSim;
    }

    public static void ShowInfoDialog(string title, string message, bool buttonCancelVisible = false, string buttonOkText = "OK", string buttonCancelText = null, InfoDialogImage type = InfoDialogImage.Information,
        bool playSound = false)
    {
        // This uses the same blocking dispatch as ShowDialog, but the dialog's result is
        // discarded.
        Application.Current.Dispatcher.Invoke(() =>
        {
            var msg = MensageDialogFlutuante.Create(
                title,
                message,
                buttonOkText,
                buttonCancelVisible ? buttonCancelText : null,
                MensageDialogFlutuante.IconInfo.Information);
            msg.ShowDialog();
        });
    }
}
