namespace EvraDor.Controls
{
   
    /// <summary>
    /// Interaction logic for PageHeader_lite.xaml
    /// </summary>
    public partial class PageHeader_lite
    {
        /// <summary>
        /// Only loads the XAML layout. Named elements exist only after InitializeComponent.
        /// </summary>
        public PageHeader_lite()
        {
            InitializeComponent();
        }
    }
}
