using System;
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
	/// <summary>
	/// Brings the open window of type T to the front, or makes it with the factory, owned by the
	/// given window, and shows it.
	/// </summary>
	public static void CreateChildView<T>(Window owner, Func<T> factory) where T : Window
	{
		T window = FindWindow<T>();
		if (window == null)
		{
			window = factory();
			window.Owner = owner;
		}
		window.BringToFront();
	}

	/// <summary>
	/// Makes the window with the factory, owned by the given window, and waits until it closes.
	/// </summary>
	public static void ShowModal<T>(Window owner, Func<T> factory) where T : Window
	{
		T window = factory();
		window.Owner = owner;
		window.ShowDialog();
	}
}
