/*
 * Messages about how an operation is set up and whether it allows a given action. They cover
 * changing an already completed operation, financial movement, stock write-off modes, issuing
 * NF-e, NFC-e or CF-e, and service orders. Each is a public const string copied into callers at
 * compile time, so a text edit needs those callers rebuilt.
 */
namespace ConstantManager.Exceptions
{
    public class OperacaoExceptionConstant
    {
        public const string OPERACAO_NAO_ENCONTRADA = "Não foi possível identificar a operação selecionada.";
        public const string OPERACAO_EFETIVADA = "Operação já efetivada, não é possível alterar";
        
        public const string LAYOUT_TICKET_OBRIGATORIO = "Selecione um layout para impressão de ticket.";
        public const string LAYOUT_TICKET_OS_OBRIGATORIO = "Selecione um layout para impressão de O.S.";
        public const string OPERACAO_TROCA_NAO_CONFIGURADA = "Operação de devolução não configurada";
        public const string OperacaoNaoPermiteFinanceiro = "Operação não permite movimentação financeira";
        /// <summary>
        /// Only two operation types are named as valid: Entrada and Saída.
        /// </summary>
        public const string TIPO_OPERACAO = "Tipo de operação deve ser Entrada ou Saída.";

        /// <summary>
        /// Spans two source lines but is a single string, and it names the option the user must
        /// untick.
        /// </summary>
        public const string LICENCA_BRIDGE =
            "Não existem licenças de Bridge - Vendedor Externo cadastrada na filial. Desmarque a opção de liberar movimento no Bridge.";

        /// <summary>
        /// Partial write-off is tied to operations that move stock, so an operation that leaves
        /// stock alone gets this text when partial write-off is asked for.
        /// </summary>
        public const string BAIXA_PARCIAL = "Só é permitido baixa parcial para operações que movimentam estoque";
        public const string TIPO_BAIXA_ESTOQUE = "Selecione um tipo de baixa de estoque válido.";
        /// <summary>
        /// Rules out financial movement for the reservation-return kind;
        /// NaoPermiteFinanceiroConfirmarManual below rules it out when stock write-off is set to
        /// manual confirmation.
        /// </summary>
        public const string RETORNO_RESERVA = "A operação de retorno de reserva não pode ter movimento financeiro.";

        public const string NecessarioOperacaoSaida = "É necessário informar uma operação de saída.";
        public const string OperacaoSemFinanceiroComBaixaEstoqueReceber = "Operação sem financeiro e com baixa de estoque ao receber.";
        public const string OperacaoNaoPermitieBaixaDeEstoque = "A operação selecionada não permite baixa de estoque parcial";
        public const string NaoPermiteFinanceiroConfirmarManual = "Operação não pode ter financeiro com a baixa de estoque marcada como confirmar manual";
        public const string SelecioneOperacao = "Selecione uma operação";
        public const string NaoPermiteEmissaoNfce = "Operação não permite a emissão de NFC-e";
        public const string NaoPermiteEmissaoNfe = "Operação não permite a emissão de NF-e";
        public const string NaoPermiteEmissaoCfe = "Operação não permite a emissão de CF-e";
        public const string MovimentoNaoPossuiAberturaOS = "Operação do movimento não permite abertura de OS";
        public const string NaoPossuiTipoOrdemServico = "A operação selecionada não é de ordem de serviço";
        public const string BloqueadoParaMovimentosGeradorPorOrdemServico = "Operação bloqueada para movimentos gerados anteriormente por ordens de serviço";
        public const string NecessarioOperacaoGerarNfProdutos = "É necessário informar uma operação para gerar NF dos produtos do movimento (Ordem serviço/Configurar)";
        /// <summary>
        /// Backslash-escaped quotes put literal double quotes around Serviço. This message and the
        /// next state opposite product-type conditions: one excludes service items and the other
        /// requires them.
        /// </summary>
        public const string NaoPermiteGerarNfComProdutoTipoServico = "Só é possível gerar movimento para emissão de NF de produtos que não sejam do tipo \"Serviço\"";
        public const string NaoPermiteGerarNfSemProdutoTipoServico = "Só é possível gerar movimento para emissão de NF de produtos que sejam do tipo \"Serviço\"";
    }
}
