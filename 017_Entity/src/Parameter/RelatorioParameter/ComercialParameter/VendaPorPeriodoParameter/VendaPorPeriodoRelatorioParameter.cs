/*
 * Filter for a sales report that compares several periods. It keeps the caller's list of
 * DateRangeVr periods, a branch-only ReportBase, a classification collection and an ordering that
 * starts at Qtde. The static helper builds the combobox entries for that ordering.
 */
using Entity.Collections;
using VendaPorPeriodoRelatorioEnumerators = Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.VendaPorPeriodoRelatorioEnumerators;
using Entity.Parameters.Reports;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPeriodoParameter
{
    public class VendaPorPeriodoRelatorioParameter : ParameterReportBase
    {
        public VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators Ordem { get; set; }
        public ClassificacaoCollection Classificacao { get; set; }
        /// <summary>
        /// This is a public field, not a property. The constructor replaces its initializer with
        /// the argument, so a null argument leaves it null.
        /// </summary>
        public List<DateRangeVr> periodos = new List<DateRangeVr>();
        public VendaPorPeriodoRelatorioParameter(Filial filial, List<DateRangeVr> periodos) : base()
        {
            this.periodos = periodos;
            // No date range is passed to ReportBaseColletion here; the dates live in periodos
            // instead.
            ReportBase = new ReportBaseColletion(filial);
            Ordem = VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators.Qtde;
            Classificacao = new ClassificacaoCollection();
        }

        /// <summary>
        /// Returns a new list on each call, with Qtde first and then Valor. Text is each member's
        /// description, and Value is its int written as a string.
        /// </summary>
        public static List<ItemCombobox> getOrdemComboboxOnlyQtdeAndValor() => new List<ItemCombobox>()
        {
            new ItemCombobox()
            {
                Text = VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators.Qtde.toStringDescription(),
                Value = VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators.Qtde.toInt().ToString()
                },
                new ItemCombobox()
                {
                    Text = VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators.Valor.toStringDescription(),
                    Value = VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators.Valor.toInt().ToString()
                }
        };
    }


}
