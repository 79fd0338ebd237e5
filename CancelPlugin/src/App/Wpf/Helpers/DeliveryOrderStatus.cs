/*
 * Card urgency levels, assigned by the card styling extensions.
 */
namespace CancelPlugin.App.Wpf.Helpers
{
    public enum DeliveryOrderStatus
    {
        New = 0,
        Pending = 1,
        Overdue = 2
    }
}
