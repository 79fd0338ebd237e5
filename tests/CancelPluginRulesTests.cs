using System;
using System.Collections.Generic;
using Autofac;
using CancelPlugin.App.Wpf.Extension;
using FrontHost;
using Resto.Front.Api.Data.Orders;
using Serilog;
using Xunit;

namespace CancelPlugin.Tests
{
    public class CancelPluginRulesTests
    {
        [Fact]
        public void Initializing_ThrowsWithoutAnOperationService_BeforeAssigningAnything()
        {
            var logger = new LoggerConfiguration().CreateLogger();
            var builder = new ContainerBuilder();
            // Only a logger is registered, so the container has no operation service to give.
            builder.RegisterInstance<ILogger>(logger);
            var container = builder.Build();

            Assert.Throws<ArgumentNullException>(() => container.Initializing());

            // The logger is new to this test, so PluginContext.Logger can only be that object if
            // Initializing assigned it before it threw.
            Assert.NotSame(logger, PluginContext.Logger);
        }

        [Fact]
        public void GetOrderCookingItems_KeepsTheCookingItemsOnly_InOrder()
        {
            var first = new ProductItem();
            var second = new ProductItem();
            var order = new MixedOrder();
            // The ServiceItem sits between the two product items, so an expected result of first
            // then second shows it dropped and the order kept.
            order.AllItems.AddRange(new IOrderItem[] { first, new ServiceItem(), second });

            Assert.Equal(new IOrderCookingItem[] { first, second }, order.GetOrderCookingItems());
        }

        /// <summary>An order that also holds an item the kitchen does not cook.</summary>
        private class MixedOrder : DeliveryOrder, IOrder
        {
            public List<IOrderItem> AllItems { get; } = new List<IOrderItem>();

            /// <summary>
            /// Listing IOrder again on the class re-implements the interface, so IOrder.Items gives
            /// AllItems instead of the inherited Items, a list of ProductItem that cannot hold a
            /// ServiceItem.
            /// </summary>
            IReadOnlyList<IOrderItem> IOrder.Items => AllItems;
        }

        /// <summary>
        /// Implements IOrderItem but not IOrderCookingItem.
        /// </summary>
        private class ServiceItem : IOrderItem
        {
            public Guid Id { get; } = Guid.NewGuid();

            public OrderItemStatus Status => OrderItemStatus.Added;
        }
    }
}
