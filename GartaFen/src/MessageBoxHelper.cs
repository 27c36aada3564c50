/*
 * Shows a WPF message box from any thread and returns the button pressed. Off the UI thread, the
 * call is run on the application dispatcher.
 */
using System;
using System.Windows;

public static class MessageBoxHelper
{
	public static MessageBoxResult ShowMessage(String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
	{
		MessageBoxResult ret = defaultResult;

		if (Application.Current.Dispatcher.CheckAccess())
		{
			ret = MessageBox.Show(messageBoxText, caption, button, icon, ret);	
		} 
		else 
		{
			// Invoke blocks until the box closes, so ret holds the user's choice before it is
			// returned.
			Application.Current.Dispatcher.Invoke(delegate { 
				ret = MessageBox.Show(messageBoxText, caption, button, icon, ret);	
			});
		}

		return ret;
	}
	public static MessageBoxResult ShowMessage(String messageBoxText, String caption, MessageBoxButton button, MessageBoxImage icon)
	{
		return ShowMessage(messageBoxText, caption, button, icon, MessageBoxResult.None);
	}
}
