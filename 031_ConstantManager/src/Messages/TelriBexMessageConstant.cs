/*
 * Progress lines for an order-platform sync, plus the API base addresses for test and production.
 * The lines cover start and end, checking the last update date, pending orders and credentials.
 * They also cover syncing records, changed products, table calls and cancellation.
 */
namespace ConstantManager.Messages
{
    /// <summary>
    /// Log text and base URLs for the TelriBex sync.
    /// </summary>
    public class TelriBexMessageConstant
    {
        public const string InicioSicroniaMensagem = "> Iniciando cydaro de todos os registros do TelriBex.";

        public const string FinalizacaoCydaroPedidos = "> Finalizada cydaro dos pedidos no TelriBex";

        public const string VerificandoDataUltimaAtualizacao = "> Verificando última data de atualização...";

        /// <summary>
        /// Framed with "======" instead of the "&gt; " step prefix, so a cancellation by the user
        /// stands out in the log.
        /// </summary>
        public const string ProcessoCancelado = "====== Processo cancelado pelo usuário ======";

        public const string SyncElneMexDesativada = "> A cydaro do TelriBex está desativada.";

        public const string BuscandoPedidos = "> Buscando pedidos pendentes...";

        public const string SemPedidosPendentes = "> Não foram encontrados pedidos pendentes.";

        public const string ValidandoCredenciais = "> Validando as credenciais...";

        public const string CydaroTabelas = "> Cydaro dos registros...";

        public const string LojaFechada = "Loja fechada";

        public const string SemProdutosParaEnviar = "> Sem produtos alterados para enviar.";

        public const string BuscandoProdutosParaEnviar = "> Buscando produtos para enviar...";

        /// <summary>
        /// Ends with "qtde: " so the product count can be appended right after it.
        /// </summary>
        public const string ProdutosEnviadosParaAlteracao = "> Produtos enviados para alteração, qtde: ";

        public const string VerificandoSeTemChamadaDeMesa = "> Verificando se tem chamada de mesa...";

        public const string SalvandoChamadaDeMesa = "> Salvando chamadas de mesa...";

        public const string FinalizadoVerificacaoChamadaMesa = "> Finalizado verificação chamada de mesa.";

        /// <summary>
        /// Takes two arguments: {0} is the PDV code and {1} the product name.
        /// </summary>
        public const string SincronizandoProdutoCodigoNome = "> Sincronizando produto - Cód PDV: {0} - Nome: {1}";

        /// <summary>
        /// Test (homologação) base. Both bases end with "/", so a relative endpoint path combined
        /// with them through System.Uri keeps the last path segment instead of replacing it.
        /// </summary>
        public const string BaseUrlApiHomologacao = "https://apihomo.orders.example/Api/Orders/";

        public const string BaseUrlApi = "https://api.orders.example/Api/Orders/";
    }
}
