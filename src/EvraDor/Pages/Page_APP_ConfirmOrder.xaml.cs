using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    public partial class Page_APP_ConfirmOrder : Page_base<VM_APP_ConfirmOrder>
    {
        public Page_APP_ConfirmOrder()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Dodací adresa (struktura s poli, na která se nedá vázat) jako jeden řádek textu: název, ulice, PSČ město.
    /// </summary>
    public class DodaciAdresaNaText : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any other type shows an empty string. Missing parts keep their separators,
            // for example ", , 11000 Praha".
            return value is Nastaveni.DodaciAdresa a ? a.nazev + ", " + a.ulice + ", " + a.psc + " " + a.mesto : "";
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter: UnsetValue leaves the source unchanged.
            return DependencyProperty.UnsetValue;
        }
    }
}
