/*
 * Turnstile configuration messages: none registered, an invalid number, port or card digit count,
 * duplicate numbering, and deleting a turnstile in edit mode.
 */
namespace ConstantManager.Exceptions
{
    public class CatracaExceptionConstant
    {
        public const string NaoExistemCatracasCadastradas = "Não existem catracas cadastradas!";

        public const string NumeracaoInvalida = "Numeração inválida";

        public const string PortaInvalida = "Porta inválida";

        public const string QtdeDigitosCartaoInvalida = "Quantidade de digitos do cartão inválida";

        /// <summary>
        /// Each turnstile's number must be unique.
        /// </summary>
        public const string NumeracaoRepetida = "Não é possível configurar duas ou mais catracas com a mesma numeração";

        public const string CatracaEmModoEdicao = "Não é possível apagar catraca em modo edição";
    }
}
