/*
 * A Grid whose boolean IsVisibility property drives its Visibility, so a bool can be bound
 * directly: true shows the grid and false collapses it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class GridExtensionControl : Grid
    {
        public bool IsVisibility
        {
            get => (bool) GetValue(IsVisibilityProperty);
            set => SetValue(IsVisibilityProperty, value);
        }
        public static readonly DependencyProperty IsVisibilityProperty =
            DependencyProperty.Register("IsVisibility", typeof(bool), typeof(GridExtensionControl),
                new PropertyMetadata(true));

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The default of true raises no change, so the grid keeps its own Visibility until a
            // different value is set.
            if (e.Property == IsVisibilityProperty)
                Visibility = (bool) e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
