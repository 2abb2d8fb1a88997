/*
 * Messages for ticket printing. They cover a missing or unselected printer and layout, and print
 * failures for the ticket and several receipts. They also cover unreadable configuration and page
 * or line dimensions that must be set before printing.
 */
namespace ConstantManager.Exceptions
{
    public class TicketExceptionConstant
    {
        public const string IMPRESSORA_TICKET_NAO_CONFIGURADA = "Não existe impressora configurada para impressão de Ticket";
        public const string IMPRESSORA_ERRO_IMPRIMIR = "Erro ao imprimir este ticket. Verifique a impressora.";
        public const string SELECIONE_IMPRESSORA = "Selecione uma impressora";
        public const string SELECIONE_LAYOUT_TICKET = "Selecione um layout de ticket!";
        public const string TICKET_SEM_DADOS_GERAL = "Impossível imprimir, Ticket mal configurado!";
        /// <summary>
        /// The credit, reversal and withdrawal receipts each have their own failure text, so the
        /// message names which receipt could not be printed.
        /// </summary>
        public const string IMPOSSIVEL_IMPRIMIR_COMPROVANTE = "Não foi possível imprimir o comprovante de credito";
        public const string ErroImpressaoEstorno = "Não foi possível imprimir o comprovante de estorno de financeiro conta";
        public const string ImpossivelImprimirComprovanteRetirada = "Não foi possível imprimir o comprovante de retirada";
        public const string ImpossivelCarregarTicketConfig = "Não foi possível carregar as configurações do Ticket";
        public const string LarguraNaoConfigurada = "Largura da linha do Ticket não configurada.";
        public const string TamanhoFonteNaoConfigurado = "Tamanho da fonte do Ticket não configurado.";
        /// <summary>
        /// Page height is required only for the paged ticket mode, while the page width on the next
        /// line carries no such condition.
        /// </summary>
        public const string AlturaPaginaObrigatorio = "Altura da pagina é obrigatório para Ticket Paginado.";
        public const string LarguraPaginaObrigatorio = "Largura da pagina é obrigatório.";
        public const string OperacaoNaoPermiteImpressao = "Essa operação não permite a impressão de Ticket.";
    }
}
