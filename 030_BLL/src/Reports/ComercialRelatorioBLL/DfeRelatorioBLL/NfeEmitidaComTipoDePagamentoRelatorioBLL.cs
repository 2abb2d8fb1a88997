/*
 * Builds the issued-NF-e report with payment types on top of the base query that
 * RelVendasPorRecebimentoBLL creates for the sales-by-receipt report. The extra NF-e and movement
 * columns are appended to its SELECT and GROUP BY, an optional subquery filter on financial
 * movement type is added, and the ORDER BY may be swapped. The DAL then runs the joined, grouped
 * and ordered query and fills each row.
 */
using DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports.ComercialRelatorio.DfeRelatorio;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Extensions;
using Entity.Parameter.RelatorioParameter.ComercialParameter.DfeParameter;
using DAL.DataRecords;

namespace BLL.Reports.ComercialRelatorioBLL.DfeRelatorioBLL
{
    public class NfeEmitidaComTipoDePagamentoRelatorioBLL
    {
        public static List<NfeEmitidaComTipoDePagamentoRelatorio> list(NfeEmitidaComTipoDePagamentoRelatorioParameter parameter)
        {
            // Validation runs before any SQL is built, so an invalid parameter never reaches the
            // database.
            parameter.isValid();

            // The returned DAL already carries the base SELECT, joins, WHERE and GROUP BY, and the
            // code below only appends to them.
            var db = RelVendasPorRecebimentoBLL.createDalForRelatorio(parameter);

            // The fragment starts with a comma, so it depends on the base SELECT being non-empty.
            // Every column added here must also be added to the GROUP BY below, or the aggregated
            // query fails.
            db.select +=
                $@", 
                             { SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)}, 
                             { SqlField.get(() => db.tbl.MovimentoDR.Vendedor__Codigo)}, 
                             { SqlField.get(() => db.tbl.MovimentoDR.Sequencia)}, 
                             { SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Serie)},
                             { SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)},
                             { SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Cancelado)},
                             { SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Inutilizada)}, 
                             { SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status)}, 
                             { SqlField.get(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao)},
                             { SqlField.get(() => db.tbl.MovimentoDR.Tipo_Operacao)}
                           ";

            // With an empty filter, movements are not restricted by payment type.
            if (parameter.TipoRecebimentoFiltro.isNotEmpty())
            {
               // The subquery uses its own alias for the financial-movement table, so its columns
               // do not clash with the outer query's joins. A movement is kept if any of its
               // financial entries has a Tipo in the filter list.
               db.where +=
                    $@" AND { SqlField.tableAndField(() => db.tbl.MovimentoDR.Ide)} IN ( 
                    SELECT { SqlField.get(() => new Movimento_FinanceiroDR().Movimento__Ide, "MovimentoFinanceiroFilter")} 
                    FROM {new Movimento_FinanceiroDR().customTable_Alias("MovimentoFinanceiroFilter")} 
                    WHERE { SqlFilter.inForString(() => db.tbl.MovimentoDR.Movimento_FinanceiroDR.Tipo ,parameter.TipoRecebimentoFiltro, "MovimentoFinanceiroFilter")})";
            }

            // This list mirrors the appended SELECT columns in the same order.
            db.groupby +=
                $@",
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.Vendedor__Codigo)}, 
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)}, 
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Serie)}, 
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)},
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Cancelado)},
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Inutilizada)},
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Codigo_Status)},
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Tipo_Emissao)},
                             {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)}";

            // The cast depends on the parameter being a RelNfeParameter at runtime. For any other
            // order choice, the ORDER BY built by the base DAL is kept.
            if (((RelNfeParameter)parameter).OrderBy.toInt().Equals(RelNfeParameter.ORDERBY.Numero.toInt()))
            {
                // This replaces the ORDER BY instead of appending to it, so the rows are sorted by
                // note number, then by series.
                db.orderby =
                    $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Numero_Nota)},
                                {SqlField.tableAndField(() => db.tbl.MovimentoDR.NFeDR.Serie)}";
            }


            // The index builder and fill delegate turn the grouped rows into report objects.
            return db.listJoinGroupOrderBy<NfeEmitidaComTipoDePagamentoRelatorio>(db.tbl.buildIndexNfeEmitidaComTipoDePagamento,
                                                                                  db.tbl.fillNfeEmitdaComTipoDePagamentoRelatorio);
        }
    }
}
