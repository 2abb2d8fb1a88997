/*
 * Holds the messages for product delivery records. They cover links to the movement item and
 * product, required quantity, type and date, the Movimentar column, balance limits, and sending to
 * the packing list. Two entries are format strings with three slots.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoProdutoEntregaExceptionConstant
    {
        public const string MovimentoProdutoObrigatorio = "Registro precisa estar atrelado à um Item do Movimento";
        public const string ProdutoObrigatorio = "Registro precisa estar atrelado à um código de item";
        public const string QtdeObrigatorio = "Quantidade deve ser maior que zero";
        public const string TipoEntregaObrigatorio = "Tipo entrega obrigatório";
        public const string DataEntregaObrigatorio = "Data entrega obrigatório";
        public const string EntregraProgramadaObrigatorio = "Obrigatório informa dados para entrega programada";
        public const string TipoOuDataEntregaObrigatorio = "Informe ao menos tipo ou data de entrega";
        /// <summary>
        /// This refers to the on-screen column named Movimentar. It asks for at least one item with
        /// a quantity there before a movement can be generated.
        /// </summary>
        public const string PrecisaAoMenosUmItemMovimentarEstoqueParaGerarMovimento = "Precisa de ao menos um item com qtde na coluna Movimentar";
        /// <summary>
        /// The three slots are, in order, item, customer and sequence. For example,
        /// string.Format(ItemQtdeSaldoFinalNegativa, 10, 5, 2) yields "...Item 10 - cliente 5 -
        /// sequência 2", and passing fewer than three arguments makes string.Format throw
        /// FormatException.
        /// </summary>
        public const string ItemQtdeSaldoFinalNegativa = "Movimentação maior que o saldo final: Item {0} - cliente {1} - sequência {2}";
        /// <summary>
        /// This uses the same slot order as the text above, but it compares the movement with the
        /// reserved quantity instead of the final balance.
        /// </summary>
        public const string QtdePendenteBaixaAcimaDoPendente =  "Movimentação maior que a Qtde Reservada: Item {0} - cliente {1} - sequência {2}";
        public const string QtdePendenteNaoPodeSerMaior = "Qtde pendente não pode ser maior que saldo final";
        public const string QtdeEntregueNaoPodeSerMaiorSaldoFinal = "Qtde entregue não pode ser maior que saldo final";
        public const string SemMovimentoParaEnviarAoRomaneio = "Sem movimento para enviar ao romaneio";
        public const string InformeQtdeNaColunaMovimentar = "Informe a qtde na coluna Movimentar";
    }
}
