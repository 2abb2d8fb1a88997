/*
 * Sales per day split by channel: delivery, iFood, the Ccm value and local.
 */
using System;
using Util;

namespace Entity.Reports.ComercialRelatorio.VendaPorPlataformaRelatorio
{
    public class VendaProdutoPorPlataformaRelatorio
    {
        public decimal ValorDelivery { get; set; }
        public decimal ValoriFood { get; set; }
        public decimal ValorCcm { get; set; }
        public decimal ValorLocal { get; set; }
        public DateTime DataMovimento { get; set; }

        public VendaProdutoPorPlataformaRelatorio()
        {
            DataMovimento = Tool.getDefaultDateTime();
            ValorLocal = ValorCcm = ValoriFood = ValorDelivery = decimal.Zero;
        }

        /// <summary>
        /// Sum of the four channel values, e.g. 10 + 20 + 30 + 40 gives 100.
        /// </summary>
        public decimal getValorTotal => ValorCcm + ValorDelivery + ValoriFood + ValorLocal;
    }
}
