/*
 * Checks that setting OrderDishDto.IsCheckedDish raises PropertyChanged once when the value
 * changes, raises nothing when the same value is assigned again, and keeps the value.
 */
using System.Collections.Generic;
using CancelPlugin.App.Wpf.Model;
using Xunit;

namespace CancelPlugin.Tests
{
    public class ReactivePropertyTests
    {
        [Fact]
        public void WovenSetter_RaisesPropertyChangedOnlyForANewValue()
        {
            var dish = new OrderDishDto();
            var raised = new List<string>();
            dish.PropertyChanged += (sender, args) => raised.Add(args.PropertyName);

            dish.IsCheckedDish = true;
            dish.IsCheckedDish = true;

            Assert.Equal(new[] { nameof(OrderDishDto.IsCheckedDish) }, raised);
            Assert.True(dish.IsCheckedDish);
        }
    }
}
