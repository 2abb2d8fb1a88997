/*
 * Holds Portuguese messages for bank-account entries and CNAB remittances: a missing account,
 * date, wallet or file type, an amount that is not positive, and a failure to produce the next
 * remittance number.
 */
namespace ConstantManager.Exceptions
{
    public class ContaBancariaExceptionConstant
    {
        public const string CONTA_OBRIGATORIA = "Informe a conta bancária.";
        /// <summary>
        /// The wording requires a value strictly above zero, so 0 itself is refused.
        /// </summary>
        public const string VALOR_OBRIGATORIO = "Valor de conta bancária deve ser maior que zero";
        public const string DATA_OBRIGATORIA = "Informe uma data para o lançamento bancario";
        public const string CarteiraObrigatoria = "A carteira é obrigatória.";
        public const string TipoArquivoCnabObrigatorio = "O tipo do arqivo cnab é obrigatório.";
        public const string NumeroRemessaInvalido = "Não foi possível gerar o número da proxima remessa.";
    }
}
