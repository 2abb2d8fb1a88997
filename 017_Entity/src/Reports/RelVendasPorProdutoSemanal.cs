using System;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Reports
{
    /// <summary>
    /// A product's sales on one day of the week (1 Sunday to 7 Saturday) over the period: quantity
    /// and value, net of returns.
    /// </summary>
    [Serializable]
    public class RelVendasPorProdutoSemanal
    {
        public Produto Produto { get; set; }
        public int DiaSemana { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public string getDiaSemana => ((DiasSemanaSql)DiaSemana).toStringDescription();

        public RelVendasPorProdutoSemanal()
        {
            Produto = new Produto();
        }
    }
}
