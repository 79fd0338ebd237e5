/*
 * Describes the order list model: order cards and cancel causes as observable collections, plus
 * confirm and cancel operations that each return a bool.
 */
namespace CancelPlugin.App.Wpf.Model
{
    using System.Collections.ObjectModel;

    public interface IDeliveryOrdersModel
    {
        ObservableCollection<OrderCardDto> DeliveryOrderList { get; set; }

        ObservableCollection<DeliveryCancelCause> DeliveryCancelCauseList { get; set; }

        bool ConfirmOrder(OrderCardDto order);

        bool CanceledOrder(OrderCardDto order);
    }
}
