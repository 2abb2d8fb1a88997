/*
 * Holds one message blocking a markup on a calculated price table.
 */
namespace ConstantManager.Exceptions
{
    public class ReajustePrecosExceptionConstant
    {
        public const string MarkupTabelaCalculada = "Não é possível aplicar o markup de uma tabela calculada";
    }
}
