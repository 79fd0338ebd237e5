// Stand-in of the POS front's plug-in API (namespace Resto.Front.Api): only the types and members
// that the plug-in uses. The front (stubs/FrontHost here) fills PluginContext and implements them.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>The class of a plug-in that the front creates and disposes on unload.</summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>The front's services, set by the front before it creates the plug-in.</summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }

        public static INotificationService Notifications { get; set; }

        public static ILog Log { get; set; }

        public static IServiceProvider Services { get; set; }

        public static IPluginIntegrationService Integration { get; set; }
    }

    public interface IOperationService
    {
        ICredentials AuthenticateByPin(string pin);

        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback);

        IDisposable RegisterPaymentSystem(IPaymentProcessor paymentProcessor, bool canProcessPaymentsConcurrently);

        IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeletedAndClosed);

        IDeliveryOrder GetDeliveryOrderById(Guid orderId);

        IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses();

        IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id);

        IEditSession CreateEditSession();

        void SubmitChanges(ICredentials credentials, IEditSession editSession);

        void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderCookingItem> items);

        void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment);

        void AddErrorMessage(string message, string source);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
    }

    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();
    }

    /// <summary>The front's log.</summary>
    public interface ILog
    {
        void Error(string message);

        void Error(string message, Exception exception);

        void Info(string message);

        void Warn(string message);
    }

    public interface IPaymentProcessor
    {
    }

    public interface ILicensingService
    {
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Attributes.JetBrains
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.Data.Brd
{
    public interface IDeliveryCancelCause
    {
        Guid Id { get; }

        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Common
{
    public enum EntityEventType
    {
        Created,
        Updated
    }

    public class EntityChangedEventArgs<T> : EventArgs
    {
        public EntityChangedEventArgs(T entity, EntityEventType eventType)
        {
            Entity = entity;
            EventType = eventType;
        }

        public T Entity { get; }

        public EntityEventType EventType { get; }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public enum OrderServiceTypes
    {
        DeliveryByCourier,
        DeliveryByClient
    }
}

namespace Resto.Front.Api.Data.Orders
{
    using Resto.Front.Api.Data.Organization;

    public enum OrderStatus
    {
        New,
        Bill,
        Closed,
        Deleted
    }

    public enum DeliveryStatus
    {
        Unconfirmed,
        New,
        OnWay
    }

    public enum OrderItemStatus
    {
        Added,
        Cooking
    }

    public enum PaymentStatus
    {
        New,
        Processed
    }

    public interface IOrder
    {
        Guid Id { get; }

        int Number { get; }

        OrderStatus Status { get; }

        IReadOnlyList<IOrderItem> Items { get; }

        IReadOnlyList<IPaymentItem> Payments { get; }

        IOrderType OrderType { get; }

        decimal ResultSum { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
        DeliveryStatus DeliveryStatus { get; }

        string Comment { get; }

        string Zone { get; }

        DateTime CreateTime { get; }

        DateTime ExpectedDeliverTime { get; }

        string OriginName { get; }
    }

    public interface IOrderType
    {
        OrderServiceTypes OrderServiceType { get; }
    }

    public interface IPaymentItem
    {
        PaymentStatus Status { get; }
    }

    public interface IOrderItem
    {
        Guid Id { get; }

        OrderItemStatus Status { get; }
    }

    /// <summary>An item that the kitchen cooks.</summary>
    public interface IOrderCookingItem : IOrderItem
    {
    }

    public interface IProduct
    {
        string Name { get; }

        string MeasuringUnitName { get; }
    }

    public interface IOrderProductItem : IOrderCookingItem
    {
        IProduct Product { get; }

        decimal Amount { get; }

        decimal Cost { get; }

        IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
    }

    public interface IOrderModifierItem
    {
        IProduct Product { get; }
    }
}

namespace Resto.Front.Api.Editors
{
    public interface IEditSession
    {
        void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order);
    }
}

namespace Resto.Front.Api.Data.View
{
    public enum InputDialogTypes
    {
        IntegerPositive
    }

    public interface IInputDialogResult
    {
    }

    public class NumberInputDialogResult : IInputDialogResult
    {
        public NumberInputDialogResult(int number)
        {
            Number = number;
        }

        public int Number { get; }
    }
}

namespace Resto.Front.Api.UI
{
    using Resto.Front.Api.Data.View;

    public interface IViewManager
    {
        /// <summary>Null when the permission is refused or the popup cancelled.</summary>
        ICredentials ShowCheckPermissionPopup(string permissionCode, bool ignoreOwnPermissions);

        IInputDialogResult ShowInputDialog(string title, InputDialogTypes type, int initialValue);

        string ShowKeyboard(string caption, string initialText, bool isMultiline, int maxTextLength, bool capitalize, bool isPassword);
    }

    public interface IReceiptPrinter
    {
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class ConstraintViolationException : Exception
    {
    }

    public class CannotCancelNotNewDeliveryException : Exception
    {
        public CannotCancelNotNewDeliveryException(string message) : base(message)
        {
        }
    }
}
