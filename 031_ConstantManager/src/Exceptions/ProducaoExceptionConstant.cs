/*
 * Messages for manufacturing runs and for breaking products down into parts (desagregação),
 * covering required inputs, operations, product flags, grade choice and unsaved changes. Several
 * repeat, word for word or nearly, texts of ProdutoExceptionConstant. Each copy is its own
 * constant and changes alone.
 */
namespace ConstantManager.Exceptions
{
    public class ProducaoExceptionConstant
    {
        public const string CODIGO_PRODUTO_OBRIGATORIO = "O código do produto a produzir é obrigatório";
        public const string PRODUCAO_SEM_INSUMOS = "É necessário informar ao menos um insumo para a produção";
        public const string PRODUCAO_JA_EFETIVADA = "A fabricação não pode ser alterada pois já foi efetivada";
        public const string QTDE_OBRIGATORIA = "A quantidade a fabricar é obrigatória";
        public const string QTDE_PRODUZIDA_OBRIGATORIA = "A quantidade produzida é obrigatória";
        /// <summary>
        /// The production date may equal the expiry date but not follow it, so producing on the
        /// expiry day passes and the day after fails.
        /// </summary>
        public const string DATA_VALIDADE_INVALIDA = "A data de produção não pode ser maior que a data de validade";
        public const string NECESSARIO_INFORMAR_INSUMOS = "É necessário informar ao menos um insumo";
        public const string NECESSARIO_SALVAR_ANTES_DA_EFETIVACAO = "É necessário salvar uma fabricação antes de efetivá-la";
        public const string NECESSARIO_GRAVAR_DESAGREGACAO = "É necessário gravar a desagregação";
        /// <summary>
        /// Each flow names its operation direction: the breakdown and the losses need an outgoing
        /// (saída) operation, and the finished products need an incoming (entrada) one.
        /// </summary>
        public const string OPERACAO_DESAGREGACAO_OBRIGATORIA = "É obrigatório informar uma operação de saída para a desagregação";
        public const string OPERACAO_PRODUTOS_FINAIS_OBRIGATORIA = "É obrigatório informar uma operação de entrada para os produtos finais";
        public const string OPERACAO_PERDAS_OBRIGATORIA = "É obrigatório informar uma operação de saída para as perdas";
        public const string MOVIMENTO_RELACIONADO_NAO_ENCONTRADO = "Não foi possível identificar o movimento relacionado";
        public const string PRODUTO_NAO_MARCADO_PARA_FABRICACAO = "O produto selecionado não está marcado para fabricação";
        public const string PRODUTO_NAO_MARCADO_PARA_DESAGREGACAO = "O produto selecionado não está marcado para desagregação";
        /// <summary>
        /// Rejects a product listed as an input of its own breakdown;
        /// ProdutoComposicaoExceptionConstant has the matching rule for compositions.
        /// </summary>
        public const string IMPOSSIVEL_PRODUTO_NA_PROPRIA_DESAGREGACAO = "Não é possível lançar o produto a desagregar como insumo dele mesmo";
        public const string PRODUTO_NAO_ENCONTRADO = "Não foi possível identificar o produto selecionado.";
        public const string CODIGO_NAO_ENCONTRADO = "Não foi possível encontrar um produto com esse código digitado";
        /// <summary>
        /// Differs from the same-named constant in ProdutoExceptionConstant only by the missing
        /// full stop after grade.
        /// </summary>
        public const string PRODUTO_COM_GRADE = "Produto de grade pressione seta para cima para escolher a grade.";
        public const string PRODUTO_SEM_GRADE = "Este produto não possui grade.";
        public const string SELECIONE_DESAGREGACAO_PARA_IMPRESSAO = "Selecione uma desagregação para impressão";
        public const string SELECIONE_PRODUTO_PARA_DESAGREGACAO = "Selecione um produto para desagregação";
        public const string DESAGREGACAO_SOFREU_ALTERACOES = "Desagregação teve alterações, grave antes de prosseguir";
        public const string ProducaoNaoPertenceFilialLogada = "Produção não pertence a filial logada.";
    }
}
