/*
 * Supplies Portuguese messages for stock counting, stock adjustment, and related price-table and
 * tax-class selection as public const strings. Names mix UPPER_SNAKE and PascalCase, and each
 * member is a compile-time constant referenced through the class name.
 */
namespace ConstantManager.Exceptions
{
    public class EstoqueAtualExceptionConstant
    {
        public const string ERRO_ADICIOANR_ITEM = "Erro ao adicionar item";
        public const string NENHUMA_CONTAGEM_PARA_IMPRESSAO = "Nenhuma contagem selecionada para impressão.";
        public const string NENHUM_PRODUTO_CONTAGEM = "Não existe nenhum produto lançado para esta contagem.";
        public const string PRECISA_ABRIR_MOVIMENTO = "Abra um novo movimento para contagem de estoque.";
        public const string QUANTIDADE_INVALIDA = "A quantidade informada não é válida.";
        public const string USUARIO_SEM_PERMISSAO_EFETIVAR = "Usuário sem permissao para efetivar ajuste de estoque.";
        public const string FILIAL_OBRIGATORIO = "Filial é obrigatório";
        public const string SELECIONE_TABELA_PRECO = "Selecione uma tabela de preço";
        public const string SELECIONE_OUTRA_TABELA_PRECO = "Selecione uma segunda tabela de preço";
        /// <summary>
        /// By wording, equal upper and lower quantities are acceptable; only an upper value below
        /// the lower one, for example 5 against 10, is described.
        /// </summary>
        public const string QUANTIDADE_SUPERIOR_INVALIDA = "A quantidade superior não pode ser menor que a inferior";
        public const string CLASSEIMPOSTO_NAO_INFORMADOS = "É necessário informar pelo menos uma classe de imposto";
        /// <summary>
        /// Worded as strictly earlier than today, so today's date itself is described as invalid;
        /// this is the reverse direction of CommonExceptionConstant.DataMenorQueAtual.
        /// </summary>
        public const string DATA_VALIDA = "A data selecionada deve ser menor que a data atual.";
        public const string PRODUTO_SEM_ESTOQUE_SUFICIENTE = "Produto não possui estoque suficiente";
        public const string ProdutoIdeNaoInformado = "Produto__Ide não informado.";
        public const string ProdutoNaoInformado = "Produto incorreto, verifique com o suporte.";
        public const string PeriodoInvalido = "Informe um período válido.";
        public const string ObrigatorioInformaFilialParaBaixaEstoque = "Obrigatório informar filial para baixa estoque";
        /// <summary>
        /// Pairs with ContagemEstoqueDesefetivado: this one is worded for a missing permission, the
        /// other for a count that was already reverted.
        /// </summary>
        public const string UsuarioSemPermissaoParaDesefetivar = "Usuário sem permissao para desefetivar contagem de estoque.";
        public const string ContagemEstoqueDesefetivado = "Contagem de estoque já desefetivada.";
    }
}
