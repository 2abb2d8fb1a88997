/*
 * A row of the top-products report with quantity, value and cost totals, and stored price, cost
 * and profit fields. The getters derive average price, hour label, unit price and cost, profit and
 * profit percentage from the totals.
 */
using System;
using Util;
using Util.Extensions;
namespace Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio
{
    public class VendaTopProdutosRelatorio
    {
        public Guid Ide { get; set; }
        public Produto Produto { get; set; }
        public string Hora { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal CustoTotal { get; set; }
        public decimal PrecoAtual { get; set; }
        public decimal PrecoUnit { get; set; }
        public decimal CustoAtual { get; set; }
        public decimal CustoUnit { get; set; }
        public decimal Lucro { get; set; }
        public decimal LucroPercentual { get; set; }

        public VendaTopProdutosRelatorio()
        {
            Produto = new Produto();
            Hora = string.Empty;
            Quantidade = 0;
            ValorTotal = 0;
            CustoTotal = 0;
            PrecoAtual = 0;
            PrecoUnit = 0;
            CustoAtual = 0;
            CustoUnit = 0;
            Lucro = 0;
            LucroPercentual = 0;
        }

        public decimal PrecoMedio
        {
            // Divides by 1 when Quantidade is zero, so it then returns ValorTotal.
            get => ValorTotal / (Quantidade.isNotZero() ? Quantidade : 1.00M);
        }

        public string getHora
        {
            // Hora "9" gives "9:00 - 9:59".
            get => Hora + ":00 - " + Hora + ":59";
        }
        /// <summary>
        /// Returns 0 unless Quantidade is above zero, so a negative quantity also gives 0 here.
        /// PrecoMedio, by contrast, still divides in that case.
        /// </summary>
        public decimal getPrecoUnitario => (Quantidade.isGreaterThanZero() ? ValorTotal / Quantidade : 0);
        public decimal getCustoUnitario => (Quantidade.isGreaterThanZero() ? CustoTotal / Quantidade : 0);
        /// <summary>
        /// Computed from the totals, e.g. value 100 and cost 75 give 25.
        /// </summary>
        public decimal getLucro => (ValorTotal - CustoTotal);
        /// <summary>
        /// Uses the stored Lucro, not getLucro, so Lucro must be filled first. For example, Lucro
        /// 25 over ValorTotal 100 gives 25; a ValorTotal of zero or less gives 0.
        /// </summary>
        public decimal getLucroPercentual => (ValorTotal.isGreaterThanZero() ? ((Lucro / ValorTotal) * 100.00M) : 0);
    }
}
