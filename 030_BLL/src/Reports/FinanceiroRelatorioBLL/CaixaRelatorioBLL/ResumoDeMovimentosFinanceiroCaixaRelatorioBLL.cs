/*
 * Builds and runs the queries for the cash-register movement summary report. A shared factory
 * creates the DAL object and fills its WHERE clause and parameters with the branch, cash-movement
 * and date filters. Each list method then adds its own SELECT, extra conditions, grouping and
 * ordering, and runs the query with the DAL's build-index and fill callbacks. One query lists
 * cash-type movements filtered on the Dinheiro value; the other totals the payment columns per
 * movement type.
 */
namespace BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL
{
    using DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
    using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
    using System.Collections.Generic;
    using System.Data;
    using Util.Extensions;
    using static DALCore.Databases.SqlRecords.SqlField;
    using static DALCore.Databases.SqlRecords.SqlFilter;
    using static DALCore.Databases.SqlRecords.SqlOrderBy;
    using static DALCore.Databases.SqlRecords.SqlDbParameter;
    public class ResumoDeMovimentosFinanceiroCaixaRelatorioBLL
    {
        /// <summary>
        /// The date range is checked only when no cash-movement identifiers were given, so a
        /// request that names specific movements skips this check.
        /// </summary>
        public static void isValidResumoParameter(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            if (vendaMensalParameter.ListFinanceiroCaixaMov.isEmpty())
                vendaMensalParameter.ReportBase.DateRange.isValid();
        }

        public static List<ResumoDeMovimentosCaixaListSangriasViewModel> listSangriasForResumoMovimentoCaixa(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            // The factory has already placed the branch, movement and date conditions in db.where,
            // so the clauses below are appended with AND.
            var db = createDalForResumoMovimentoFinanceiroCaixaRelatorio(vendaMensalParameter);
            db.select = $@"{SqlField.get(() => db.tbl.FinanceiroCaixaDR.Filial__Codigo)},
                            {SqlField.get(() => db.tbl.FinanceiroCaixaDR.Caixa__Codigo)},
                            {SqlField.get(() => db.tbl.FinanceiroCaixaDR.Descricao)},
                            {SqlField.get(() => db.tbl.FinanceiroCaixaDR.Dinheiro)},
                            {SqlField.get(() => db.tbl.FinanceiroCaixaDR.Data)}";
            // Movement type is bound to the description text of the CAIXA enum value and the
            // Dinheiro comparison to 0, through the two parameters added next.
            db.where = $@"{db.where} AND {equal(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao)} AND 
                          {@less(() => db.tbl.FinanceiroCaixaDR.Dinheiro)}";
            db.param.Add(create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao), SqlDbType.VarChar, Financeiro_Caixa.TIPO_MOVIMENTACAO.CAIXA.toStringDescription()));
            db.param.Add(create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Dinheiro), SqlDbType.Decimal, 0));
            // Grouping by every selected column merges rows that match on all five values into a
            // single row.
            db.groupby = $@"{tableAndField(() => db.tbl.FinanceiroCaixaDR.Filial__Codigo)},
                            {tableAndField(() => db.tbl.FinanceiroCaixaDR.Caixa__Codigo)},
                            {tableAndField(() => db.tbl.FinanceiroCaixaDR.Descricao)},
                            {tableAndField(() => db.tbl.FinanceiroCaixaDR.Dinheiro)},
                            {tableAndField(() => db.tbl.FinanceiroCaixaDR.Data)}";
            // A caller-supplied OrderBy replaces the default of newest Data first.
            db.orderby = vendaMensalParameter.OrderBy.isNotEmpty() ? vendaMensalParameter.OrderBy : descending(() => db.tbl.FinanceiroCaixaDR.Data) ?? "";
            // Repeats the paging values the factory already set on this DAL.
            db.skip = vendaMensalParameter.Skip;
            db.take = vendaMensalParameter.Take;
            var results = db.listOrderByPaginationWithParameterSelect(db.tbl.buildIndexListSangriaForResumoDeMovimentosCaixa, db.tbl.fillListSangriasForResumoDeMovimentosCaixa);
            return results;
        }

        public static List<ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel> listTipoMovimentacaoCaixaForResumoMovimentoCaixa(VendaMensalGraficoRelatorioParameter vendaMensalParameter)
        {
            var db = createDalForResumoMovimentoFinanceiroCaixaRelatorio(vendaMensalParameter);
            // Adds the eight payment columns of each row and sums them per movement type, exposing
            // the result under the Total_Final alias used by the ordering below.
            db.select = $@"{SqlField.get(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao)},
                           SUM({tableAndField(() => db.tbl.FinanceiroCaixaDR.Dinheiro)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Cheque)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Cartao)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Boleto)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Carne)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Parcelamento_Carteira)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Outros)} + 
                           {tableAndField(() => db.tbl.FinanceiroCaixaDR.Pix)}) AS
                           {asTableAndField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Total_Final)}";
            db.groupby = tableAndField(() => db.tbl.FinanceiroCaixaDR.Tipo_Movimentacao) ?? "";
            // Without a caller OrderBy the types are sorted by the alias alone, largest total
            // first, because the aggregate has no table-qualified column.
            db.orderby = vendaMensalParameter.OrderBy.isNotEmpty() ? vendaMensalParameter.OrderBy : descendingOnlyField(() => db.tbl.FinanceiroCaixaDR.MovimentoDR.Total_Final) ?? "";
            var results = db.listGroupByOrderBy(db.tbl.buildIndexTipoMovimentacaoFinanceiroCaixaForResumo, db.tbl.fillTotalFinanceiroCaixaForResumo);
            return results;
        }

        /*Optional true,
         * pois as chamadas dos métodos list são chamadas depois das build solicitar o DAL
         */
        public static ResumoDeMovimentoFinanceiroCaixaRelatorioDAL createDalForResumoMovimentoFinanceiroCaixaRelatorio(VendaMensalGraficoRelatorioParameter vendaMensalParameter, bool validResumoParameter = true)
        {
            ResumoDeMovimentoFinanceiroCaixaRelatorioDAL db = new ResumoDeMovimentoFinanceiroCaixaRelatorioDAL();
            if (validResumoParameter)
                isValidResumoParameter(vendaMensalParameter);
            // With an explicit branch list the codes are written into an IN clause; otherwise only
            // the logged-in user's branch is queried through a bound Int parameter.
            if (vendaMensalParameter.ListFilialCodigo.isNotEmpty())
            {
                db.where = db.where +
                           inForInt(() => db.tbl.FinanceiroCaixaDR.Filial__Codigo, vendaMensalParameter.ListFilialCodigo);
            }
            else
            {
                db.where = db.where +
                           equal(() => db.tbl.FinanceiroCaixaDR.Filial__Codigo);
                db.param.Add(
                    create(
                        SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo));
            }
            // Movement identifiers are added as a Guid IN filter and narrow the branch filter
            // rather than replacing it.
            if (vendaMensalParameter.ListFinanceiroCaixaMov.isNotEmpty())
            {
                db.where = $"{db.where} AND {inForGuid(() => db.tbl.FinanceiroCaixaDR.Caixa_MovIde, vendaMensalParameter.ListFinanceiroCaixaMov)}";
            }

            // Both bounds compare only the date part of Data. The end bound carries the FN suffix
            // so that its parameter name differs from the start bound's: a range from one day to
            // the next yields two separately named DateTime parameters on the same column.
            if (vendaMensalParameter.ReportBase.DateRange.isValidDates())
            {
                db.where = $@"{db.where} AND {greaterEqualOnlyDate(() => db.tbl.FinanceiroCaixaDR.Data)} AND 
                           {lessEqualOnlyDate(() => db.tbl.FinanceiroCaixaDR.Data, null, "FN")}";
                db.param.Add(create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Data), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.StartDate));
                db.param.Add(create(SqlFilter.get(() => db.tbl.FinanceiroCaixaDR.Data, null, "FN"), SqlDbType.DateTime, vendaMensalParameter.ReportBase.DateRange.EndDate));
            }
            // Skip and Take are stored on the DAL here, so any query built from it carries the
            // caller's paging values.
            db.skip = vendaMensalParameter.Skip;
            db.take = vendaMensalParameter.Take;
            return db;
        }
    }
}
