// Stand-in of ReactiveUI.WPF's registrations: ReactiveUI finds this class in the assembly named
// ReactiveUI.Wpf at start. It registers the activation fetcher for WPF elements; the fetcher
// touches WPF types only when a view asks for its activation.
using System;

namespace ReactiveUI.Wpf
{
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
        }
    }
}
