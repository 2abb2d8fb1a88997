using System.Text.RegularExpressions;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// True unless the text has the form name@domain.tld.
        /// </summary>
        public static bool isNotValidEmail(string email) =>
            string.IsNullOrWhiteSpace(email) || !Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// A missing password, or one shorter than tamanhoMinimo characters, is weak.
        /// </summary>
        public static bool isSenhaFraca(string senha, int tamanhoMinimo) =>
            string.IsNullOrWhiteSpace(senha) || senha.Trim().Length < tamanhoMinimo;
    }
}
