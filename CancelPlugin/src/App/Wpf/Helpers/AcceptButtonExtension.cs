/*
 * A WPF button that takes its colours from the order's delivery status and switches its caption
 * when a delivery delay is applied. OnInitialized stores the ExpectedTime present at that point as
 * a base, paints the button for the current OrderStatus and picks the first caption. After that,
 * each TimeTransfer change sets ExpectedTime to the base plus the delay. That rewrites
 * AlterContent as an "HH:mm" string, and Content swaps between the upper-cased MainButtonText and
 * AlterButtonText. OrderStatus changes repaint background, border and foreground, but the delay
 * path recolours only while the status is New.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Helpers
{
    public class AcceptButtonExtension : System.Windows.Controls.Button
    {
        /// <summary>
        /// Read only by the TimeTransfer callback. Because the delay is always added to this base
        /// and not to the current ExpectedTime, repeated delays do not stack: with a base of 14:30,
        /// setting TimeTransfer to 15 and then 30 minutes gives 14:45 and then 15:00.
        /// </summary>
        private DateTime _baseExpectedTime;
        
        public string MainButtonText
        {
            get { return (string) GetValue(MainButtonTextProperty); }
            set { SetValue(MainButtonTextProperty, value); }
        }
        /// <summary>
        /// Caption shown, upper-cased, while TimeTransfer is zero.
        /// </summary>
        public static readonly DependencyProperty MainButtonTextProperty =
            DependencyProperty.Register("MainButtonText", typeof(string), typeof(AcceptButtonExtension),
                new PropertyMetadata(default(string), (o, args) =>
                {
                    if (o is AcceptButtonExtension obj)
                        obj.MainButtonText = args.NewValue.ToString();
                }));

        public string AlterButtonText
        {
            get { return (string) GetValue(AlterButtonTextProperty); }
            set { SetValue(AlterButtonTextProperty, value); }
        }
        /// <summary>
        /// Caption shown, upper-cased, while TimeTransfer is non-zero.
        /// </summary>
        public static readonly DependencyProperty AlterButtonTextProperty =
            DependencyProperty.Register("AlterButtonText", typeof(string), typeof(AcceptButtonExtension),
                new PropertyMetadata(default(string), (o, args) =>
                {
                    if (o is AcceptButtonExtension obj)
                        obj.AlterButtonText = args.NewValue.ToString();
                }));

        public DateTime ExpectedTime
        {
            get { return (DateTime) GetValue(ExpectedTimeProperty); }
            set { SetValue(ExpectedTimeProperty, value); }
        }
        public static readonly DependencyProperty ExpectedTimeProperty =
            DependencyProperty.Register("ExpectedTime", typeof(DateTime), typeof(AcceptButtonExtension),
                new PropertyMetadata(default(DateTime), 
                (o, args) =>
                {
                    if (o is AcceptButtonExtension obj)
                    {
                        obj.ExpectedTime = (DateTime)args.NewValue;
                        // Every new ExpectedTime, including one computed from a delay, is echoed
                        // as 24-hour hours and minutes, so 14:45:20 on any date shows as "14:45".
                        obj.AlterContent = obj.ExpectedTime.ToString("HH:mm");
                    }
                }));

        public TimeSpan TimeTransfer
        {
            get { return (TimeSpan) GetValue(TimeTransferProperty); }
            set { SetValue(TimeTransferProperty, value); }
        }
        public static readonly DependencyProperty TimeTransferProperty =
            DependencyProperty.Register("TimeTransfer", typeof(TimeSpan), typeof(AcceptButtonExtension),
                new PropertyMetadata(default(TimeSpan),
                (o, args) =>
                {
                    if (!(o is AcceptButtonExtension obj))
                        return;
                    
                    obj.TimeTransfer = (TimeSpan) args.NewValue;
                    // Setting ExpectedTime runs its callback, so AlterContent is refreshed before
                    // Content changes below.
                    obj.ExpectedTime = obj._baseExpectedTime.Add(obj.TimeTransfer);

                    // Only an exact zero selects the main caption and, for New orders, green. Any
                    // other delay, even a negative one, selects the alternate caption and orange.
                    // Pending and Overdue keep the colours set by the OrderStatus callback.
                    if (obj.TimeTransfer == TimeSpan.Zero)
                    {
                        obj.Content = obj.MainButtonText.ToUpper();
                        if (obj.OrderStatus == DeliveryOrderStatus.New)
                        {
                            obj.Background = ColorBrush.Green;
                            obj.BorderBrush = ColorBrush.Green;
                        }
                    }
                    else
                    {
                        obj.Content = obj.AlterButtonText.ToUpper();
                        if (obj.OrderStatus == DeliveryOrderStatus.New)
                        {
                            obj.Background = ColorBrush.Orange;
                            obj.BorderBrush = ColorBrush.Orange;
                        }
                    }
                }));

        public DeliveryOrderStatus OrderStatus
        {
            get { return (DeliveryOrderStatus) GetValue(OrderStatusProperty); }
            set { SetValue(OrderStatusProperty, value); }
        }
        public static readonly DependencyProperty OrderStatusProperty =
            DependencyProperty.Register("OrderStatus", typeof(DeliveryOrderStatus), typeof(AcceptButtonExtension),
                new PropertyMetadata(DeliveryOrderStatus.New, 
                (o, args) =>
                {
                    if (!(o is AcceptButtonExtension obj))
                        return;
                    // Each known status sets all three brushes, so going back from Pending or
                    // Overdue to New restores the black text and the green border.
                    var status = (DeliveryOrderStatus) args.NewValue;
                    switch (status)
                    {
                        case DeliveryOrderStatus.New:
                            obj.Background = ColorBrush.Green;
                            obj.BorderBrush = ColorBrush.Green;
                            obj.Foreground = ColorBrush.Black;
                            break;
                        case DeliveryOrderStatus.Pending:
                            obj.Background = ColorBrush.Orange;
                            obj.BorderBrush = ColorBrush.White;
                            obj.Foreground = ColorBrush.White;
                            break;
                        case DeliveryOrderStatus.Overdue:
                            obj.Background = ColorBrush.Red;
                            obj.BorderBrush = ColorBrush.White;
                            obj.Foreground = ColorBrush.White;
                            break;
                        // A status outside the three handled values throws from the callback
                        // instead of keeping the previous colours.
                        default:
                            throw new ArgumentOutOfRangeException($"Send unknown order status: {status}");
                    }
                    obj.OrderStatus = status;
                }));

        /// <summary>
        /// Filled from ExpectedTime as an "HH:mm" string; it has no change callback of its own.
        /// </summary>
        public object AlterContent 
        {
            get { return GetValue(AlterContentProperty); }
            set { SetValue(AlterContentProperty, value); }
        }
        public static readonly DependencyProperty AlterContentProperty =
            DependencyProperty.Register("AlterContent", typeof(object), typeof(AcceptButtonExtension),
                new PropertyMetadata(default(object)));

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The ExpectedTime present once initialization finishes becomes the base for all later
            // delay calculations.
            _baseExpectedTime = ExpectedTime;
            // Change callbacks do not fire for a value equal to the default, so an OrderStatus
            // left at New would never be painted without this switch, which repeats the
            // OrderStatus callback.
            switch (OrderStatus)
            {
                case DeliveryOrderStatus.New:
                    Background = ColorBrush.Green;
                    BorderBrush = ColorBrush.Green;
                    Foreground = ColorBrush.Black;
                    break;
                case DeliveryOrderStatus.Pending:
                    Background = ColorBrush.Orange;
                    BorderBrush = ColorBrush.White;
                    Foreground = ColorBrush.White;
                    break;
                case DeliveryOrderStatus.Overdue:
                    Background = ColorBrush.Red;
                    BorderBrush = ColorBrush.White;
                    Foreground = ColorBrush.White;
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Send unknown order status: {OrderStatus}");
            }
            
            // Picks the first caption here because a TimeTransfer left at its zero default never
            // reaches its callback.
            Content = TimeTransfer == TimeSpan.Zero ? MainButtonText.ToUpper() : AlterButtonText.ToUpper();
            // Filled here for the same reason: an ExpectedTime never changed from its default
            // raises no callback.
            AlterContent = ExpectedTime.ToString("HH:mm");
        }
    }
}
