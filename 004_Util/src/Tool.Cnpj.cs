using System.Linq;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// True when the text (with or without punctuation) is a CNPJ of 14 digits whose two check
        /// digits are right; a CPF is not a CNPJ.
        /// </summary>
        public static bool validCNPJ(string cnpj) => new string((cnpj ?? string.Empty).Where(char.IsDigit).ToArray()).Length == 14 && valCPF_CNPJ(cnpj);
    }
}
