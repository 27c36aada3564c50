/*
 * Pairs a WPF password box with a plain text box, switched by a check box, and mirrors whatever is
 * typed into the BoxInformation dependency property. Checking the box copies the plain text into
 * the password box and shows the password box. Unchecking copies the password into the text box
 * and shows the text box. The check box is visible only while focus is within the layout grid.
 * Both change handlers write the current text into BoxInformation, so a binding on it sees the
 * latest value.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Controls
{
    public sealed partial class PasswordToggleControl : UserControl {
        /// <summary>
        /// Registered under the name returned by StringDecoder.DecodeString, as a string with no
        /// metadata, so it starts as null.
        /// </summary>
        public static readonly DependencyProperty BoxInformationProperty = DependencyProperty.Register(StringDecoder.DecodeString(-1820055546), typeof(string), typeof(PasswordToggleControl));
        public string BoxInformation
        {
            get
            {
                return (string)GetValue(BoxInformationProperty);
            }
            set
            {
                SetValue(BoxInformationProperty, value);
            }
        }
        private void ShowPasswordCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (this.PasswordInput == null || PlainTextBox == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(this.PlainTextBox.Text))
            {
                this.PasswordInput.Password = this.PlainTextBox.Text;
            }
            else
            {
                this.PasswordInput.Password = string.Empty;
            }
            this.PlainTextBox.Visibility = Visibility.Hidden;
            this.PasswordInput.Visibility = Visibility.Visible;

        }

        private void ShowPasswordCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.PasswordInput == null || PlainTextBox == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(this.PasswordInput.Password))
            {
                this.PlainTextBox.Text = this.PasswordInput.Password;
            }
            else
            {
                this.PlainTextBox.Text = string.Empty;
            }
            this.PlainTextBox.Visibility = Visibility.Visible;
            this.PasswordInput.Visibility = Visibility.Hidden;
        }



        public PasswordToggleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GotFocus and LostFocus bubble from child elements, so the check box stays visible while
        /// any element inside the grid has focus.
        /// </summary>
        private void LayoutGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            this.ShowPasswordCheckBox.Visibility = Visibility.Visible; 
        }

        private void LayoutGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ShowPasswordCheckBox.Visibility = Visibility.Hidden;
        }

        private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Setting the text box here raises PlainTextBox_TextChanged, which writes the same
            // value to BoxInformation a second time.
            PlainTextBox.Text = PasswordInput.Password;
            this.BoxInformation = PasswordInput.Password;
        }

        private void PlainTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            PlainTextBox.Text = PlainTextBox.Text;
            this.BoxInformation = PlainTextBox.Text;
        }
    }
}
