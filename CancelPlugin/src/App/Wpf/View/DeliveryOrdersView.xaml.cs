/*
 * Code-behind for the delivery-orders control. It binds its view model to DataContext on
 * activation. When the pointer enters a cancel-cause comment box, it edits that order's comment
 * through the on-screen keyboard.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;
using VirtualKeyboardControl;

namespace CancelPlugin.App.Wpf.View
{
    public partial class DeliveryOrdersView : UserControl, IViewFor<DeliveryOrdersViewModel>
    {
        public static readonly System.Windows.DependencyProperty ViewModelProperty =
            System.Windows.DependencyProperty.Register(
                nameof(ViewModel),
                typeof(DeliveryOrdersViewModel),
                typeof(DeliveryOrdersView),
                new System.Windows.PropertyMetadata(null));

        public DeliveryOrdersView()
        {
            this.InitializeComponent();
            // The subscription is handed to d, so it is disposed when the view deactivates; each
            // new ViewModel value becomes the DataContext.
            this.WhenActivated(d => d(this.WhenAnyValue(x => x.ViewModel)
                .BindTo(this, x => x.DataContext)));
        }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (DeliveryOrdersViewModel)value;
        }

        public DeliveryOrdersViewModel ViewModel {
            get => (DeliveryOrdersViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        private void CauseComment_OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (textBox.DataContext is OrderCardDto card)
                {
                    // False is published before the keyboard opens and true after it returns, so
                    // WidgetOpenStatus subscribers see the widget as closed for the whole edit.
                    RxWindowHelper.WidgetOpenStatus.OnNext(false);
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Every order sharing the card's OrderId is updated; ToList is needed
                        // because ForEach is a List method.
                        ViewModel.DeliveryOrderList.Where(q => q.OrderId == card.OrderId).ToList()
                            .ForEach(o =>
                            {
                                // The current comment is passed in as the starting text, and the
                                // keyboard's return value replaces it.
                                o.CancelCauseComment = GetKeyboardService.GetKeyboard().ShowKeyboard(o.CancelCauseComment);
                            });
                    });
                    RxWindowHelper.WidgetOpenStatus.OnNext(true);
                }
            }
        }
    }
}
