/*
 * Turns a catalog flag and a DATA_PRO_MOD into a visibility so that content shows only in the
 * matching mode. VSECHNY shows in both modes, JEN_KATALOG shows only when the flag is set, and
 * JEN_STANDART shows only when the flag is clear.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class IsKatalog_DATA_PRO_TO_Visibility : BaseMultiValueConverter<IsKatalog_DATA_PRO_TO_Visibility>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value.Length >= 2)
            {
                try
                {

                    bool IsKatalog = (bool)value[0];
                  E.DATA_PRO_MOD   DATA_PRO_MOD = (E.DATA_PRO_MOD)value[1];


                    if (IsKatalog == true)
                    {



                        // In catalog mode, JEN_STANDART and any other value hide the element.
                        if (DATA_PRO_MOD == E.DATA_PRO_MOD.VSECHNY || DATA_PRO_MOD == E.DATA_PRO_MOD.JEN_KATALOG)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }

                    }
                    else
                    {
                        // Outside catalog mode, JEN_KATALOG and any unlisted value hide the
                        // element.
                        switch (DATA_PRO_MOD)
                        {
                            case E.DATA_PRO_MOD.VSECHNY:
                            case E.DATA_PRO_MOD.JEN_STANDART:
                                return Visibility.Visible;


                            case E.DATA_PRO_MOD.JEN_KATALOG:
                            default:
                                return Visibility.Collapsed;

                        }
                    }

                }
                catch
                {
                    // A failed cast, like a short value array, leaves the element Visible rather
                    // than hiding it, which is the opposite fallback to the sibling visibility
                    // converters.
                    return Visibility.Visible;
                }
            }
            else
            {
                return Visibility.Visible;
            }
        }
        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
