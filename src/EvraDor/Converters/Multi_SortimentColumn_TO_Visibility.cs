/*
 * Chooses column visibility from the catalog flag, the current term (a Sortiment_Terminy) and the
 * mode the column belongs to (a Sortiment_Mode). Catalog mode hides every column. Otherwise,
 * STANDART columns show only under the STANDART term, and PREDZASOBENI columns show under every
 * other term.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class SortimentColumn_TO_Visibility : BaseMultiValueConverter<SortimentColumn_TO_Visibility>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The values must arrive in the order flag, term, mode; fewer than three values, or a
            // failed cast, hides the column.
            if (value.Length >= 3)
            {
                try
                {


                    bool IS_KATALOG = (bool)value[0];
                    E.Sortiment_Terminy STD_P1_P2 = (E.Sortiment_Terminy)value[1];
                    E.Sortiment_Mode FOR_STD_OR_Px = (E.Sortiment_Mode)value[2];


                    if (IS_KATALOG == false)
                    {
                        return By_STD_P1_P2(STD_P1_P2, FOR_STD_OR_Px);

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
        /// The term picks which column group is active, and the mode says which group this column
        /// belongs to, so for the two listed modes only one group shows at a time.
        /// </summary>
        private Visibility By_STD_P1_P2(E.Sortiment_Terminy STD_P1_P2, E.Sortiment_Mode FOR_STD_OR_Px)
        {

            switch (STD_P1_P2)
            {
                case E.Sortiment_Terminy.STANDART:
                    {
                        switch (FOR_STD_OR_Px)
                        {
                            case E.Sortiment_Mode.STANDART:
                                return Visibility.Visible;

                            // Under the STANDART term, any mode other than STANDART is collapsed.
                            case E.Sortiment_Mode.PREDZASOBENI:
                            default:
                                return Visibility.Collapsed;
                        }

                    }
                case E.Sortiment_Terminy.TERMIN1:
                case E.Sortiment_Terminy.TERMIN2:
                // TERMIN1, TERMIN2 and any unlisted term share this branch. For example, TERMIN2
                // with mode STANDART gives Collapsed, and TERMIN2 with PREDZASOBENI gives Visible;
                // an unlisted mode is also shown here.
                default:
                    {
                        switch (FOR_STD_OR_Px)
                        {
                            case E.Sortiment_Mode.STANDART:
                                return Visibility.Collapsed;

                            case E.Sortiment_Mode.PREDZASOBENI:
                            default:
                                return Visibility.Visible;
                        }
                    }
            }
        }


        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
