/*
 * Shows a non-modal window whose logo fades from transparent to fully opaque once the window
 * loads, then closes the window when the fade ends.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using GartaFen.Views;

namespace App.Controls
{
    public sealed partial class FadeInWindow : ViewBase
    {
        public FadeInWindow()
        {
            IsModal = false;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            DoubleAnimation animation = new DoubleAnimation
            {
                From = 0d,
                To = 1d,
                Duration = new Duration(TimeSpan.FromSeconds(1.5))
            };
            // Closing is tied to the animation's Completed event, so the window stays open about
            // 1.5 seconds after Loaded.
            animation.Completed += OnFadeInCompleted;
            LogoImage.BeginAnimation(UIElement.OpacityProperty, animation);
        }

        private void OnFadeInCompleted(object sender, EventArgs e)
        {
            Close();
        }
    }
}
