/*
 * Formats a VM_eis_product's Expiration in one of two styles: the day with the full month name and
 * year, or dd.MM.yyyy. Both return an empty string for a null product, for a product whose
 * WarehouseQtyZone is QuantityZone.Zero, and for an Expiration equal to DateTime.MinValue.
 */
using MelriRex.HUB;
using EvraDor.Synchronizator.Models;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class VM_eis_productToExpirationString : BaseValueConverter<VM_eis_productToExpirationString>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            VM_eis_product product = (VM_eis_product)value;
            if (!Equals(product, null))
            {
                // The stock zone is checked before the date, so a product with zero stock shows no
                // date even when Expiration is set.
                if (product.WarehouseQtyZone == LandaTor_Dalteto.G.QuantityZone.Zero)
                {
                    return "";
                }
                // DateTime.MinValue stands for no expiration here, so nothing is printed.
                if (product.Expiration == DateTime.MinValue)
                {
                    return "";
                }
                // The pattern gives the day without a leading zero, a dot, the full month name, a
                // space and a four-digit year. Month names come from the current thread culture,
                // not from the converter's culture argument.
                return (product.Expiration).ToString("d.MMMM yyyy"); //https://learn.microsoft.com/en-us/dotnet/api/system.globalization.datetimeformatinfo.longdatepattern
            }
            return "";
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class VM_eis_productToExpirationDDMMYYYYString : BaseValueConverter<VM_eis_productToExpirationDDMMYYYYString>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            VM_eis_product product = (VM_eis_product)value;
            if (!Equals(product, null))
            {
                if (product.WarehouseQtyZone == LandaTor_Dalteto.G.QuantityZone.Zero)
                {
                    return "";
                }
                if (product.Expiration== DateTime.MinValue)
                {
                    return "";
                }
                // The day and month each get two digits and dots between parts. Day 5 of month 3
                // gives "05.03." followed by the four-digit year.
                return (product.Expiration).ToString("dd.MM.yyyy"); //https://learn.microsoft.com/en-us/dotnet/api/system.globalization.datetimeformatinfo.longdatepattern
            }
            return "";
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
