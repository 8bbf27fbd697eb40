/*
 * Combines a catalog flag and a DATA_PRO_MOD value from a multi-binding into a visibility. In
 * catalog mode the element appears only for VSECHNY and JEN_KATALOG; outside catalog mode it
 * always appears.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class APP_MODE_TO_Visibility : BaseMultiValueConverter<APP_MODE_TO_Visibility>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The binding must supply at least two values, in the order flag then mode; fewer
            // values give Collapsed.
            if (value.Length >= 2)
            {
                // A value that is not a boxed bool or DATA_PRO_MOD, such as
                // DependencyProperty.UnsetValue from an unresolved source, makes a cast throw, and
                // the catch turns that into Collapsed.
                try
                {

                    bool Katalog = (bool)value[0];
                    E.DATA_PRO_MOD DATA_PRO_MOD = (E.DATA_PRO_MOD)value[1];

                    if (!object.Equals(Katalog, null))
                    {
                        if (Katalog == true)
                        {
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
                            // Outside catalog mode the mode value is not consulted.
                            return Visibility.Visible;

                        }



                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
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
        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }



}
