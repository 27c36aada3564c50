/*
 * Title bar control exposing icon, title and button-visibility dependency properties. It lets the
 * user drag the hosting window by the title bar and handles minimize and close clicks. Each click
 * is first offered to subscribers: MinimizeRequested through Add/RemoveMinimizeHandler, and
 * CloseRequested directly. The control acts on the hosting window only when no handler is
 * attached. The hosting window is looked up lazily and cached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Controls
{
    public sealed partial class WindowChrome : UserControl
    {
        /// <summary>
        /// Registered without metadata, so each property defaults to its type's default value: null
        /// for the Uri and string, false for the bools.
        /// </summary>
        public static readonly DependencyProperty IconUriProperty =
            DependencyProperty.Register(StringDecoder.DecodeString(-1820051474), typeof(Uri), typeof(WindowChrome), null);

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(StringDecoder.DecodeString(-1820051468), typeof(string), typeof(WindowChrome), null);

        public static readonly DependencyProperty ShowMinimizeButtonProperty =
            DependencyProperty.Register(StringDecoder.DecodeString(-1820051584), typeof(bool), typeof(WindowChrome), null);

        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register(StringDecoder.DecodeString(-1820051542), typeof(bool), typeof(WindowChrome), null);

        /// <summary>
        /// Cached result of Window.GetWindow; while it is null the lookup is repeated on each call.
        /// </summary>
        private Window parentWindow;

        public WindowChrome()
        {
            InitializeComponent();
            DataContext = this;
        }

        private event EventHandler MinimizeRequested;

        public event EventHandler CloseRequested;

        public void AddMinimizeHandler(EventHandler handler)
        {
            MinimizeRequested += handler;
        }

        public void RemoveMinimizeHandler(EventHandler handler)
        {
            MinimizeRequested -= handler;
        }

        private Window GetParentWindow()
        {
            if (parentWindow == null)
            {
                parentWindow = Window.GetWindow(this);
            }
            return parentWindow;
        }

        public Uri GetIconUri()
        {
            return (Uri)GetValue(IconUriProperty);
        }

        public void SetIconUri(Uri value)
        {
            SetValue(IconUriProperty, value);
        }

        public string GetTitle()
        {
            return (string)GetValue(TitleProperty);
        }

        public void SetTitle(string value)
        {
            SetValue(TitleProperty, value);
        }

        public bool ShowMinimizeButton
        {
            get
            {
                return (bool)GetValue(ShowMinimizeButtonProperty);
            }
            set
            {
                // The button's Visibility changes only through this setter; a SetValue call or
                // binding on ShowMinimizeButtonProperty does not touch it.
                minimizeButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                SetValue(ShowMinimizeButtonProperty, value);
            }
        }

        public bool ShowCloseButton
        {
            get
            {
                return (bool)GetValue(ShowCloseButtonProperty);
            }
            set
            {
                closeButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                SetValue(ShowCloseButtonProperty, value);
            }
        }

        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is not pressed, and GetParentWindow is null
                // outside a window; any exception is swallowed, so a failed drag is ignored.
                GetParentWindow().DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            // An attached handler takes over minimizing entirely; the window is minimized only
            // when none is attached.
            if (MinimizeRequested != null)
            {
                MinimizeRequested(this, e);
                return;
            }
            GetParentWindow().WindowState = WindowState.Minimized;
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // As with minimize, CloseRequested subscribers decide what closing means; otherwise
            // the hosting window is closed.
            if (CloseRequested != null)
            {
                CloseRequested(this, e);
                return;
            }
            GetParentWindow().Close();
        }

        /// <summary>
        /// Goes through the ShowCloseButton setter, so the button's Visibility is updated along
        /// with the property.
        /// </summary>
        public void SetShowCloseButton(bool value)
        {
            ShowCloseButton = value;
        }
    }
}
