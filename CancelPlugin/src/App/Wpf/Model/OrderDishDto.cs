using System;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// One dish line of a cancelled order. IsCheckedDish marks the dish for cancellation. Count is
    /// decimal, so fractional quantities in MeasuringUnitName units are representable.
    /// </summary>
    public class OrderDishDto : ReactiveObject
    {
        /// <summary>
        /// Id блюда
        /// </summary>
        [Reactive]
        public Guid PositionId { get; set; }

        /// <summary>
        /// Выбраное блюдо для отмены
        /// </summary>
        [Reactive]
        public bool IsCheckedDish { get; set; }

        /// <summary>
        /// Наименование блюда
        /// </summary>
        [Reactive]
        public string NameDish { get; set; }

        /// <summary>
        /// Модификации блюда
        /// </summary>
        [Reactive]
        public string Modifications { get; set; }

        /// <summary>
        /// Количество блюд
        /// </summary>
        [Reactive]
        public decimal Count { get; set; }

        /// <summary>
        /// Единица измерения
        /// </summary>
        [Reactive]
        public string MeasuringUnitName { get; set; }

        /// <summary>
        /// Цена блюда
        /// </summary>
        [Reactive]
        public decimal Price { get; set; }
    }
}
