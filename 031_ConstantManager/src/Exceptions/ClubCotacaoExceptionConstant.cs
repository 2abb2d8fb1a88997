/*
 * Messages for the quotation integration: payment term, existing and closed quotations, EAN
 * presence and uniqueness, and the module serial. They also cover authentication config per branch
 * and failures when sending orders or fetching products.
 */
namespace ConstantManager.Exceptions
{
    public class ClubCotacaoExceptionConstant
    {
        public const string TermoPagamentoVazio = "Preencha o termo de pagamento";

        public const string NaoExisteCotacaoCadastrada = "Não existem cotações cadastradas para esse pedido";

        /// <summary>
        /// Each product needs an EAN. Duplicate EANs across products are reported separately by
        /// ProdutoComEanDuplicado.
        /// </summary>
        public const string ProdutoSemEanCadastrado = "Produto não possui EAN cadastrado.";

        public const string UmaOuMaisCotacoesJaEnviadas = "Uma ou mais cotações estão fechadas";

        public const string MovimentoNaoCotacao = "Este movimento não é uma cotação";

        public const string NaoEncontramosSerial = "Não foi encontrado serial para o módulo do Club da Cotação, verifique!";

        /// <summary>
        /// Returned when there are no movements to send.
        /// </summary>
        public const string SemMovimentoEnvio = "Sem movimentos á enviar";

        public const string ErroAoIntegrarPedido = "Erro ao integrar pedido com o Club da Cotação!";

        public const string ErroAoBuscarProdutos = "Erro ao retornar produtos";

        public const string NenhumProdutoRelacionado = "Não encontramos nenhum produto referente a esse pedido!";
        
        public const string NaoEncontramosConfig = "Configuração de autenticação desta filial não encontrada";

        public const string ProdutoComEanDuplicado = "Existem produtos com código EAN duplicado";
    }
}
