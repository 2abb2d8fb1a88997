/*
 * Defines the Portuguese messages for delivery handling. They cover marking an order for delivery,
 * status changes for orders from an external ordering platform, the delivery fee, customer 1
 * rules, courier requests, tracking and delivery codes, and lot assignment. Several texts together
 * state a status flow. Waiting orders may move to 'Em preparação' or 'Solicitando cancelar'.
 * Pickup orders in preparation may move only to 'Pronto para retirada'. Orders out for delivery or
 * awaiting pickup may only be settled or cancelled.
 */
namespace ConstantManager.Exceptions
{
    public class DeliveryExceptionConstant
    {
        public const string DELIVERY_DESATIVADO = "Delivery não está ativo.";
        /// <summary>
        /// NAO_MARCADO_COMO_DELIVERY and PEDIDO_MARCADO_DELIVERY have the same text except for the
        /// trailing period.
        /// </summary>
        public const string NAO_MARCADO_COMO_DELIVERY = "O pedido não está marcado para delivery.";
        public const string JA_CANCELADO = "Delivery já cancelado.";
        public const string JA_BAIXADO = "Delivery já baixado.";
        /// <summary>
        /// Refers to an order that is still open for editing and not yet finalized, whose delivery
        /// status may not change.
        /// </summary>
        public const string MOVIMENTO_NAO_EFETIVADO_CARREGADO = "Não é possível alterar o delivery status de um pedido em modo de edição.";
        public const string DELIVERY_MOVIMENTO_CANCELADO_OU_BAIXADO = "Não é possível atribuir delivery para pedidos com o delivery cancelado ou baixado.";
        /// <summary>
        /// Uses escaped double quotes (\") so that the status names appear in quotes to the user.
        /// </summary>
        public const string PEDIDO_IFOOD_ESPERA_PREPARACAO = "Pedidos Ifood em espera devem ser colocados no status de \"Em preparação\" ou \"Solicitando cancelar\".";
        public const string PEDIDO_IFOOD_SOLICITAR_CANCELAMENTO = "Somente pedidos Ifood devem ser colocados no status de \"Solicitando cancelar\".";
        public const string PEDIDO_AGUARDANDO_CANCELAMENTO = "Pedidos do Ifood aguardando cancelamento só podem ser cancelados.";
        public const string PEDIDO_SOLICITANDO_CANCELAMENTO = "Pedidos do Ifood solicitando cancelamento não podem ter seu status alterado.";
        public const string ALTERAR_STATUS_AGUARDANDO_RETIRADA = "Pedidos do Ifood aguardando retirada só podem ser baixados ou cancelados.";
        public const string EM_PREPARACAO_PARA_RETIRADA = "Pedidos do Ifood para retirada que estão em preparação só podem ser colocados em \"Pronto para retirada\".";
        public const string ALTERAR_STATUS_SAIU_ENTREGA = "Pedidos do Ifood que sairam para entrega ou estão aguardando retirada só podem ser baixados ou cancelados.";
        /// <summary>
        /// Settlement is stated as allowed only from 'Aguardando retirada' or 'Saiu para entrega',
        /// which matches the two texts above it.
        /// </summary>
        public const string DAR_BAIXA_EM_IFOOD = "Só é possivel dar baixa em pedidos do Ifood que estejam como \"Aguardando retirada\" ou \"Saiu para entrega\".";
        public const string SEM_IDENTIFICADOR_DE_ENTREGA = "Não foi informado o identificador da entrega para os movimentos.";
        public const string PEDIDO_MARCADO_DELIVERY = "O pedido não está marcado para delivery";
        public const string TAXA_DELIVERY_ZERADA = "Taxa de delivery já está zerada";
        public const string SEM_ITEM_PARA_DELIVERY = "Antes de marcar o movimento como delivery é necessário lançar ao menos um produto";
        public const string NAO_PERMITE_DELIVERY_GOURMET_TIPO_LANCAMENTO = "Terminal tipo lançamento não permite Delivery";
        public const string NaoPermiteDefinirDeliveryNoDesmembramento = "Não permite definir Delivery durante o desmebramento de mesa.";
        public const string NaoPermiteDarBaixaSemDespachar = "Usuário não tem permissão para dar baixa sem antes despachar o pedido.";
        public const string TaxaEntregaNaoInformada = "Preencha um valor para a taxa de entrega.";
        /// <summary>
        /// Refers to customer code 1 by its label 'Consumidor'. The next member states the same
        /// rule from the other direction.
        /// </summary>
        public const string ImpossivelDefinirDeliveryParaConsumidor = "Não é possível definir delivery para cliente 1 - Consumidor";
        public const string ImpossivelDefinirConsumidorParaDelivery = "Não é possível definir cliente 1 - Consumidor para movimento delivery";
        public const string PedidoNaoPossuiEntregador = "Este pedido não possui entregador solicitado";
        public const string EntregadorAlocado = "Entregador já foi alocado para este pedido";
        public const string TrackingUrlVazio = "Este movimento não possui link de rastreio";
        public const string MovimentoSemEnderecoPendente = "Movimento não possui alteração de endereço pendente";
        public const string NaoPermiteSolicitarEntregador = "Não permite solicitar entregador sem o pedido estar efetivado.";
        public const string MovimentoSemSolicitacaoEntregador = "Está função só está disponivel para pedidos que estão aguardando entregador";
        public const string PedidoAguardandoEntregador = "O pedido já está aguardando o entregador";
        public const string CodigoEntregaVazio = "Este movimento não possui codigo de entrega";
        public const string PedidoAtreladoLote = "Este pedido já foi alocado para um lote";
        /// <summary>
        /// States that lot and courier cannot both be chosen for this operation, whereas
        /// SelecioneEntregadorLote asks for both, so the two texts apply to different operations.
        /// </summary>
        public const string EntregadorOuLote = "Não é possível selecionar lote e entregador simultaneamente para esta operação";
        public const string SomenteSelecionePedidos = "Somente selecione pedidos para criar lote";
        public const string SelecioneEntregadorLote = "Selecione um entregador e um lote para esta operação";
    }
}
