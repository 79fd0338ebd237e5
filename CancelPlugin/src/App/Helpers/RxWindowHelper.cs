/*
 * Holds one static Rx subject of bool values shared across the process.
 */
namespace CancelPlugin.App.Helpers
{
    using System.Reactive.Subjects;


    public static class RxWindowHelper
    {
        public static readonly ISubject<bool> WidgetOpenStatus = new Subject<bool>();
    }
}
