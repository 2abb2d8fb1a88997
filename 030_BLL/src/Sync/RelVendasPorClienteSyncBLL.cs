/*
 * Builds the sales summary sent for synchronization, with one row per day, branch, customer,
 * product, grade and operation. It also gives a matching row count and passes generic table values
 * through. The list and count methods first pick which movement dates to send. When the range
 * starts today, that is just today. Otherwise it is the distinct movement dates that
 * listDatasAlteradas finds among movements altered inside the range. With those dates, both
 * methods set up a RelVendasPorClienteDAL with the same joins, filters, parameters and grouping,
 * so the count equals the number of grouped rows that the list pages through with take and skip.
 * Every call creates its own DAL objects, so the methods share no state.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;
using Util.Extensions;
using Entity;
using Entity.GalnoVia;
using System.Collections.Generic;
using Util.Enumerators;
using System;
using DAL.Reports;
using Util.CustomClasses;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    /// <summary>
    /// The class has no access modifier, so it is internal, and every member is static.
    /// </summary>
    class RelVendasPorClienteSyncBLL
    {
        /// <summary>
        /// Returns one page of the grouped summary rows. For example, take 100 and skip 200 give
        /// rows 201 to 300 in the order set below.
        /// </summary>
        public static List<RelVendasPorClienteWeb> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip)
        {
            RelVendasPorClienteDAL db = new RelVendasPorClienteDAL();

            List<DateTime> datasAlteradas;
            // Only the start date is checked. If the range starts today, the end date is ignored,
            // the alteration lookup is skipped, and every qualifying movement of today is sent
            // again.
            if (dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today))
            {
                datasAlteradas = new List<DateTime> { DateTime.Today };
            }
            else
            {
                datasAlteradas = listDatasAlteradas(dataAlteracaoRange);
            }

            // With no dates to send, an empty list is returned and no query runs.
            if (datasAlteradas.isEmpty())
            {
                return new List<RelVendasPorClienteWeb>();
            }

            // The two sums net sales against returns. Lines of type 'S' add and lines of type 'E'
            // subtract. When Desefetivado is not 0, neither CASE branch matches, the CASE yields
            // NULL, and SUM ignores it. Example: a sale of 5 and a return of 2 in the same group
            // give a quantity of 3. The date is cast to a date, so movements at different times of
            // one day fall into one row.
            db.select = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Ide)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Codigo)}, 
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)}, 
                           {SqlField.get(() => db.tbl.ProdutoDR.Ide)}, 
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)}, 
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)}, 
                           {SqlField.get(() => db.tbl.MovimentoProdutoDR.ProdutoGrade__Ide)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, field: $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Qtde)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Qtde)} * - 1 END")},
                           {SqlFunction.getSum(() => db.tbl.Valor, field: $@"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Valor_Total)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.Valor_Total)} * - 1 END")},
                           {SqlField.get(() => db.tbl.MovimentoDR.Operacao__Ide)}";
            // Inner joins drop any product line whose movement, customer or product row is not
            // found.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.MovimentoProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}";
            // Keeps movements on the chosen dates that are effective, not deleted and of a sale or
            // return operation type. It also keeps only product lines of entry or exit type whose
            // product is not deleted. The three parameters below supply the values for the equal
            // and notEqual filters. Their names come from SqlFilter.get on the same fields.
            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, datasAlteradas)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND 
                          {SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, (int)Registro.Status.Excluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, (int)Registro.Status.Excluido)
            };
            // Every non-aggregated select column appears here. The date uses the same cast as the
            // select, so grouping is by day and not by timestamp.
            db.groupby = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome)}, 
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)}, 
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)}, 
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.ProdutoGrade__Ide)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Operacao__Ide)}
                            ";
            // The order runs by date, branch, customer, product, grade and operation, so
            // successive take and skip pages follow one fixed sequence.
            db.orderby = $@"{SqlOrderBy.ascendingCastToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlOrderBy.ascending(() => db.tbl.Cli_ForDR.Codigo)},
                            {SqlOrderBy.ascending(() => db.tbl.Cli_ForDR.Ide)},
                            {SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Ide)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoProdutoDR.ProdutoGrade__Ide)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Operacao__Ide)} ";
            db.take = take;
            db.skip = skip;
            // The table's index builder and fill delegates turn each grouped row into a
            // RelVendasPorClienteWeb.
            return db.listJoinGroupOrderByPaginationFill(db.tbl.buildIndexRelVendasPorClienteForWeb, db.tbl.fillRelVendasPorClienteForWeb);
        }

        /// <summary>
        /// Returns each movement date, cast to a day, that has at least one effective, not deleted
        /// movement with an exit product line altered inside the range. The dates are returned once
        /// each, in ascending order. The result holds the movement date, not the alteration date. A
        /// sale dated the 3rd and edited on the 10th puts the 3rd in the result when the range
        /// covers the 10th. Only exit (SAIDA) lines are matched here. A day whose movements have
        /// only entry lines is therefore not returned, even though the summary query counts entry
        /// lines.
        /// </summary>
        public static List<DateTime> listDatasAlteradas(Util.Collections.DateRangeVr dataAlteracaoRange)
        {
            var db = new MovimentoDAL();
            // The product-line record is assigned before the query text is built, because the join
            // and the Tipo filter below read its alias and fields.
            db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            db.select = $"{SqlFunction.castToDate(() => db.tbl.Data)}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.TABLE_ALIAS)}";
            db.groupby = $"{SqlFunction.castToDate(() => db.tbl.Data)}";
            db.where = $@"{SqlFilter.betweenOnlyDate(() => db.tbl.Data_Alteracao)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Tipo)}";
            // The end bound is moved to the end of its day so that alterations made during the
            // last day of the range are included. The IN and FN names pair with the two ends of
            // the between filter on Data_Alteracao.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.Date, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.Date, dataAlteracaoRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.Excluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Tipo), System.Data.SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription())
            };
            db.orderby = $"{SqlFunction.castToDate(() => db.tbl.Data)} ASC";
            return db.listDateTimeFieldJoinGroupOrderBy();
        }

        /// <summary>
        /// Counts the grouped rows that listRegistrosToSync would return across all pages. It
        /// returns 0 without querying when there are no dates. The date choice, joins, filters,
        /// parameters and grouping copy the list method's. A change to any of them must be made in
        /// both places, or the count and the pages will disagree. Only the date is selected,
        /// because the count depends on the grouping alone.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange)
        {
            RelVendasPorClienteDAL db = new RelVendasPorClienteDAL();
            List<DateTime> datasAlteradas;
            if (dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today))
            {
                datasAlteradas = new List<DateTime> { DateTime.Today };
            }
            else
            {
                datasAlteradas = listDatasAlteradas(dataAlteracaoRange);
            }

            if (datasAlteradas.isEmpty())
            {
                return 0;
            }

            db.select = $"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS DataMovimento";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.MovimentoProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}";
            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, datasAlteradas)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND 
                          {SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, (int)Registro.Status.Excluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, (int)Registro.Status.Excluido)
            };
            db.groupby = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome)}, 
                            {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)}, 
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)}, 
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoProdutoDR.ProdutoGrade__Ide)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Operacao__Ide)}";
            return db.countJoinGroupBy();
        }

        /// <summary>
        /// Passes the local table, field and key names from the input model, with the paging
        /// values, straight to RelVendasDAL, and returns its rows unchanged. Unlike the other
        /// methods, this one uses RelVendasDAL rather than RelVendasPorClienteDAL.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new RelVendasDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
