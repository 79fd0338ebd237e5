// Stand-in of ReactiveUI.WPF's registrations: ReactiveUI finds this class in the assembly named
// ReactiveUI.Wpf at start. It registers the activation fetcher for WPF elements; the fetcher
// touches WPF types only when a view asks for its activation. Outside a unit-test runner it also
// sets RxApp.MainThreadScheduler to the WPF application's dispatcher, so commands raise
// CanExecuteChanged on the UI thread.
using System;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using System.Windows;
using Splat;

namespace ReactiveUI.Wpf
{
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));

            if (!ModeDetector.InUnitTestRunner())
                UseDispatcherScheduler();
        }

        // Kept apart so that Register itself needs no WPF assembly when it is compiled.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UseDispatcherScheduler() =>
            RxApp.MainThreadScheduler = new DispatcherScheduler(Application.Current.Dispatcher);
    }
}
