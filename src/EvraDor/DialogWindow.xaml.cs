/*
 * A window whose ViewModel setter also sets DataContext, so XAML bindings follow whichever view
 * model is assigned after construction.
 */
using System.Windows;

namespace EvraDor
{
    public partial class DialogWindow : Window
    {
        private WPFViewModels.DialogWindowViewModel mViewModel;

        public WPFViewModels.DialogWindowViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }

            set
            {
                mViewModel = value;
                DataContext = mViewModel;
            }
        }

        public DialogWindow()
        {
            InitializeComponent();
        }
    }
}
