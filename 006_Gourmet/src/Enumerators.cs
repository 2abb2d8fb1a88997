/*
 * Enumerations for the Gourmet screens: how a table or courier is being selected, which button set
 * a view shows, which kind of screen is open, and which delivery status change is requested. The
 * table-selection modes start at 1, so the default value 0 names none of them.
 */
namespace Gourmet
{
    public enum MODO_SELECAO_MESA
    {
        MOVER_ITENS = 1,
        MESCLAR_MESAS = 2,
        ASSOCIAR_MESA = 3,
        ASSOCIAR_ENTREGADOR = 4,
        ASSOCIAR_ENTREGADOR_GERENCIAMENTO = 5,
        ASSOCIAR_ENTREGADOR_PEDIDO = 6,
        ASSOCIAR_ENTREGADOR_NOVO_PEDIDO = 7,
    }

    public enum COMPORTAMENTO_BOTOES
    {
        SOMENTE_BOTOES_SAIR = 0,
        MESA_SEM_ITENS = 1,
        MESA_COM_ITENS = 2,
        MESA_EM_CONFERENCIA = 3,
        RECEBIMENTO = 4,
        DESMEMBRAMENTO_MESA = 5,
        MOVIMENTO_EFETIVADO = 6,
        MESA_COM_ITENS_BTN_VOLTAR = 7,
        MESA_ASSOCIADA = 8,
        SELECIONAR_MESA = 9,
        HISTORICO_PEDIDOS_CLIENTE = 10,
        PEDIDOS_EM_ESPERA = 11,
        SELECIONAR_ENTREGADOR = 12,
        LISTA_PEDIDOS_DO_ENTREGADOR = 13,
        LISTA_ITENS_DO_DELIVERY = 14,
        GERENCIAR_DELIVERY = 15,
        SELECIONAR_ENTREGADOR_SEM_FILTROS = 16,
        CHANGE_STATUS_DELIVERY = 17,
        SELECIONAR_MESA_COM_COMANDAS = 18,
        /// <summary>
        /// Alias that shares value 13 with LISTA_PEDIDOS_DO_ENTREGADOR. Two case labels for these
        /// names in one switch will not compile, and turning 13 back into a name may give either
        /// one.
        /// </summary>
        ENTREGADOR_PEDIDOS = LISTA_PEDIDOS_DO_ENTREGADOR,
    }

    public enum COMPORTAMENTO_TELA
    {
        MESA = 0,
        PEDIDO = 1,
        PEDIDOS_EM_ESPERA = 2,
        DELIVERYS_EM_ANDAMENTO = 3,
        ENTREGADOR = 4,
    }

    public enum DELIVERY_CHANGE_STATUS
    {
        NONE = 0,
        PRONTO_PRA_ENTREGA = 1,
        BAIXA = 2,
    }
}
