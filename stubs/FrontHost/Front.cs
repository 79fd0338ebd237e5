// Stand-in of the POS front: serves the plug-in API from its in-memory orders and causes, keeps
// the plugins-menu buttons and payment systems it is given, and fills PluginContext.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace FrontHost
{
    public class Front : IOperationService, INotificationService, IPluginIntegrationService, IServiceProvider
    {
        private readonly FrontData _data;
        private readonly TextWriter _output;
        private readonly Subject<EntityChangedEventArgs<IOrder>> _orderChanged = new Subject<EntityChangedEventArgs<IOrder>>();

        public Front(FrontData data, TextWriter output)
        {
            _data = data;
            _output = output;
        }

        public List<MenuButton> MenuButtons { get; } = new List<MenuButton>();

        public List<IPaymentProcessor> PaymentSystems { get; } = new List<IPaymentProcessor>();

        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => _orderChanged;

        /// <summary>Fills the front's PluginContext, as the front does before it loads a plug-in.</summary>
        public void Install()
        {
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Integration = this;
            PluginContext.Services = this;
            PluginContext.Log = new ConsoleLog(_output);
        }

        /// <summary>Creates the class of the plug-in assembly that implements IFrontPlugin.</summary>
        public IFrontPlugin CreatePlugin(Assembly pluginAssembly)
        {
            var type = pluginAssembly.GetTypes().First(t => typeof(IFrontPlugin).IsAssignableFrom(t) && !t.IsAbstract);
            return (IFrontPlugin)Activator.CreateInstance(type);
        }

        public void AddOrders(IEnumerable<DeliveryOrder> orders)
        {
            foreach (var order in orders)
            {
                _data.Orders.Add(order);
                _orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order, EntityEventType.Created));
            }
        }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        public string GetConfigsDirectoryPath() =>
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configs")).FullName;

        public ICredentials AuthenticateByPin(string pin) => new Credentials(pin);

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
        {
            var button = new MenuButton(caption, callback);
            MenuButtons.Add(button);
            return Disposable.Create(() => MenuButtons.Remove(button));
        }

        public IDisposable RegisterPaymentSystem(IPaymentProcessor paymentProcessor, bool canProcessPaymentsConcurrently)
        {
            PaymentSystems.Add(paymentProcessor);
            return Disposable.Create(() => PaymentSystems.Remove(paymentProcessor));
        }

        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeletedAndClosed) =>
            _data.Orders.Where(o => includeDeletedAndClosed || (o.Status != OrderStatus.Deleted && o.Status != OrderStatus.Closed)).ToList();

        public IDeliveryOrder GetDeliveryOrderById(Guid orderId) => _data.Orders.FirstOrDefault(o => o.Id == orderId);

        public IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses() => _data.Causes;

        public IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id) => _data.Causes.FirstOrDefault(c => c.Id == id);

        public IEditSession CreateEditSession() => new EditSession();

        public void SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            foreach (var change in ((EditSession)editSession).ConfirmTimes)
            {
                ((DeliveryOrder)change.Key).ConfirmTime = change.Value;
                _output.WriteLine($"Order #{change.Key.Number}: delivery confirmed at {change.Value:HH:mm}");
            }
        }

        public void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderCookingItem> items)
        {
            _output.WriteLine($"--- Kitchen ticket: order #{order.Number} ---");
            foreach (var item in items.OfType<IOrderProductItem>())
            {
                _output.WriteLine($"{item.Product.Name} x {item.Amount}");
            }
        }

        public void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment)
        {
            if (order.DeliveryStatus != DeliveryStatus.New && order.DeliveryStatus != DeliveryStatus.Unconfirmed)
                throw new CannotCancelNotNewDeliveryException($"Order #{order.Number} is {order.DeliveryStatus}, not a new delivery");

            ((DeliveryOrder)order).Status = OrderStatus.Deleted;
            _output.WriteLine($"Order #{order.Number} cancelled: {cause.Name}; {comment}");
            _orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order, EntityEventType.Updated));
        }

        public void AddErrorMessage(string message, string source) => _output.WriteLine($"Error message from {source}: {message}");
    }

    public class MenuButton
    {
        public MenuButton(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
        {
            Caption = caption;
            Callback = callback;
        }

        public string Caption { get; }

        public Action<(IViewManager vm, IReceiptPrinter printer)> Callback { get; }
    }

    public class Credentials : ICredentials
    {
        public Credentials(string pin)
        {
            Pin = pin;
        }

        public string Pin { get; }
    }

    public class EditSession : IEditSession
    {
        public Dictionary<IDeliveryOrder, DateTime?> ConfirmTimes { get; } = new Dictionary<IDeliveryOrder, DateTime?>();

        public void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order) => ConfirmTimes[order] = confirmTime;
    }
}
