/*
 * Messages for product checking (conferência): finishing before checking, permission to finish,
 * redo or print divergences, already done or in progress, not started, an invalid check, services
 * in transfers, and a product absent from the check list.
 */
namespace ConstantManager.Exceptions
{
    public class ConferenciaExceptionConstant
    {        
        public const string SituacaoDiferenteDeConferindo = "Não é possível finalizar uma conferência antes de conferir!";

        public const string UsuarioNaoTemPermissaoParaFinalizar = "Usuário não tem permissão para finalizar conferência!";

        public const string SemPermissaoParaRefazer = "Sem permissão para refazer conferência!";

        public const string JaConferido = "Conferência já foi feita!";

        public const string ConferenciaEmAndamento = "Conferência em andamento!";

        public const string InicieAConferenciaAntes = "Inicia a conferência antes!";

        public const string ConferenciaInvalida = "Conferência de produtos inválida.";

        /// <summary>
        /// Services can't be added to a check when the movement is a transfer.
        /// </summary>
        public const string ServicoEmTransferencia = "Não é possível adicionar serviço em transferências";

        public const string NaoPermiteImprimirItensDivergentes = "Sem permissão para imprimir as divergências.";

        public const string NaoExisteProdutoASerConferido = "Este produto não existe na lista para conferência.";
    }
}
