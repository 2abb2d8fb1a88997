using System.Linq;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// True when the text (with or without punctuation) is a CPF of 11 digits or a CNPJ of 14
        /// digits whose two check digits are right; a number of one repeated digit is not valid.
        /// </summary>
        public static bool valCPF_CNPJ(string cpfCnpj)
        {
            var digitos = new string((cpfCnpj ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digitos.Length == 11)
                return checkDigitos(digitos, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
            if (digitos.Length == 14)
                return checkDigitos(digitos, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
            return false;
        }

        public static bool isNotValidCpfCnpj(string cpfCnpj) => !valCPF_CNPJ(cpfCnpj);

        private static bool checkDigitos(string digitos, int[] pesos1, int[] pesos2)
        {
            if (digitos.Distinct().Count() == 1)
                return false;
            return digitos[pesos1.Length] - '0' == digitoModulo11(digitos, pesos1)
                && digitos[pesos2.Length] - '0' == digitoModulo11(digitos, pesos2);
        }

        private static int digitoModulo11(string digitos, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (digitos[i] - '0') * pesos[i];
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
