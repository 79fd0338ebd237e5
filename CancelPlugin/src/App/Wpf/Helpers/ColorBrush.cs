/*
 * A shared palette of brushes used by the WPF helpers, such as the accept button's status colours.
 * Each custom colour is parsed once from its hex code when the class is first used.
 */
using System.Windows.Media;

namespace CancelPlugin.App.Wpf.Helpers
{
    public static class ColorBrush
    {
        /// <summary>
        /// If the converter returns something other than a Brush, a transparent brush is used
        /// instead.
        /// </summary>
        private static Brush GetBrush(string colorCode)
            => new BrushConverter().ConvertFromString(colorCode) as Brush ?? Brushes.Transparent;

        public static readonly Brush Green = GetBrush("#C0E709");
        public static readonly Brush LightRed = GetBrush("#EF694B");
        public static readonly Brush Red = GetBrush("#ED5837");
        public static readonly Brush DarkRed = GetBrush("#D75031");
        public static readonly Brush LightOrange = GetBrush("#FFB119");
        public static readonly Brush Orange = GetBrush("#FFA800");
        public static readonly Brush DarkOrange = GetBrush("#F0970F");
        public static readonly Brush LightYellow = GetBrush("#FBF0DA");
        public static readonly Brush LightGray = GetBrush("#E8E8E8");
        public static readonly Brush White = Brushes.White;
        public static readonly Brush Black = Brushes.Black;
        public static readonly Brush Transparent = Brushes.Transparent;
    }
}
