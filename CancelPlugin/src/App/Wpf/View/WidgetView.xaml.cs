/*
 * Widget window code-behind that builds a WidgetViewModel with two null arguments and binds it to
 * DataContext when activated.
 */
using System.Windows;
using ReactiveUI;
using CancelPlugin.App.Wpf.ViewModel;

namespace CancelPlugin.App.Wpf.View
{
    public partial class WidgetView : Window, IViewFor<WidgetViewModel>
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel),
            typeof(WidgetViewModel),
            typeof(WidgetView),
            new PropertyMetadata(null));

        public WidgetView()
        {
            this.InitializeComponent();
            this.ViewModel = new WidgetViewModel(null, null);
            this.WhenActivated(d => d(this.WhenAnyValue(x => x.ViewModel)
                .BindTo(this, x => x.DataContext)));
        }
        /// <summary>
        /// The public property and the non-generic IViewFor member share this auto-property, while
        /// the generic IViewFor member reads and writes ViewModelProperty instead.
        /// </summary>
        public WidgetViewModel ViewModel { get; private set; }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (WidgetViewModel)value;
        }

        WidgetViewModel IViewFor<WidgetViewModel>.ViewModel {
            get => (WidgetViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
