/*
 * Stock quantity of a product in one filial. The quantity is formatted with the product's own
 * mask.
 */
using System;

namespace Entity.Reports.EstoqueRelatorio.ProdutoRelatorio
{
    public class InventarioProdutoPorMultiplasFiliaisRelatorio
    {
        public Produto Produto { get; set; }
        public int Filial { get; set; }

        public decimal QtdeEstoque { get; set; }
        /// <summary>
        /// Formats with Produto.getMaskQtde, so Produto must be non-null when this is read.
        /// </summary>
        public string getStrQtde => QtdeEstoque.ToString(Produto.getMaskQtde);

        /// <summary>
        /// Passes through to Produto.SelectedGrade, so setting it writes the Ide into the product's
        /// selected grade.
        /// </summary>
        public Guid ProdutoGrade__Ide
        {
            get => Produto.SelectedGrade.Ide;
            set => Produto.SelectedGrade.Ide = value;
        }

        public InventarioProdutoPorMultiplasFiliaisRelatorio()
        {
            Produto = new Produto();
            Filial = 0;
            QtdeEstoque = 0;
        }
    }
}
