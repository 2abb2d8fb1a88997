/*
 * Lists the kinds of API request in two naming styles, upper snake case and Pascal case, which are
 * used exactly as written.
 */
namespace ApiDroid
{
    public enum RequestType
    {
        /// <summary>
        /// No values are assigned, so numbering follows declaration order from 0: LIST_GARCONS is 0
        /// and START_LOGIN is 1. Inserting or reordering members shifts every later value. New
        /// members therefore belong at the end if these numbers are ever stored or compared.
        /// </summary>
        LIST_GARCONS, START_LOGIN, LISTA_MESAS, LISTA_COMANDAS_ASSOCIADAS, MOVIMENTO_ABERTO_BY_MESA_E_FILIAL, MOVIMENTO_BY_IDE, LIST_CLASSE, LIST_SUBCLASSE,
        LIST_GRUPO, LIST_FAMILIA, LIST_PRODUTO, GET_CLASS_MERCAD, LANCAR_PRIMEIRO_ITEM, LANCAR_DEMAIS_ITENS, GET_MOVIMENTO_PRODUTO, LIST_ADICIONAIS_BY_PRODUTO,
        VALID_INCLUIR_ADICIONAL, INCLUIR_ADICIONAL, CANCELAR_ITEM, GET_MESA_BY_NUMERO, REMOVER_ADICIONAL, IMPRIME_ITEM_APOS_SELECAO, IMPRIME_ITENS_APOS_SAIR_DA_MESA,
        SET_MESA_CONFERENCIA, CONNECT_COMANDA_MESA, DISCONNECT_COMANDA_MESA, ListCombinadosByProduto, IncluirCombinado, PrintMessagemCozinha, ListAreasImpressao,
        IncluirObsItem, ListProdutoByNomeProduto, CancelaConferencia, ListClienteByNome, ChangeClienteMovimento, GetMovimentoBySequencia, InformarQtdePessoasNaMesa, InformarQtdePessoasNaMesaAndSetConferencia,
        PrintConferencia, ConfirmarChamadaGarcom, JuntarMesa, ListFormasPagamentoForRecebimento, AddFinanceiro, ListRecebimentos, EfetivaSaida, ListResumoPagamentoParcelado,
        ListEntradasForRecebimento, ListContaBancaria, ListFormaPagamentoParcela, ListAdministradoraCartao, ListCarteira, RemoveMovimentoFinanceiroByIde, GetMovimentoFinanceiroByIde,
        PrintResumoStonePos, CheckPermissaoToCancelFinanceiro, VerificaCaixaIsAberto, ValidPagamento, PermiteAcessarMenuAdministrativo, DesefetivaMovimento, ListMovimentos, TotalizaMovimento,
        VerificaPermissaoDesefetivacao, PermiteReceberVendas, EnviaNfce, ImprimeNfce, CancelaNfce, AbrirMesaComanda, InformarApelidoComanda, FecharMesaComanda, GetEndereco, GetCliente, RepetirItem,
        AlterarQtdeProduto, ImportaPedido, AtrelaClienteComanda
    }
}
