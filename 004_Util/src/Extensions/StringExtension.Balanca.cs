namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// A weighing-scale label: 13 characters starting with "2" (the product code, then the
        /// weight or price, then a check character).
        /// </summary>
        public static bool isCodigoBalanca(this string codigo) => codigo != null && codigo.Length == 13 && codigo.StartsWith("2");

        /// <summary>A code typed with a leading "*": the sale screens stop at the quantity before adding the item.</summary>
        public static bool isQtdeModoManual(this string codigo) => codigo != null && codigo.StartsWith("*");
    }
}
