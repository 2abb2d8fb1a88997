// Stand-in for the serial/licence library (Generator.Key). It refuses every serial, gives no
// licensed type and makes no serial or counter-password. KeyCrypto is a key of this stand-in's
// own, so passwords encrypted with it (Entity.Crypto) read back only with it.
using System;
using System.Linq;

namespace Generator
{
    public static class Key
    {
        public const string KeyCrypto = "stand-in: Generator.Key";

        /// <summary>
        /// The licensed type a serial stands for: none (0).
        /// </summary>
        public static short getTipoSerial(string serial) => 0;

        /// <summary>
        /// Every serial is refused.
        /// </summary>
        public static void validSerial(string serial) =>
            throw new Exception("Serial inválido.");

        public static string gerarSerial(string parte1, int parte2) =>
            throw new NotSupportedException("Geração de serial indisponível.");

        public static string gerarContraSenha(int senha) =>
            throw new NotSupportedException("Geração de contra-senha indisponível.");

        /// <summary>
        /// The check digit of a number, modulo 10 with weights 2 and 1 from the right (the sum of
        /// the digits of each product).
        /// </summary>
        public static string genDigitoVerificador(int numero)
        {
            int soma = 0, peso = 2;
            foreach (char c in Math.Abs((long)numero).ToString().Reverse())
            {
                int produto = (c - '0') * peso;
                soma += produto / 10 + produto % 10;
                peso = peso == 2 ? 1 : 2;
            }
            return ((10 - soma % 10) % 10).ToString();
        }
    }
}
