/*
 * Holds two static Rx subjects shared across the process, one for delivery order count values and
 * one for order status values.
 */
namespace CancelPlugin.App.Helpers
{
    using System.Reactive.Subjects;
    using Wpf.Helpers;
    using Wpf.Model;

    public static class RxOrderHelper
    {
        public static readonly ISubject<DeliveryCountOrderDto> CountDeliveryOrders =
            new Subject<DeliveryCountOrderDto>();

        public static readonly ISubject<DeliveryOrderStatus> OrdersStatus = new Subject<DeliveryOrderStatus>();
    }
}
