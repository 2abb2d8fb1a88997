/*
 * Parity and zero tests for int; isImpar uses the remainder, so -3 counts as odd.
 */
namespace DFe.Util.Extensions
{
    internal static class IntExtension
    {
        public static bool isImpar(this int value)
        {
            return value % 2 != 0;
        }

        public static bool isZero(this int value)
        {
            return value.Equals(0);
        }

        public static bool isNotZero(this int value)
        {
            return !value.isZero();
        }
    }
}
