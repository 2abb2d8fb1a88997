/*
 * Builds and runs a per-employee sales chart query for one branch, returning one row per seller
 * with a net sold amount. The single static method fills a VendaPorFuncionarioGraficoDAL's select,
 * join, where, group-by and order-by text, plus the matching SqlParameter list, and then hands the
 * DAL to listJoinGroupOrderBy to map the rows. Each filter placeholder must have a parameter whose
 * name is built by SqlFilter.get on the same field and suffix, so filter text and parameters are
 * added in pairs.
 */
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.GraficoRelatorioDR;
using DAL.RelatorioDAL.ComercialRelatorioDAL.GraficoRelatorioDAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL
{
    public class VendaPorFuncionarioGraficoRelatorioBLL
    {
        public static List<VendaPorFuncionarioGraficoRelatorio> getVendasPorFuncionario(VendaPorFuncionarioGraficoRelatorioParameter parameter)
        {
            parameter.isValid();

            var db = new VendaPorFuncionarioGraficoDAL();

            // The summed column gives net sales per seller: a line whose movement Tipo is 'S' adds
            // its Valor_Final, and any other Tipo subtracts it. For example, a 100 sale and a 30
            // line of another type give 100 - 30 = 70.
            db.select = SqlField.get(() => db.tbl.Movimento_ProdutoDR.Filial__Codigo) + @",
                           " + SqlField.get(() => db.tbl.FuncionarioDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.FuncionarioDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.MovimentoDR.Efetivado) + @",
                           " + SqlField.get(() => db.tbl.MovimentoDR.Desefetivado) + @",
                           " + SqlFunction.getSum(() => db.tbl.Valor, null, null, @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + @" WHEN 'S' THEN " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + @" ELSE " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + @" * - 1 END", true, "", true) + @"
                          ";

            // Every join is INNER, so product lines without a matching movement, product or seller
            // (Vendedor__Ide) are left out of the chart.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide, "") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Vendedor__Ide, () => db.tbl.FuncionarioDR.Ide, "") + @"
                        ";

            // Together with the parameters below, this keeps only movements whose operation is a
            // sale or return, with Efetivado true, Desefetivado false, Status not nenhum, and the
            // report's branch.
            db.where = SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao()) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida()) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status, null) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado, null) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado, null) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + @"
                         ";

            // These values fill the placeholders in the where text above; they are matched by the
            // names SqlFilter.get builds for each field.
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.nenhum.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
            });

            // Every non-aggregated select column is listed here. The where clause fixes Efetivado
            // and Desefetivado to one value each, so the result has one row per seller name and
            // code within the branch.
            db.groupby = SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado) + @",
                            " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado) + @",
                            " + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Filial__Codigo) + @",
                            " + SqlField.tableAndField(() => db.tbl.FuncionarioDR.Codigo) + @",
                            " + SqlField.tableAndField(() => db.tbl.FuncionarioDR.Nome) + @"
                           ";

            // Sorts sellers from highest to lowest net value; if the helper returns null, no
            // ordering text is used.
            db.orderby = SqlOrderBy.descendingOnlyField(() => db.tbl.Valor) ?? "";

            // The date range is applied either to the effected date or to the movement date,
            // depending on the chosen search type; any other search type adds no date filter.
            if (parameter.TipoPesquisaData.Equals(ResumoTipoPesquisaDataMovimentoEnumerator.efetivado_data))
            {
                // The IN and FN suffixes given here must match the ones in the two parameter names
                // that follow, or the range bounds would not bind.
                db.where += @" AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Efetivado_Data, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if (parameter.TipoPesquisaData.Equals(ResumoTipoPesquisaDataMovimentoEnumerator.data_movimento))
            {
                db.where += @" AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }

            // Runs the assembled query; buildIndexForGrafico and fillForGrafico turn each result
            // row into a VendaPorFuncionarioGraficoRelatorio.
            return db.listJoinGroupOrderBy<VendaPorFuncionarioGraficoRelatorio>(db.tbl.buildIndexForGrafico, db.tbl.fillForGrafico);
        }
    }
}
