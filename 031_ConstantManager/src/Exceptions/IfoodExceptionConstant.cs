/*
 * Supplies the Portuguese messages for the food-ordering integration in this class. They cover a
 * sync that is disabled or already running, the stated interval limits, and missing store
 * credentials or a missing serial. They also cover required settings such as price table,
 * operation, payment methods, employee and generic product, and the authorization-code and
 * access-token steps. Other texts report a failed store-status change, a zero index, no configured
 * store, a store id mismatch and cancellation errors.
 */
namespace ConstantManager.Exceptions
{
    public class IfoodExceptionConstant
    {
        public const string SYNC_IFOOD_DESATIVADO = "A cydaro do IFood está desativada.";
        public const string CYDARO_IFOOD_EM_EXECUCAO = "Uma cydaro do IFood já está em execução no momento.";
        public const string CREDENCIAIS_OBRIGATORIAS = "Preencha as credenciais do restaurante nas configurações.";
        /// <summary>
        /// The ceiling is stated as 30 seconds.
        /// </summary>
        public const string INTERVALO_IFOOD_SUPERIOR = "O intervalo de atualização do IFood não pode ser maior que 30 segundos.";
        public const string INTERVALO_IFOOD_INFERIOR = "O intervalo de atualização do IFood não pode ser menor que 0 minuto.";
        public const string ERRO_INTERNO_IFOOD = "Ocorreu um erro durante a requisição. Entre em contato com o suporte do IFood ou tente novamente mais tarde.";
        public const string NAO_ENCONTRAMOS_SERIAL = "Não foi encontrado serial para o módulo do IFood, verifique!";
        public const string TABELA_PRECO_OBRIGATORIA = "Tabela preço obrigatória para o módulo do IFood.";
        public const string OPERACAO_OBRIGATORIA = "Operação obrigatória para o módulo do IFood.";
        public const string FORMA_PAGAMENTO_OBRIGATORIA = "Preencha as formas de pagamento para o módulo do IFood.";
        public const string FUNCIONARIO_OBRIGATORIO = "Funcionário obrigatório para o módulo do IFood.";
        public const string PRODUTO_GENERICO_OBRIGATORIO = "Produto genérico obrigatório para o módulo do IFood.";
        /// <summary>
        /// Ends with a colon and a space, so error detail concatenated after it reads as the cause.
        /// </summary>
        public const string ERRO_STATUS_RESTAURANTE = "Erro ao alterar status do restaurante IFood: ";
        public const string FORMA_PAGAMENTO_CUPOM_OBRIGATORIA = "Necessário preencher forma de pagamento Cupom para o módulo do IFood.";
        public const string FORMA_PAGAMENTO_OUTROS_OBRIGATORIA = "Necessário preencher forma de pagamento Outros para o módulo do IFood.";
        public const string IfoodComValorZeradoMasSemConfigDinheiro = "Com valor zerado mas sem forma de dinheiro configurada no Bridge.";
        public const string ClientIdObrigatorio = "Necessário preencher o client id para o módulo do IFood.";
        public const string AuthorizationCodeObrigatorio = "Necessário preencher o authorization code para o módulo do ifood.";
        /// <summary>
        /// Taken in order, these texts follow the authorization steps: obtain the link, enter the
        /// code that the site generated, then exchange that code for a token. An expired or wrong
        /// code sends the user back to get a new one.
        /// </summary>
        public const string LinkAuthorization = "Necessário obter o link de authorization code para o módulo do ifood.";
        public const string AuthorizationCodeExperirado = "Código de autorização expire, obtenha um novo código";
        public const string ErroAuthorizationCode = "Não foi possível gerar um authorization code, verifique os dados do clientId";
        public const string InformeAuthorizationCode = "Informe o authorization code gerado pelo site do ifood.";
        public const string ErroGerarAccessToken = "Erro ao gerar token, verifique se authorization code se está correto.";
        public const string IndexIFoodZero = "Index da configuração do ifood não pode ser zero";
        public const string NenhumaLojaIFood = "Configure pelo menos uma loja no ifood.";
        public const string IdLojaInformadoInvalido = "O id da loja informada não corresponde a loja que está sendo autorizada";        
        public const string CancelamentoInvalido = "Não é possível cancelar este pedido.";
        /// <summary>
        /// Unlike the other texts, this one is in English and is a sentence fragment with no
        /// subject.
        /// </summary>
        public const string PedidoJaCancelado = "is already cancelled";
    }
}
