/*
 * Builds a stock-availability tooltip from a multi-binding of quantity zone, total quantity and
 * free quantity. The zone selects the wording: LVL1, LVL2 and LVL3Plus quote the free quantity,
 * while Max quotes the total quantity.
 */
using LandaTor_Dalteto;
using LandaTor_Dalteto.G;
using System;


namespace EvraDor
{

    public class WarehouseQtyZoneToToolTipText : BaseMultiValueConverter<WarehouseQtyZoneToToolTipText>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The values must arrive in the order zone, total, free; fewer than three values give
            // an empty tooltip.
            if (value.Length >= 3)
            {
                // Any value that fails its cast, such as an unresolved binding value, is caught
                // and also yields an empty string.
                try
                {

                    QuantityZone quantityZone = (QuantityZone)value[0];
                    int total_all_quantity = (int)value[1];
                    int total_free_quantity = (int)value[2];


                    switch (quantityZone)
                    {

                        case QuantityZone.unknow:
                            return "Zjištujeme stav...";
                        case QuantityZone.Zero:
                            return "Bohužel produkt není dostupný";

                        case QuantityZone.LVL1:
                            {
                                // The count is appended with int.ToString, so LVL1 with a free
                                // quantity of 5 ends in "do 5 ks", with no grouping separators.
                                return "Produkt je dostupný ve velmi omezeném množství, do " + total_free_quantity.ToString() + " ks";
                            }
                        case QuantityZone.LVL2:
                            {
                                return "Produkt je dostupný v omezeném množství, do " + total_free_quantity.ToString() + " ks";
                            }
                        case QuantityZone.LVL3Plus:
                            {
                                return "Produktu je k dispozici do " + total_free_quantity.ToString() + " ks";
                            }
                        case QuantityZone.Max:
                            {
                                // Max quotes the total rather than the free quantity; for example,
                                // a total of 200 ends the text in "200 ks".
                                return "Produktu je k dispozici více než " + total_all_quantity.ToString() + " ks";
                            }

                    }




                }
                catch
                {
                    return "";
                }
            }

            // A zone outside the listed members leaves the switch without returning, so it also
            // gives an empty string.
            return "";
        }
        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
