using System;
using System.Globalization;
using System.Windows.Data;

namespace Utils
{
    /// <summary>
    /// A multi-value converter that runs the given function on the bound values; one way only.
    /// </summary>
    public class BasicMultiConverter : IMultiValueConverter
    {
        private readonly Func<object[], object> convert;

        public BasicMultiConverter(Func<object[], object> convert)
        {
            this.convert = convert;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => convert(values);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
