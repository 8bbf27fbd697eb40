/*
 * Code-behind for the product list control; it copies the grid's selected row into the bound view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EvraDor.ViewModels;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ProductListControl.xaml
    /// </summary>
    public partial class ProductListControl : UserControl
    {
        public ProductListControl()
        {
            InitializeComponent();
        }



        private void SelectedProduct_ProductChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is VM_ProductList vmProductList)
            {
                // The as-cast gives null when no row or a non-product row is selected, which
                // clears Product_Selected. Without a VM_ProductList DataContext nothing happens.
                vmProductList.Product_Selected = dataGrid.SelectedItem as Synchronizator.Models.VM_eis_product;
            }
        }





    }
}
