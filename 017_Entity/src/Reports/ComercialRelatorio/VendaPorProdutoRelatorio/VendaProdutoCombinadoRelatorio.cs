/*
 * A combined-product sales row with an id, code, name and quantity, starting at Guid.Empty, empty
 * strings and zero.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio
{
    public class VendaProdutoCombinadoRelatorio
    {
        public Guid Ide { get; set; }

        public string Codigo { get; set; }
        public string Nome { get; set; }


        public decimal Qtde { get; set; }

        public VendaProdutoCombinadoRelatorio()
        {
            Ide = Guid.Empty;
            Codigo = Nome = string.Empty;
            Qtde = decimal.Zero;
        }
    }
}
