/*
 * Holds the messages for product orders. They cover a required person in charge and delivery
 * forecast, no ordered products, cancelling a pending order, an order already delivered, and
 * unfinished edits.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoProdutoEncomendaExceptionConstant
    {
        public const string ResponsavelObrigatorio = "Responsável é obrigatório";
        public const string PrevisaoEntregaObrigatoria = "Previsão entrega é obrigatória";
        public const string SemProdutosEncomendados = "Não existem produtos encomendados";
        /// <summary>
        /// This rejects cancellation of an order that is still pending. It is separate from
        /// EncomendaJaEntregue, which is about an order already delivered.
        /// </summary>
        public const string CancelarEncomendaPendente = "Não é possível cancelar encomenda pendente";
        public const string EncomendaJaEntregue = "Encomenda selecionada já foi entregue";
        public const string FinalizarEdicaoAntesDeSalvar = "É necessário finalizar a edição da encomenda antes de salvar";
    }
}
