/*
 * Renders a 12- or 13-character string as an EAN-13 barcode with ZXing and gives WPF a frozen
 * BitmapImage. Convert builds a writer, checks the length and writes a WriteableBitmap.
 * ConvertWriteableBitmapToBitmapImage then re-encodes that bitmap as PNG into a BitmapImage. Any
 * other input, or any exception, yields null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using System.Windows.Media.Imaging;
using System.IO;
using ZXing.Presentation;
using Sentry;

namespace EvraDor
{
    public class StringToBarCodeConverter : BaseValueConverter<StringToBarCodeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A new writer is built on each call: 200 by 50 pixels, no margin, and PureBarcode, so
            // only the bars are drawn, with no text under them.
            BarcodeWriter barcodeWriter = new BarcodeWriter
            {
                Format = BarcodeFormat.EAN_13,
                Options =
                {
                    Margin = 0,
                    Width = 200,
                    Height = 50,
                    PureBarcode = true
                }
            };
            try
            {
                if (!Equals(value, null))
                {
                    string openvalue = (string)value;
                    // The length gate allows two cases. With 12 characters ZXing adds the check
                    // digit; with 13 the digit is already supplied. Other lengths skip writing.
                    // ZXing can still reject non-digit text or a wrong check digit, and the catch
                    // below turns that into null.
                    if ((openvalue.Length == 12) || (openvalue.Length == 13))
                    {
                        var convertedBitmap = barcodeWriter.Write((string)value);
                        return ConvertWriteableBitmapToBitmapImage(convertedBitmap);
                    }
                }
                // default for object is null, so the bound image source stays empty.
                return default;
            }
            catch (Exception ex)
            {
                return default;
            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        private BitmapImage ConvertWriteableBitmapToBitmapImage(WriteableBitmap wbm)
        {
            BitmapImage bmImage = new BitmapImage();
            // The PNG bytes go into the stream. CacheOption.OnLoad makes EndInit read them fully,
            // so the stream can be disposed when the using block ends. Freeze makes the image
            // read-only and usable from other threads.
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(wbm));
                encoder.Save(stream);
                bmImage.BeginInit();
                bmImage.CacheOption = BitmapCacheOption.OnLoad;
                bmImage.StreamSource = stream;
                bmImage.EndInit();
                bmImage.Freeze();
            }
            return bmImage;
        }

    }
}
