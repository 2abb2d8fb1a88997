/*
 * Sales-by-employee chart filter that only forwards to GraficoRelatorioBaseParameter, through
 * either its parameterless constructor or the one that takes branch, search period and the
 * movement date-search type.
 */
using Entity.Enumerators.FinanceiroContaEnumerators;
using ResumoDeMovimentosEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Parameters.Reports.Comercial;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter
{
    public class VendaPorFuncionarioGraficoRelatorioParameter : GraficoRelatorioBaseParameter
    {
        public VendaPorFuncionarioGraficoRelatorioParameter() : base() { }
        public VendaPorFuncionarioGraficoRelatorioParameter(Filial filial, DateRangeVr periodoPesquisa, ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator tipoPesquisa) : base(filial, periodoPesquisa, tipoPesquisa) { }
    }
}
