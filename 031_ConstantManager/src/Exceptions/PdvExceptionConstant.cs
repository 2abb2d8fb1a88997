/*
 * Holds point-of-sale messages. At least one request option must be ticked on the details tab, the
 * pix withdrawal value is required, and credited must not be below debited.
 */
namespace ConstantManager.Exceptions
{
    public class PdvExceptionConstant
    {
        public const string SolicitarCpfCnpjOuTelefone = "Marque pelo menos uma das opções de solicitação da tela de detalhes (aba funcionamento)";

        public const string ValorPixSaqueObrigatorio = "É obrigatório informar o valor do pix saque";

        public const string ValorCreditadoMenorQueValorDebitado = "Valor creditado menor que valor debitado do pix saque";
    }
}
