/*
 * Static holder for front-end services resolved once from the Autofac container; the rest of the
 * plugin reads them through static properties.
 */
using System;
using Autofac;
using CancelPlugin.App.Handlers.IikoIntegration;
using CancelPlugin.App.Wpf.ViewModel;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;
using Serilog;

namespace CancelPlugin
{
    internal static class PluginContext
    {
        public static IOperationService Operations { get; private set; }

        public static INotificationService Notifications { get; private set; }

        public static ICredentials Credentials { get; private set; }

        public static ILogger Logger { get; private set; }

        public static ILicensingService LicensingServices { get; private set; }

        public static IPluginIntegrationService IntegrationService { get; private set; }

        /// <summary>
        /// Each TryResolve leaves its out value null when the service is not registered; only the
        /// operation service is required, so the others may stay null.
        /// </summary>
        public static void Initializing(this IContainer container)
        {
            container.TryResolve(out IOperationService operations);
            container.TryResolve(out INotificationService notifications);
            container.TryResolve(out ICredentials credentials);
            container.TryResolve(out ILicensingService licensService);
            container.TryResolve(out ILogger logger);
            container.TryResolve(out IPluginIntegrationService integrationService);

            // The throw happens before any property is assigned, so a failed call leaves every
            // property as it was.
            Operations = operations ?? throw new ArgumentNullException(nameof(operations), "Не удалось получить сервис операций iiko");
            Notifications = notifications;
            Credentials = credentials;
            IntegrationService = integrationService;
            LicensingServices = licensService;
            Logger = logger;
        }
    }
}
