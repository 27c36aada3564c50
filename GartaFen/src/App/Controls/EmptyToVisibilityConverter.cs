/*
 * Maps string values to Visibility for WPF bindings and can be used directly in XAML as a markup
 * extension. Convert treats null and empty strings as the empty case. The empty case gets the
 * configured visibleWhenEmpty value, which is Collapsed by default, and other strings get Visible.
 * Setting invert swaps which case gets Visible. ConvertBack maps a Visibility back to either an
 * empty string or a fixed decoded string, following the same invert rule.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace App.Controls
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    [MarkupExtensionReturnType(typeof(EmptyToVisibilityConverter))]
    public sealed class EmptyToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Visibility returned for the empty case, or for the non-empty case when invert is set;
        /// Convert uses Visible for the other case.
        /// </summary>
        private Visibility visibleWhenEmpty;
        private bool invert;

        public EmptyToVisibilityConverter()
        {
            SetVisibleWhenEmpty(Visibility.Collapsed);
            SetInvert(false);
        }

        public Visibility GetVisibleWhenEmpty()
        {
            return visibleWhenEmpty;
        }

        public void SetVisibleWhenEmpty(Visibility value)
        {
            visibleWhenEmpty = value;
        }

        public bool GetInvert()
        {
            return invert;
        }

        public void SetInvert(bool value)
        {
            invert = value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Each XAML use gets a new instance carrying the same two settings, so no instance is
            // shared between markup uses.
            EmptyToVisibilityConverter converter = new EmptyToVisibilityConverter();
            converter.SetVisibleWhenEmpty(GetVisibleWhenEmpty());
            converter.SetInvert(GetInvert());
            return converter;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is string)
            {
                if (targetType == typeof(Visibility))
                {
                    if (GetInvert())
                    {
                        return string.IsNullOrEmpty((string)value) ? Visibility.Visible : GetVisibleWhenEmpty();
                    }
                    // With the defaults, "" gives Collapsed and "abc" gives Visible; with invert
                    // set, "" gives Visible and "abc" gives Collapsed.
                    return string.IsNullOrEmpty((string)value) ? GetVisibleWhenEmpty() : Visibility.Visible;
                }
            }
            // Non-string values, and any target type other than Visibility, pass through
            // unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility visibility)
            {
                if (GetInvert())
                {
                    if (visibility != Visibility.Visible)
                    {
                        return StringDecoder.DecodeString(-1820051590);
                    }
                    return string.Empty;
                }
                if (visibility != Visibility.Visible)
                {
                    return string.Empty;
                }
                return StringDecoder.DecodeString(-1820051590);
            }
            return value;
        }
    }
}
