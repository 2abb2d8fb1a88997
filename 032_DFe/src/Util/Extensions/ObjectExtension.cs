/*
 * Converts an object through its ToString text; null or text such as "12.5" gives 0.
 */
namespace DFe.Util.Extensions
{
    internal static class ObjectExtension
    {
        public static int toInt(this object value)
        {
            return value != null && int.TryParse(value.ToString(), out var result) ? result : 0;
        }
    }
}
