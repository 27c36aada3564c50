/*
 * Keeps a masked password box and a plain text box holding the same password, showing one at a
 * time as the reveal check box changes and copying the text across on each swap. Subscribers added
 * through AddPasswordChanged are called when the masked box reports a change.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
namespace App.Presentation
{
	public sealed partial class PasswordField : UserControl
	{
		/// <summary>
		/// Subscriber list, changed only through the compare-exchange loops below.
		/// </summary>
		private EventHandler passwordChanged;

		public PasswordField()
		{
			InitializeComponent();
		}

		public string GetPassword()
		{
			return PasswordInput.Password;
		}

		public void SetPassword(string password)
		{
			PasswordInput.Password = password;
		}

		public void AddPasswordChanged(EventHandler handler)
		{
			// Combines with a snapshot and stores the result only if the field still holds that
			// snapshot; otherwise it retries with the value another thread stored.
			EventHandler eventHandler = passwordChanged;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler value = (EventHandler)Delegate.Combine(eventHandler2, handler);
				eventHandler = Interlocked.CompareExchange(ref passwordChanged, value, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}

		public void RemovePasswordChanged(EventHandler handler)
		{
			EventHandler eventHandler = passwordChanged;
			EventHandler eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler value = (EventHandler)Delegate.Remove(eventHandler2, handler);
				eventHandler = Interlocked.CompareExchange(ref passwordChanged, value, eventHandler2);
			}
			while ((object)eventHandler != eventHandler2);
		}

		private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
		{
			if (passwordChanged != null)
			{
				passwordChanged(this, e);
			}
		}

		/// <summary>
		/// Unchecking reveals the password: the masked text is copied into the plain box before
		/// that box is shown.
		/// </summary>
		private void RevealCheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			// Skips the swap while either named part is still unassigned.
			if (PlainTextBox != null && PasswordInput != null)
			{
				if (!string.IsNullOrEmpty(PasswordInput.Password))
				{
					PlainTextBox.Text = PasswordInput.Password;
				}
				else
				{
					PlainTextBox.Text = string.Empty;
				}

				PlainTextBox.Visibility = Visibility.Visible;
				PasswordInput.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Checking masks it again, copying back any edits made in the plain box.
		/// </summary>
		private void RevealCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			if (PlainTextBox != null && PasswordInput != null)
			{
				if (!string.IsNullOrEmpty(PlainTextBox.Text))
				{
					PasswordInput.Password = PlainTextBox.Text;
				}
				else
				{
					PasswordInput.Password = string.Empty;
				}

				PlainTextBox.Visibility = Visibility.Hidden;
				PasswordInput.Visibility = Visibility.Visible;
			}
		}

		private void Grid_GotFocus(object sender, RoutedEventArgs e)
		{
			RevealCheckBox.Visibility = Visibility.Visible;
		}

		private void Grid_LostFocus(object sender, RoutedEventArgs e)
		{
			RevealCheckBox.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Writes plain-box edits into the masked box, so GetPassword returns them even while the
		/// masked box is hidden.
		/// </summary>
		private void PlainTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			PasswordInput.Password = PlainTextBox.Text;
			SetPassword(PlainTextBox.Text);
		}
	}
}
