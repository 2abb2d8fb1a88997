/*
 * Holds the messages for the NuvemShop sync: run state, missing credentials, request failures,
 * order download and update errors, price table choice and the module serial. Many entries are
 * prefixes with no format slot; callers append an id or code to them by concatenation.
 */
namespace ConstantManager.Exceptions
{
    public class NuvemShopExceptionConstant
    {
        /// <summary>
        /// This is for starting a sync while another one is already running.
        /// SyncNuvemShopDesativado is for the disabled case.
        /// </summary>
        public const string CydaroExecucao = "Uma cydaro do NuvemShop já está em execução no momento.";
        public const string SyncNuvemShopDesativado = "A cydaro do NuvemShop está desativada.";
        public const string AccessTokenObrigatorio = "Não foi possível identificar o AccessToken do NuvemShop.";
        public const string UserIdObrigatorio = "Não foi possível identificar o UserId do NuvemShop.";
        public const string FalhaEnvioRequisicao = "Houve uma falha no envio da requisição.";
        public const string ObjetoNaoSuportado = "Tipo de objeto não suportado.";
        public const string UfClienteDeveConterDuasLetras = "UF do cliente deve conter apenas duas letras.";
        public const string MovimentoSemFormaDePagamento = "Movimento não possui forma de pagamento.";
        /// <summary>
        /// Ends with a colon and a space and has no slot, so the product code is appended directly.
        /// The Log-named texts start with "&gt;------ ", while their plain counterparts below do
        /// not.
        /// </summary>
        public const string LogErroEnvioProduto = ">------ Erro: Falha no produto (código): ";
        public const string ErroEnvioProduto = "Erro: Falha no produto (código): ";
        public const string LogErroEnvioCategoria = ">------ Erro: Falha na classificação mercadológica (ide): ";
        public const string ErroEnvioCategoria = "Erro: Falha na classificação mercadológica (ide): ";
        public const string LogErroEnvioCliente = ">------ Erro: Falha no cliente (ide): ";
        /// <summary>
        /// This has the "&gt;------ " lead-in of the log texts even though its name does not
        /// contain Log.
        /// </summary>
        public const string ErroLimparCategoria = ">------ Erro: Falha ao limpar a categoria (ide): ";
        /// <summary>
        /// Unlike the prefixes above, this ends in a bare colon with no space. Appending 42 gives
        /// "(Id):42".
        /// </summary>
        public const string LogOrderDownloadError = ">------ Erro: Falha ao baixar o movimento (Id):";
        /// <summary>
        /// This also ends with a bare colon and no space, and it starts with a single "&gt;"
        /// instead of "&gt;------ ".
        /// </summary>
        public const string FalhaAoTentarAtualizarMovimento = "> Falha ao tentar atualizar o movimento Ide:";
        public const string ErroBaixarMovimentos = ">------ Falha ao realizar o download de movimentos:";
        /// <summary>
        /// This asks the user to pick the price table used for the NuvemShop sync.
        /// </summary>
        public const string TabelaPrecoNaoSelecionada = "Selecione uma tabela de preço para o NuvemShop";
        public const string SerialNaoEncontrado = "Não foi encontrado serial para o módulo do NuvemShop, verifique!";
  }
}
