/*
 * A Button subclass with two dependency properties and a constructor that loads its paired markup.
 * OrderType is a WorkOrder that defaults to Order_A. OrderText is a string that defaults to the
 * literal "OrderText". Both wrappers simply forward to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using MelriRex.HUB;
using EvraDor;
using PRITENIX;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for OrderButton.xaml
    /// </summary>
    public partial class OrderButton : Button
    {
        public static readonly DependencyProperty OrderTypeProperty = DependencyProperty.Register("OrderType", typeof(WorkOrder), typeof(OrderButton), new UIPropertyMetadata(WorkOrder.Order_A));

        public WorkOrder OrderType
        {
            get { return (WorkOrder)GetValue(OrderTypeProperty); }
            set { SetValue(OrderTypeProperty, value); }
        }

        /// <summary>
        /// OrderText uses AffectsRender, so each change invalidates rendering. OrderType's plain UI
        /// metadata flags no render or layout update.
        /// </summary>
        public static readonly DependencyProperty OrderTextProperty = DependencyProperty.Register("OrderText", typeof(string), typeof(OrderButton), new FrameworkPropertyMetadata("OrderText",
            FrameworkPropertyMetadataOptions.AffectsRender));

        public string OrderText
        {
            get { return (string)GetValue(OrderTextProperty); }
            set { SetValue(OrderTextProperty, value); }
        }
        public OrderButton()
        {
            this.InitializeComponent();
        }
    }
}
