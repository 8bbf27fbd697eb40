using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EvraDor
{
    /// <summary>
    /// Base class for converter to provide a static instance.
    /// </summary>
    /// <typeparam name="T">The type for the windows xaml converter</typeparam>
    public abstract class BaseValueConverter<T> : MarkupExtension, IValueConverter where T : class, new()
    {
        #region Public Methods

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every XAML use gets one shared instance per T, created on first use, so converters
            // must keep no per-binding state.
            return Converter ?? (Converter = new T());
        }

        #endregion Public Methods

        #region Private Fields

        /// <summary>
        /// Static per closed generic type, so each derived converter caches its own instance.
        /// </summary>
        private static T Converter = null;

        #endregion Private Fields
    }

    /// <summary>
    /// Base class for converter to provide a static instance.
    /// </summary>
    /// <typeparam name="T">The type for the windows xaml converter</typeparam>
    public abstract class BaseMultiValueConverter<T> : MarkupExtension, IMultiValueConverter where T : class, new()
    {
        #region Public Methods

        public abstract object Convert(object[] value, Type targetType, object parameter, CultureInfo culture);

        public abstract object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture);

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Same lazy single instance per T as BaseValueConverter.
            return Converter ?? (Converter = new T());
        }

        #endregion Public Methods

        #region Private Fields

        private static T Converter = null;

        #endregion Private Fields
    }
}
