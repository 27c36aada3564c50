using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarbeVik.Helpers;

namespace GarbeVik
{
	/// <summary>
	/// Lógica interna para DialogWindow.xaml
	/// </summary>
	public partial class DialogWindow : Window
    {
        /// <summary>
        /// Both arguments may be empty. An empty version leaves the title without a number, and an
        /// empty infoText shows a blank message.
        /// </summary>
        public DialogWindow(string version = "", string infoText = "")
        {
            InitializeComponent();

            if (!string.IsNullOrEmpty(version))
            {
                TitleText.Text = $"QuadaNex Log Collector {version}";
            }
            else
            {
                TitleText.Text = "QuadaNex Log Collector";
            }

            InfoText.Text = infoText;
        }

        #region Events
		// Fecha janela de diálogo
		private void DialogClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
        }
        
        // Fecha janela de diálogo com Ok
        private void DialogOkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

		// Permite mover a janela enquanto botão do mouse esquerdo estiver pressionado
		private void Window_DragMove(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down and throws otherwise, hence the
            // button check.
            if (e.ChangedButton == MouseButton.Left) DragMove();
        }
        #endregion
    }
}
