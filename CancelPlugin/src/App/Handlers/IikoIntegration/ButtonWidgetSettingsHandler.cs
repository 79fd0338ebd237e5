/*
 * Adds a button to the front's plugins menu that runs a permission check and then opens the
 * settings window as a modal dialog on the WPF dispatcher thread. The menu registration goes into
 * the injected CompositeDisposable. Disposing the handler disposes that whole composite, so the
 * button goes away along with anything else the caller put into it.
 */
namespace CancelPlugin.App.Handlers.IikoIntegration
{
    using System;
    using System.Reactive.Disposables;
    using Resto.Front.Api;
    using Resto.Front.Api.UI;
    using Wpf.View;
    using System.Windows;
    using Serilog;

    public class ButtonWidgetSettingsHandler : IDisposable
    {
        private readonly CompositeDisposable _disposable;
        private readonly ILogger _logger;

        public ButtonWidgetSettingsHandler(CompositeDisposable compositeDisposable, ILogger logger)
        {
            _logger = logger;
            _disposable = compositeDisposable;

            PluginContext
                .Operations
                .AddButtonToPluginsMenu("Конфигурация плагина отмены заказа", ShowWidgetSettings)
                .DisposeWith(_disposable);
        }

        private void ShowWidgetSettings((IViewManager, IReceiptPrinter) vm)
        {
            // Item1 is the view manager passed to the menu callback. A null result from the
            // permission popup stops here, and no window opens.
            var permission = vm.Item1.ShowCheckPermissionPopup("B_ADM", true);

            if (permission == null)
                return;

            try
            {
                // Invoke blocks until the dialog closes, because ShowDialog runs inside the
                // delegate. An exception thrown inside the delegate comes back out of Invoke and
                // is logged here instead of being rethrown.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var window = new WidgetSettingsView(vm.Item1);
                    window.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "При вызове настроек плагина произошел сбой, {ExMessage}", ex.Message);
            }
        }

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The finalizer path skips this, so the composite is disposed only by an
                    // explicit Dispose call.
                    _disposable?.Dispose();
                }

                disposedValue = true;
            }
        }

        ~ButtonWidgetSettingsHandler()
        {
            // Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
