using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using CancelPlugin.App.Wpf.Helpers;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// Bindable state of one order card. Each [Reactive] property raises ReactiveUI change
    /// notifications, so bound views update whenever a field is set.
    /// </summary>
    public class OrderCardDto : ReactiveObject
    {
        public OrderCardDto()
        {
            // DishList starts empty rather than null, so callers and bindings can add dishes
            // without a null check.
            DishList = new ObservableCollection<OrderDishDto>();
            // Default look: black text on a light-yellow comment background.
            TextForegroundBrush = ColorBrush.Black;
            CommentBackgroundBrush = ColorBrush.LightYellow;
            // Cancel controls stay collapsed until shown. OrderCardVisibility is not set here, so
            // it keeps the enum default, Visible.
            CancelControlVisibility = Visibility.Collapsed;
            DishCancelControlVisibility = Visibility.Collapsed;
        }
        
        /// <summary>
        /// Статус доставки заказа
        /// </summary>
        [Reactive]
        public DeliveryOrderStatus Status { get; set; }

        /// <summary>
        /// Сумма заказа
        /// </summary>
        [Reactive]
        public decimal OrderSum { get; set; }

        /// <summary>
        /// Статус оплаты
        /// </summary>
        [Reactive]
        public string PaymentStatus { get; set; }

        /// <summary>
        /// Тип доставки
        /// </summary>
        [Reactive]
        public string DeliveryType { get; set; }

        /// <summary>
        /// Источник заказа
        /// </summary>
        [Reactive]
        public string DeliverySource { get; set; }

        /// <summary>
        /// Время создания заказа
        /// </summary>
        [Reactive]
        public DateTime CreateTimeOrder { get; set; }

        /// <summary>
        /// Зона доставки
        /// </summary>
        [Reactive]
        public string DeliveryZone { get; set; }

        /// <summary>
        /// Комментарий заказа
        /// </summary>
        [Reactive]
        public string Comment { get; set; }

        /// <summary>
        /// Номер заказа
        /// </summary>
        [Reactive]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Длительность доставки
        /// </summary>
        [Reactive]
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Id заказа
        /// </summary>
        [Reactive]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Список блюд отмененного заказа
        /// </summary>
        [Reactive]
        public ObservableCollection<OrderDishDto> DishList { get; set; }

        /// <summary>
        /// Причина отказа доставки
        /// </summary>
        [Reactive]
        public DeliveryCancelCause CancelCause { get; set; }

        /// <summary>
        /// Комментарий отказа доставки
        /// </summary>
        [Reactive]
        public string CancelCauseComment { get; set; }

        /// <summary>
        /// Время добавленное к доставке
        /// </summary>
        [Reactive]
        public TimeSpan TimeTransfer { get; set; }

        /// <summary>
        /// Ожидаемое время доставки
        /// </summary>
        [Reactive]
        public DateTime ExpectedDeliverTime { get; set; }

        #region Color brushes

        /// <summary>
        /// Кисть текста
        /// </summary>
        [Reactive]
        public Brush TextForegroundBrush { get; set; }
        
        /// <summary>
        /// Кисть фона комментария
        /// </summary>
        [Reactive]
        public Brush CommentBackgroundBrush { get; set; }

        #endregion

        #region Visibility

        /// <summary>
        /// Видимость контрола для проверки заказа
        /// </summary>
        [Reactive]
        public Visibility CancelControlVisibility { get; set; }

        /// <summary>
        /// Общая видимость карточки заказа
        /// </summary>
        [Reactive]
        public Visibility OrderCardVisibility { get; set; }

        /// <summary>
        /// Видимость контрола для отмены заказа
        /// </summary>
        [Reactive]
        public Visibility DishCancelControlVisibility { get; set; }
        
        /// <summary>
        /// Видимость контрола комментария
        /// </summary>
        [Reactive]
        public bool CauseCommentControlVisibility { get; set; }
        
        /// <summary>
        /// Возможность нажать на кнопку сбросить задержку доставки
        /// </summary>
        [Reactive]
        public bool ButtonRemoveTimeTransferIsEnable { get; set; }

        #endregion
    }
}
