/*
 * Holds part of a themed window's state: message texts for a missing operation, customer or
 * salesperson, the selected movement, product and price data, and a setter for the status text.
 */
namespace MibeVio.Comercial
{
	public partial class SaidaUI : DevExpress.Xpf.Core.ThemedWindow, System.Windows.Markup.IComponentConnector
	{
		private const string EXCEPTION_OPERACAO_NAO_ENCONTRADA = "Selecione uma operação";

		private const string EXCEPTION_CLIENTE_NAO_ENCONTRADO = "É obrigatório informar o cliente do movimento!";

		private const string EXCEPTION_VENDEDOR_NAO_ENCONTRADO = "É obrigatório informar o vendedor!";

		/// <summary>
		/// Public, so code outside the window can read or replace the selected movement.
		/// </summary>
		public Entity.Movimento selObject;

		private System.Collections.Generic.List<Entity.TabelaPreco> selTabelaPreco;

		private Entity.Produto selProduto;

		private Entity.ProdutoComposicao selComposicao;

		private bool flagFatorConversao;

		private bool flagVendaPorDimensao;

		private System.Collections.Generic.List<Entity.OS_Tipo> tiposOS;

		private System.Collections.Generic.List<Entity.OS_Situacao> situacaoOS;

		private MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser pass;

		private Entity.Enumerators.TipoBuscaProduto tipoProduto;

		/// <summary>
		/// Static, so this value and idEquipamento are shared by every instance of the window.
		/// </summary>
		private static System.Guid clienteHistorico;

		private static string idEquipamento;

		/// <summary>
		/// Calling with no argument passes the empty default, which clears bStatus.
		/// </summary>
		public void setStatus(string status = "") => bStatus.Content = status;
	}
}
