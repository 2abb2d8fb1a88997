/*
 * Holds Portuguese message constants for loan movements and their settlements: completed or locked
 * movements, missing or negative settlements, missing return and sale or purchase movements,
 * sequence generation, and measurement dates, customer and discount. Each is a const string read
 * through the class name.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoEmprestimoExceptionConstant
    {
        public const string MOVIMENTO_EMPRESTIMO_EFETIVADO = "Movimento empréstimo já efetivado.";
        public const string SEM_ACERTOS_ADICIONADOS = "Não foram encontrados acertos no movimento empréstimo.";
        /// <summary>
        /// Negative pending amounts are refused both here and in
        /// MovimentoEmprestimoAcertoExceptionConstant.QTDE_PENDENTE_NEGATIVA.
        /// </summary>
        public const string ACERTO_COM_PENDENCIA_NEGATIVA = "Não é possível gerar acerto com pendência negativa.";
        public const string ACERTO_DEVOLUCAO_NAO_ENCONTRADA = "Não foi possível identificar movimento de devolução para os acertos selecionados.";
        public const string ACERTO_VENDA_OU_COMPRA_NAO_ENCONTRADA = "Não foi possível identificar movimento de venda/compra para os acertos selecionados.";
        public const string DATA_NOVO_ACERTO_NAO_ENCONTRADA = "Informe a data do novo acerto para os itens pendentes.";
        public const string EMPRESTIMO_BLOQUEADO_EDICAO = "O movimento empréstimo não pode ser editado.";
        /// <summary>
        /// The sequence messages give two rules for each movement kind: a sequence cannot be
        /// generated twice, and it must exist before that movement can be viewed.
        /// </summary>
        public const string SEQUENCIA_MOV_JA_GERADA = "A sequência do movimento de venda/compra já foi gerada.";
        public const string SEQUENCIA_MOV_DEVOLUCAO_JA_GERADA = "A sequência do movimento de devolução já foi gerada.";
        public const string GERAR_SEQUENCIA_MOV_DEVOLUCAO_VISUALIZACAO = "Necessário gerar a sequência do movimento de devolução para visualizá-lo.";
        public const string GERAR_SEQUENCIA_MOV_VISUALIZACAO = "Necessário gerar a sequência do movimento de venda/compra para visualizá-lo.";
        public const string REMOVER_ADICIONAR_MOVIMENTOS_AO_ACERTO = "Vá para guia de seleção para adicionar/remover movimentos.";
        public const string TIPO_OPERACAO_NAO_DETECTADA = "Não foi possível identificar a operação do movimento emprestimo.";
        public const string NENHUM_ACERTO_ENCONTRADO = "Não foram identificados acertos no empréstimo para prosseguir.";
        public const string NENHUM_ACERTO_PARA_REMOVER = "Não foram identificados acertos no empréstimo para remover.";
        public const string DataInicialObrigatoria = "Data inicial obrigatória.";
        public const string DataFinalObrigatoria = "Data final obrigatória.";
        public const string ClienteNaoInformado = "Cliente não informado.";
        /// <summary>
        /// Refers to a discount above the total, so by this wording a discount equal to the total
        /// is not covered.
        /// </summary>
        public const string DescontoMaiorQueTotal = "Desconto maior que o total.";
        public const string NenhumaMedicaoInformada = "Nenhuma medição informada.";
        /// <summary>
        /// By this text, only measurement movements may be deleted.
        /// </summary>
        public const string ApenasMovimentoMedicaoPodemSerApagados = "Apenas Medições podem ser apagadas.";
    }
}
