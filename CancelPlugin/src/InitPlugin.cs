/*
 * Startup runs in the constructor: it registers the models, fills PluginContext from the container
 * and adds the settings-button operation, then starts the UI thread and shows the widget.
 */
using System;
using System.Reactive.Disposables;
using CancelPlugin.App.Handlers.IikoIntegration;
using CancelPlugin.App.Wpf.Model;
using Plugin.Extension;


namespace CancelPlugin
{
    public partial class InitPlugin : IDisposable
    {
        private bool disposedValue;

        public InitPlugin(CompositeDisposable disposables)
        {
            _disposables = disposables;
            ServiceProvider.AddDependency<IDeliveryOrdersModel, DeliveryOrdersModel>();
            ServiceProvider.AddSingleTone<IWidgetSettingsModel, WidgetSettingsModel>();
            // The registrations must come before this call, and this call must come before the
            // next line, which reads PluginContext.Logger.
            PluginContext.Initializing(ServiceProvider.Container);
            _disposables.AddOperation<ButtonWidgetSettingsHandler>(PluginContext.Logger);

            // StartWidget calls Application.Current.Dispatcher, which is only available once this
            // has found or created an Application.
            InitializeUiDispatcher();
            StartWidget();

            PluginContext.Logger.Information("Плагин CancelPlugin был успешно инициализирован");
        }
    }
}
