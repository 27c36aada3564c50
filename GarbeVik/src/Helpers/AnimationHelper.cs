/*
 * Drives the entrance and exit animations of the top banner and of the two option buttons.
 * ConfigureAnimations must run first: it installs the one shared TranslateTransform as the
 * banner's RenderTransform, and the banner storyboards reach that transform through a property
 * path. The option methods chain the steps: slide the banner out, wait the 500 ms that the slide
 * lasts, swap the text while the banner is off screen, then slide it back in. Each storyboard runs
 * its movement and its fade in parallel.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GarbeVik.Helpers
{
    public static class AnimationHelper
    {
        public static void ConfigureAnimations(Border topScreenBanner)
        {
            topScreenBanner.RenderTransform = _bannerTransform;
            // Puts the banner 500 units left of its place and invisible, the same state
            // SlideBannerIn animates from, so nothing shows before the first slide-in.
            _bannerTransform.X = -500;
            topScreenBanner.Opacity = 0;
        }

        public static void FadeIn(UIElement element)
        {
            // Opacity is zeroed first so the element does not show at full opacity before the 400
            // ms animation takes over; once the animation ends it holds the value 1.
            element.Opacity = 0;
            var fade = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = System.TimeSpan.FromMilliseconds(400)
            };
            element.BeginAnimation(UIElement.OpacityProperty, fade);
        }

        public static void SlideBannerIn(Border topScreenBanner)
        {
            // Resets the shared transform and the opacity; the animations' own From values also
            // fix the start at -500 and 0.
            _bannerTransform.X = -500;
            topScreenBanner.Opacity = 0;

            var storyboard = new Storyboard();

            var slideX = new DoubleAnimation
            {
                From = -500,
                To = 0,
                Duration = System.TimeSpan.FromMilliseconds(500),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            var fadeIn = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = System.TimeSpan.FromMilliseconds(500)
            };

            // Slide (usa RenderTransform via string de propriedade)
            Storyboard.SetTarget(slideX, topScreenBanner);
            // The path is resolved when Begin runs, against whatever RenderTransform the banner
            // holds then; after ConfigureAnimations that is the shared _bannerTransform.
            Storyboard.SetTargetProperty(slideX, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));

            // Opacity
            Storyboard.SetTarget(fadeIn, topScreenBanner);
            Storyboard.SetTargetProperty(fadeIn, new PropertyPath(UIElement.OpacityProperty));

            storyboard.Children.Add(slideX);
            storyboard.Children.Add(fadeIn);

            // Both children start at time zero, so the 500 ms slide and fade end together, and the
            // final X of 0 and opacity 1 are held after the storyboard finishes.
            storyboard.Begin();
        }

        public static async Task PGWinOptionAnimation(TextBlock topScreenText, Border topScreenBanner, string text = "")
        {
            // Begin does not block, so this returns while the banner is still leaving.
            SlideBannerOut(topScreenBanner);
            // The wait equals SlideBannerOut's 500 ms duration, so the text changes only once the
            // banner is fully off screen and faded.
            await Task.Delay(500);
            // A null or empty text falls back to the fixed instruction for this option.
            if (string.IsNullOrEmpty(text))
            {
                text = "Realize a extração dos logs clicando no botão abaixo";
            }

            topScreenText.Text = text;
            SlideBannerIn(topScreenBanner);
        }

        /// <summary>
        /// Follows the same out, wait, swap and in sequence as PGWinOptionAnimation and differs
        /// only in its fallback message.
        /// </summary>
        public static async Task PGWebLibOptionAnimation(TextBlock topScreenText, Border topScreenBanner, string text = "")
        {
            SlideBannerOut(topScreenBanner);
            await Task.Delay(500);
            if (string.IsNullOrEmpty(text))
            {
                text = "Forneça o caminho para a pasta do executável da automação comercial";
            }

            topScreenText.Text = text;
            SlideBannerIn(topScreenBanner);
        }

        public static void ShowMainButtons(Button pgwinOptionButton, Button pgwebLibOptionButton)
        {
            // Both buttons animate at the same time, because each storyboard starts without
            // waiting for the other.
            AnimateButtonIn(pgwinOptionButton);
            AnimateButtonIn(pgwebLibOptionButton);
        }

        /// <summary>
        /// The Y path needs the element's RenderTransform to be a TranslateTransform; MainWindow.xaml
        /// gives the option buttons one.
        /// </summary>
        private static void AnimateButtonIn(UIElement element)
        {
            var storyboard = new Storyboard();

            var fade = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = System.TimeSpan.FromMilliseconds(500)
            };

            // Starts 100 units below the final spot and rises with an ease-out, so the movement
            // slows as the button lands.
            var slide = new DoubleAnimation
            {
                From = 100,
                To = 0,
                Duration = System.TimeSpan.FromMilliseconds(500),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            // Define os alvos
            Storyboard.SetTarget(fade, element);
            Storyboard.SetTargetProperty(fade, new PropertyPath(UIElement.OpacityProperty));

            Storyboard.SetTarget(slide, element);
            Storyboard.SetTargetProperty(slide, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));

            storyboard.Children.Add(fade);
            storyboard.Children.Add(slide);

            storyboard.Begin();
        }

        private static void SlideBannerOut(Border topScreenBanner)
        {
            var storyboard = new Storyboard();

            // Ease-in speeds up as the banner leaves, the reverse of the ease-out used when it
            // slides in.
            var slideX = new DoubleAnimation
            {
                From = 0,
                To = -500,
                Duration = System.TimeSpan.FromMilliseconds(500),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseIn }
            };

            var fadeOut = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = System.TimeSpan.FromMilliseconds(500)
            };

            // Slide (usa RenderTransform via string de propriedade)
            Storyboard.SetTarget(slideX, topScreenBanner);
            Storyboard.SetTargetProperty(slideX, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));

            // Opacity
            Storyboard.SetTarget(fadeOut, topScreenBanner);
            Storyboard.SetTargetProperty(fadeOut, new PropertyPath(UIElement.OpacityProperty));

            storyboard.Children.Add(slideX);
            storyboard.Children.Add(fadeOut);

            storyboard.Begin();
        }

        /// <summary>
        /// A single static transform, so its X value carries over between calls;
        /// ConfigureAnimations installs it on the banner, and both banner storyboards animate it.
        /// </summary>
        private static readonly TranslateTransform _bannerTransform = new TranslateTransform();
    }
}
