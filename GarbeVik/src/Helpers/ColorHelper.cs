/*
 * Turns hex color strings into solid brushes and holds the app's named hex strings for its accent,
 * main, active and disabled states.
 */
using System.Windows.Media;

namespace GarbeVik.Helpers
{
    public static class ColorHelper
    {
        public static Brush BrushFromHex(string hex)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex));
        }

        public static readonly string AccentColor = "#0092E1";
        public static readonly string MainColor = "#889fc9";
        public static readonly string ActiveButtonColor = "#FFCE2E";
        public static readonly string DisabledButtonColor = "#555555";
    }
}
