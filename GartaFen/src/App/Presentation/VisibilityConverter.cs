/*
 * A WPF value converter that can be used directly as a XAML markup extension to turn a string into
 * a Visibility. A non-empty string shows the element, and null or empty gives the configured
 * hidden value; invert swaps those two cases. ConvertBack maps a Visibility back to either an
 * empty string or a fixed non-empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace App.Presentation
{
	[ValueConversion(typeof(string), typeof(Visibility))]
	[MarkupExtensionReturnType(typeof(VisibilityConverter))]
	public sealed class VisibilityConverter : MarkupExtension, IValueConverter
	{
		private Visibility visibility;

		private bool invert;

		public VisibilityConverter()
		{

			SetVisibility(Visibility.Collapsed);

			SetInvert(false);
		}

		public Visibility GetVisibility()
		{
			return visibility;
		}

		public void SetVisibility(Visibility value)
		{
			visibility = value;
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
			// Each markup use gets its own copy, carrying the current visibility and invert
			// settings.
			VisibilityConverter converter = new VisibilityConverter();
			converter.SetVisibility(GetVisibility());
			converter.SetInvert(GetInvert());
			return converter;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Values that are not strings, and target types other than Visibility, pass through
			// unchanged.
			if (value == null || value is string)
			{
				if (targetType == typeof(Visibility))
				{
					if (GetInvert())
					{
						if (!string.IsNullOrEmpty((string)value))
						{
							return GetVisibility();
						}
						return Visibility.Visible;
					}
					if (!string.IsNullOrEmpty((string)value))
					{
						return Visibility.Visible;
					}
					return GetVisibility();
				}
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is Visibility)
			{
				if (GetInvert())
				{
					if ((Visibility)value != Visibility.Visible)
					{
						// Convert treats this non-empty string like any other non-empty value.
						return "1863654674";
					}
					return string.Empty;
				}
				if ((Visibility)value != Visibility.Visible)
				{
					return string.Empty;
				}
				return "1863654674";
			}
			return value;
		}
	}
}
