/*
 * Monthly sales chart filter. Both constructors give the base a period that runs from startOfMonth
 * of the current time, moved back one year, up to now.
 */
using Entity.Parameters.Reports.Comercial;
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.Extensions;

namespace Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter
{
    public class VendaMensalGraficoRelatorioParameter : GraficoRelatorioBaseParameter
    {
        public List<Guid> ListFinanceiroCaixaMov { get; set; }
        public int TipoPesquisaMovimento { get; set; }
        
        public List<int> ListFilialCodigo { get; set; }

        public string OrderBy { get; set; }

        public int Skip { get; set; }
        public int Take { get; set; }

        public VendaMensalGraficoRelatorioParameter() : base(getDefaultDateTime())
        {
            ListFinanceiroCaixaMov = new List<Guid>();
            ListFilialCodigo = new List<int>();
            OrderBy = string.Empty;
            // The chained assignment sets Take, then Skip, then TipoPesquisaMovimento, each to 0.
            TipoPesquisaMovimento = Skip = Take = 0;
        }

        /// <summary>
        /// Sets only ListFilialCodigo, leaving ListFinanceiroCaixaMov and OrderBy null, whereas the
        /// parameterless constructor initializes them.
        /// </summary>
        public VendaMensalGraficoRelatorioParameter(List<int> filiais) : base(getDefaultDateTime())
        {
            ListFilialCodigo = filiais;
        }

        private static DateRangeVr getDefaultDateTime() => new DateRangeVr(DateTime.Now.startOfMonth().AddYears(-1), DateTime.Now);
    }
}
