/*
 * Shows or collapses the LogoutButton on each open window that is a ViewBase and whose
 * OcultarLogout is false, according to MostrarLogout.
 */
using System.Windows;
using GartaFen.Base.Helpers;
using GartaFen.Views;

public sealed class WindowVisibilityHelper
{
    public static void SetViewsVisibility(bool MostrarLogout)
    {
        foreach (var Window in Application.Current.Windows)
        {
            // Any exception from the runtime-bound dynamic member access is swallowed, so the
            // remaining windows are still processed.
            try
            {
                if (Window is ViewBase && !((dynamic)Window).OcultarLogout)
                {
                    if(MostrarLogout)
                        ((dynamic)Window).LogoutButton.Visibility = System.Windows.Visibility.Visible;
                    else
                        ((dynamic)Window).LogoutButton.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }
    }
}
