/*
 * Groups all order entries (MovimentoProdutoEncomenda) for one product and grade under the
 * product's code and name, and totals their quantity for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Entity
{
    [Serializable]
    public class ProdutoEncomendadoPorClientes
    {
        // [Produto]
        public String Codigo { get; set; }
        public String Nome { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public List<MovimentoProdutoEncomenda> MovimentoProdutoEncomenda { get; set; }

        public ProdutoEncomendadoPorClientes()
        {
            this.Codigo = this.Nome = System.String.Empty;
            this.Produto__Ide = System.Guid.Empty;
            this.MovimentoProdutoEncomenda = new List<MovimentoProdutoEncomenda>();
        }

        /// <summary>
        /// Sums Qtde over every entry regardless of Situacao or Status, then formats the sum with
        /// the first entry's mask. First() throws on an empty list, so at least one entry is
        /// required. Entries of 1.5 and 2 with mask "0.00" give "3.50".
        /// </summary>
        public String getQtdeTotal => this.MovimentoProdutoEncomenda.Sum(i => i.Qtde).ToString(this.MovimentoProdutoEncomenda.First().maskQtde);
    }
}
