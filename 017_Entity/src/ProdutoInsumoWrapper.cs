/*
 * Carries four plain values with no logic: two Guid identifiers, a quantity and a stock amount.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity
{
    public class ProdutoInsumoWrapper
    {
        public Guid Ide { get; set; }
        public Guid Produtos_ComposicaoIde { get; set; }
        public decimal Qtde { get; set; }
        public decimal Estoque_Atual { get; set; }
    }
}
