/*
 * One-way WPF binding converter that uses the bound value's text as a resource path in this
 * assembly and loads it as a bitmap; a null value gives no image, and converting back throws.
 */
using System;
using System.Windows.Data;

namespace Bridge
{
    public class ImageConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                Uri uri = DevExpress.Utils.AssemblyHelper.GetResourceUri(typeof(ImageConverter).Assembly, value.ToString());
                return new System.Windows.Media.Imaging.BitmapImage(uri);
            }
            return null;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
