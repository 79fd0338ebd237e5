/*
 * Sets a card's status together with its text and comment brushes for each of the three urgency
 * levels, and shifts its transfer time. Every method changes the passed card in place and returns
 * that same instance, so reassigning the result makes no copy.
 */
namespace CancelPlugin.App.Wpf.Extension
{
    using System;
    using Helpers;
    using Model;


    public static class OrderCardExtension
    {
        public static OrderCardDto ChangeStyleWarningOrderCard(this OrderCardDto card)
        {
            card.Status = DeliveryOrderStatus.Pending;
            card.TextForegroundBrush = ColorBrush.White;
            card.CommentBackgroundBrush = ColorBrush.DarkOrange;

            return card;
        }

        public static OrderCardDto ChangeStyleNormalOrderCard(this OrderCardDto card)
        {
            card.Status = DeliveryOrderStatus.New;
            card.TextForegroundBrush = ColorBrush.Black;
            card.CommentBackgroundBrush = ColorBrush.LightYellow;

            return card;
        }

        public static OrderCardDto ChangeStyleCriticalOrderCard(this OrderCardDto card)
        {
            card.Status = DeliveryOrderStatus.Overdue;
            card.TextForegroundBrush = ColorBrush.White;
            card.CommentBackgroundBrush = ColorBrush.DarkRed;

            return card;
        }

        public static OrderCardDto ChangeTimeTransfer(this OrderCardDto order, int minutes)
        {
            // Each call adds to the existing value, and a negative count moves it back. For
            // example, calling with 10 and then -5 nets 5 minutes.
            order.TimeTransfer = order.TimeTransfer.Add(TimeSpan.FromMinutes(minutes));

            return order;
        }

    }
}
