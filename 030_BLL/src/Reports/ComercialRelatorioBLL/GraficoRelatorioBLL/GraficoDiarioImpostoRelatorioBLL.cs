/*
 * Builds the daily tax chart data for one branch. A grouped SQL query sums ICMS, IBS (state and
 * municipal), CBS, PIS, COFINS and IPI per movement and calendar date, and a second pass lays
 * those totals onto one row per day of the start date's month. listMovimentos assembles the
 * select, join, filter, parameter and group-by text on a single Movimento_ProdutoDAL instance, so
 * those pieces must agree on aliases and parameter names before listJoinGroupBy runs. The query
 * window opens one month before the start date, which lets GerarPrevisaoImpostos fill both the
 * current-month and prior-month columns. When the start month is the current month or a later one,
 * days after today receive a daily average as a forecast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using DAL;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using Util.Enumerators;
using DALCore.Databases.SqlRecords;
using System.Data;
using System.Linq.Expressions;
using Entity.Models.View.MovimentoViewModels;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameters.Reports;

namespace BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL
{
    public class GraficoDiarioImpostoRelatorioBLL
    {
        /// <summary>
        /// Returns one row per day of the start month. It throws when the query finds nothing, so
        /// this path does not hand back an empty list.
        /// </summary>
        public static List<GraficoDiarioImpostoViewModel> listMovimentos(GraficoDiarioImpostoRelatorioParameter parameter)
        {
            var db = new Movimento_ProdutoDAL();
            // Each tax column is summed under its own name. Each date is cast to a date without
            // time, so grouping below merges movements of the same day and the aliases name the
            // resulting columns.
            db.select = SqlFunction.getSum(() => db.tbl.Valor_ICMS, () => db.tbl.Valor_ICMS) + @",
                           " + SqlFunction.getSum(() => db.tbl.vIbsUf, () => db.tbl.vIbsUf) + @",
                           " + SqlFunction.getSum(() => db.tbl.vIbsMun, () => db.tbl.vIbsMun) + @",
                           " + SqlFunction.getSum(() => db.tbl.vCbs, () => db.tbl.vCbs) + @",
                           " + SqlFunction.getSum(() => db.tbl.Valor_PIS, () => db.tbl.Valor_PIS) + @",
                           " + SqlFunction.getSum(() => db.tbl.Valor_COFINS, () => db.tbl.Valor_COFINS) + @",
                           " + SqlFunction.getSum(() => db.tbl.Valor_IPI, () => db.tbl.Valor_IPI) + @",
                           " + SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data) + @" AS MovimentoCoreDR_Data,
                           " + SqlFunction.castToDate(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) + @" AS Movimento_NFeCoreDR_Data_Autorizacao,
                           " + SqlFunction.castToDate(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao) + @" AS Movimento_NFeCoreDR_Data_Emissao";

            // Product lines are joined to their movement, and the movement to its NFe record. The
            // TipoNota branch further down appends to the end of this text, so whatever join comes
            // last receives that extra condition.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.Movimento__Ide, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.NFeDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.NFeDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide);

            // Each filter pairs with an entry in the parameter list below by the name
            // SqlFilter.get derives from the same field, so adding a filter here needs a matching
            // parameter there. The operation filter takes its values directly from
            // parameter.OperacoesIde.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND
                          " + SqlFilter.inForGuid(() => db.tbl.MovimentoDR.Operacao__Ide, parameter.OperacoesIde) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.NFeDR.Cancelado) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.NFeDR.Inutilizada);

            // Cancelado and Inutilizada are compared with notEqual against true, so only notes
            // that are neither cancelled nor voided pass. Desefetivado must equal false.
            db.param = new List<SqlParameter> {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int) Registro.Status.Todos).toInt()),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.Produto.toStringDescription()),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Cancelado), SqlDbType.Bit, true),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Inutilizada), SqlDbType.Bit, true)
            };

            // Grouping by movement plus the three cast dates keeps one row per movement together
            // with each of its dates, so the later pass can pick whichever date the report uses.
            db.groupby = SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide) + @",
                            " + SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data) + @",
                            " + SqlFunction.castToDate(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao) +
                        @",
                            " + SqlFunction.castToDate(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao);

            // TipoData picks which date column the window applies to: launch, authorisation, or
            // emission for any other value. The lower bound is StartDate minus one month, so a
            // start of 1 March yields 1 February, and the prior month's totals come back in the
            // same query.
            if (parameter.TipoData.Equals(((int)Movimento_NFe.TIPO_DATA_RELATORIO.Lancamento).toInt()))
            {
                db.where = db.where + " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate.AddMonths(-1)));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }
            else if(parameter.TipoData.Equals(((int)Movimento_NFe.TIPO_DATA_RELATORIO.Autorizacao).toInt()))
            {
                db.where = db.where + " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate.AddMonths(-1)));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Autorizacao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            } else
            {
                db.where = db.where + " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate.AddMonths(-1)));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NFeDR.Data_Emissao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate));
            }

            // Appends an equality after the last join's condition, linking the movement's
            // identifier for the chosen note model to that record's Ide. A TipoNota that matches
            // none of the three models adds nothing.
            if (parameter.TipoNota.Equals(((int)Movimento_NFe.MODELO.NFe).toInt()))
            {
                db.join = db.join + " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFe_Identificador) + " = " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Ide);
            }
            else if (parameter.TipoNota.Equals(((int)Movimento_NFe.MODELO.NFCe).toInt()))
            {
                db.join = db.join + " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFCe_Identificador) + " = " + SqlField.tableAndField(() => db.tbl.MovimentoDR.NFCeDR.Ide);
            }
            else if (parameter.TipoNota.Equals(((int)Movimento_NFe.MODELO.CFe).toInt()))
            {
                db.join = db.join + " AND " + SqlField.tableAndField(() => db.tbl.MovimentoDR.CFeIdentificador) + " = " + SqlField.tableAndField(() => db.tbl.MovimentoDR.CFeDR.Ide);
            }

            var listRetorno = db.listJoinGroupBy<GraficoDiarioImpostoViewModel>(db.tbl.buildIndexRelatorioDiarioImposto, db.tbl.fillRelatorioDiarioImposto);

            // An empty result stops the report with an exception instead of returning an empty
            // chart.
            if (listRetorno.isEmpty())
                throw new Exception("Não foram encontrados registros para o relatório.");

            // Dia is taken from the launch date here, and GerarPrevisaoImpostos recomputes it from
            // whichever date it groups by.
            foreach (var item in listRetorno)
                item.Dia = item.Data.Day;

            var listAgrupada = GerarPrevisaoImpostos(listRetorno, parameter);

            return listAgrupada;
        }

        /// <summary>
        /// Builds the day-by-day result in three steps. It creates a blank row per day of the start
        /// month, places per-date totals into the current or prior-month fields by day number, and
        /// then forecasts the rest of the current month.
        /// </summary>
        private static List<GraficoDiarioImpostoViewModel> GerarPrevisaoImpostos(List<GraficoDiarioImpostoViewModel> listaOriginal, GraficoDiarioImpostoRelatorioParameter parameter)
        {
            // The base list has one row per day of StartDate's month, 28 to 31 rows, and it is
            // what gets returned. Days without movement keep the view model's default values.
            var listaBase =
                Enumerable.Range(
                    1,
                    DateTime.DaysInMonth(parameter.ReportBase.DateRange.StartDate.Year, parameter.ReportBase.DateRange.StartDate.Month)
                )
                .Select(d => new GraficoDiarioImpostoViewModel {
                    Dia = d,
                    Data = new DateTime(parameter.ReportBase.DateRange.StartDate.Year, parameter.ReportBase.DateRange.StartDate.Month, d)
                }).ToList();

            // Query rows are regrouped by the report's chosen date alone, which collapses the
            // per-movement rows into one total per calendar date across both months.
            var listaAgrupada = listaOriginal
                .GroupBy(i => parameter.TipoData.Equals(((int) Movimento_NFe.TIPO_DATA_RELATORIO.Lancamento).toInt()) ? i.Data
                            : parameter.TipoData.Equals(((int) Movimento_NFe.TIPO_DATA_RELATORIO.Autorizacao).toInt()) ? i.DataAutorizacao
                            : i.DataEmissao)
                .Select(g => new GraficoDiarioImpostoViewModel {
                    Dia = g.Key.Day,
                    Data = g.Key,
                    ValorIcmsAtual = g.Sum(i => i.ValorIcmsAtual),
                    ValorPisAtual = g.Sum(i => i.ValorPisAtual),
                    ValorCofinsAtual = g.Sum(i => i.ValorCofinsAtual),
                    ValorIpiAtual = g.Sum(i => i.ValorIpiAtual),
                    ValorIbsUfAtual = g.Sum(i => i.ValorIbsUfAtual),
                    ValorIbsMunAtual = g.Sum(i => i.ValorIbsMunAtual),
                    ValorCbsAtual = g.Sum(i => i.ValorCbsAtual)
                })
                .ToList();

            foreach (var item in listaAgrupada)
            {
                // Rows are matched by day number only, so 5 February and 5 March both land on the
                // row for day 5.
                var dia = listaBase.FirstOrDefault(i => i.Dia.Equals(item.Dia));

                // Only the month number is compared, not the year. A date in StartDate's month
                // fills the current columns, and a date in any other month goes to the Anterior
                // columns.
                if (item.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month))
                {
                    dia.ValorIcmsAtual = item.ValorIcmsAtual;
                    dia.ValorPisAtual = item.ValorPisAtual;
                    dia.ValorCofinsAtual = item.ValorCofinsAtual;
                    dia.ValorIpiAtual = item.ValorIpiAtual;
                    dia.ValorIbsUfAtual = item.ValorIbsUfAtual;
                    dia.ValorIbsMunAtual = item.ValorIbsMunAtual;
                    dia.ValorCbsAtual = item.ValorCbsAtual;
                }
                else if (listaBase.Any(i => i.Dia.Equals(item.Dia)))
                {
                    // The dia lookup is null when the other month has a day the start month lacks,
                    // for example 31 January against a 28-day February. The Any check skips such
                    // days instead of dereferencing null.
                    dia.ValorIcmsAnterior = item.ValorIcmsAtual;
                    dia.ValorPisAnterior = item.ValorPisAtual;
                    dia.ValorCofinsAnterior = item.ValorCofinsAtual;
                    dia.ValorIpiAnterior = item.ValorIpiAtual;
                    dia.ValorIbsUfAnterior = item.ValorIbsUfAtual;
                    dia.ValorIbsMunAnterior = item.ValorIbsMunAtual;
                    dia.ValorCbsAnterior = item.ValorCbsAtual;
                }
            }

            // Months are compared as Year*12+Month so that year boundaries order correctly:
            // December 2024 gives 24300 and January 2025 gives 24301. The forecast runs only when
            // the start month is the current month or later.
            if (parameter.ReportBase.DateRange.StartDate.Year * 12 + parameter.ReportBase.DateRange.StartDate.Month >= DateTime.Today.Year * 12 + DateTime.Today.Month)
            {
                // Each average is the start month's total so far divided by today's day number.
                // For example, 3000 of ICMS by day 10 gives 300 per day.
                var icms = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorIcmsAtual).Sum() / DateTime.Today.Day;
                var pis = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorPisAtual).Sum() / DateTime.Today.Day;
                var cofins = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorCofinsAtual).Sum() / DateTime.Today.Day;
                var ipi = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorIpiAtual).Sum() / DateTime.Today.Day;
                var ibsUf = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorIbsUfAtual).Sum() / DateTime.Today.Day;
                var ibsMun = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorIbsMunAtual).Sum() / DateTime.Today.Day;
                var cbs = listaAgrupada.Where(i => i.Data.Month.Equals(parameter.ReportBase.DateRange.StartDate.Month)).Select(i => i.ValorCbsAtual).Sum() / DateTime.Today.Day;

                // Days after today in the base list get the averages as their current values,
                // overwriting anything placed there earlier. Today and earlier days keep their
                // summed totals.
                foreach (var item in listaBase.Where(i => i.Dia > DateTime.Today.Day.toInt()))
                {
                    item.ValorIcmsAtual = icms;
                    item.ValorPisAtual = pis;
                    item.ValorCofinsAtual = cofins;
                    item.ValorIpiAtual = ipi;
                    item.ValorIbsUfAtual = ibsUf;
                    item.ValorIbsMunAtual = ibsMun;
                    item.ValorCbsAtual = cbs;
                }
            }

            // Returned rows carry current, prior-month and, where it applies, forecast values for
            // every day of the start month.
            return listaBase;
        }
    }
}
