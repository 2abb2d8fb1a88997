/*
 * Builds paged sales-by-product report rows for synchronisation, aggregated per branch, day and
 * product from movement items. It first finds which movement dates changed in a modification-date
 * range via listDatasAlteradas, then restricts the aggregate query to those dates.
 * getCountRegistrosToSync repeats the same joins, filters and grouping so that its count matches
 * the number of rows that listRegistrosToSync can page through with take and skip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ApiGalnoVia.Model;
using DAL;
using DAL.DataRecords;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.Sync
{
    /// <summary>
    /// Stateless helpers; every method builds a fresh DAL object, sets its SQL fragments and
    /// parameters, then runs it.
    /// </summary>
    internal class RelVendasProdutosSyncBLL
    {

        /// <summary>
        /// Returns one row per branch, movement day and product, with signed quantity and value
        /// totals, for the page given by take and skip.
        /// </summary>
        public static List<RelVendasProdutos> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            RelVendasDAL db;
            // When the range starts today, only today is reported and the date lookup query is
            // skipped; otherwise the dates come from movements modified within the range.
            var datasAlteradas = dataAlteracaoRange.StartDate.Date == DateTime.Today ? new List<DateTime> { DateTime.Today } : listDatasAlteradas(dataAlteracaoRange);
            // With no changed dates the IN filter would be empty, so the query is not run and an
            // empty list is returned.
            if (datasAlteradas.isEmpty()) return new List<RelVendasProdutos>();

            db = new RelVendasDAL();
            // In the sums, outgoing ('S') items add and incoming ('E') items subtract, and items
            // with Desefetivado set count as zero. For example, 5 sold and 2 returned on one day
            // give a quantity of 3.
            db.select = $@"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Fracionado)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Qtde_Decimal)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, null, "", $"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} * - 1 ELSE 0 END")},
                           {SqlFunction.getSum(() => db.tbl.Total, null, "", $"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 ELSE 0 END")}";

            // Items are inner-joined to their movement and product, so items missing either side
            // are left out of the totals.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}";

            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, datasAlteradas)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado, null, null, false)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Operacao.getTipoVndDev())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND
                          {SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)}";
            // Parameter names come from SqlFilter.get for the same fields, so they line up with
            // the placeholders that the filter helpers put in the where text.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, (int)Registro.Status.Todos),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, (int)Registro.Status.Todos)
            };

            // The group by must list every non-aggregated select column, including the date cast,
            // so that totals are per calendar day rather than per timestamp.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Fracionado)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Qtde_Decimal)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)}";

            // A fixed order of branch, day and product keeps take/skip pages from overlapping or
            // skipping rows between calls.
            db.orderby = $@"{SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlOrderBy.ascendingCastToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Ide)}";

            db.take = take;
            db.skip = skip;

            // Index building and row filling are delegated to table methods specific to this web
            // sales-by-product shape.
            return db.listJoinGroupOrderByPaginationFill(db.tbl.buildIndexVendasProdutoForWeb, db.tbl.fillVendasProdutoForWeb);
        }

        /// <summary>
        /// Returns the distinct calendar dates, in ascending order, of effected movements with
        /// outgoing items whose modification date falls in the range.
        /// </summary>
        public static List<DateTime> listDatasAlteradas(DateRangeVr dataAlteracaoRange)
        {
            var db = new MovimentoDAL();
            // The item record is attached before the join and filters are built, because they
            // reference its alias and fields.
            db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            db.select = SqlFunction.castToDate(() => db.tbl.Data) ?? "";
            // Despite being a LEFT join, the Tipo filter on the item drops movements without
            // items.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.groupby = SqlFunction.castToDate(() => db.tbl.Data) ?? "";
            // For example, a movement dated the 3rd but edited on the 10th is returned as the 3rd
            // for a range of the 10th to the 10th, so that day's totals get rebuilt.
            db.where = $@"{SqlFilter.betweenOnlyDate(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.Efetivado, null, null, false)} AND
                          {SqlFilter.equal(() => db.tbl.Movimento_ProdutoDR.Tipo, null, null, false)}";
            // The end bound is pushed to the end of its day so that changes on the last day of the
            // range are included.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.Date, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.Date, dataAlteracaoRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.Todos),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription())
            };
            // Grouping by the date cast collapses several movements on the same day into one date.
            db.orderby = $@"{SqlFunction.castToDate(() => db.tbl.Data)} ASC";

            // Reads the single date column of each grouped row into the returned list.
            return db.listDateTimeFieldJoinGroupOrderBy();
        }

        /// <summary>
        /// Counts the groups that listRegistrosToSync would return across all pages, using the same
        /// date selection, filters and grouping.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            RelVendasDAL db;
            // Today-only shortcut and empty-date handling match listRegistrosToSync, so both
            // methods see the same date set.
            var datasAlteradas = dataAlteracaoRange.StartDate.Date == DateTime.Today ? new List<DateTime> { DateTime.Today } : listDatasAlteradas(dataAlteracaoRange);
            if (datasAlteradas.isEmpty()) return 0;

            db = new RelVendasDAL();
            // Only the product id is selected, since just the number of groups matters here.
            db.select = SqlField.get(() => db.tbl.ProdutoDR.Ide) ?? "";

            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide)}";

            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, datasAlteradas)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado, null, null, false)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Operacao.getTipoVndDev())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND
                          {SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, (int)Registro.Status.Todos),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, (int)Registro.Status.Todos)
            };

            // Must stay identical to the grouping in listRegistrosToSync. For example, 2 branches
            // over 3 days with 10 products each give 60 groups.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Fracionado)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Qtde_Decimal)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)}";

            // Counts grouped rows rather than raw item rows.
            return db.countJoinGroupBy();
        }

        /// <summary>
        /// Pages through generic values for a local table, field and key named by the input model.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            RelVendasDAL db = new RelVendasDAL();
            // The table, field and key names are passed as given to the DAL, along with take and
            // skip.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
