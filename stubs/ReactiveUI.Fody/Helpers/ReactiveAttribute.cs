// Stand-in of ReactiveUI.Fody's helper assembly: the weaver in ../Weaver makes the setter of each
// auto-property marked [Reactive] on a ReactiveObject raise change notifications.
using System;

namespace ReactiveUI.Fody.Helpers
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
