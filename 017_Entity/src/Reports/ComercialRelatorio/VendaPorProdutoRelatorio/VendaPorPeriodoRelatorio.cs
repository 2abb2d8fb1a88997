/*
 * A product's sales over a period, holding averages, quantity and total value. Values start at
 * zero, the product and range are new empty instances, and the date is set to the default.
 */
using System;
using Util;
using Util.Collections;

namespace Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio
{
    public class VendaPorPeriodoRelatorio
    {
        public DateTime Data { get; set; }
        public Produto Produto { get; set; }
        public decimal MediaQtde { get; set; }
        public decimal MediaValor { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorTotal { get; set; }
        public DateRangeVr Periodo { get; set; }

        public VendaPorPeriodoRelatorio()
        {
            Data = Tool.getDefaultDateTime();
            Produto = new Produto();
            MediaValor = ValorTotal = MediaQtde = Quantidade = 0;
            Periodo = new DateRangeVr();
        }
    }
}
