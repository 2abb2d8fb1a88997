using System.Collections.Generic;

namespace Entity
{
    public partial class Movimento_Produto
    {
        /// <summary>
        /// Totals that Movimento.ProdutosAgrupadosToCheckEstoque adds up for the lines it groups
        /// to check the stock: the discount, its percentage and the promotion value.
        /// </summary>
        public decimal Usocompartilhado_Desconto { get; set; }
        public decimal Usocompartilhado__Percentual { get; set; }
        public decimal Usocompartilhado_Promocao__Valor { get; set; }

        /// <summary>
        /// The compositions whose add-ons count toward a grouped line (none unless set).
        /// </summary>
        public List<ProdutoComposicao> itensAgrupados { get; set; } = new List<ProdutoComposicao>();
    }
}
