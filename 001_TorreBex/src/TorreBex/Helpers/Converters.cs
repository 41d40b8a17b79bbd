using System;
using System.Globalization;
using Xamarin.Forms;

namespace TorreBex.Helpers
{
    /// <summary>
    /// One-way converters: ConvertBack is never used by the pages.
    /// </summary>
    public abstract class OneWayConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A saved article shows a full bookmark, an unsaved one its outline.
    /// </summary>
    public class BoolToBookmarkConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? "\uF02E" : "\uF097";
    }

    public class BoolInverseConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);
    }

    public class ZeroToFalseConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int count && count != 0;
    }

    public class EmptyToBoolConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);
    }

    /// <summary>
    /// Cuts a string to the length the parameter gives.
    /// </summary>
    public class MaxLengthConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var length = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return value is string text && text.Length > length ? text.Substring(0, length) : value;
        }
    }
}
