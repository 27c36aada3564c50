using System.Linq;
using System.Windows;

public static class WindowHelper
{
	private static void BringToFront(this Window window)
	{
		// Restore the window first, because Activate does not restore a minimized window.
		if (window.WindowState == WindowState.Minimized)
		{
			window.WindowState = WindowState.Normal;
		}
		window.Show();
		window.Activate();
		// Setting Topmost on and then off lifts the window above the others without leaving it
		// pinned on top.
		window.Topmost = true;
		window.Topmost = false;
		window.Focus();
	}
	private static Window FindWindowByTypeName(string typeName)
	{
		return Application.Current.Windows.OfType<Window>().FirstOrDefault((Window window) => window.GetType().FullName.Equals(typeName));
	}
	private static T FindWindow<T>() where T : Window
	{
		// Requires an exact type match, so windows of subclasses of T are skipped.
		return Application.Current.Windows.OfType<T>().FirstOrDefault((T window) => window.GetType().FullName.Equals(typeof(T).FullName));
	}
}
