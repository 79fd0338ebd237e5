/*
 * Settings window code-behind that creates its own view model from the view manager and binds it
 * to DataContext. Left clicks on the minutes box and the four delivery-source boxes go to
 * view-model input methods, and window state changes are logged.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;
using Resto.Front.Api.UI;

namespace CancelPlugin.App.Wpf.View
{
    public partial class WidgetSettingsView : Window, IViewFor<WidgetSettingsViewModel>
    {
        #region Constructor
        public WidgetSettingsView(IViewManager viewManager)
        {
            InitializeComponent();
            this.ViewModel = new WidgetSettingsViewModel(viewManager);
            // DisposeWith ties the DataContext binding to the activation scope, ending it on
            // deactivation.
            this.WhenActivated(dispose => this.WhenAnyValue(x => x.ViewModel)
                .BindTo(this, x => x.DataContext)
                .DisposeWith(dispose));
            // The true argument registers the handler for handled events too, so it still fires
            // when the TextBox itself marks the mouse-down as handled.
            this.MinutesToChangeStatus.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumberInputEvent), true);
            this.YandexSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            this.DeliveryClubSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            this.OwnDeliverySourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            this.OtherSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            this.StateChanged += (sender, args) =>
            {
                if (sender is Window window)
                {
                    PluginContext.Logger.Information("Window change status: {Status}", window.WindowState);
                }
            };
        }
        #endregion

        /// <summary>
        /// The DataContext binding and the non-generic IViewFor member use this auto-property,
        /// which is separate storage from the dependency property read by the generic IViewFor
        /// member below.
        /// </summary>
        public WidgetSettingsViewModel ViewModel { get; private set; }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (WidgetSettingsViewModel)value;
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(WidgetSettingsViewModel), typeof(WidgetSettingsView),
                new PropertyMetadata(null));
        WidgetSettingsViewModel IViewFor<WidgetSettingsViewModel>.ViewModel {
            get => (WidgetSettingsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        #region Event
        private void StringInputEvent(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // The box's XAML Name tells the view model which delivery source is being edited,
                // so renaming a box in markup changes what is passed.
                ViewModel.InsertDeliverySource(textBox.Name);
            }
        }
        
        private void NumberInputEvent(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBox)
            {
                ViewModel.InsertMinutes();
            }
        }
        #endregion
    }
}
