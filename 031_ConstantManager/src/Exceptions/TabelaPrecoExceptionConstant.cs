/*
 * Holds the price-table messages as constants in a static class, so the class cannot be
 * instantiated or extended. Blank lines group the messages. The first group is about deletion
 * blocked by links to movements, products or default cost settings. Next come the average-cost
 * table rules, then calculated tables built on a base table, and last the selection and access
 * messages.
 */
namespace ConstantManager.Exceptions
{
    public static class TabelaPrecoExceptionConstant
    {
        /// <summary>
        /// The deletion texts share the same opening sentence and differ only in the reason, so a
        /// caller picks the text that matches the link that blocked the deletion.
        /// </summary>
        public const string TABELA_RELACIONADA_MOVIMENTO = "Não é possível excluir esta tabela. Ela está relacionada a um ou mais movimentos.";
        public const string TABELA_RELACIONADA_PRODUTO = "Não é possível excluir esta tabela. Ela está relacionada a um ou mais produtos.";
        public const string TABELA_PADRAO = "Não é possível excluir esta tabela. Ela está configurada como tabela de custo padrão.";
        public const string TabelaPrecoCustoPadraoNaoConfigurada = "Tabela de preço de custo padrão da filial não foi configurada.";
        public const string TABELA_PRECO_NAO_ENCONTRADA = "Não foi possível identificar a tabela de preço selecionada.";
        public const string TABELA_PADRAO_IFOOD = "Não é possível excluir esta tabela. Ela está configurada como tabela de custo padrão no iFood.";

        public const string TABELA_CUSTO_MEDIO_SEM_CUSTO = 	"A tabela de custo médio não está marcada como custo.";
        /// <summary>
        /// Unlike its neighbours, this text blocks inactivation rather than deletion of the default
        /// average-cost table.
        /// </summary>
        public const string TABELA_RELACIONADA_CUSTO_MEDIO = "Não é possível inativar. Está configurada como tabela de custo médio padrão da filial.";
        public const string TABELA_CUSTO_MEDIO_PADRAO = "Não é possível excluir esta tabela. Ela está configurada como tabela de custo médio padrão da filial.";
        public const string TABELA_CUSTO_MEDIO_PADRAO_NAO_CONFIGURADA = "Não foi possível identificar a tabela de custo médio padrão.";
        public const string OperacaoNaoPermitidaParaCustoMedio = "Operação não permitida para tabelas de custo médio.";

        public const string TabelaPrecoBaseObrigatoria = "Tabela de preço base é obrigatória.";
        public const string TipoCalculoTabelaCalculadaObrigatoria = "Tipo cálculo é obrigatório";
        /// <summary>
        /// Only a negative margin is described as invalid, so a margin of zero is not covered by
        /// this text.
        /// </summary>
        public const string MargemNaoPodeSerNegativa = "Margem não pode ser negativa";
        public const string TabelaPrecoNaoEhTipoCalculada = "Tabela não é do tipo calculada";
        public const string ModoTabelaObrigatorio = "Modo tabela obrigatório";
        public const string NaoPodeInativarTabelaBase = "Não pode inativar tabela base de calculada";
        public const string TabelaBaseAssociada = "Tabela está associada com base em outra calculada";
        public const string TabelaPadraoVendaObrigatoria = "Tabela padrão para vendas é obrigatória";
        public const string CustoProdutoNaoCadastrado = "Custo do produto não cadastrado";
        public const string TabelaParaAtacadoInativadaApagada = "Tabela configurada para tabela automatica foi inativada ou apagada. Configure uma nova tabela para utilização da troca de tabela automática.";

        /// <summary>
        /// Ends with a colon and a space, so a table name appended by the caller follows directly;
        /// for example, appending "Varejo" gives "A tabela preço foi alterada para: Varejo".
        /// </summary>
        public const string TabelaPrecoAlterada = "A tabela preço foi alterada para: ";
        public const string SelecioneTabelaPreco = "Selecione uma tabela de preço";
        public const string TabelaNaoPermitida = "Usuário logado não possui acesso à tabela selecionada";
    }
}
