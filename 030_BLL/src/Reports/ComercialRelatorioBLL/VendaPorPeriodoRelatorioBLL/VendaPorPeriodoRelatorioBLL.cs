/*
 * Builds a sales-by-period report by running one grouped query per requested date range and
 * merging the rows into a single list. Each query joins movements, movement products and products,
 * filters by branch, status and optional product classification, and returns per-day, per-product
 * signed quantity and value totals. After each range's rows are added, the rows whose date falls
 * inside that range are tagged with it. Once all ranges are done, every row gets its product's
 * averages across all periods. validarPeriodo is a separate check for a new range before it is
 * added to the list.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaRelatorioDR;
using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorPeriodoRelatorioDAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPeriodoParameter;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System.Linq;
using System.Data;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Reports.ComercialRelatorioBLL.VendaPorPeriodoRelatorioBLL
{
    public class VendaPorPeriodoRelatorioBLL
    {
        /// <summary>
        /// Validates the branch first, then reuses one DAL instance for every period. If periodos
        /// is empty, no query runs and the averaging loop has no rows, so an empty list is returned
        /// without dividing by zero.
        /// </summary>
        public static List<VendaPorPeriodoRelatorio> fillList(VendaPorPeriodoRelatorioParameter parameter)
        {
            parameter.isValidOnlyFilial();

            List<VendaPorPeriodoRelatorio> listVendaPorPeriodoRelatorio = new List<VendaPorPeriodoRelatorio>();

            // select, join, where, param and groupby are all reassigned on every pass, so the
            // optional classification filters appended below start from a fresh base each time
            // instead of piling up.
            VendaPorPeriodoRelatorioDAL db = new VendaPorPeriodoRelatorioDAL();
            
            for (int p = 0; p < parameter.periodos.Count; p++)
            {
                DateRangeVr periodo = parameter.periodos[p];

                // Casting the date drops the time, so rows group by calendar day. In both sums the
                // CASE adds the line when the movement's Tipo is 'S' and negates it otherwise; for
                // example, 5 sold and 2 under another type on the same day give a quantity of 3.
                db.select = SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data) + " AS " + SqlField.asTableAndField(() => db.tbl.MovimentoDR.Data) + @",
                        " + SqlField.get(() => db.tbl.ProdutoDR.Ide) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Nome) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Ordenacao) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao) + @",
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao) + @",
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN) + @", 
                        " + SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN_Ordenacao) + @",
                        " + SqlFunction.getSum(() => db.tbl.Quantidade, null, null,
                            @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + @" WHEN 'S' THEN " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Qtde) + @" ELSE " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Qtde) + @" * - 1 END", true, "", true) + @",
                        " + SqlFunction.getSum(() => db.tbl.ValorTotal, null, null,
                            @"CASE " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo) + @" WHEN 'S' THEN " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Valor_Final) + @" ELSE " + SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Valor_Final) + @" * - 1 END", true, "", true);

                // Inner joins drop movements that have no product lines and product lines whose
                // product is missing.
                db.join =
                     SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Ide, () => db.tbl.MovimentoProdutoDR.Movimento__Ide, db.tbl.MovimentoDR.TABLE_ALIAS) + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide);

                // betweenOnlyDate expects the parameters built with the "IN" and "FN" suffixes
                // below, and each equal or notEqual filter needs a matching entry in param. Both
                // status filters exclude records marked ExcluidoDefinitivamente.
                db.where =
                    SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado) + @" AND
                        " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + @" AND
                        " + SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao()) + @" AND
                        " + SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida()) + @" AND
                        " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status);
                

                // Using endOfDay on EndDate keeps movements timed later on the last day inside the
                // range.
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, periodo.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, periodo.EndDate.endOfDay()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.ExcluidoDefinitivamente.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.ExcluidoDefinitivamente.toInt())
                };

                // Each classification filter is added only when its code is non-zero, or when the
                // brand Ide is non-empty, and its WHERE clause and parameter are added together so
                // the two stay in step.
                if (parameter.Classificacao.Classe.Codigo.isNotZero())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Classe);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe), SqlDbType.Int, parameter.Classificacao.Classe.Codigo));
                }

                if (parameter.Classificacao.Subclasse.Codigo.isNotZero())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse), SqlDbType.Int, parameter.Classificacao.Subclasse.Codigo));
                }

                if (parameter.Classificacao.Grupo.Codigo.isNotZero())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo), SqlDbType.Int, parameter.Classificacao.Grupo.Codigo));
                }

                if (parameter.Classificacao.Familia.Codigo.isNotZero())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Familia);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia), SqlDbType.Int, parameter.Classificacao.Familia.Codigo));
                }

                if (parameter.Classificacao.Marca.Ide.isNotEmpty())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoDR.Marca);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.Classificacao.Marca.Ide));
                }
                
                // Must list the same non-aggregated expressions as the select, including the same
                // date cast, or the grouped query will not match the projected columns.
                db.groupby =
                    SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide) + @", 
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome) + @", 
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Ordenacao) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante1) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante2) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN) + @",
                    " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN_Ordenacao) + @"
                    ";


                // Rows are appended, so the list holds the rows of every period processed so far.
                listVendaPorPeriodoRelatorio.AddRange(db.listJoinGroupBy());

                // This scans the whole accumulated list, not just the new rows. With overlapping
                // ranges, an earlier row whose date falls in this range is re-tagged, so each row
                // ends up with the last matching period.
                incluirPeriodo(listVendaPorPeriodoRelatorio, periodo);
            }

            foreach (VendaPorPeriodoRelatorio venda in listVendaPorPeriodoRelatorio)
            {
                // The average sums every row of the same product across all periods and divides by
                // the number of requested periods, counting periods with no sales. For example,
                // rows of 10 and 2 over 3 periods give 12 / 3 = 4 on every row of that product.
                // Each row rescans the whole list, so the cost grows with the square of the row
                // count.
                venda.MediaQtde = listVendaPorPeriodoRelatorio.Where(i => i.Produto.Ide.Equals(venda.Produto.Ide)).Sum(i => i.Quantidade) / (decimal)parameter.periodos.Count;
                venda.MediaValor = listVendaPorPeriodoRelatorio.Where(i => i.Produto.Ide.Equals(venda.Produto.Ide)).Sum(i => i.ValorTotal) / (decimal)parameter.periodos.Count;
            }
            
            return listVendaPorPeriodoRelatorio;
        }
        
        /// <summary>
        /// Sets Periodo on each row whose Data lies within the inclusive StartDate–EndDate bounds,
        /// overwriting any earlier value.
        /// </summary>
        private static void incluirPeriodo(List<VendaPorPeriodoRelatorio> listRel, DateRangeVr periodo)
        {
            foreach (VendaPorPeriodoRelatorio r in listRel.Where(i => i.Data >= periodo.StartDate && i.Data <= periodo.EndDate))
                r.Periodo = periodo;
        }

        /// <summary>
        /// Checks a candidate range against the ranges already chosen and throws ExceptionFP on the
        /// first failed rule. It rejects a range whose start equals its end, an exact start-and-end
        /// duplicate, and any addition once six ranges exist, so at most six can be added. Only
        /// then are the range's own validity checks run.
        /// </summary>
        public static void validarPeriodo(DateRangeVr periodo, List<DateRangeVr> periodos)
        {
            if (periodo.StartDate.Equals(periodo.EndDate))
                throw new ExceptionFP("O intervalo do período deve ser, no mínimo, de um dia.");

            if (periodos.Any(i => i.StartDate.Equals(periodo.StartDate) && i.EndDate.Equals(periodo.EndDate)))
                throw new ExceptionFP("Período já adicionado.");

            if (periodos.Count >= 6)
                throw new ExceptionFP("Não é possível adicionar mais períodos.");

            periodo.isValid();
            periodo.isValidRangeIfEndDateIsvalid();
        }
    }
}
