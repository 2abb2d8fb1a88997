/*
 * Messages for shipping (expedição) of outgoing movements or packing lists (romaneio). They cover
 * lookup, allowed types, quantities, products on the list, permissions for each action, a finished
 * shipment and required fields. They also cover ticket printing and movements changed after
 * shipping started.
 */
namespace ConstantManager.Exceptions
{
    public class ExpedicaoExceptionConstant
    {
        public const string MovimentoOuRomaneioNaoEncontrado = "Movimento ou romaneio não encontrado para expedição";

        public const string ExpedicaoSoParaMovimentoOuRomaneio = "Só é possível fazer expedições de saída ou romaneio";

        public const string QuantidadeInvalidaParaExpedicao = "Insira uma quantidade válida";

        public const string ProdutoNaoExisteNaListaDeExpedicao = "Produto não existe na lista de expedição";
        
        /// <summary>
        /// Permission is split by action: perform, restart, restart one started by another
        /// employee, quick mode, and finish with divergences.
        /// </summary>
        public const string UsuarioSemPermissaoParaRealizarExpedicao = "Usuário sem permissão para realizar expedições";

        public const string UsuarioSemPermissaoParaReiniciarExpedicao = "Usuário sem permissão para reiniciar expedições";
        
        public const string SemPermissaoParaReiniciarExpedicaoDeOutroFuncionario = "Usuário sem permissão para reiniciar expedições iniciadas por outro funcionário";

        public const string UsuarioSemPermissaoParaRealizarExpedicaoRapida = "Usuário sem permissão para realizar expedição rápida";

        public const string ExpedicaoJaFinalizada = "Expedição já finalizada";

        public const string UsuarioSemPermissaoParaFinalizarExpedicaoComDivergencia = "Usuário sem permissão para finalizar expedições com divergência";

        /// <summary>
        /// These four "Sem" entries name required fields: Ide, type, related record and responsible
        /// employee.
        /// </summary>
        public const string ExpedicaoSemIde = "Expedição sem Ide";

        public const string ExpedicaoSemTipoDefinido = "Expedição sem tipo definido";

        public const string ExpedicaoSemRelacionado = "Expedição sem relacionado definido";

        public const string ExpedicaoSemFuncionarioResponsavel = "Expedição sem funcionário responsável definido";

        /// <summary>
        /// Ticket printing is refused for packing-list shipments, and before the shipment is
        /// finished.
        /// </summary>
        public const string ImpossivelImprimirTicketParaRomaneio = "Não é possível imprimir o ticket para expedição de romaneio";

        public const string ExpedicaoNaoEncontrada = "Expedição não encontrada";

        public const string SemPermissaoDeImpressaoSemFinalizarExpedicao = "Não é possível imprimir o ticket antes de finalizar a expedição";

        /// <summary>
        /// Like ListaDeExpedicaoSemProdutos, the text tells the user to restart the shipment as the
        /// remedy.
        /// </summary>
        public const string MovimentoOuRomaneioAlterado = "Movimento ou romaneio alterado após expedição. Reinicie a expedição.";

        public const string ListaDeExpedicaoSemProdutos = "Não existem produtos na lista de expedição. Reinicie a expedição.";
    
        /// <summary>
        /// One message covers two cases: the product is not on the shipping list, or it is not
        /// registered.
        /// </summary>
        public const string ProdutosNaoEncontradosImportacao = "Produto não existe na lista de expedição ou não cadastrado no sistema";
    }
}
