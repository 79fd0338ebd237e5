/*
 * Static registration helpers over one shared Autofac ContainerBuilder, with a lazily built
 * Container. Every registration, including the AddLogger one, must happen before Container is
 * first read, because later registrations are not seen by the container already built.
 */
namespace Plugin.Extension
{
	using System;
	using System.Collections.Generic;
	using Autofac;
	using global::Autofac.Builder;
	using global::Autofac.Core;
	using global::Serilog;
	using Logger;
	using Sentry;
	using Sentry.Serilog;

	/// <summary>
	/// Класс сервис провайдер.
	/// </summary>
	public static class ServiceProvider
	{
		/// <summary>
		/// Строитель контейнера зависимостей.
		/// </summary>
		public static ContainerBuilder ContainerBuilder { get; } = new ContainerBuilder();

		private static IContainer _container;
		
		/// <summary>
		/// Контейнер зависимостей.
		/// </summary>
		public static IContainer Container
		{
			// The first read builds the container, and the result is cached. Autofac allows a
			// builder to be built only once, so the cache is what keeps later reads from failing.
			get => _container ?? (_container = ContainerBuilder.Build());
			private set => _container = value;
		}

		/// <summary>
		/// Добавить зависимость.
		/// </summary>
		/// <typeparam name="TService">Сервис.</typeparam>
		/// <typeparam name="TImplementation">Тип зависимости к сервису.</typeparam>
		public static void AddDependency<TService, TImplementation>()
			where TService : class
			where TImplementation : class, TService
		{
			// No lifetime is set, so Autofac's default applies and each resolve creates a new
			// TImplementation.
			ContainerBuilder.RegisterType<TImplementation>().As<TService>();
		}

		/// <summary>
		/// Добавить зависимость через фабричный метод.
		/// </summary>
		/// <typeparam name="TService">Сервис.</typeparam>
		/// <param name="func">Метод возвращающий экземпляр сервиса</param>
		public static void AddDependency<TService>(Func<IComponentContext, TService> func)
			where TService : class
		{
			// The factory runs on every resolve and receives the resolving context.
			ContainerBuilder.Register(func).As<TService>();
		}

		/// <summary>
		/// Добавить синглтон.
		/// </summary>
		/// <typeparam name="TService">Сервис.</typeparam>
		/// <typeparam name="TImplementation">Тип зависимости к сервису.</typeparam>
		public static void AddSingleTone<TService, TImplementation>()
			where TService : class
			where TImplementation : class, TService
		{
			// One shared instance per container.
			ContainerBuilder.RegisterType<TImplementation>().As<TService>().SingleInstance();
		}
		
		public static void AddLogger(Dictionary<string, string> logProperties, string sentryUri = null, string elkUri = null, bool useIikoLogs = true)
		{
			// The lambda runs on the first resolve of ILogger, with the result kept as a
			// singleton. logProperties is read at that point, so entries added to the dictionary
			// before then are included.
			ContainerBuilder.Register(c =>
			{
				var loggerConfiguration = new global::Serilog.LoggerConfiguration();
				// Each pair becomes a property on every log event.
				foreach (var logProperty in logProperties)
				{
					loggerConfiguration.Enrich.WithProperty(logProperty.Key, logProperty.Value);
				}
				if (elkUri != null) loggerConfiguration.WriteTo.Http(elkUri, null);
				if (sentryUri != null)
					loggerConfiguration.WriteTo.Sentry(o =>
					{
						o.Dsn = sentryUri;
						o.SendDefaultPii = true;
						o.StackTraceMode = StackTraceMode.Enhanced;
						// The same pairs become Sentry tags on every report.
						foreach (var logProperty in logProperties)
						{
							o.DefaultTags.Add(logProperty.Key, logProperty.Value);
						}
					});
				// Passing a null format provider makes rendering use the default culture.
				if (useIikoLogs)
					loggerConfiguration.WriteTo.Sink(new IikoSerilogSink(null));
				return loggerConfiguration.CreateLogger();
			}).As<global::Serilog.ILogger>().SingleInstance();
		}
		
	}
}
