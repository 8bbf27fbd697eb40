/*
 * Encodes any string as a 300 by 300 QR code with ZXing and returns it as a frozen BitmapImage
 * built by a PNG round trip. If the write fails, the exception goes to Sentry and the binding gets
 * null.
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
    public class StringToQRCodeConverter : BaseValueConverter<StringToQRCodeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BarcodeWriter barcodeWriter = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options =
                {
                    Margin = 0,
                    Width = 300,
                    Height = 300,
                    PureBarcode = true,
                }
            };
            try
            {
                // No length or null check comes before the write, so ZXing alone decides which
                // input it accepts. Its exceptions land in the catch.
                var convertedBitmap = barcodeWriter.Write((string)value);
                return ConvertWriteableBitmapToBitmapImage(convertedBitmap);
            }
            catch (Exception ex)
            {
                // SentrySdk.CaptureException reports the exception before null is returned, so the
                // binding shows no image instead of the exception reaching WPF.
                SentrySdk.CaptureException(ex);
                return default;
            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// This is the same PNG round trip as in the EAN converter. OnLoad caching lets the
        /// MemoryStream close right after EndInit, and Freeze locks the finished image.
        /// </summary>
        private BitmapImage ConvertWriteableBitmapToBitmapImage(WriteableBitmap wbm)
        {
            BitmapImage bmImage = new BitmapImage();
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
