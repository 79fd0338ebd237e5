/*
 * Keeps a list of delivery order cards for a front plugin window and lets the user confirm or
 * cancel those orders. The constructor loads qualifying delivery orders and cancel causes on the
 * WPF dispatcher, subscribes to settings pushes and to order-change notifications, and starts a
 * background loop. Every ten seconds that loop counts down each card's remaining time, restyles
 * the card and republishes order counts and an overall status through RxOrderHelper. Order-change
 * events add cards for newly created delivery orders and remove cards whose order becomes closed
 * or deleted. The loop, the event handlers, Initialize and ConfirmOrder change the list inside
 * Dispatcher.Invoke, and Dispose stops the loop and drops the subscriptions.
 */
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Helpers;
using Newtonsoft.Json;
using Plugin.Extension;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Exceptions;
using Serilog;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ILogger = Serilog.ILogger;
using Autofac;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// Follows the standard dispose pattern: the public Dispose does the managed cleanup once, and
    /// the finalizer only marks the object as disposed.
    /// </summary>
    internal class DeliveryOrdersModel : ReactiveUI.ReactiveObject, IDeliveryOrdersModel, IDisposable
    {
        #region Init

        /// <summary>
        /// Guards Dispose(bool) so the cleanup runs at most once, however many times Dispose is
        /// called.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Название причины отмены, которая обозначает, перенос времени доставки заказа
        /// </summary>
        private const string _postponementOfDeliveryTime = "Перенос времени доставки";

        /// <summary>
        /// Название причины отмены, которая обозначает, что выбранного блюда нет
        /// </summary>
        private const string _noDishes = "Блюда нет";

        /// <summary>
        /// Причина, что удалили данные из БД
        /// </summary>
        private const string _deletingRestaurantData = "Удаление данных в ресторане";

        /// <summary>
        /// Источник токена отмены потока вывода заказов на панель
        /// </summary>
        private static readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Токен отмены потока вывода заказов на панель
        /// </summary>
        private readonly CancellationToken _cancellationToken;

        /// <summary>
        /// Статусы заказа, которые отменяют заказ со стороны системы
        /// </summary>
        private readonly List<OrderStatus> _cancelStatus;

        /// <summary>
        /// Статусы доставки, в которых отменить можно зказ
        /// </summary>
        private readonly List<DeliveryStatus> _deliveryStatus;

        /// <summary>
        /// Контейнер для отписки от событий
        /// </summary>
        private readonly CompositeDisposable _disposable;

        /// <summary>
        /// Логгер
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Статусы заказов, которые отображаются на плагине
        /// </summary>
        private readonly List<OrderStatus> _useStatus;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DeliveryOrdersModel()
        {
            // The token comes from a static source, so every instance shares it, and cancelling it
            // in one Dispose stops the loop of every instance.
            _cancellationToken = CancellationTokenSource.Token;
            // An Updated event removes a card only when the order status is one of these two.
            _cancelStatus = new List<OrderStatus>() { OrderStatus.Closed, OrderStatus.Deleted };
            // A Created event adds a card only when the delivery status is New or Unconfirmed.
            _deliveryStatus = new List<DeliveryStatus>() { DeliveryStatus.New, DeliveryStatus.Unconfirmed };
            _disposable = new CompositeDisposable();
            // At startup only orders in Bill or New status are loaded. Initialize also requires
            // that every item of the order is still in Added status.
            _useStatus = new List<OrderStatus>() { OrderStatus.Bill, OrderStatus.New };
            // The list is created before the subscriptions and Initialize because both of them add
            // to it.
            DeliveryOrderList = new ObservableCollection<OrderCardDto>();

            // Settings must be set before Initialize, because GetOrderCard receives them when it
            // builds each card.
            var settingsModel = ServiceProvider.Container.Resolve<IWidgetSettingsModel>();
            _logger = PluginContext.Logger;
            Settings = settingsModel.Settings;

            // Each settings push replaces Settings. The loop reads MinutesToChangeStatus on each
            // pass, so a new value applies from the next pass.
            settingsModel
                .PluginSettingSubject
                .Subscribe(s => Settings = s)
                .DisposeWith(_disposable);

            // ChangeOrders is called for every order change, delivery or not, and it marshals its
            // own work onto the dispatcher.
            PluginContext.Notifications.OrderChanged
                .Subscribe(ChangeOrders)
                .DisposeWith(_disposable);

            //NOTE: Рассылка событий оповещения о заказах
            this.WhenAnyValue(x => x.DeliveryOrderList)
                .Subscribe(x => {
                    // WhenAnyValue emits the current value when it subscribes and again whenever
                    // the property is reassigned, such as the sorted collection Initialize
                    // assigns. It does not emit on Add or Remove inside the collection, so those
                    // paths publish counts themselves. Total counts every card, so with 5 cards of
                    // which 2 are New, 1 Overdue and 1 Pending, Total is 5 while the other counts
                    // add up to 4.
                    RxOrderHelper.CountDeliveryOrders
                        .OnNext(new DeliveryCountOrderDto
                        {
                            TotalOrdersCount = x.Count,
                            NewOrdersCount = x
                                .Where(q => q.Status == DeliveryOrderStatus.New)
                                .ToList()
                                .Count,
                            OverdueOrdersCount = x
                                .Where(q => q.Status == DeliveryOrderStatus.Overdue)
                                .ToList()
                                .Count,
                            PendingOrdersCount = x
                                .Where(q => q.Status == DeliveryOrderStatus.Pending)
                                .ToList()
                                .Count
                        });
                })
                .DisposeWith(_disposable);

            // Initialize blocks on Dispatcher.Invoke, so the list is already filled when the count
            // below is logged. When Operations is null nothing is loaded and
            // DeliveryCancelCauseList stays null.
            Initialize();

            // WorkerObserveDeliveryOrders starts its own Task.Run and returns, so this outer task
            // ends almost at once while the loop keeps running.
            Task.Run(() => { WorkerObserveDeliveryOrders(_cancellationToken); }, _cancellationToken);

            PluginContext.Logger
                .Information("Получено {Count} заказов достаки", DeliveryOrderList.Count);
        }

        private PluginSettingsDto Settings { get; set; }

        #endregion

        #region Property

        /// <summary>
        /// Коллекция заказов доставки в работе
        /// </summary>
        [Reactive]
        public ObservableCollection<OrderCardDto> DeliveryOrderList { get; set; }

        /// <summary>
        /// Коллекция причин, по которым можно отменить доставку
        /// </summary>
        [Reactive]
        public ObservableCollection<DeliveryCancelCause> DeliveryCancelCauseList { get; set; }

        #endregion

        #region Interface

        /// <summary>
        /// Runs the whole confirmation on the dispatcher. It sets the delivery confirm time to now,
        /// submits it, prints the cooking items, removes the card and republishes counts and
        /// status. It returns true only when every step succeeds. A failure inside the delegate is
        /// logged as a warning and yields false, and a failure of Invoke itself is logged as an
        /// error and falls through to false.
        /// </summary>
        public bool ConfirmOrder(OrderCardDto order)
        {
            try
            {
                return Application.Current.Dispatcher.Invoke(() => {
                    try
                    {
                        // A missing order is turned into an exception here, so the method returns
                        // false before anything is changed or printed.
                        var confirmOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId)
                                           ?? throw new ArgumentNullException($"Не удалось найти заказ #{order.OrderId}");

                        // The confirm time is only applied by SubmitChanges. Printing comes after
                        // it, so if the submit throws, nothing is printed.
                        var editSession = PluginContext.Operations.CreateEditSession();
                        editSession.ChangeDeliveryConfirmTime(DateTime.Now, confirmOrder);
                        PluginContext.Operations.SubmitChanges(PluginContext.Credentials, editSession);

                        PluginContext.Operations.PrintOrderItems(PluginContext.Credentials, confirmOrder, confirmOrder.GetOrderCookingItems());

                        // If no card has this id, FirstOrDefault gives null and Remove simply
                        // returns false, so confirmation still succeeds.
                        DeliveryOrderList.Remove(DeliveryOrderList.FirstOrDefault(q => q.OrderId == confirmOrder.Id));

                        RxOrderHelper.CountDeliveryOrders
                            .OnNext(new DeliveryCountOrderDto
                            {
                                TotalOrdersCount = DeliveryOrderList.Count,
                                NewOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.New).ToList().Count,
                                OverdueOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count,
                                PendingOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count
                            });

                        PluginContext.Logger
                            .Information("Заказ № {OrderNumber} отправлен на кухню", order.OrderNumber);

                        // Called after the removal so the overall status reflects only the cards
                        // that remain.
                        SendDeliveryOrdersStatus();

                        return true;
                    }
                    catch (Exception x)
                    {
                        PluginContext.Logger
                            .Warning(x, "При отправке заказа на кухню, произошел сбой {ExMessage}", x.Message);
                        return false;
                    }
                });
            }
            catch (Exception e)
            {
                PluginContext.Logger
                    .Error(e, "Ошибка при запуске заказа: {ExMessage}", e.Message);
            }

            // Reached only when Dispatcher.Invoke itself throws, because the inner delegate
            // returns its own result.
            return false;
        }

        /// <summary>
        /// Runs on the calling thread, not the dispatcher. The detail is decided by the entry of
        /// DeliveryCancelCauseList: the chosen cause or, when none was chosen, the hidden entry whose
        /// name contains the postponement name, compared case-insensitively. The front's cause sent
        /// is the one with that entry's Id.
        /// </summary>
        public bool CanceledOrder(OrderCardDto order)
        {
            var deliveryOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId);

            var listCause = order.CancelCause ?? DeliveryCancelCauseList.FirstOrDefault(q => q.Name.ToLower()
                        .Contains(_postponementOfDeliveryTime.ToLower()));
            // The cause object is fetched from the front by the list entry's Id. For a virtual
            // entry that Id belongs to the restaurant-data-deletion cause, so the cause.Name
            // logged below differs from listCause.Name.
            var cause = listCause == null ? null : PluginContext.Operations.GetDeliveryCancelCauseById(listCause.Id);

            // Without a resolvable cause the order is left untouched, an error is logged and false
            // is returned.
            if (cause == null)
            {
                PluginContext.Logger
                    .Error("Не удалось получить причину отказа для заказа {OrderNumber}", order.OrderNumber);

                return false;
            }

            var detail = "";
            try
            {
                // For a no-dishes cause, the PositionIds of the checked dishes are serialized as
                // an object with an ids array. A virtual entry gets the no-dishes text in front of
                // that JSON, while a real server cause gets only the JSON.
                if (listCause.Name.ToLower().Contains(_noDishes.ToLower()))
                {
                    var checkedIds = new { ids = order.DishList.Where(q => q.IsCheckedDish).Select(s => s.PositionId).ToArray() };
                    detail = listCause.IsVirtual ? $"Блюда нет {JsonConvert.SerializeObject(checkedIds)}" : JsonConvert.SerializeObject(checkedIds);
                }

                // Both name checks run in turn, so a name containing both texts ends up with the
                // postponement detail. The new time is ExpectedDeliverTime plus TimeTransfer, so
                // 18:30 plus 45 minutes is serialized as 19:15. A virtual entry again gets a text
                // prefix.
                if (listCause.Name.ToLower().Contains(_postponementOfDeliveryTime.ToLower()))
                {
                    detail = listCause.IsVirtual ? $"Перенос {JsonConvert.SerializeObject(new { expectedDeliverTime = order.ExpectedDeliverTime.Add(order.TimeTransfer) })}" : JsonConvert.SerializeObject(new { expectedDeliverTime = order.ExpectedDeliverTime.Add(order.TimeTransfer) });
                }

                // Any other cause uses the card's comment. A null comment becomes the fixed
                // fallback text, while an empty comment is sent as an empty detail.
                if (string.IsNullOrEmpty(detail))
                {
                    detail = order.CancelCauseComment ?? "unknown cause comment";
                }

                // Cancels the delivery on the front with the resolved cause and the built detail.
                // Each catch below logs the failure and leads to false.
                PluginContext.Operations.CancelNewDelivery(PluginContext.Credentials, deliveryOrder, cause, detail);
                PluginContext.Logger
                    .Information("order {OrderNumber} is cancel, cause: {Name}, detail: {CancelCauseComment}", order.OrderNumber, cause.Name, detail);

                return true;
            }
            catch (ConstraintViolationException ex)
            {
                PluginContext.Logger
                    .Error(ex, "Ошибка при отмене заказ {@Order}", deliveryOrder);
            }
            catch (CannotCancelNotNewDeliveryException e)
            {
                PluginContext.Logger
                    .Error(e, "Ошибка при отмене заказ {@Order}", deliveryOrder);
            }
            catch (Exception e)
            {
                // Only unexpected errors also show a message to the user in the front; the two
                // known cancellation exceptions are only logged.
                PluginContext.Operations
                    .AddErrorMessage($"Ошибка при отмене закза: {order.OrderNumber}", "CancelPlugin");

                PluginContext.Logger
                    .Error(e, "Ошибка при отмене заказа {ExMessage}", e.Message);
            }
            return false;
        }

        #endregion

        #region Method

        /// <summary>
        /// Рассылает общий статус заказов доставки
        /// </summary>
        private void SendDeliveryOrdersStatus()
        {
            //NOTE: Если 1 заказ в категории Просроченные
            if (DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count > 0)
            {
                // Overdue takes priority: one overdue card is enough to publish Overdue, whatever
                // the other cards are.
                RxOrderHelper.OrdersStatus
                    .OnNext(DeliveryOrderStatus.Overdue);
                return;
            }

            //NOTE: Если 1 заказ в категории Ожидаемые
            if (DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count > 0)
            {
                // Pending is published only when no card is overdue.
                RxOrderHelper.OrdersStatus
                    .OnNext(DeliveryOrderStatus.Pending);
                return;
            }

            //NOTE: Если 0 заказов в категории Просроченные и в категории Ожидаемые
            if (DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Overdue && q.Status == DeliveryOrderStatus.Pending).ToList().Count == 0)
            {
                // The filter needs a single status to equal both values, which no card satisfies.
                // So whenever this point is reached, New is published, including for an empty
                // list.
                RxOrderHelper.OrdersStatus
                    .OnNext(DeliveryOrderStatus.New);
            }
        }

        /// <summary>
        /// Воркер: обновляет состояние заказов доставки
        /// </summary>
        /// <param name="token">Токен отмены</param>
        private void WorkerObserveDeliveryOrders(CancellationToken token)
        {
            // The loop checks the token only at the top of each pass. Because Thread.Sleep is not
            // interrupted, the loop can stop up to ten seconds after the token is cancelled.
            Task.Run(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    Application.Current.Dispatcher.Invoke(() => {
                        foreach (var orderCard in DeliveryOrderList)
                        {
                            // Each pass removes ten seconds and clamps the result at zero. For
                            // example 25 s becomes 15 s, then 5 s, then 0 instead of -5 s, and it
                            // stays at 0 after that.
                            var duration = orderCard.Duration.Add(TimeSpan.FromSeconds(-10));
                            orderCard.Duration = duration.Ticks > 0 ? duration : TimeSpan.Zero;

                            // Applies the warning style once the card's age reaches
                            // MinutesToChangeStatus. With 15 minutes set, a card created 16
                            // minutes ago gets the warning style.
                            if (DateTime.Now - orderCard.CreateTimeOrder >= TimeSpan.FromMinutes(Settings.MinutesToChangeStatus))
                            {
                                orderCard.ChangeStyleWarningOrderCard();
                            }

                            // The critical style wins over both the warning and the normal one.
                            if (orderCard.Duration == TimeSpan.Zero)
                            {
                                orderCard.ChangeStyleCriticalOrderCard();
                            }
                            // This is the exact complement of the warning condition, so each card
                            // with time left gets either the warning or the normal call on every pass.
                            else if (DateTime.Now - orderCard.CreateTimeOrder < TimeSpan.FromMinutes(Settings.MinutesToChangeStatus))
                            {
                                orderCard.ChangeStyleNormalOrderCard();
                            }
                        }

                        // Status and counts are republished on every pass, even when nothing
                        // changed, so listeners get a fresh value every ten seconds.
                        SendDeliveryOrdersStatus();

                        RxOrderHelper.CountDeliveryOrders
                            .OnNext(new DeliveryCountOrderDto
                            {
                                TotalOrdersCount = DeliveryOrderList.Count,
                                NewOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.New).ToList().Count,
                                OverdueOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count,
                                PendingOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count
                            });
                    });

                    // The sleep runs outside Dispatcher.Invoke, so the UI thread is held only
                    // while the cards are updated.
                    Thread.Sleep(TimeSpan.FromSeconds(10));
                }
            }, token);
        }

        /// <summary>
        /// Обработчик события, который реагирует на изменения доставки
        /// </summary>
        /// <param name="entityChangedEventArgs">интерфейс событий</param>
        private void ChangeOrders(Resto.Front.Api.Data.Common.EntityChangedEventArgs<IOrder> entityChangedEventArgs)
        {
            // Events for orders that are not delivery orders are ignored.
            if (entityChangedEventArgs.Entity is IDeliveryOrder deliveryOrder)
            {
                //NOTE: Создание нового заказа
                if (entityChangedEventArgs.EventType == Resto.Front.Api.Data.Common.EntityEventType.Created)
                {
                    Application.Current.Dispatcher.Invoke(() => {
                        // The delivery status is checked inside the dispatcher delegate. Any other
                        // status adds no card and publishes nothing.
                        if (_deliveryStatus.Contains(deliveryOrder.DeliveryStatus))
                        {
                            try
                            {
                                var orderCard = deliveryOrder.GetOrderCard(Settings);

                                // A null card is skipped with no sound, log entry or count update.
                                if (orderCard == null)
                                    return;

                                DeliveryOrderList.Add(orderCard);

                                // The sound plays only when enabled in the current Settings, which
                                // a settings push may have replaced.
                                if (Settings.IsEnableSoundNotification)
                                {
                                    SoundNotificationHelper.New();
                                }

                                _logger.Information("Был создан новый заказ № {OrderNumber}", orderCard.OrderNumber);

                                RxOrderHelper.CountDeliveryOrders
                                    .OnNext(new DeliveryCountOrderDto
                                    {
                                        TotalOrdersCount = DeliveryOrderList.Count,
                                        NewOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.New).ToList().Count,
                                        OverdueOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count,
                                        PendingOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count
                                    });

                                SendDeliveryOrdersStatus();
                            }
                            catch (Exception e)
                            {
                                PluginContext.Logger
                                    .Warning(e, "При получении заказа произошел сбой: {ExMessage}", e.Message);
                            }
                        }
                    });
                }

                //NOTE: Закрытие или удаление заказа
                if (entityChangedEventArgs.EventType == Resto.Front.Api.Data.Common.EntityEventType.Updated
                    && _cancelStatus.Contains(deliveryOrder.Status))
                {
                    // Only a closed or deleted order is removed here. An update that moves an
                    // order into any other status leaves its card in the list.
                    Application.Current.Dispatcher.Invoke(() => {
                        var existedOrder = DeliveryOrderList.FirstOrDefault(q => q.OrderId == deliveryOrder.Id);

                        // An order that never had a card, for example one that was filtered out at
                        // startup, is ignored without publishing anything.
                        if (existedOrder is null)
                        {
                            return;
                        }

                        DeliveryOrderList.Remove(existedOrder);

                        RxOrderHelper.CountDeliveryOrders
                            .OnNext(new DeliveryCountOrderDto
                            {
                                TotalOrdersCount = DeliveryOrderList.Count,
                                NewOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.New).ToList().Count,
                                OverdueOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count,
                                PendingOrdersCount = DeliveryOrderList.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count
                            });

                        _logger.Information("Был удален заказ № {OrderNumber}", existedOrder.OrderNumber);

                        SendDeliveryOrdersStatus();
                    });
                }
            }
        }

        /// <summary>
        /// Инициализирует данные
        /// </summary>
        private void Initialize()
        {
            // Without Operations nothing is loaded, so DeliveryCancelCauseList remains null.
            if (PluginContext.Operations != null)
            {
                Application.Current.Dispatcher.Invoke(() => {
                    // The filter keeps orders in Bill or New status whose items are all still
                    // Added. An order with no items passes as well, since zero items are outside
                    // Added.
                    PluginContext.Operations.GetDeliveryOrders(false)
                    .Where(order => _useStatus.Contains(order.Status) && order.Items.Where(item => item.Status != OrderItemStatus.Added).ToList().Count == 0)
                    .ToList()
                    .ForEach(o => {
                        var orderCard = o.GetOrderCard(Settings);

                        if (orderCard != null)
                        {
                            DeliveryOrderList.Add(orderCard);
                        }
                    });

                    // Every server cause whose name contains the postponement text is hidden, so
                    // it is not offered for manual choice but can still be picked by
                    // CanceledOrder.
                    DeliveryCancelCauseList = new ObservableCollection<DeliveryCancelCause>(
                        PluginContext.Operations.GetDeliveryCancelCauses()
                        .Select(s => new DeliveryCancelCause {
                            Id = s.Id,
                            Name = s.Name,
                            IsVisible = !s.Name.ToLower().Contains(_postponementOfDeliveryTime.ToLower())
                        })
                        .ToList()
                    );

                    if (DeliveryCancelCauseList
                        .FirstOrDefault(q => q.Name.ToLower()
                        .Contains(_postponementOfDeliveryTime.ToLower())) is null
                        && DeliveryCancelCauseList.Any(q => q.Name.ToLower().Contains(_deletingRestaurantData.ToLower())))
                    {
                        // When the server has no postponement cause, a hidden one is added that
                        // reuses the Id of the cause named for deleting restaurant data and is
                        // marked virtual. Cancelling with it therefore sends that server cause.
                        // Without that server cause nothing is added.
                        DeliveryCancelCauseList.Add(DeliveryCancelCauseList
                            .Where(q => q.Name.ToLower()
                            .Contains(_deletingRestaurantData.ToLower()))
                            .Select(s => new DeliveryCancelCause
                            {
                                Id = s.Id,
                                Name = _postponementOfDeliveryTime,
                                IsVisible = false,
                                IsVirtual = true
                            })
                            .FirstOrDefault()
                        );
                    }

                    // Same substitution as above for the no-dishes cause, but this virtual entry
                    // is visible so the user can pick it. It is only added when the
                    // restaurant-data-deletion cause exists.
                    if (DeliveryCancelCauseList
                        .FirstOrDefault(q => q.Name.ToLower()
                        .Contains(_noDishes.ToLower())) is null
                        && DeliveryCancelCauseList.Any(q => q.Name.ToLower().Contains(_deletingRestaurantData.ToLower())))
                    {
                        DeliveryCancelCauseList.Add(DeliveryCancelCauseList
                            .Where(q => q.Name.ToLower()
                            .Contains(_deletingRestaurantData.ToLower()))
                            .Select(s => new DeliveryCancelCause
                            {
                                Id = s.Id,
                                Name = _noDishes,
                                IsVisible = true,
                                IsVirtual = true
                            })
                            .FirstOrDefault()
                        );
                    }

                    // Sorts the cards from oldest to newest. Reassigning the property makes
                    // WhenAnyValue publish counts for the loaded list. Cards added later are
                    // appended to the end of this new collection without sorting.
                    DeliveryOrderList = new ObservableCollection<OrderCardDto>(
                        DeliveryOrderList
                            .OrderBy(x => x.CreateTimeOrder)
                    );
                });
            }
        }

        /// <summary>
        /// Only the disposing path touches managed state: it cancels the shared token, clears both
        /// lists and disposes every subscription. The finalizer path only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Cancelling stops the loop after its current pass, at most about ten seconds
                    // later.
                    CancellationTokenSource.Cancel();

                    DeliveryOrderList.Clear();
                    DeliveryCancelCauseList.Clear();
                    // Disposing the container ends the settings, order-change and WhenAnyValue
                    // subscriptions together.
                    _disposable?.Dispose();
                }

                disposedValue = true;
            }
        }

        ~DeliveryOrdersModel()
        {
            // Passes false, so no managed objects are touched during finalization.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so the object is
            // removed from the finalization queue.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
