/*
 * Passes factories for the host's operations, services, notifications, integration and PIN
 * credentials to ServiceProvider.AddDependency, adds a logger, then hands InitPlugin to
 * CreatePlugin on a disposable collection. The constructor runs all of this, and Dispose releases
 * the collection when the host unloads the plugin.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Autofac;
using CancelPlugin;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Resto.Front.Api.Data.Security;
using IServiceProvider = System.IServiceProvider;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Collects what CreatePlugin adds so Dispose can release it all together.
        /// </summary>
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        /// <summary>
        /// Metadata handed to AddLogger; ReleaseVersion is read from this assembly's version.
        /// </summary>
        private readonly Dictionary<string, string> _logProperties = new Dictionary<string, string>
        {
            { "ProjectName", "iiko-cancel" },
            { "SourceName", "iiko-cancel-plugin" },
            { "ReleaseVersion", $"{typeof(EntryPoint).Assembly.GetName().Version}" },
            { "ReleaseType", "dev" },
        };
        
        [UsedImplicitly]
        public EntryPoint()
        {
            Initialize();
        }

        #region entry initialize

        private void Initialize()
        {
            try
            {
                ServiceProvider.AddDependency<IOperationService>(component => PluginContext.Operations);
                ServiceProvider.AddDependency<IServiceProvider>(component => PluginContext.Services);
                ServiceProvider.AddDependency<INotificationService>(component => PluginContext.Notifications);
                ServiceProvider.AddDependency<IPluginIntegrationService>(component => PluginContext.Integration);
                // Authentication happens inside the lambda, so it runs only when the factory is
                // invoked.
                ServiceProvider.AddDependency<ICredentials>(component => PluginContext.Operations.AuthenticateByPin("YOUR_PIN"));

                ServiceProvider.AddLogger(
                    _logProperties,
                    sentryUri: "https://YOUR_SENTRY_KEY@sentry.example/0");

                // Comes after every dependency and the logger are added.
                _subscriptions.CreatePlugin<InitPlugin>();
            }
            catch (Exception ex)
            {
                // Any setup exception is logged and swallowed; later steps are skipped.
                PluginContext.Log.Error("Произошёл сбой при инициализации компонентов плагина", ex);
            }
        }

        public void Dispose()
        {
            // Count is read before Dispose runs.
            PluginContext.Log.Info($"Интеграция виджета, успешно выгружена, уничтожено объектов {_subscriptions.Count}");
            _subscriptions?.Dispose();
        }

        #endregion
    }
}
