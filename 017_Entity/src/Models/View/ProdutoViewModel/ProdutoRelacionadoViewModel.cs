/*
 * Holds a related product's code, id and price decimal places.
 */
using System;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoRelacionadoViewModel
    {
        public String Codigo { get; set; }
        public Guid Ide { get; set; }
        public int PrecoDecimal { get; set; }
    }
}
