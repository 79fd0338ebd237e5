/*
 * Reflection-based helpers that build operations, plugins and payment processors around a shared
 * CompositeDisposable. Operations and payment-system registrations are added to it, so disposing
 * it releases them; a created plugin only receives it as a constructor argument.
 */
namespace Plugin.Extension
{
	using System;
	using System.Reactive.Disposables;
	using Resto.Front.Api;

	/// <summary>
	/// The <see cref="CompositeDisposable"/> add extension class.
	/// </summary>
	public static class CompositeDisposableExtension
	{
		public static void AddOperation<TOperation>(this CompositeDisposable disposables, Serilog.ILogger logger)
			where TOperation : class, IDisposable
		{
			// TOperation needs a constructor taking (CompositeDisposable, ILogger). If disposables
			// is null, no instance is created at all.
			disposables?.Add((IDisposable)Activator.CreateInstance(typeof(TOperation), disposables, logger));
		}

		public static TPlugin CreatePlugin<TPlugin>(this CompositeDisposable disposables)
			where TPlugin : class, IDisposable
		{
			if (disposables == null)
			{
				throw new ArgumentNullException(nameof(disposables));
			}

			// TPlugin needs a constructor taking the CompositeDisposable; the instance is
			// returned, not added to it.
			return (TPlugin)Activator.CreateInstance(typeof(TPlugin), disposables);
		}

		public static void AddPaymentProcessor<TPaymentProcessor>(this CompositeDisposable disposables)
			where TPaymentProcessor : class, IPaymentProcessor
		{
			// Quietly does nothing when either the container or the Operations API is absent.
			if (disposables != null && PluginContext.Operations != null)
			{
				// Adding the registration handle means disposing the composite unregisters the
				// payment system; TPaymentProcessor needs a parameterless constructor.
				disposables.Add(
					PluginContext.Operations.RegisterPaymentSystem(Activator.CreateInstance<TPaymentProcessor>(), false));
			}
		}
	}
}
