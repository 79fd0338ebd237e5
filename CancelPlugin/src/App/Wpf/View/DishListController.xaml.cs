/*
 * A user control that shows an order's dishes in a list with two stored heights, a collapsed one
 * for a limited number of rows and a full one for every row, plus colours chosen by order status.
 * Replacing DishList computes the full height, the collapsed height and the hidden row count from
 * HeightElement and CountVisibilityElements. The hidden count then decides whether the flip button
 * panel shows, and the list's SizeChanged handler compares its new height with the two stored
 * heights to pick which flip button shows. The DishList callback reads HeightElement at that
 * moment, so the row height has to be set before the list for the heights to use it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Model;

namespace CancelPlugin.App.Wpf.View
{
    public partial class DishListController : UserControl
    {
        public DishListController()
        {
            // Must run before the SizeChanged subscription, because List and the flip buttons are
            // created by the XAML it loads.
            this.InitializeComponent();
            // Flip buttons change only when the list height exactly equals one of the two stored
            // heights; any other height leaves them as they were.
            this.List.SizeChanged += (sender, args) =>
            {
                if (args.NewSize.Height == this.ActualHeightList)
                {
                    // At the collapsed height the up button shows and the down button hides.
                    this.ButtonFlipUp.Visibility = Visibility.Visible;
                    this.ButtonFlipDown.Visibility = Visibility.Collapsed;
                }

                // When both stored heights are equal, as with 2 dishes at height 10 giving 20 for
                // each, this later check wins and the down button stays visible; the button panel
                // is collapsed in that case anyway, since no rows are hidden.
                if (args.NewSize.Height == this.MaxHeightList)
                {
                    this.ButtonFlipUp.Visibility = Visibility.Collapsed;
                    this.ButtonFlipDown.Visibility = Visibility.Visible;
                }
            };
        }

        /// <summary>
        /// Holds the dishes shown by the card; the default is null, so nothing is computed until a
        /// list is assigned.
        /// </summary>
        public static readonly DependencyProperty DishListProperty =
            DependencyProperty.Register(nameof(DishList),
                typeof(ObservableCollection<OrderDishDto>),
                typeof(DishListController),
                new PropertyMetadata(null, (o, args) =>
                {
                    // Height and hidden count are recomputed only when the list instance is
                    // replaced, not when items are added or removed.
                    // A null new list, as when the card's data context is cleared, leaves the
                    // heights as they were.
                    if (o is DishListController control && args.NewValue != null)
                    {
                        control.DishList = (ObservableCollection<OrderDishDto>)args.NewValue;
                        // Full height of all rows: 5 dishes at HeightElement 10 give 50.
                        control.MaxHeightList = control.DishList.Count * control.HeightElement;
                        // Collapsed height is capped at the visible count: 5 dishes, 3 visible,
                        // height 10 give 30; 2 dishes give 20.
                        control.ActualHeightList = control.DishList.Count > control.CountVisibilityElements
                            ? control.CountVisibilityElements * control.HeightElement
                            : control.DishList.Count * control.HeightElement;
                        // Rows beyond the visible count: 5 dishes with 3 visible hide 2; 3 or
                        // fewer hide none.
                        control.CountHideElements = control.DishList.Count <= control.CountVisibilityElements
                            ? 0
                            : control.DishList.Count - control.CountVisibilityElements;
                        // The flip buttons are only needed when some rows are hidden.
                        control.ButtonPanel.Visibility = control.CountHideElements == 0
                            ? Visibility.Collapsed
                            : Visibility.Visible;
                    }
                }));
        public ObservableCollection<OrderDishDto> DishList {
            get => (ObservableCollection<OrderDishDto>)GetValue(DishListProperty);
            set => SetValue(DishListProperty, value);
        }

        /// <summary>
        /// Row height in the same units as the stored heights, 10 by default; every height here is
        /// a row count times this value.
        /// </summary>
        public static readonly DependencyProperty HeightElementProperty = 
            DependencyProperty.Register(
                nameof(HeightElement),
                typeof(double),
                typeof(DishListController),
                new PropertyMetadata(10.0, (o, args) =>
                {
                     if (o is DishListController control)
                    {
                        // Changing HeightElement later does not recompute the heights already
                        // stored.
                        control.HeightElement = (double)args.NewValue;
                    }
                }));
        public double HeightElement {
            get => (double)GetValue(HeightElementProperty);
            set => SetValue(HeightElementProperty, value);
        }

        /// <summary>
        /// Number of rows shown in the collapsed state, 3 by default.
        /// </summary>
        public static readonly DependencyProperty CountVisibilityElementsProperty =
            DependencyProperty.Register(
                nameof(CountVisibilityElements),
                typeof(int),
                typeof(DishListController),
                new PropertyMetadata(3, (o, args) =>
                {
                    if (o is DishListController control)
                    {
                        control.CountVisibilityElements = (int)args.NewValue;
                        // Recomputes the collapsed height and hidden count as for a new list; with
                        // no list yet the height is the visible count times row height.
                        control.ActualHeightList = control.DishList == null || control.DishList.Count > control.CountVisibilityElements
                            ? control.CountVisibilityElements * control.HeightElement
                            : control.DishList.Count * control.HeightElement;
                        // With 5 dishes, raising the visible count from 3 to 4 gives a collapsed
                        // height of 40 at row height 10 and 1 hidden row. Assigning the count runs
                        // its own callback, which updates the button panel, but WPF skips that
                        // callback when the count is unchanged. The full height is not recomputed
                        // here.
                        control.CountHideElements = control.DishList == null || control.DishList.Count <= control.CountVisibilityElements
                            ? 0
                            : control.DishList.Count - control.CountVisibilityElements;
                    }
                }));
        public int CountVisibilityElements {
            get => (int)GetValue(CountVisibilityElementsProperty);
            set => SetValue(CountVisibilityElementsProperty, value);
        }

        /// <summary>
        /// Collapsed height that the SizeChanged handler compares against; it stays 0 until a list
        /// or a visible count is applied.
        /// </summary>
        public static readonly DependencyProperty ActualHeightListProperty =
            DependencyProperty.Register(
                nameof(ActualHeightList),
                typeof(double),
                typeof(DishListController),
                new PropertyMetadata(0.0, (o, args) =>
                {
                    if (o is DishListController control)
                    {
                        control.ActualHeightList = (double)args.NewValue;
                    }
                }));
        public double ActualHeightList {
            get => (double) GetValue(ActualHeightListProperty);
            set => SetValue(ActualHeightListProperty, value);
        }

        /// <summary>
        /// Full height of every row; only the DishList callback sets it, so it keeps its old value
        /// when the row height or visible count changes.
        /// </summary>
        public static readonly DependencyProperty MaxHeightListProperty =
            DependencyProperty.Register(
                nameof(MaxHeightList),
                typeof(double),
                typeof(DishListController),
                new PropertyMetadata(0.0, (o, args) =>
                {
                    if (o is DishListController control)
                    {
                        control.MaxHeightList = (double)args.NewValue;
                    }
                }));
        public double MaxHeightList {
            get => (double)GetValue(MaxHeightListProperty);
            set => SetValue(MaxHeightListProperty, value);
        }

        /// <summary>
        /// Border brush for the card, null by default and otherwise set by the OrderStatus
        /// callback.
        /// </summary>
        public static readonly DependencyProperty ColorBorderBrushProperty =
            DependencyProperty.Register(
                nameof(ColorBorderBrush),
                typeof(Brush),
                typeof(DishListController),
                new PropertyMetadata(null, (o, args) =>
                {
                    if (o is DishListController control)
                    {
                        control.ColorBorderBrush = (Brush)args.NewValue;
                    }
                }));
        public Brush ColorBorderBrush {
            get => (Brush)GetValue(ColorBorderBrushProperty);
            set => SetValue(ColorBorderBrushProperty, value);
        }
        
        /// <summary>
        /// Number of rows beyond the collapsed height, 0 by default; a value of 0 collapses the
        /// button panel.
        /// </summary>
        public static readonly DependencyProperty CountHideElementsProperty =
            DependencyProperty.Register(
                nameof(CountHideElements),
                typeof(int),
                typeof(DishListController),
                new PropertyMetadata(0, (o, args) =>
                {
                    if (o is DishListController control)
                    {
                        control.CountHideElements = (int)args.NewValue;
                        // Keeps the button panel in step when the hidden count is set directly.
                        control.ButtonPanel.Visibility = control.CountHideElements == 0
                            ? Visibility.Collapsed
                            : Visibility.Visible;
                    }
                }));
        public int CountHideElements {
            get => (int)GetValue(CountHideElementsProperty);
            set => SetValue(CountHideElementsProperty, value);
        }

        /// <summary>
        /// WPF runs this callback only when the effective value changes, so the default New does
        /// not apply the white scheme on its own. A binding that supplies New at the start leaves
        /// the colours from the XAML, and the white scheme appears only when the status moves back
        /// to New from another value.
        /// </summary>
        public static readonly DependencyProperty OrderStatusProperty =
            DependencyProperty.Register(
                nameof(OrderStatus),
                typeof(DeliveryOrderStatus),
                typeof(DishListController),
                new PropertyMetadata(DeliveryOrderStatus.New, (o, args) =>
                {
                    if (o is DishListController control)
                    {
                        // Statuses other than these three leave the current colours unchanged.
                        DeliveryOrderStatus status = (DeliveryOrderStatus)args.NewValue;
                        
                        // The three checks are independent, and each status matches at most one of
                        // them; Pending, for example, gives an orange background, white text and a
                        // light orange border.
                        if (status == DeliveryOrderStatus.New)
                        {
                            control.Background = ColorBrush.White;
                            control.Foreground = ColorBrush.Black;
                            control.ColorBorderBrush = ColorBrush.LightGray;
                        }

                        if (status == DeliveryOrderStatus.Pending)
                        {
                            control.Background = ColorBrush.Orange;
                            control.Foreground = ColorBrush.White;
                            control.ColorBorderBrush = ColorBrush.LightOrange;
                        }

                        if (status == DeliveryOrderStatus.Overdue)
                        {
                            control.Background = ColorBrush.Red;
                            control.Foreground = ColorBrush.White;
                            control.ColorBorderBrush = ColorBrush.LightRed;
                        }
                    }
                }));
        public DeliveryOrderStatus OrderStatus {
            get => (DeliveryOrderStatus) GetValue(OrderStatusProperty);
            set => SetValue(OrderStatusProperty, value);
        }
    }
}
