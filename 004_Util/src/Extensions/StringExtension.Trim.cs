namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Removes leading caracter characters only while the text is longer than tamanho, so
        /// "0000123".trimStartUntil('0', 3) gives "123" and "0012".trimStartUntil('0', 3) "012".
        /// </summary>
        public static string trimStartUntil(this string valor, char caracter, int tamanho)
        {
            while (valor.Length > tamanho && valor[0] == caracter)
                valor = valor.Substring(1);
            return valor;
        }

        /// <summary>
        /// The date part of a date text ("dd/MM/yyyy" or ISO, with or without time, or the app's
        /// "ddMMyyyy"); the default date when the text is not a date.
        /// </summary>
        public static System.DateTime toDateTimeOnlyDate(this string valor) =>
            System.DateTime.TryParse(valor, new System.Globalization.CultureInfo("pt-BR"), System.Globalization.DateTimeStyles.None, out System.DateTime data)
            || System.DateTime.TryParseExact(valor, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out data) ? data.Date : Tool.getDefaultDateTime();
    }
}
