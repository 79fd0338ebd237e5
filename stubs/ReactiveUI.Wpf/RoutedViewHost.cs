// Stand-in of ReactiveUI.WPF's RoutedViewHost: shows the view that ReactiveUI's view locator
// resolves for the Router's current view model, with that view's ViewModel set, and follows
// later navigation.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ReactiveUI
{
    public class RoutedViewHost : ContentControl
    {
        public static readonly DependencyProperty RouterProperty = DependencyProperty.Register(
            nameof(Router),
            typeof(RoutingState),
            typeof(RoutedViewHost),
            new PropertyMetadata(null, (o, args) => ((RoutedViewHost)o).Follow((RoutingState)args.NewValue)));

        private IDisposable _navigation;

        public RoutingState Router
        {
            get => (RoutingState)GetValue(RouterProperty);
            set => SetValue(RouterProperty, value);
        }

        private void Follow(RoutingState router)
        {
            _navigation?.Dispose();
            _navigation = router?.CurrentViewModel.Subscribe(viewModel => Dispatcher.Invoke(() => Show(viewModel)));
        }

        private void Show(IRoutableViewModel viewModel)
        {
            // A null view model leaves the host empty in this stub; ReactiveUI's RoutedViewHost
            // shows its DefaultContent then.
            if (viewModel == null)
            {
                Content = null;
                return;
            }

            var view = ViewLocator.Current.ResolveView(viewModel)
                       ?? throw new InvalidOperationException($"No view is registered for {viewModel.GetType().FullName}");
            view.ViewModel = viewModel;
            Content = view;
        }
    }
}
