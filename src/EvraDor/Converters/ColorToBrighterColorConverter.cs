/*
 * Converts a WPF Color into an opaque Color whose red, green and blue channels are each shifted by
 * the integer given as the converter parameter and then clamped to 0..255. Color.FromRgb always
 * sets alpha to 255, so any transparency in the input is lost, and the conversion works only one
 * way.
 */
using OS_LandaTor_Dalteto.G;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;



namespace EvraDor
{
    /// <summary>
    /// Return the color shifted by the parameter value on each channel, clamped to 0..255
    /// </summary>
     public class ColorToBrighterColorConverter : BaseValueConverter<ColorToBrighterColorConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color IncomingColor = (Color)value;
            int iBrighter = 0;
            
            if (!Object.Equals(parameter, null))
            {
                iBrighter = (int)parameter;
            }

            // Each channel is summed as an int before the byte cast, so it cannot wrap around:
            // R=250 with offset 10 gives 260, which is clamped to 255, and R=20 with offset -30
            // gives -10, which becomes 0. A null parameter means offset 0 and returns the same
            // RGB, while a parameter that is not a boxed int throws on the unboxing cast above.
            return Color.FromRgb(

                 (byte)(IncomingColor.R + iBrighter > 255 ? 255 : IncomingColor.R + iBrighter < 0 ? 0 : IncomingColor.R + iBrighter),
                 (byte)(IncomingColor.G + iBrighter > 255 ? 255 : IncomingColor.G + iBrighter < 0 ? 0 : IncomingColor.G + iBrighter),
                 (byte)(IncomingColor.B + iBrighter > 255 ? 255 : IncomingColor.B + iBrighter < 0 ? 0 : IncomingColor.B + iBrighter)
                );



        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }



}
