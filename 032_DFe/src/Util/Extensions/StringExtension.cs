/*
 * Emptiness tests where null, empty and whitespace-only strings all count as empty.
 */
namespace DFe.Util.Extensions
{
    internal static class StringExtension
    {
        public static bool isEmpty(this string valor)
        {
            return string.IsNullOrWhiteSpace(valor);
        }

        public static bool isNotEmpty(this string valor)
        {
            return !valor.isEmpty();
        }
    }
}
