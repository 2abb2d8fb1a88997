/*
 * Messages for product prices and price tables, including markup, cost, calculated tables and
 * scheduled repricing. Two entries are yes/no confirmation questions, not errors.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoPrecoExceptionConstant
    {
        public const string NAO_LOCALIZOU_PRODUTO = "Não foi possível localizar o produto para essa inserção de preço";
        public const string NAO_LOCALIZOU_TABELA_PRECO = "Não foi possível localizar a tabela para a inserção de preço";
        public const string TAMANHO_MAXIMO_EXCEDIDO = "Tamanho máximo excedido no campo";
        public const string PRECO_INVALIDO = "Preço inválido";
        public const string MARGEM_INVALIDA = "Markup inválido";
        public const string MARGEM_NAO_PODE_SER_EDITADA_TAB_CUSTO = "Tabela de custo não possui markup.";
        /// <summary>
        /// Phrased as a question to confirm before a long average-cost readjustment; the next
        /// constant asks whether to stop one already running.
        /// </summary>
        public const string PROCESSO_REAJUSTE_CUSTO_MEDIO =
            "O processo de reajuste de custo médio pode demorar alguns minutos. Deseja continuar?";

        public const string PROCESSO_REAJUSTE_CUSTO_MEDIO_EM_ANDAMENTO =
            "Processo de reajuste em andamento. Deseja realmente interrompe-lo?";

        public const string PRECO_COUVERT_ZERADO = "Preço do produto couvert não pode ser zero.";
        /// <summary>
        /// Each price is compared with the default cost table, and, as the text says one or more, a
        /// single price below it is enough to trigger it.
        /// </summary>
        public const string PrecoMenorQueCusto = "Existem um ou mais preços com valor menor que o preço da tabela de custo padrão.";
        public const string TabelaCalculadaNaoPodeSerEditada = "Tabela de preço calculada não pode ser editada.";
        /// <summary>
        /// Holds a {0} slot for the product, so it must be formatted with one argument before
        /// display.
        /// </summary>
        public const string JaExisteRemarcacaoParaEsseItem =
            "Já existe neste movimento, um agendamento para o produto {0}";

        public const string NaoForamEncontradosRegistros = "Não foram encontrados registros para reajustar.";
        public const string ReajustePrecoCanceladoPeloUsuario = "Reajuste de preço cancelado.";
    }
}
