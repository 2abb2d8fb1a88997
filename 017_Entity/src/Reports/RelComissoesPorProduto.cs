using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product (and its grade) in the commissions by product report: quantity and value sold and the
    /// commissions of the first and the second salesperson.
    /// </summary>
    [Serializable]
    public class RelComissoesPorProduto
    {
        public Produto Produto { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public decimal Comissao { get; set; }
        public decimal ComissaoVendedor2 { get; set; }

        /// <summary>The grade of the sold line (read into Produto.SelectedGrade).</summary>
        public Guid Movimento_Produto__ProdutoGrade__Ide => Produto.SelectedGrade.Ide;

        public RelComissoesPorProduto()
        {
            Produto = new Produto();
        }
    }
}
