using System;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// The discounted items sold on one day (or, in the monthly report, in the month that starts on
    /// Data): how many sales had them, their value before the discount, the discount and the final
    /// value.
    /// </summary>
    [Serializable]
    public class RelVendasDiariasComDesconto
    {
        public DateTime Data { get; set; }
        public int QtdeVendas { get; set; }
        public decimal ValorNormal { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorFinal { get; set; }

        public RelVendasDiariasComDesconto()
        {
            Data = Tool.getDefaultDateTime();
        }
    }
}
