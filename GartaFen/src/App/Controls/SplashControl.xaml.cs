/*
 * Splash user control whose XAML binds against its own instance.
 */
using System.Windows.Controls;

namespace App.Controls
{
    public sealed partial class SplashControl : UserControl
    {
        public SplashControl()
        {
            InitializeComponent();
            DataContext = this;
        }
    }
}
