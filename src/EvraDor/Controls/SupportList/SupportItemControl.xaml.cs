/*
 * Code-behind for a single support material item. Four string dependency properties hold the
 * item's display text, file path and image path for the XAML to bind to. A mouse click opens the
 * file at FilePath. To do that it needs a VM_SupportItem DataContext, which supplies the format
 * value passed with the path.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;
namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for SupportItemControl.xaml
    /// </summary>
    public partial class SupportItemControl : UserControl
    {
        public SupportItemControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each of the four properties defaults to its own name as text, so an unbound instance
        /// shows placeholders such as "Nadpis". AffectsRender makes any change request a new render
        /// pass.
        /// </summary>
        public static readonly DependencyProperty NadpisProperty =
             DependencyProperty.Register("Nadpis", typeof(string), typeof(SupportItemControl), new FrameworkPropertyMetadata("Nadpis", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PopisProperty =
            DependencyProperty.Register("Popis", typeof(string), typeof(SupportItemControl), new FrameworkPropertyMetadata("Popis", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(SupportItemControl), new FrameworkPropertyMetadata("FilePath", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(SupportItemControl), new FrameworkPropertyMetadata("ImagePath", FrameworkPropertyMetadataOptions.AffectsRender));


        public string Nadpis
        {
            get => (string)GetValue(NadpisProperty);
            set => SetValue(NadpisProperty, value);
        }

        public string Popis
        {
            get => (string)GetValue(PopisProperty);
            set => SetValue(PopisProperty, value);
        }

        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }


        public string ImagePath
        {
            get => (string)GetValue(ImagePathProperty);
            set => SetValue(ImagePathProperty, value);
        }

        /// <summary>Klik na materiál otevře jeho stažený soubor (jako PDF faktury, eis_salesinvoice).</summary>
        private void SupportItem_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicks are ignored unless the DataContext is a VM_SupportItem.
            if (DataContext is VM_SupportItem item)
            {
                // The path comes from the FilePath dependency property, while the format comes
                // from the view model. The two must therefore describe the same file.
                Models.HelperClasses.ExecuteFile.OpenFileDataIdPAthInWebBrowserAsFORMAT(FilePath, item.DATAID_Soubor_format);
            }
        }


    }
}
