/*
 * Holds user-facing Portuguese messages for the product lines of a movement, grouped in regions
 * for web methods, price utilities and validations. Each member is a public const string, so the
 * C# compiler copies its text into every calling assembly at build time, and an edit reaches those
 * callers only after they are rebuilt. The class has no state or methods and throws nothing
 * itself: callers pick a constant and raise or show it themselves.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoProdutoExceptionConstant
    {
        #region WebMethods

        public const string ITEM_NAO_ENCONTRADO = "Não foi possível identificar o item selecionado.";

        #endregion

        #region PriceUtilities

        public const string PRECO_FINAL_SUPERIOR_A_ZERO = "Preço final do produto deve ser superior a zero";
        /// <summary>
        /// Requires a unit value strictly above zero, while ValorUnitarioNegativo below only
        /// rejects negatives: a unit value of 0 fits that second rule but breaks this one.
        /// </summary>
        public const string VALOR_UNITARIO_SUPERIOR_A_ZERO = "Valor unitário deve ser maior que zero";
        public const string QUANTIDADE_FRACIONADA_PRODUTO_INTEIRO = "Quantidade fracionada para produto inteiro";
        /// <summary>
        /// The new quantity may equal the movement's quantity but not exceed it: with 5 on the
        /// movement, 5 passes and 6 gets this text.
        /// </summary>
        public const string QTDE_NOVA_MAIOR_ANTERIOR = "Qtde nova não pode ser maior que a do movimento.";
        public const string PRODUTO_SEM_AREA_IMPRESSAO = "Não existe área de impressão cadastrada no produto";

        #endregion

        #region Validations

        public const string INFORMAR_QTDE = "Informe a qtde.";
        /// <summary>
        /// The wording demands a split quantity strictly below the item's quantity, unlike
        /// QtdeDesmembrarMaiorQtdeMovProd, which only forbids going past it: for an item of 5, a
        /// split of 5 breaks this text but not that one.
        /// </summary>
        public const string QTDE_DESMEBRAMENTO_INCORRETA = "Qtde. deve ser menor que a qtde. do item";
        public const string ItemJaEfetivadoImpossivelDesmembrar = "Item já efetivado, não é possivel desmembrar.";
        public const string VALOR_UNITARIO_INVALIDO = "Valor unitário inválido.";
        public const string QTDE_INVALIDO = "Qtde inválida.";
        public const string VALOR_FINAL_INVALIDO = "Valor final inválido.";
        public const string VALOR_DESCONTO_INVALIDO = "Valor desconto inválido.";
        public const string VALOR_TOTAL_INVALIDO = "Valor total inválido.";
        public const string ITEM_CANCELADO = "Item cancelado";
        public const string ValorAcrescimoInvalido = "Valor acréscimo inválido.";
        public const string NaoPermiteRemoverEsseItem = "Esse item está configurado para não permitir remoção";
        public const string ValorItemNegativo = "Valor do item não deve ser negativo";
        public const string ValorDescontoNegativo = "O valor de desconto não pode ser negativo.";
        public const string EditarProdutoComImpostoAlterado = "Não é possível editar um produto que o seu imposto tenha sido editado";
        public const string PromocaoValorFinalInvalido = "Promoção aplicada gerou um valor final inválido";
        public const string PrecoFinalNegativo = "Preço final do produto não deve ser negativo";
        public const string ValorUnitarioNegativo = "Valor unitário não deve ser negativo.";
        public const string ValorTotalNegativo = "Valor total não deve ser negativo.";
        public const string ItemJaEfetivadoImpossivelEditar = "Item já efetivado, não é possivel editar.";
        public const string QtdeDesmembrarMaiorQtdeMovProd = "Valor não pode ultrapassar a quantidade de itens lançados";
        public const string QtdeParaDesmembramento = "Informe a quantidade para o desmembramento";
        public const string NaoCancelaProdutosCancelados = "Não é possivel desmembrar produtos cancelados";

        public const string NecessarioUmProdutoNaMesaOrigem = "É necessário deixar ao menos um produto na mesa de origem";
        public const string InformeQtdeEmAoMenosUmItem = "Informe a quantidade em ao menos um item para mover para outra mesa";
        /// <summary>
        /// Same text as NecessarioUmProdutoNaMesaOrigem; the two are separate constants, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public const string NaoDeixeAMesaVazia = "É necessário deixar ao menos um produto na mesa de origem";

        #endregion
    }
}
