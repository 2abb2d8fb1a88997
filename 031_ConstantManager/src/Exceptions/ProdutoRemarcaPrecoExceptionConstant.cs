/*
 * Holds price-reschedule messages: product not found, price table not linked, and no scheduling
 * for calculated tables.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoRemarcaPrecoExceptionConstant
    {
        public const string ProdutoNaoEncontrado = "Produto não encontrado";
        public const string TabelaPrecoNaoRelacionada = "Tabela de preço não relacionada a remarcação";
        public const string TabelaPrecoCalculada = "Não permitimos o agendamento de preço de tabela calculada";
    }
}
