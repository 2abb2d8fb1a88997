/*
 * Holds three TEF messages: a missing configuration file, an invalid installment count for
 * post-dated debit, and a failed commit of the last transaction.
 */
namespace ConstantManager.Exceptions
{
    public class SiTefExceptionConstant
    {
        public const string ArquivoConfiguracaoNaoEncontrado = "O arquivo CliSiTef.ini não foi encontrado";

        public const string QuantiadeParcelaInvalidaDebitoPreDatado = "Quantidade inválida de parcelas do débito pré-datado";

        public const string ErroAoEfetivarUltimaTransacao = "Erro ao efetivar a última transação TEF do SiTef. Será necessário efetuar a transação novamente.";
    }
}
