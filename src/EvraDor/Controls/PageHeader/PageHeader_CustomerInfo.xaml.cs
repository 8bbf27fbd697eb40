namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for PageHeader_CustomerInfo.xaml
    /// </summary>
    public partial class PageHeader_CustomerInfo
    {
        /// <summary>
        /// Only loads the XAML layout. Named elements exist only after InitializeComponent.
        /// </summary>
        public PageHeader_CustomerInfo()
        {
            InitializeComponent();
        }
    }
}
