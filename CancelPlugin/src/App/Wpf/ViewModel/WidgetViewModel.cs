/*
 * Drives the order widget: it toggles its visibility, shows delivery order counts, plays sounds
 * when the order status changes and hosts routed pages. The constructor registers this object and
 * the orders view with a Splat resolver and reads the plugin settings once. It then subscribes to
 * the window, status and count streams before navigating to the orders page. Both visibility
 * properties start collapsed until the first count arrives.
 */
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.View;
using System.Reactive.Disposables;
using Plugin.Extension;
using Autofac;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class WidgetViewModel : ReactiveObject, IScreen
    {
        /// <summary>
        /// Both arguments are optional; null falls back to a new RoutingState and to Splat's global
        /// mutable locator.
        /// </summary>
        public WidgetViewModel(Splat.IMutableDependencyResolver dependencyResolver = null, RoutingState routingState = null)
        {
            _disposable = new CompositeDisposable();

            OrderVisibility = Visibility.Collapsed;
            NotOrderTextVisibility = Visibility.Collapsed;

            Router = routingState ?? new RoutingState();

            if (dependencyResolver == null) {
                dependencyResolver = Splat.Locator.CurrentMutable;
            }

            RegisterParts(dependencyResolver);

            // Read once; sound notifications follow this instance's flag for the life of the view
            // model.
            _settings = ServiceProvider.Container.Resolve<IWidgetSettingsModel>().Settings;

            // The button and the WidgetOpenStatus stream both write WidgetIsVisibility, so
            // whichever fires last decides it.
            _widgetButtonCommand = ReactiveCommand.Create(() => {
                WidgetIsVisibility = !WidgetIsVisibility;
            });

            RxWindowHelper.WidgetOpenStatus
                .Subscribe(s => {
                    WidgetIsVisibility = s;
                });

            RxOrderHelper.OrdersStatus.Subscribe(OrderStatusChange);
            RxOrderHelper.CountDeliveryOrders.Subscribe(OrderCountChange)
                .DisposeWith(_disposable);

            // Runs after RegisterParts so the orders view can be resolved for this first page.
            Router.Navigate.Execute(new DeliveryOrdersViewModel(this));
        }

        private void OrderStatusChange(DeliveryOrderStatus status)
        {
            // A repeated status returns before any sound, so sounds play only on transitions: two
            // Overdue updates in a row give one overdue sound.
            if(status == OrdersStatus) {
                return;
            }

            if (_settings.IsEnableSoundNotification) {
                if (status == DeliveryOrderStatus.Overdue) {
                    SoundNotificationHelper.Overdue();
                }
                if (status == DeliveryOrderStatus.Pending) {
                    SoundNotificationHelper.Pending();
                }
            }

            // Assigned after the sound logic, since the early return above compares against the
            // previous value.
            OrdersStatus = status;
        }
        private void OrderCountChange(DeliveryCountOrderDto deliveryCount)
        {
            DeliveryOrderCount = deliveryCount.TotalOrdersCount;
            NewOrdersCount = deliveryCount.NewOrdersCount;
            PendingOrdersCount = deliveryCount.PendingOrdersCount;
            OverdueOrdersCount = deliveryCount.OverdueOrdersCount;
            
            // A zero total shows the no-orders text and hides the order panel; any other total,
            // such as 3, does the reverse.
            if(deliveryCount.TotalOrdersCount == 0) {
                NotOrderTextVisibility = Visibility.Visible;
                OrderVisibility = Visibility.Collapsed;
            } else {
                NotOrderTextVisibility = Visibility.Collapsed;
                OrderVisibility = Visibility.Visible;
            }
        }
        
        private readonly CompositeDisposable _disposable;
        private readonly PluginSettingsDto _settings;
        private readonly ReactiveCommand<Unit, Unit> _widgetButtonCommand;

        public ICommand WidgetButtonCommand => _widgetButtonCommand;

        [Reactive]
        public DeliveryOrderStatus OrdersStatus { get; set; }

        [Reactive]
        public Visibility OrderVisibility { get; set; }

        [Reactive]
        public Visibility NotOrderTextVisibility { get; set; }

        [Reactive]
        public bool WidgetIsVisibility { get; set; }

        [Reactive]
        public int DeliveryOrderCount { get; set; }

        [Reactive]
        public int NewOrdersCount { get; set; }

        [Reactive]
        public int PendingOrdersCount { get; set; }

        [Reactive]
        public int OverdueOrdersCount { get; set; }

        public RoutingState Router { get; }

        /// <summary>
        /// Registers this object as the IScreen constant, plus a factory that makes a new
        /// DeliveryOrdersView on each resolve, which ReactiveUI uses to find the view for
        /// DeliveryOrdersViewModel.
        /// </summary>
        void RegisterParts(Splat.IMutableDependencyResolver dependencyResolver)
        {
            dependencyResolver.RegisterConstant(this, typeof(IScreen));
            dependencyResolver.
                Register(() => new DeliveryOrdersView(), typeof(IViewFor<DeliveryOrdersViewModel>));
        }
    }
}
