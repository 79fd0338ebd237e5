/*
 * Carries a delivery order total with its new, pending and overdue counts; the widget shows its
 * no-orders text when the total is zero.
 */
namespace CancelPlugin.App.Wpf.Model
{
    public class DeliveryCountOrderDto
    {
        public int TotalOrdersCount { get; set; }
        public int NewOrdersCount { get; set; }
        public int PendingOrdersCount { get; set; }
        public int OverdueOrdersCount { get; set; }
    }
}
