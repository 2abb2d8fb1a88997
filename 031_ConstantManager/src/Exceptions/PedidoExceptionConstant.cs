/*
 * Messages for building purchase orders and attaching movements to them, covering required fields,
 * matching operation and supplier, grouping mode and limits.
 */
namespace ConstantManager.Exceptions
{
    public class PedidoExceptionConstant
    {
        public const string OPERACAO_OBRIGATORIO = "Operação é obrigatório";
        public const string FORNECEDOR_OBRIGATORIO = "Fornecedor para o pedido é obrigatório";
        public const string NAO_PERMITE_PEDIDO_PRODUCAO = "Não é possível fazer pedidos para produto com composição.";
        /// <summary>
        /// This message and the next are mirror images: a per-branch movement cannot join a grouped
        /// order, and a grouped movement cannot join a per-branch order.
        /// </summary>
        public const string MOVIMENTO_FILIAL_EM_PEDIDO_AGRUPADO = "Movimento criado Por Filial não pode ser adicionado num pedido Agrupado.";
        public const string MOVIMENTO_AGRUPADO_EM_PEDIDO_POR_FILIAL = "Movimento criado como Agrupado não pode ser adicionado num pedido Por Filial.";
        public const string JA_ADICIONADO_MOVIMENTO_FILIAL = "Já foi adicionado um movimento para essa filial.";
        public const string OPERACAO_DIFERE_PEDIDO = "Operação do movimento difere do pedido";
        public const string FORNECEDOR_DIFERENTE_PEDIDO = "Fornecedor do movimento difere do pedido";
        public const string SEQUENCIA_JA_ADICIONADA_NA_LISTA = "Sequência já foi adicionada na lista.";
        public const string MOVIMENTO_NAO_E_PEDIDO = "O movimento selecionado não é um pedido de compra";
        public const string NaoPermitePedidoDeGradeNessaTela = "No momento o sistema não permite, nessa tela, fazer pedido de item do tipo grade.";
        public const string NaoPermitirAdicionarProdutosDuplicados = "O produto selecionado já foi adicionado na grid.";
        public const string TipoDePedidoObrigatorio = "Tipo de pedido é obrigatório";
        /// <summary>
        /// The limit of 20 lives only in this text, as does the one in MaximoTabelasPreco. No
        /// numeric constant here carries it, so changing a limit means editing the matching string
        /// by hand.
        /// </summary>
        public const string MaximoFiliaisPedido = "Um máximo de 20 filiais podem ser configuradas ao mesmo tempo";
        public const string MaximoTabelasPreco = "Um máximo de 20 tabelas de preço podem ser configuradas ao mesmo tempo";
    }
}
