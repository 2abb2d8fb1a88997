/*
 * Holds Portuguese messages for currency registration as public const strings, covering required
 * fields and a duplicate currency.
 */
namespace ConstantManager.Exceptions
{
    public class MoedaExceptionConstant
    {
        public const string SELECIONE_REGISTRO = "Selecione um registro.";
        public const string CODIGO_OBRIGATORIO = "Código é obrigatório.";
        public const string MOEDA_OBRIGATORIO = "Moeda é obrigatório.";
        public const string NOME_OBRIGATORIO = "Nome é obrigatório.";
        public const string CURRENCY_JA_CADASTRADA = "Essa moeda já está cadastrada.";
        public const string IDE_OBRIGATORIA = "Ide é obrigatória.";
        /// <summary>
        /// BRL, the Brazilian real's currency code, is written into the text as the one currency
        /// that cannot be deleted.
        /// </summary>
        public const string MOEDA_NAO_PODE_EXCLUIR = "A moeda BRL não pode ser excluída.";
    }
}
