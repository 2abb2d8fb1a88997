/*
 * Provides Portuguese messages for an order-sync integration. They cover a run that is already
 * active or disabled, and a missing seller, record, serial, grade, product, customer or price
 * table. They also cover a zero product value, authorization, maintenance and gateway failures,
 * and an identifier-adjustment process that can be interrupted.
 */
namespace ConstantManager.Exceptions
{
    public class MercosExceptionConstant
    {
        public const string CYDARO_MERCOS_EM_EXECUCAO = "Uma cydaro do Mercos já está em execução no momento.";
        public const string SYNC_MERCOS_DESATIVADO = "A cydaro do Mercos está desativada.";
        public const string USUARIO_NAO_ENCONTRADO = "Esse movimento não possui vendedor cadastrado no MibeVio.";
        public const string REGISTRO_NAO_ENCONTRADO = "Não foi encontrado registro para alteração no Mercos.";
        public const string NAO_ENCONTRAMOS_SERIAL = "Não foi encontrado serial para o módulo do Mercos, verifique!";
        public const string NAO_EXISTE_ESSA_GRADE_DISPONIVEL = "Grade indisponível para o produto.";
        /// <summary>
        /// Same text as the STATUS_UNAUTHORIZED members of the Ccm Pedido and TelriBex classes.
        /// </summary>
        public const string STATUS_UNAUTHORIZED = "Sem permissão para acessar recurso.";
        public const string PRODUTO_NAO_LOCALIZADO = "Erro: produto não localizado.";
        public const string CLIENTE_NAO_ENCONTRADO = "Não foi possível encontrar o cliente.";
        public const string TABELA_PRECO_NAO_ENCONTRADA = "Não foi possível encontrar a tabela de preço para o movimento.";
        public const string VALOR_PRODUTO_ZERO = "O valor final do produto não pode ser igual a zero.";
        /// <summary>
        /// Worded as a yes/no question, so it suits a confirmation prompt before stopping the
        /// adjustment process.
        /// </summary>
        public const string PROCESSO_AJUSTE_IDENTIFICADORES_EM_ANDAMENTO = "Processo de reajuste em andamento. Deseja realmente interrompe-lo?";
        public const string MERCOS_WEB_SISTEMA_EM_MANUTENCAO = "Retorno do Mercos na página web: Sistema em mnutenção!";
        public const string SEM_PRODUTO_ADICIONADO = "Não foi adicionado nenhum produto no pedido:";
        public const string ValoresInvalidos = "Os valores informados não são válidos!";
        /// <summary>
        /// Begins with the HTTP status 502, Bad Gateway, so the user sees the status code in the
        /// message.
        /// </summary>
        public const string BadGateway = "502 - Não foi possível acessar o servidor do Mercos!";
    }
}
