/*
 * Provides the Portuguese messages for the Ccm Pedido integration. They cover a run already in
 * progress, a missing serial or token, the stated interval limits, and a required seller,
 * operation and price table. They also cover order problems such as no products, zero prices, an
 * unknown payment method or a total below one cent. Every member here has a same-named member in
 * TelriBexExceptionConstant, and the texts differ only in the integration name, in three of them.
 */
namespace ConstantManager.Exceptions
{
    /// <summary>
    /// A copy of the TelriBex texts with the integration name swapped for Ccm Pedido.
    /// </summary>
    public class CcmPedidoExceptionConstant
    {
        public const string CYDARO_CCM_PEDIDO_EM_EXECUCAO = "Uma cydaro do Ccm Pedido já está em execução no momento.";
        public const string NAO_ENCONTRAMOS_SERIAL = "Não foi encontrado serial para o módulo do Ccm Pedido, verifique!";
        public const string STATUS_UNAUTHORIZED = "Sem permissão para acessar recurso.";
        /// <summary>
        /// States a ceiling of 30 seconds. With the next member ('superior a 0') the stated range
        /// is above 0 and up to 30 seconds, so 0 itself is excluded.
        /// </summary>
        public const string INTERVALO_CCM_PEDIDO_SUPERIOR = "O intervalor está acima do permitido de 30 segundos.";
        public const string INTERVALO_CCM_PEDIDO_INFERIOR = "O intervalo deve ser superior a 0 segundos.";
        public const string TOKEN_INDISPONIVEL = "Deve configurar um Token válido.";
        public const string TOKEN_INVALIDO = "Token inválido!";
        public const string VENDEDOR_OBRIGATORIO = "É obrigatório informar um vendedor!";
        public const string OPERACAO_OBRIGATORIO = "É obrigatório informar uma operação!";
        public const string TABELA_OBRIGATORIO = "É obrigatório informar uma tabela de preço!";
        public const string SYNC_CCM_PEDIDO_MODO_BRIDGE = "Não é possível sincronizar o Ccm Pedido em micros com o bridge ativo.";
        public const string SEM_FORMA_PARA_CREDITO_CLIENTE_CONFIGURADA = "Sem forma para recebimento em crédito de cliente configurada.";
        /// <summary>
        /// Ends with a colon and no trailing space, so it reads as a prefix for an order identifier
        /// that is concatenated after it.
        /// </summary>
        public const string SEM_PRODUTO_ADICIONADO = "Não foi adicionado nenhum produto no pedido:";
        public const string PRODUTO_NAO_LOCALIZADO = "Erro: produto não localizado.";
        public const string VALOR_PRODUTO_ZERO = "O valor final do produto não pode ser igual a zero.";
        public const string NAO_ENCONTRADA_FORMA_PAGAMENTO = "A forma de pagamento solicitada não foi encontrada.";
        public const string PRODUTO_PARTES_NAO_CONFIGURADO = "O produto partes não foi configurado.";
        /// <summary>
        /// The floor 0,01 uses a comma as the decimal separator, so a total of 0 or any negative
        /// total falls below it, which matches the member name.
        /// </summary>
        public const string TotalPedidoNaoPodeSerNegativoOuZero = "Total pedido não pode ser menor que 0,01";
    }
}
