namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Text that fits maxLenght characters: a longer one is cut and ends in "..." (within the
        /// same length); null and empty come back unchanged.
        /// </summary>
        public static string formatMaxLenghtWithEllipsis(this string valor, int maxLenght) =>
            string.IsNullOrEmpty(valor) || valor.Length <= maxLenght ? valor : valor.Substring(0, System.Math.Max(0, maxLenght - 3)) + "...";

        /// <summary>
        /// A CPF (11 digits) or CNPJ (14 digits) with its mask; any other text as it is.
        /// </summary>
        public static string formatCpfCnpj(this string valor)
        {
            string digitos = (valor ?? string.Empty).filterChar();
            return digitos.Length == 11 ? valor.cpfFormatted() : valor.cnpjFormatted();
        }
    }
}
