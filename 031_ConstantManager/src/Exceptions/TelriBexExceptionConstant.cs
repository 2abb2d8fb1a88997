/*
 * Supplies the Portuguese messages for the TelriBex integration. They cover a run already in
 * progress, and a missing serial, token, seller, operation or price table. They also cover sync
 * blocked while Bridge is active, and order-import problems such as missing products, zero values,
 * an unknown payment method, a missing PDV code, an empty order number or an order that was
 * already imported.
 */
namespace ConstantManager.Exceptions
{
    /// <summary>
    /// User-facing texts for the TelriBex integration. Several texts are identical to those in
    /// CcmPedidoExceptionConstant, so edit both when changing wording.
    /// </summary>
    public class TelriBexExceptionConstant
    {
        public const string CYDARO_TELRIBEX_EM_EXECUCAO = "Uma cydaro do TelriBex já está em execução no momento.";
        public const string NAO_ENCONTRAMOS_SERIAL = "Não foi encontrado serial para o módulo do TelriBex, verifique!";
        public const string STATUS_UNAUTHORIZED = "Sem permissão para acessar recurso.";
        /// <summary>
        /// States a ceiling of 30 seconds. With the next member the stated range is above 0 and up
        /// to 30 seconds.
        /// </summary>
        public const string INTERVALO_TELRIBEX_SUPERIOR = "O intervalor está acima do permitido de 30 segundos.";
        public const string INTERVALO_TELRIBEX_INFERIOR = "O intervalo deve ser superior a 0 segundos.";
        public const string TOKEN_INDISPONIVEL = "Deve configurar um Token válido.";
        public const string TOKEN_INVALIDO = "Token inválido!";
        public const string VENDEDOR_OBRIGATORIO = "É obrigatório informar um vendedor!";
        public const string OPERACAO_OBRIGATORIO = "É obrigatório informar uma operação!";
        public const string TABELA_OBRIGATORIO = "É obrigatório informar uma tabela de preço!";
        public const string SYNC_TELRIBEX_MODO_BRIDGE = "Não é possível sincronizar o TelriBex em micros com o bridge ativo.";
        public const string SEM_FORMA_PARA_CREDITO_CLIENTE_CONFIGURADA = "Sem forma para recebimento em crédito de cliente configurada.";
        public const string SEM_PRODUTO_ADICIONADO = "Não foi adicionado nenhum produto no pedido:";
        public const string PRODUTO_NAO_LOCALIZADO = "Erro: produto não localizado.";
        public const string VALOR_PRODUTO_ZERO = "O valor final do produto não pode ser igual a zero.";
        public const string NAO_ENCONTRADA_FORMA_PAGAMENTO = "A forma de pagamento solicitada não foi encontrada.";
        public const string PRODUTO_PARTES_NAO_CONFIGURADO = "O produto partes não foi configurado.";
        /// <summary>
        /// The floor 0,01 uses a comma as the decimal separator, so a total of 0 or any negative
        /// total falls below it.
        /// </summary>
        public const string TotalPedidoNaoPodeSerNegativoOuZero = "Total pedido não pode ser menor que 0,01";
        /// <summary>
        /// This member and the four after it have no counterpart in CcmPedidoExceptionConstant.
        /// ProdutoNaoEncontrado reports a missing product in words that differ from
        /// PRODUTO_NAO_LOCALIZADO.
        /// </summary>
        public const string CodigoPdvZerado = "O produto não possui um código PDV";
        public const string ProdutoNaoEncontrado = "Produto não encontrado";
        public const string PedidoJaImportado = "Este pedido já foi importado";
        public const string NumeroPedidoVazio = "É necessário informar o número do pedido";
        public const string ConfiguracaoIncompleta = "A configuração do TelriBex está incompleta";
    }
}
