/*
 * Converts bools to and from strings, nullable bools, WPF Visibility values and 0/1 shorts, with
 * false as the fallback for anything unparsable or missing.
 */
using System.Windows;

namespace Util.Extensions
{
    public static class BoolExtension
    {
        public static bool toBool(this string value)
        {
            bool resultado;
            // TryParse accepts only "true" or "false" in any case, with surrounding spaces
            // allowed; null or "1" give false.
            return bool.TryParse(value, out resultado) ? resultado : false;
        }

        public static bool toBool(this bool? val)
        {
            return val.HasValue ? val.Value : false;
        }

        public static Visibility toVisibility(this bool valor, bool hiddenOnFalse = false)
        {
            // Collapsed frees the layout space, while Hidden keeps it reserved.
            return valor ? Visibility.Visible : (hiddenOnFalse ? Visibility.Hidden : Visibility.Collapsed);
        }

        public static Visibility toVisibilityInverse(this bool value)
        {
            return value ? Visibility.Collapsed : Visibility.Visible;
        }

        public static short toShort(this bool valor)
        {
            return (short)(valor ? 1 : 0);
        }

        public static short toShortInverse(this bool valor)
        {
            return (short)(valor ? 0 : 1);
        }

        public static bool isFalse(this bool valor) => !valor;
    }
}
