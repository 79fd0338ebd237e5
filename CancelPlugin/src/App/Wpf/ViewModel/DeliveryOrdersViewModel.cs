/*
 * Drives the delivery order cards of a ReactiveUI-routed WPF screen. The constructor takes the
 * model from the Autofac container, builds the commands, and mirrors the model's order list and
 * its visible cancel causes. Each command gets an id from the view, parses it as a Guid and finds
 * the matching cards. It then switches their Visibility flags between the order card, cause list,
 * dish-cancel and comment panels, changes transfer time in steps of 15, or passes the order to the
 * model to confirm or cancel. SelectedOrder is shared state: ToCancelCausesCard sets it, and
 * ToCommentCauseCard and CancelOrder need it set first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using Autofac;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Model;
using Plugin.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    /// <summary>
    /// Заказы доставки
    /// </summary>
    public class DeliveryOrdersViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        /// <summary>
        /// Filled by TryResolve in the constructor, so it stays null if the container has no
        /// registration for the interface.
        /// </summary>
        private readonly IDeliveryOrdersModel _model;
        /// <summary>
        /// Holds the constructor's subscriptions so they can be released together.
        /// </summary>
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        /// <summary>
        /// Each command field is built in InitializeCommand and exposed through a matching ICommand
        /// property.
        /// </summary>
        private ReactiveCommand<object, Unit> _acceptOrderCommand;
        private ReactiveCommand<object, Unit> _addTimeTransferCommand;
        private ReactiveCommand<object, Unit> _backToCancelCausesCardCommand;
        private ReactiveCommand<object, Unit> _backToOrderCardCommand;
        private ReactiveCommand<object, Unit> _cancelOrderCommand;
        private ReactiveCommand<object, Unit> _removeTimeTransferCommand;

        private ReactiveCommand<object, Unit> _toCancelCausesCardCommand;

        private ReactiveCommand<object, Unit> _toCommentCancelCauseCardCommand;

        /// <summary>
        /// Holds the same collection instance as the model's list, assigned through BindTo in the
        /// constructor, so card changes made here act on the model's objects.
        /// </summary>
        [Reactive] public ObservableCollection<OrderCardDto> DeliveryOrderList { get; set; }

        /// <summary>
        /// Replaced with a new collection each time the model's cause list changes, keeping only
        /// causes whose IsVisible is true.
        /// </summary>
        [Reactive] public ObservableCollection<DeliveryCancelCause> DeliveryCancelCauses { get; set; }

        /// <summary>
        /// Выделенный заказ доставки
        /// </summary>
        [Reactive] private OrderCardDto SelectedOrder { get; set; }
        /// <summary>
        /// Перейти к экрану с причинами отмены
        /// </summary>
        public ICommand ToCancelCausesCardCommand => _toCancelCausesCardCommand;

        /// <summary>
        /// Вернуться к экрану с причинами отмены
        /// </summary>
        public ICommand BackToCancelCausesCardCommand => _backToCancelCausesCardCommand;

        /// <summary>
        /// Вернуться к экрану с карточками заказов
        /// </summary>
        public ICommand BackToOrderCardCommand => _backToOrderCardCommand;

        /// <summary>
        /// Перейти к экрану с вводом комментария
        /// </summary>
        public ICommand ToCommentCancelCauseCardCommand => _toCommentCancelCauseCardCommand;

        /// <summary>
        /// Отменить заказ
        /// </summary>
        public ICommand CancelOrderCommand => _cancelOrderCommand;

        /// <summary>
        /// Each of these takes the order id as its command parameter.
        /// </summary>
        public ICommand AddTimeTransferCommand => _addTimeTransferCommand;
        public ICommand RemoveTimeTransferCommand => _removeTimeTransferCommand;
        public ICommand AcceptOrderCommand => _acceptOrderCommand;

        /// <summary>
        /// The screen is optional, so HostScreen may be null when no screen is given.
        /// </summary>
        public DeliveryOrdersViewModel(IScreen screen = null)
        {
            ServiceProvider.Container.TryResolve(out _model);
            HostScreen = screen;

            // The commands are built before the subscriptions start, so the ICommand properties
            // already return instances when the view first binds.
            InitializeCommand();

            //Реагировать на изменения списка заказов доставки
            this.WhenAnyValue(x => x._model.DeliveryOrderList).BindTo(this, x => x.DeliveryOrderList).DisposeWith(_disposable);

            // Null lists are skipped, because calling Where on a null source throws.
            this.WhenAnyValue(x => x._model.DeliveryCancelCauseList)
                .Where(x => x != null)
                .Subscribe(
                    x =>
                    {
                        DeliveryCancelCauses = new ObservableCollection<DeliveryCancelCause>(
                            x.Where(q => q.IsVisible));
                    }).DisposeWith(_disposable);
        }

        /// <summary>
        /// ReactiveUI routing uses this segment to identify the view model within the screen's
        /// navigation stack.
        /// </summary>
        public string UrlPathSegment => "DeliveryOrder";
        public IScreen HostScreen { get; }

        /// <summary>
        /// Инициализация команд
        /// </summary>
        private void InitializeCommand()
        {
            // Each command is created with no canExecute observable, so it is always enabled, and
            // its parameter is whatever the view binds as CommandParameter.
            _addTimeTransferCommand = ReactiveCommand.Create<object>(AddTimeTransfer);
            _removeTimeTransferCommand = ReactiveCommand.Create<object>(RemoveTimeTransfer);
            _toCancelCausesCardCommand = ReactiveCommand.Create<object>(ToCancelCausesCard);
            _toCommentCancelCauseCardCommand = ReactiveCommand.Create<object>(ToCommentCauseCard);
            _cancelOrderCommand = ReactiveCommand.Create<object>(CancelOrder);
            _backToCancelCausesCardCommand = ReactiveCommand.Create<object>(BackToCancelCausesCard);
            _backToOrderCardCommand = ReactiveCommand.Create<object>(BackToOrderCard);
            _acceptOrderCommand = ReactiveCommand.Create<object>(AcceptOrder);
        }


        /// <summary>
        /// Подтвердить/отменить заказ
        /// </summary>
        /// <param name="orderId"></param>
        private void AcceptOrder(object orderId)
        {
            // The parameter must be non-null because ToString is called on it. Text that is not a
            // Guid leaves id at Guid.Empty, which the next check treats as no order.
            Guid.TryParse(orderId.ToString(), out var id);
            if (id != Guid.Empty)
            {
                var order = DeliveryOrderList.FirstOrDefault(q => q.OrderId == id);
                if (order == null) return;
                // A nonzero transfer sends the order down the cancel path and zero confirms it.
                // After one AddTimeTransfer the transfer is no longer zero, so this command
                // cancels instead of confirming.
                if (order.TimeTransfer != TimeSpan.Zero)
                {
                    _model.CanceledOrder(order);
                }
                else
                {
                    _model.ConfirmOrder(order);
                }
            }
        }

        /// <summary>
        /// Уменьшить время переноса
        /// </summary>
        /// <param name="orderId"></param>
        private void RemoveTimeTransfer(object orderId)
        {
            Guid.TryParse(orderId.ToString(), out var id);

            if (id != Guid.Empty)
            {
                var order = DeliveryOrderList.FirstOrDefault(q => q.OrderId == id);
                // The zero check keeps this command from reducing an order whose transfer is
                // already zero.
                if (order != null && order.TimeTransfer != TimeSpan.Zero)
                {
                    //Уменьшаем минуты переноса 
                    order.ChangeTimeTransfer(-15);

                    // The decrease button is disabled once the transfer reaches zero. Starting
                    // from two additions of 15, the first removal leaves 15 and the button stays
                    // enabled; the second leaves zero and disables it.
                    if (order.TimeTransfer == TimeSpan.Zero)
                    {
                        order.ButtonRemoveTimeTransferIsEnable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Увеличить время переноса
        /// </summary>
        /// <param name="orderId"></param>
        private void AddTimeTransfer(object orderId)
        {
            Guid.TryParse(orderId.ToString(), out var id);

            if (id != Guid.Empty)
            {
                var order = DeliveryOrderList.FirstOrDefault(q => q.OrderId == id);
                if (order != null)
                {
                    //Увеличиваем минуты переноса
                    order.ChangeTimeTransfer(15);
                    // Any increase makes the transfer nonzero, so the decrease button is enabled
                    // again.
                    order.ButtonRemoveTimeTransferIsEnable = true;
                }
            }
        }

        /// <summary>
        /// Вернуться к карточке заказа
        /// </summary>
        private void BackToOrderCard(object orderId)
        {
            // Returns only the matching card to its plain order view and hides its cancel,
            // dish-cancel and comment panels.
            Guid.TryParse(orderId.ToString(), out var id);
            if (id != Guid.Empty)
            {
                foreach (var item in DeliveryOrderList.Where(q => q.OrderId == id))
                {
                    item.CancelControlVisibility = Visibility.Collapsed;
                    item.OrderCardVisibility = Visibility.Visible;
                    item.DishCancelControlVisibility = Visibility.Collapsed;
                    item.CauseCommentControlVisibility = false;
                }
            }
        }

        /// <summary>
        /// Перейти к карточке с причинами отмены
        /// </summary>
        private void BackToCancelCausesCard(object orderId)
        {
            // Shows the cause list again on the matching card, for example when leaving the
            // comment or dish-cancel panel.
            Guid.TryParse(orderId.ToString(), out var id);
            if (id != Guid.Empty)
            {
                foreach (var item in DeliveryOrderList.Where(q => q.OrderId == id))
                {
                    item.CancelControlVisibility = Visibility.Visible;
                    item.OrderCardVisibility = Visibility.Collapsed;
                    item.DishCancelControlVisibility = Visibility.Collapsed;
                    item.CauseCommentControlVisibility = false;
                }
            }
        }

        /// <summary>
        /// Отменить заказ
        /// </summary>
        /// <param name="orderId"></param>
        private void CancelOrder(object orderId)
        {
            Guid.TryParse(orderId.ToString(), out var id);

            // Cancels only when the parameter equals the selected order's id. SelectedOrder must
            // already be set by ToCancelCausesCard, since its OrderId is read here.
            if (SelectedOrder.OrderId == id)
            {
                _model.CanceledOrder(SelectedOrder);
            }
        }

        /// <summary>
        /// Перейти к карточке с комментарием
        /// </summary>
        private void ToCommentCauseCard(object causeId)
        {
            // This parameter is a cancel-cause id, not an order id.
            Guid.TryParse(causeId.ToString(), out var id);

            if (id == Guid.Empty)
            {
                return;
            }

            // Only causes in DeliveryCancelCauses can match, so hidden causes are never chosen.
            foreach (var item in DeliveryCancelCauses.Where(q => q.Id == id))
            {
                // The chosen cause is stored on the selected order, where later model calls given
                // that order can read it.
                SelectedOrder.CancelCause = item;

                //Если выбрана "Блюда нет", перепривязываем обратно карточку заказа
                if (item.Name.ToLower().Contains("Блюда нет".ToLower()))
                {
                    // This loop compares card order ids with the parsed cause id and shows every
                    // card that does not match as an order card. It runs before the next loop, so
                    // the selected card is reset here and then switched again.
                    foreach (var card in DeliveryOrderList.Where(q => q.OrderId != id))
                    {
                        card.CancelControlVisibility = Visibility.Collapsed;
                        card.OrderCardVisibility = Visibility.Visible;
                        card.DishCancelControlVisibility = Visibility.Collapsed;
                    }

                    // Runs after the reset above so the selected card ends with its dish-cancel
                    // panel visible.
                    foreach (var card in DeliveryOrderList.Where(q => q.OrderId == SelectedOrder.OrderId))
                    {
                        card.CancelControlVisibility = Visibility.Collapsed;
                        card.OrderCardVisibility = Visibility.Collapsed;
                        card.DishCancelControlVisibility = Visibility.Visible;
                    }

                    // Skips the comment-panel steps below for this cause.
                    continue;
                }

                //Действия в других случаях.
                foreach (var card in DeliveryOrderList.Where(q => q.OrderId != id))
                {
                    card.CancelControlVisibility = Visibility.Collapsed;
                    card.OrderCardVisibility = Visibility.Visible;
                    card.DishCancelControlVisibility = Visibility.Collapsed;
                    card.CauseCommentControlVisibility = false;
                    // Comments are cleared on the other cards so text entered elsewhere is not
                    // kept.
                    card.CancelCauseComment = string.Empty;
                }

                // The selected card switches to the comment panel with an empty comment, ready for
                // the reason text.
                foreach (var card in DeliveryOrderList.Where(q => q.OrderId == SelectedOrder.OrderId))
                {
                    card.CancelControlVisibility = Visibility.Collapsed;
                    card.OrderCardVisibility = Visibility.Collapsed;
                    card.DishCancelControlVisibility = Visibility.Collapsed;
                    card.CauseCommentControlVisibility = true;
                    card.CancelCauseComment = string.Empty;
                }
            }
        }

        /// <summary>
        /// Перейти к карточке с причинами отмены
        /// </summary>
        private void ToCancelCausesCard(object orderId)
        {
            // The parameter must be non-null. A value that does not parse leaves id empty and
            // nothing changes.
            Guid.TryParse(orderId.ToString(), out var id);

            if (id != Guid.Empty)
            {
                foreach (var item in DeliveryOrderList.Where(q => q.OrderId != id))
                {
                    item.CancelControlVisibility = Visibility.Collapsed;
                    item.OrderCardVisibility = Visibility.Visible;
                    item.DishCancelControlVisibility = Visibility.Collapsed;
                    item.CauseCommentControlVisibility = false;
                    // SelectedOrder is cleared on each pass over another card. If no card matches
                    // the id, it ends null whenever the list has other cards, and it is left
                    // unchanged when the list is empty.
                    SelectedOrder = null;
                }

                // Runs after the reset loop, so the chosen card ends with the cause list visible
                // and becomes SelectedOrder.
                foreach (var item in DeliveryOrderList.Where(q => q.OrderId == id))
                {
                    item.CancelControlVisibility = Visibility.Visible;
                    item.OrderCardVisibility = Visibility.Collapsed;
                    item.DishCancelControlVisibility = Visibility.Collapsed;
                    item.CauseCommentControlVisibility = false;
                    SelectedOrder = item;
                }
            }
        }
    }
}
