// Stand-in of the POS front: the delivery orders and cancel causes it holds, read from a JSON file.
// Times are given in minutes relative to the moment the file is read.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;

namespace FrontHost
{
    public class FrontData
    {
        public List<DeliveryOrder> Orders { get; set; } = new List<DeliveryOrder>();

        public List<CancelCause> Causes { get; set; } = new List<CancelCause>();

        public static FrontData Load(string path) => JsonConvert.DeserializeObject<FrontData>(File.ReadAllText(path));
    }

    public class CancelCause : IDeliveryCancelCause
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class DeliveryOrder : IDeliveryOrder
    {
        public Guid Id { get; set; }

        public int Number { get; set; }

        public OrderStatus Status { get; set; }

        public DeliveryStatus DeliveryStatus { get; set; }

        public string Comment { get; set; }

        public string Zone { get; set; }

        public string OriginName { get; set; }

        public decimal ResultSum { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime ExpectedDeliverTime { get; set; }

        public DateTime? ConfirmTime { get; set; }

        public int CreatedMinutesAgo { set => CreateTime = DateTime.Now.AddMinutes(-value); }

        public int DeliverInMinutes { set => ExpectedDeliverTime = DateTime.Now.AddMinutes(value); }

        public OrderType OrderType { get; set; } = new OrderType();

        public List<ProductItem> Items { get; set; } = new List<ProductItem>();

        public List<Payment> Payments { get; set; } = new List<Payment>();

        IReadOnlyList<IOrderItem> IOrder.Items => Items;

        IReadOnlyList<IPaymentItem> IOrder.Payments => Payments;

        IOrderType IOrder.OrderType => OrderType;
    }

    public class OrderType : IOrderType
    {
        public OrderServiceTypes OrderServiceType { get; set; }
    }

    public class Payment : IPaymentItem
    {
        public PaymentStatus Status { get; set; }
    }

    public class Product : IProduct
    {
        public string Name { get; set; }

        public string MeasuringUnitName { get; set; }
    }

    public class Modifier : IOrderModifierItem
    {
        public Product Product { get; set; }

        IProduct IOrderModifierItem.Product => Product;
    }

    public class ProductItem : IOrderProductItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public OrderItemStatus Status { get; set; }

        public Product Product { get; set; }

        public decimal Amount { get; set; }

        public decimal Cost { get; set; }

        public List<Modifier> AssignedModifiers { get; set; } = new List<Modifier>();

        IProduct IOrderProductItem.Product => Product;

        IReadOnlyList<IOrderModifierItem> IOrderProductItem.AssignedModifiers => AssignedModifiers;
    }
}
