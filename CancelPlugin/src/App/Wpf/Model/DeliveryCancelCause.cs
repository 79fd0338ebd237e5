/*
 * Holds one delivery cancel cause: an identifier, a display name and two flags.
 */
using System;

namespace CancelPlugin.App.Wpf.Model
{
    public class DeliveryCancelCause
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsVisible { get; set; }
        public bool IsVirtual { get; set; }
    }
}
