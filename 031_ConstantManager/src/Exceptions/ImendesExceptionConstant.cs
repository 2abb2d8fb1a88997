/*
 * Holds the messages for the IMendes module: a disabled module, invalid tax identifiers, ranges or
 * versions, a missing state, no products, and a missing serial. Eight of the eleven texts end with
 * the same closing phrase, so rewording that phrase means editing each constant on its own.
 */
namespace ConstantManager.Exceptions
{
    public class ImendesExceptionConstant
    {
        public const string CydaroImendesDesativada = "A cydaro do IMendes está desativada.";

        public const string CnpjInvalido = "CNPJ inválido para a cydaro do IMendes.";

        public const string CnaeInvalido = "CNAE para a cydaro do IMendes.";

        public const string CrtInvalido = "CRT inválido para a cydaro do IMendes.";

        public const string FaixaInvalida = "Faixa inválido para a cydaro do IMendes.";

        public const string RegimeTributarioInvalido = "Regime tributário inválido para a cydaro do IMendes.";

        public const string UfNaoInformada = "Nenhuma UF informada para a cydaro do IMendes.";

        public const string NenhumProduto = "Nenhum produto para a cydaro do IMendes.";

        /// <summary>
        /// Unlike most entries, this one does not end with the shared closing phrase. It ends with
        /// an exclamation asking the user to check the serial.
        /// </summary>
        public const string SerialNaoEncontrado = "Não foi encontrado serial para o módulo do Imendes, verifique!";

        public const string NenhumProdutoDevolvido = "Nenhum produto devolvido encontrado para a cydaro do IMendes.";

        public const string VersaoInvalida = "Versão do IMendes inválida.";
    }
}
