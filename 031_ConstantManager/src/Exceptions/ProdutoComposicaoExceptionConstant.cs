/*
 * Messages for product compositions, the list of inputs and losses behind fabricated and
 * broken-down products. They cover required fields, self-reference, which products may serve as
 * inputs or losses, stock write-off by production order, and percentage totals. All are const
 * strings, and nothing in this class checks the rules they describe.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoComposicaoExceptionConstant
    {
        public const string CODIGO_PRODUTO_OBRIGATORIO = "O código do produto a fabricar é obrigatório";
        public const string COMPOSICAO_SEM_INSUMOS = "É necessário informar ao menos um insumo para a composição";
        public const string IMPOSSIVEL_APAGAR_COMPOSICAO_RELACIONADA_MOVIMENTO = "Não é possível apagar a composição pois o produto em questão está relacionado com um ou mais movimentos";
        public const string INSUMO_OBRIGATORIO = "O insumo é obrigatório";
        public const string INSUMO_FABRICADO = "Não é possível adicionar produtos fabricados como insumos";
        public const string PRODUTO_BLOQUEADO_PARA_COMPOSICAO = "Produto encontra-se bloqueado para composição.";
        public const string COMPOSICOES_NAO_ENCONTRADAS = "Não foram encontradas composições";
        /// <summary>
        /// The estimate must be strictly above zero, so 0 gets this text.
        /// </summary>
        public const string ESTIMATIVA_OBRIGATORIA = "A estimativa de fabricação deve ser maior que 0";
        public const string OPCAO_ALTERAR_COMPOSICAO_INCORRETA = "Só é possível alterar composições no momento da venda que não baixam estoque via ordem de produção";
        public const string OPCAO_BAIXA_ESTOQUE_INCORRETA_PARA_SERVICOS = "Não é possível baixar estoque via ordem de produção para serviços";
        public const string TIPO_OBRIGATORIO = "Tipo de composição é obrigatório.";
        /// <summary>
        /// Percentages are capped at 100% by this text, with
        /// LimiteUltrapassadoPercentualDesagruparItens doing the same for inputs and
        /// LimitePercentualCustoDesagregacao for cost.
        /// </summary>
        public const string LIMITE_PERCENTUAL_ULTRAPASSADO = "Limite do percentual da desagregação (100%) foi ultrapassado.";
        public const string IMPOSSIVEL_PRODUTO_NA_PROPRIA_COMPOSICAO = "Não é possível lançar o produto da composição como insumo dele mesmo";
        public const string PRODUTOS_FABRICADOS_SOMENTE_COM_BAIXA = "Só é possível incluir produtos fabricados que possuem baixa por ordem de produção";
        public const string SELECIONE_COMPOSICAO_PARA_IMPRESSAO = "Selecione uma composição para impressão";
        public const string PERDA_OBRIGATORIA = "O produto de perda é obrigatório";
        public const string IMPOSSIVEL_PERDA_NA_PROPRIA_COMPOSICAO = "Não é possível lançar o produto da desagregação como perda dele mesmo.";
        public const string IMPOSSIVEL_FABRICADOS_COMO_PERDA = "Não é possível incluir produtos fabricados como perda.";
        public const string SEM_COMPOSICAO_EFETUE_CADASTRO = "Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro";
        public const string COMPOSICAO_POR_ORDEM_FABRICACAO = "Não permite abrir composição por ordem de produção";
        public const string COMPOSICAO_NAO_CARREGADA = "Composição não encontrada";
        public const string COMPOSICAO_NAO_PERMITE_ALTERAR = "Composição não pode ser alterada";
        public const string NaoPermiteItemFabricadoSemOrdemProducao = "Não permite item fabricado sem ser por ordem de produção.";
        public const string LimiteUltrapassadoPercentualDesagruparItens = "Limite do percentual dos insumos (100%) foi ultrapassado.";
        /// <summary>
        /// Together with the 100% caps above, this text asks for a total of exactly 100. Inputs of
        /// 60% and 30% sum to 90 and fall short, while 60% and 50% sum to 110 and break the cap
        /// instead.
        /// </summary>
        public const string LimiteTotalPercentual = "O limite total do percentual não chegou a 100%";
        /// <summary>
        /// The summed value of the inputs must equal the composite product's price: inputs worth 4
        /// and 5 against a price of 10 differ by 1 and get this text.
        /// </summary>
        public const string ValorInsumosDifereComposicao = "Valor total dos produtos insumos difere do preço do produto composição";
        /// <summary>
        /// Shares its name with a constant in ProdutoExceptionConstant but not its text: this one
        /// asks for a reload, while that one says the product must be fabricated or broken down.
        /// </summary>
        public const string ComposicaoJaCadastrada = "Este produto já possui uma composição cadastrada. Recarregue a tela.";
        public const string NaoPermitidoProducaoGrade = "Não é possível fazer produção de produto do tipo grade";
        public const string InsumoInformadoNaoFazParteFabricacao = "O insumo informado não faz parte da fabricação";
        public const string LimitePercentualCustoDesagregacao = "Limite do percentual de custo da desagregação (100%) foi ultrapassado.";
    }
}
