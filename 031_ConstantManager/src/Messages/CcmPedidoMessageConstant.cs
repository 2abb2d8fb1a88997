/*
 * Holds the fixed texts for the Ccm Pedido order cydaro: progress lines prefixed with "> ", a
 * cancel banner, a closed-store label and two endpoint prefixes. All members are const, so their
 * values are compiled into every caller.
 */
namespace ConstantManager.Messages
{
    public class CcmPedidoMessageConstant
    {
        public const string INICIO_DE_CYDARO_MENSAGEM = "> Iniciando cydaro de todos os registros do Ccm Pedido.";
        public const string FINALIZACAO_DE_CYDARO_MENSAGEM = "> Finalizada cydaro dos pedidos no Ccm Pedido";
        public const string VERIFICANDO_DATA_ULTIMA_ATUALIZACAO = "> Verificando última data de atualização...";
        public const string PROCESSO_CANCELADO = "====== Processo cancelado pelo usuário ======";
        public const string SYNC_CCM_PEDIDO_DESATIVADO = "> A cydaro do Ccm Pedido está desativada.";
        public const string BUSCANDO_PEDIDOS = "> Buscando pedidos pendentes...";
        public const string SEM_PEDIDOS_PENDENTES = "> Não foram encontrados pedidos pendentes.";
        public const string VALIDANDO_CREDENCIAIS = "> Validando as credenciais...";
        public const string CYDARO_TABELAS = "> Cydaro dos registros...";

        public const string LojaFechada = "Loja fechada";

        /// <summary>
        /// Both endpoint strings end in "token=", so the token is concatenated straight onto them
        /// as the query value.
        /// </summary>
        public const string UrlBaseCcmPedido = "http://api.ccmpedidoonline.com.br/wsccm_v2.php?token=";
        public const string UrlMensageiroCcmPedido = "https://api.ccmpedidoonline.com.br/wsMensageiro.php?token=";
    }
}
