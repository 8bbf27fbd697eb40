/*
 * Shows a term-specific column only outside catalog mode, and only when the current term matches
 * the term the column is for. The three binding values are the catalog flag, the column's term and
 * the current term, and both terms are Sortiment_Terminy.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class SortimentColumn_TO_ByTermin_Visibility : BaseMultiValueConverter<SortimentColumn_TO_ByTermin_Visibility>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Fewer than three values, or any value that fails its cast, hides the column.
            if (value.Length >= 3)
            {
                try
                {


                    bool IS_KATALOG = (bool)value[0];
                    E.Sortiment_Terminy FOR_STD_OR_P1_P2 = (E.Sortiment_Terminy)value[1];
                    E.Sortiment_Terminy TERMIN_STD_P1_P2 = (E.Sortiment_Terminy)value[2];


                    if (IS_KATALOG == false)
                    {
                        // The arguments are passed in the opposite order to the locals, but the
                        // helper tests only equality, so the order makes no difference: TERMIN1
                        // against TERMIN1 shows, and TERMIN1 against TERMIN2 hides.
                        return By_STD_P1_P2(TERMIN_STD_P1_P2, FOR_STD_OR_P1_P2);

                    }
                    else return Visibility.Collapsed;


                }
                catch
                {
                    return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }



        /// <summary>
        /// This is a plain equality test, so STANDART matches only STANDART.
        /// </summary>
        private Visibility By_STD_P1_P2(E.Sortiment_Terminy STD_P1_P2, E.Sortiment_Terminy FOR_STD_OR_P1_P2)
        {

            {


                if (STD_P1_P2 == FOR_STD_OR_P1_P2)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }

            }
        }


        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
