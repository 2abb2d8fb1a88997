/*
 * Messages for stock transfers between branches, grouped by stage. The stages are validating the
 * origin and destination branch codes and the product check, then selecting, saving and editing a
 * transfer. Next comes generating outgoing movements, which requires being logged in at the origin
 * branch and having prices above zero. The last three texts cover repeated state changes and a
 * product missing from the local database.
 */
namespace ConstantManager.Exceptions
{
    public class TransferenciaExceptionConstant
    {
        public const string CONFERENCIA_INVALIDA = "Conferência de produtos inválida.";
        public const string FILIAL_ORIGEM_INVALIDA = "Código de filial Origem inválido";
        public const string FILIAL_DESTINO_INVALIDA = "Código de filial Destino inválido";
        /// <summary>
        /// After a transfer is effected its items can no longer change; this is the refusal text
        /// for item edits after that point.
        /// </summary>
        public const string TRANSFERENCIA_EFETIVADA = "Transferência já efetivada, não é possível alterar itens.";
        public const string TRANSFERENCIA_NAO_SELECIONADA = "Selecione uma transferência.";
        public const string SEM_MOVIMENTO = "Não há movimento vinculado à transferência.";
        public const string TRANSFERENCIA_NAO_SELECIONADA_IMPRESSAO = "Nenhuma transferência selecionada para impressão.";
        public const string TRANSFERENCIA_NAO_SALVA = "Salve a transferência.";
        public const string SEM_PRODUTOS = "A transferência não possui produtos associados.";
        public const string ADICIONAR_SERVICO = "Não é possível adicionar serviço em transferências.";
        public const string IMPOSSIVEL_VISUALIZAR_FILIAL_ORIGEM_DIFERENTE = "Só é permitido visualizar a saída logado na filial de origem da transferência.";
        public const string IMPOSSIVEL_GERAR_FILIAL_ORIGEM_DIFERENTE = "Só é permitido gerar saídas logado na filial de origem da transferência.";
        public const string PRECO_NAO_INFORMADO = "Só é permitido gerar saídas para transferências com preço.";
        public const string PRECO_ZERADO = "Não é possível gerar saídas de produtos com valor zerado";
        /// <summary>
        /// These two texts name repeated state changes: undoing a transfer that is already undone,
        /// or effecting one that is already effected.
        /// </summary>
        public const string JaDesefetivada = "Esta transferência já foi desefetivada.";
        public const string JaEfetivada = "Esta transferência já foi efetivada.";
        public const string ProdutoNaoEncontrado = "Um produto desta transferência não foi encontrado no banco de dados local.";
    }
}
