using System;
using System.Globalization;
using System.Windows.Data;

namespace MibeVio.Converters
{
    /// <summary>
    /// Binds a flag the other way round (true shows as false and back), for VendaProdutoRelatorioUI.
    /// </summary>
    public class BooleanInverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;
    }
}
