/*
 * Holds the messages of a promotion-sync integration as string constants, in two groups separated
 * by a blank line. The first group covers configuration and connection: credentials, company and
 * local ids, URLs, the price table and the update interval. It also covers concurrent or disabled
 * runs and failed or exhausted request attempts. The second group covers sales movements: date,
 * total, item code and description, products, payment and discount.
 */
namespace ConstantManager.Exceptions
{
    public class ScanntechExceptionConstant
    {
        public const string CYDARO_SCANNTECH_EM_EXECUCAO = "Uma cydaro do Scanntech já está em execução no momento.";
        public const string SYNC_SCANNTECH_DESATIVADO = "A cydaro do Scanntech está desativada.";
        public const string SYNC_SCANNTECH_MODO_BRIDGE = "Não é possível sincronizar em micros com o bridge ativo.";
        public const string USUARIO_SCANNTECH_OBRIGATORIO = "O nome de usuário do Scanntech é obrigatório";
        public const string SENHA_SCANNTECH_OBRIGATORIA = "Informe a senha do Scanntech";
        public const string ID_EMPRESA_SCANNTECH_OBRIGATORIO = "O id da empresa do Scanntech é obrigatório";
        /// <summary>
        /// The 60-minute ceiling exists only inside this text; no constant here holds the number,
        /// so a change to the enforced limit means editing this wording as well.
        /// </summary>
        public const string INTERVALO_SCANNTECH_SUPERIOR = "O intervalo de atualização do Scanntech não pode ser maior que 60 minutos.";
        /// <summary>
        /// This text states a floor of 0 minutes, so together with the line above the stated range
        /// runs from 0 to 60 minutes.
        /// </summary>
        public const string INTERVALO_SCANNTECH_INFERIOR = "O intervalo de atualização do Scanntech não pode ser menor que 0 minuto.";
        public const string URL_SCANNTECH_OBRIGATORIA = "É necessário ao menos uma URL da Scanntech configurada";
        public const string TABELA_PRECO_SCANNTECH_OBRIGATORIA = "A tabela de preços para promoções do Scanntech é obrigatória";
        public const string ID_LOCAL_OBRIGATORIO = "O id local do Scanntech é obrigatório (Cadastro de filiais)";
        public const string UNAUTHORIZED = "Usuário ou senha Scanntech incorretos. Verifique as configurações.";
        public const string FALHA_NO_ENVIO_DA_REQUISICAO = "Houve uma falha no envio da requisição.";
        public const string ESGOTADAS_TENTATIVAS_DE_ENVIO = "Esgotadas tentativas de envio. Tente novamente em alguns instantes.";
        /// <summary>
        /// The two-month window, counted from the current month, is written only into this text.
        /// </summary>
        public const string ULTIMA_CYDARO_MENOR_DOIS_MESES = "Última cydaro do Scanntech deve estar no máximo 2 meses do mês atual.";

        public const string DATA_INEXISTENTE = "A data do movimento é obrigatória.";
        public const string VALOR_OBRIGATORIO = "O valor total do movimento é obrigatória.";
        public const string DESCRICAO_ITEM_OBRIGATORIA = "A descrição do item é obrigatória.";
        public const string CODIGO_ITEM_OBRIGATORIO = "O código do item é obrigatório.";
        public const string NaoEncontramosSerialScanntech = "Não encontramos serial do Scanntech, verifique!";
        public const string MovimentoSemProdutos = "Movimento não possui produtos.";
        public const string MovimentoSemPagamento = "Movimento não possui forma de pagamento.";
        public const string DescontoNegativo = "O valor do desconto não pode ser negativo.";
        public const string BadRequest = "Os dados enviados são inválidos";
    }
}
