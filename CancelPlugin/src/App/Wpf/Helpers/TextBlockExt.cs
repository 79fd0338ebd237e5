/*
 * A TextBlock that cuts its text to CountChar characters plus "..." once initialization ends. For
 * example, "Hamburger" with CountChar 4 shows "Hamb...". The default of zero turns this off, and
 * later changes to Text are not cut again.
 */
namespace CancelPlugin.App.Wpf.Helpers
{
    using System;
    using System.Windows;
    using System.Windows.Controls;


    public class TextBlockExt : TextBlock
    {
        public static readonly DependencyProperty CountCharProperty =
            DependencyProperty.Register(nameof(CountChar), typeof(int), typeof(TextBlockExt), new PropertyMetadata(0));

        public int CountChar
        {
            get => (int)GetValue(CountCharProperty);
            set => SetValue(CountCharProperty, value);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            if (!string.IsNullOrWhiteSpace(Text) && CountChar != 0 && Text.Length > CountChar)
                Text = Text.Substring(0, CountChar) + "...";
        }
    }
}
