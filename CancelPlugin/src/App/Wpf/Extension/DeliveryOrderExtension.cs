/*
 * Builds the UI card for a delivery order. GetOrderCard copies the order's fields, derives payment
 * and delivery-type labels and a source icon path, adds one dish row per product item, and then
 * sets a status and style from the order's age. It returns null instead of a card when any item
 * has moved past Added. GetOrderCookingItems separately filters the items that are cooking items.
 */
namespace CancelPlugin.App.Wpf.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.IO;
    using Model;
    using Resto.Front.Api.Data.Orders;
    using Resto.Front.Api.Data.Organization;


    public static class DeliveryOrderExtension
    {
        /// <summary>
        /// Only the first payment counts. Processed gives the paid label, while no payment, any
        /// other status or a logged exception gives the unpaid label.
        /// </summary>
        private static string GetPaymentStatus(this IDeliveryOrder order)
        {
            try
            {
                var payment = order.Payments.FirstOrDefault();

                if (payment == null)
                    return "Не оплачен";

                if (payment.Status == PaymentStatus.Processed)
                    return "Оплачен";

                return "Не оплачен";
            }
            catch (Exception ex)
            {
                PluginContext.Logger.Error(
                    ex,
                    "При определении оплаты заказа произошел сбой: {ExMessage}", ex.Message);

                return "Не оплачен";
            }
        }

        private static string GetDeliveryType(this IDeliveryOrder order)
        {
            if (order.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient)
                return "Доставка";

            return "Предзаказ";
        }

        private static string GetDeliverySourceIcon(this IDeliveryOrder order, PluginSettingsDto settings)
        {
            // The icons sit under App\Wpf\Resource\Icons beside the plugin assembly. If the
            // location yields no directory, the path becomes relative.
            var iconFolderPath = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                @"App\Wpf\Resource\Icons");

            // The lists are checked in this order and the first match wins. Matching ignores case
            // against ';'-separated entries: with YandexEatSource "App;Web", an OriginName of
            // "web" gives Yandex.svg. An unmatched or empty origin gets Other.svg.
            if (settings.YandexEatSource.Contains(';', order.OriginName))
                return Path.Combine(iconFolderPath, @"Yandex.svg");

            if (settings.DeliveryClubSource.Contains(';', order.OriginName))
                return Path.Combine(iconFolderPath, @"DeliveryClub.svg");

            if (settings.OwnDeliverySource.Contains(';', order.OriginName))
                return Path.Combine(iconFolderPath, @"OwnDelivery.svg");

            if (settings.OtherSource.Contains(';', order.OriginName))
                return Path.Combine(iconFolderPath, @"Other.svg");

            return Path.Combine(iconFolderPath, @"Other.svg");
        }

        public static List<IOrderCookingItem> GetOrderCookingItems(this IDeliveryOrder order)
        {
            var cookingItems = new List<IOrderCookingItem>();

            foreach (var item in order.Items)
            {
                if (item is IOrderCookingItem cookingItem)
                {
                    cookingItems.Add(cookingItem);
                }
            }

            return cookingItems;
        }

        public static OrderCardDto GetOrderCard(this IDeliveryOrder deliveryOrder, PluginSettingsDto settings)
        {
            // Any item whose status isn't Added makes this return null, so callers must handle
            // null.
            if (deliveryOrder.Items.Where(q => q.Status != OrderItemStatus.Added).ToList().Count > 0)
                return null;
            
            var card = new OrderCardDto
            {
                Comment = deliveryOrder.Comment,
                DeliveryZone = deliveryOrder.Zone,
                OrderSum = deliveryOrder.ResultSum,
                CreateTimeOrder = deliveryOrder.CreateTime,
                PaymentStatus = deliveryOrder.GetPaymentStatus(),
                DeliveryType = deliveryOrder.GetDeliveryType(),
                OrderNumber = deliveryOrder.Number,
                OrderId = deliveryOrder.Id,
                ExpectedDeliverTime = deliveryOrder.ExpectedDeliverTime,
                DeliverySource = deliveryOrder.GetDeliverySourceIcon(settings),
            };

            foreach (var item in deliveryOrder.Items)
            {
                // Only product items become dish rows. Modifier names are joined with ';', giving
                // an empty string when there are none.
                if (!(item is IOrderProductItem product))
                    continue;

                var dish = new OrderDishDto
                {
                    NameDish = product.Product.Name,
                    Count = product.Amount,
                    MeasuringUnitName = product.Product.MeasuringUnitName,
                    Price = product.Cost,
                    PositionId = product.Id,
                    Modifications = string.Join(";", product.AssignedModifiers.Select(s => s.Product.Name).ToList()),
                };

                card.DishList.Add(dish);
            }

            // Duration is the time left until ExpectedDeliverTime, clamped to zero once that time
            // has passed, so an order past its expected time always ends up Overdue. For example,
            // with creation at 12:00, now at 12:10 and expected at 12:30, Duration is 20 minutes
            // and the 10-minute age is below it. A 5-minute setting then gives Pending, and a
            // 15-minute setting gives New.
            var duration = card.ExpectedDeliverTime - DateTime.Now;
            card.Duration = duration.Ticks > 0 ? duration : TimeSpan.Zero;

            // The critical style wins: with a 10-minute setting, an order 15 minutes old and past
            // its deadline ends as Overdue, not Pending.
            if ((DateTime.Now - card.CreateTimeOrder) > card.Duration)
                card = card.ChangeStyleCriticalOrderCard();
            else if ((DateTime.Now - card.CreateTimeOrder) > TimeSpan.FromMinutes(settings.MinutesToChangeStatus))
                card = card.ChangeStyleWarningOrderCard();
            // An age exactly equal to the setting matches neither check, so the card keeps its
            // default style.
            else if ((DateTime.Now - card.CreateTimeOrder) < TimeSpan.FromMinutes(settings.MinutesToChangeStatus))
                card = card.ChangeStyleNormalOrderCard();

            return card;
        }
    }

}
