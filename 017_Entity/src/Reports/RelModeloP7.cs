using System;

namespace Entity.Reports
{
    /// <summary>
    /// One line of the inventory register (Livro de Registro de Inventário, model P7): a product
    /// with its stock in the branch on the report's date and its unit value in the chosen price
    /// table.
    /// </summary>
    [Serializable]
    public class RelModeloP7
    {
        public Produto Produto { get; set; }
        public decimal Qtde { get; set; }
        public decimal ValorUnitario { get; set; }

        /// <summary>The line's value: quantity times unit value, 2 places.</summary>
        public decimal ValorTotal => decimal.Round(Qtde * ValorUnitario, 2, MidpointRounding.AwayFromZero);

        public string NCM => Produto.NCM;

        public RelModeloP7()
        {
            Produto = new Produto();
        }
    }
}
