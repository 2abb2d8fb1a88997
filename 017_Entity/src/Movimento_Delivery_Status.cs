/*
 * Models the delivery state of one Movimento as an integer status code with its timestamps, flags
 * and linked Movimento. Enums name the codes for status, screen filters, query filters and tiles.
 * Status_Delivery stores the raw int, and each is* predicate compares it with the integer form of
 * one DELIVERY_STATUS member. A code that no member names therefore makes all of them false.
 * acknowledgmetIfoodWaiting builds on those predicates to turn the current status into a
 * TIPO_EVENTO code, falling back to None.
 */
using System;
using System.ComponentModel;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Movimento_Delivery_Status
    {
        /// <summary>
        /// Many names here are aliases of a canonical member, and each alias carries the same
        /// Description as the member it points to. Reflection on a shared value such as 1 may
        /// return any of its names (PREPARACAO, Conferencia, ACEITO, CONFIRMADO), so the
        /// description stays the same whichever name is picked. Aliases may refer to members
        /// declared further down because C# resolves enum initializers by name, not by position.
        /// </summary>
        public enum DELIVERY_STATUS
        {
            // The names callers also use for these values.
            [Description("Aguardando entregador")]
            AguardandoEntrega = AguardandoEntregador,
            [Description("Cancelado")]
            Cancelada = CANCELADO,
            [Description("Em preparação")]
            Conferencia = PREPARACAO,
            [Description("Saiu para entrega")]
            Entregando = SAIU_PARA_ENTREGA,
            [Description("Baixa delivery")]
            Entregue = BAIXA,
            [Description("Baixa delivery")]
            Finalizada = BAIXA,
            [Description("Cancelado")]
            NaoEntregue = CANCELADO,
            [Description("Sem Delivery")]
            MesaLibreParaUso = SEM_DELIVERY,
            [Description("Sem Delivery")]
            NV = SEM_DELIVERY,
            [System.ComponentModel.Description("PAGAMENTO_EM_DINHEIRO")]
            PAGAMENTO_EM_DINHEIRO = 1000,
            [System.ComponentModel.Description("PAGAMENTO_PENDENTE")]
            PAGAMENTO_PENDENTE = 1001,
            [System.ComponentModel.Description("PAGAMENTO_REALIZADO")]
            PAGAMENTO_REALIZADO = 1002,
            [Description("Sem Delivery")]
            SEM_DELIVERY = 0,
            [Description("Em preparação")]
            PREPARACAO,
            [Description("Pronto para entrega")]
            PRONTO_PARA_ENTREGA,
            [Description("Saiu para entrega")]
            SAIU_PARA_ENTREGA,
            [Description("Baixa delivery")]
            BAIXA,
            [Description("Cancelado")]
            CANCELADO,
            [Description("Pendente")]
            AGUARDANDO_CONFIRMACAO,
            [Description("Pendente cancelar")]
            AGUARDANDO_CANCELAMENTO,
            [Description("Solicitando cancelar")]
            SOLICITANDO_CANCELAMENTO,
            [Description("Falha cancelamento")]
            FALHA_CANCELAMENTO,
            [Description("Solicitado cancelar")]
            SOLICITADO_CANCELAMENTO_CLIENTE,
            [Description("Cancelamento aceito")]
            ACEITO_CANCELAMENTO_CLIENTE,
            [Description("Cancelamento recusado")]
            RECUSADO_CANCELAMENTO_CLIENTE,
            [Description("Aguardando retirada")]
            AGUARDANDO_RETIRADA,
            [Description("Cancelamento solicitado")]
            CancelamentoSolicitado,
            [Description("Aguardando entregador")]
            AguardandoEntregador,
            [Description("Alteração end. pendente")]
            AlteracaoEnderecoPendente,
            [Description("Solicitando can. entregador")]
            AguardandoCancelamentoEntregador,
            [Description("Importação TelriBex")]
            ImportacaoPedidoMesaTelriBex,
            /// <summary>
            /// From here on every member except SELECIONADO is an alias, so a new state belongs
            /// right after ImportacaoPedidoMesaTelriBex. Inserting one earlier in the implicit run
            /// would shift every later value and change what already stored codes mean.
            /// </summary>
            [System.ComponentModel.Description("Pronto para entrega")] CONFIRMAR = PRONTO_PARA_ENTREGA,
            [System.ComponentModel.Description("Solicitando cancelar")] CANCELANDO = SOLICITANDO_CANCELAMENTO,
            /// <summary>
            /// SELECIONADO is the only member with neither a Description nor an alias target; 1003
            /// places it beside the payment codes, outside the 0 to 18 sequence.
            /// </summary>
            SELECIONADO = 1003,
            [System.ComponentModel.Description("Baixa delivery")] BAIXAR = BAIXA,
            [System.ComponentModel.Description("Aguardando entregador")] AGUARDANDO_ENTREGA_LOTE = AguardandoEntregador,
            [System.ComponentModel.Description("Saiu para entrega")] CONFIRMAR_SAIDA = SAIU_PARA_ENTREGA,
            [System.ComponentModel.Description("Em preparação")] PREPARANDO = PREPARACAO,
            [System.ComponentModel.Description("Cancelado")] CANCELAR = CANCELADO,
            [System.ComponentModel.Description("Aguardando entregador")] AGUARDANDO_CONFIMACAO_ENTREGADOR = AguardandoEntregador,
            [System.ComponentModel.Description("Aguardando retirada")] RETIRADA = AGUARDANDO_RETIRADA,
            [System.ComponentModel.Description("Solicitando can. entregador")] CANCELANDO_SOLICITACAO_ENTREGADOR = AguardandoCancelamentoEntregador,
            [System.ComponentModel.Description("Em preparação")] ACEITO = PREPARACAO,
            [System.ComponentModel.Description("Saiu para entrega")] EM_ENTREGA = SAIU_PARA_ENTREGA,
            [System.ComponentModel.Description("Pendente")] ENVIADO_IFOOD = AGUARDANDO_CONFIRMACAO,
            [System.ComponentModel.Description("Solicitando cancelar")] SOLICITADO_CANCELAMENTO_IFOOD = SOLICITANDO_CANCELAMENTO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Aguardando entregador")] AGUARDANDO_ENTREGADOR = AguardandoEntregador,
            [System.ComponentModel.Description("Em preparação")] CONFIRMADO = PREPARACAO,
            [System.ComponentModel.Description("Em preparação")] INICIADO = PREPARACAO,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("Baixa delivery")] SALVO = BAIXA,
            [System.ComponentModel.Description("Em preparação")] EM_PREPARACAO = PREPARACAO,
            [System.ComponentModel.Description("Em preparação")] EM_PREPARO = PREPARACAO,
            [System.ComponentModel.Description("Saiu para entrega")] ENVIADO = SAIU_PARA_ENTREGA,
            [System.ComponentModel.Description("Pronto para entrega")] PRONTO = PRONTO_PARA_ENTREGA,
            [System.ComponentModel.Description("Pronto para entrega")] PRONTO_PRA_ENTREGA = PRONTO_PARA_ENTREGA,
            [System.ComponentModel.Description("Saiu para entrega")] SAIUU_PARA_ENTREGA = SAIU_PARA_ENTREGA
        }

        /// <summary>
        /// Screen filter values run from 0 to 8, and the later names are aliases. For example,
        /// EM_ANDAMENTO and EM_PREPARO both equal PREPARACAO (1), and PRONTO_PARA_ENTREGA equals
        /// PRONTOS (2).
        /// </summary>
        public enum FILTRO_UI
        {
            TODOS = 0,
            PREPARACAO = 1,
            PRONTOS = 2,
            ENTREGA = 3,
            BAIXADOS = 4,
            CANCELADOS = 5,
            CONFIRMACAO = 6,
            CANCELAMENTO = 7,
            EM_ANDAMENTO = PREPARACAO,
            EM_ENTREGA = ENTREGA,
            FINALIZADOS = BAIXADOS,
            AGUARDANDO_CONFIRMACAO = CONFIRMACAO,
            AGUARDANDO_CANCELAMENTO = CANCELAMENTO,
            // The names the Estoque screens use for the same values.
            // The names the Gourmet's callers use
            PEDIDOS_SALVOS = 8,
            EM_PREPARO = PREPARACAO,
            PEDIDOS_CANCELADOS = CANCELADOS,
            PRONTO_PARA_ENTREGA = PRONTOS,
            SAIUU_PARA_ENTREGA = ENTREGA
        }
        /// <summary>
        /// Tile labels are numbered 0 to 2. This AguardandoEntregador is 2, not the 15 of
        /// DELIVERY_STATUS.AguardandoEntregador, so casting between the two enums does not carry a
        /// state across.
        /// </summary>
        public enum DELIVERY_STATUS_FOR_TILE
        {
            [Description("DISPONÍVEL")]
            DISPONIVEL,
            [Description("EM TRÂNSITO")]
            TRANSITO,
            [Description("AGUARDANDO SAÍDA")]
            AguardandoEntregador
        }
        public enum FILTRO_QUERY
        {
            NONE,
            TODOS,
            TODOS_E_BAIXADOS,
            TODOS_E_CANCELADOS,
            /// <summary>Orders still being handled (not finished nor cancelled).</summary>
            PedidosEmAberto,
            PENDENTE,
            CANCELADO,
            FINALIZADOS,
            TODOS_PEDIDOS,
            CANCELADOS = CANCELADO,
            BAIXADOS = FINALIZADOS,
            SALVOS = FINALIZADOS
        }

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        /// <summary>
        /// Raw DELIVERY_STATUS code kept as an int, so any integer can be stored, including values
        /// that no member names.
        /// </summary>
        public int Status_Delivery { get; set; }
        public DateTime Data { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool PendenteIfood { get; set; }
        public int CodigoTelriBex { get; set; }
        /// <summary>
        /// Starts every instance with empty Guids, zero codes, the value of Tool.getDefaultDateTime
        /// for both timestamps and a fresh Movimento, so Movimento is non-null right after
        /// construction.
        /// </summary>
        public Movimento_Delivery_Status()
        {
            Ide = Guid.Empty;
            Movimento__Ide = Guid.Empty;
            Status_Delivery = CodigoTelriBex = 0;
            Data = Data_Alteracao = Tool.getDefaultDateTime();
            Status = 0;
            PendenteIfood = false;
            Movimento = new Movimento();
        }
        public Movimento Movimento { get; set; }
        /// <summary>
        /// Each predicate tests one canonical value, and aliases need no predicate of their own.
        /// For example, isBaixado is true whether the status was stored as Entregue, Finalizada or
        /// SALVO, because all of them equal 4.
        /// </summary>
        public bool isPreparacao() => Status_Delivery.Equals(DELIVERY_STATUS.PREPARACAO.toInt());
        public bool isProntoPraEntrega() => Status_Delivery.Equals(DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt());
        public bool isAguardandoRetirada() => Status_Delivery.Equals(DELIVERY_STATUS.AGUARDANDO_RETIRADA.toInt());
        public bool isSaiuPraEntrega() => Status_Delivery.Equals(DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt());
        public bool isBaixado() => Status_Delivery.Equals(DELIVERY_STATUS.BAIXA.toInt());
        public bool isCancelado() => Status_Delivery.Equals(DELIVERY_STATUS.CANCELADO.toInt());
        public bool isAguardandoConfirmacao() => Status_Delivery.Equals(DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO.toInt());
        public bool isAguardandoCancelamento() => Status_Delivery.Equals(DELIVERY_STATUS.AGUARDANDO_CANCELAMENTO.toInt());
        public bool isSolicitandoCancelamento() => Status_Delivery.Equals(DELIVERY_STATUS.SOLICITANDO_CANCELAMENTO.toInt());
        public bool isImportacaoTelriBex() => Status_Delivery.Equals(DELIVERY_STATUS.ImportacaoPedidoMesaTelriBex.toInt());

        /// <summary>
        /// Maps the current status to a TIPO_EVENTO code and returns it as an int. The values
        /// tested (1, 3, 13 and 8) are distinct, so at most one branch can match and the order of
        /// the tests does not change the result. For example, Status_Delivery 3 (SAIU_PARA_ENTREGA)
        /// yields Dispatched, while 2 (PRONTO_PARA_ENTREGA) or 5 (CANCELADO) reaches the final else
        /// and yields None.
        /// </summary>
        public int acknowledgmetIfoodWaiting()
        {
            if (isPreparacao())
                return TIPO_EVENTO.Confirmed.toInt();
            else if (isSaiuPraEntrega())
                return TIPO_EVENTO.Dispatched.toInt();
            else if (isAguardandoRetirada())
                return TIPO_EVENTO.ReadyToPickup.toInt();
            else if (isSolicitandoCancelamento())
                return TIPO_EVENTO.CancellationRequested.toInt();
            else
                return TIPO_EVENTO.None.toInt();
        }
    }
}
