/*
 * Builds per-day, per-branch, per-seller totals of sales, pieces, value and commission from
 * movements and their product lines, for paged synchronization. Both listRegistrosToSync and
 * getCountRegistrosToSync first choose the dates to cover: only today when the range starts today,
 * otherwise the movement dates that listDatasAlteradas finds among records changed in the range.
 * Each then queries product lines on those dates with the same joins, filters and grouping.
 * getListValuesUpdateTable passes an update-table request straight to the DAL.
 */
using System;
using Entity;
using Entity.GalnoVia;
using DALCore.Databases.SqlRecords;
using DAL;
using DAL.DataRecords;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using ApiGalnoVia.Model;
using Util.CustomClasses;
using Util.Extensions;
using Util.Collections;
using Util.Enumerators;

namespace BLL.Sync
{
    internal class RelComissaoResumoPorVendedorSyncBLL
    {
        /// <summary>
        /// Returns one page of summary rows; take and skip are passed to the DAL for pagination
        /// over the ordered, grouped result.
        /// </summary>
        public static List<RelComissaoResumoPorVendedor> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // Only StartDate is compared with today, so a range starting today skips the
            // change-date lookup and covers today alone, whatever EndDate is. A range starting
            // yesterday instead yields every movement date changed between StartDate and EndDate.
            List<DateTime> datas = !dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today)
                ? listDatasAlteradas(dataAlteracaoRange)
                : new List<DateTime> { DateTime.Today };

            // With no changed dates there is nothing to summarize, so the main query is skipped
            // and an empty list returned.
            if (datas.isEmpty())
                return new List<RelComissaoResumoPorVendedor>();

            RelComissaoResumoPorVendedorDAL db = new RelComissaoResumoPorVendedorDAL();

            // Each aggregate signs a line by movement type: 'S' adds, 'E' subtracts, and anything
            // else, or a line whose movement has Desefetivado set, yields NULL, which SUM and
            // COUNT ignore. For example, a sale of 3 pieces and a return of 1 for the same seller
            // and day give QtdePecasVendidas 2. For QtdeVendas the entry sequence is negated, so
            // COUNT DISTINCT keeps it apart from a sale with the same sequence and counts both.
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)},
                           {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS {SqlField.asTableAndField(() => db.tbl.Data)},
                           {SqlField.get(() => db.tbl.FuncionarioDR.Ide)},
                           {SqlField.get(() => db.tbl.FuncionarioDR.Codigo)},
                           {SqlField.get(() => db.tbl.FuncionarioDR.Nome)},
                           {SqlFunction.getCount(() => db.tbl.QtdeVendas, null, null, $"DISTINCT CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Sequencia)} * - 1 END", "")},
                           {SqlFunction.getSum(() => db.tbl.QtdePecasVendidas, null, null, $"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Qtde)} * - 1 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.ValorTotalVendido, null, null, $"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final)} * - 1 END", true, "", true)},
                           {SqlFunction.getSum(() => db.tbl.ValorComissaoTotal, null, null, $"CASE WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'S' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Comissao)} WHEN {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo)} = 'E' AND {SqlField.tableAndField(() => db.tbl.MovimentoDR.Desefetivado)} = 0 THEN {SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Comissao)} * - 1 END", true, "", true)}
                          ";

            // Inner joins keep only product lines that have a movement and whose seller, taken
            // from the product line rather than the movement, exists as an employee.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Vendedor__Ide, () => db.tbl.FuncionarioDR.Ide, "")}";

            // The equal and notEqual filters refer to named parameters that are added right after;
            // the date filter puts the chosen dates into an IN list.
            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, datas)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}
                         ";

            // Parameter names come from SqlFilter.get on the same fields, so they match the
            // placeholders written by SqlFilter.equal and notEqual; deleted movements are excluded
            // by comparing Status with EXCLUIDO.
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            });

            // Every non-aggregated select column must appear here, and the date is grouped by its
            // cast so times on the same day fall into one row.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.FuncionarioDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.FuncionarioDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.FuncionarioDR.Nome)}
                           ";

            // A fixed order by date, branch and employee code keeps successive skip/take pages
            // from overlapping or missing rows.
            db.orderby = $@"{SqlOrderBy.ascendingCastToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlOrderBy.ascending(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlOrderBy.ascending(() => db.tbl.FuncionarioDR.Codigo)}";

            db.take = take;
            db.skip = skip;

            // The index and fill delegates from the record class map the grouped columns onto
            // RelComissaoResumoPorVendedor objects.
            return db.listJoinGroupOrderByPaginationFill<RelComissaoResumoPorVendedor>(db.tbl.buildIndexRelComissaoResumoPorVendedorForWeb, db.tbl.fillRelComissaoResumoPorVendedorForWeb);
        }

        /// <summary>
        /// Returns the distinct movement dates, not the change dates, of effective, non-deleted
        /// sale or return movements whose Data_Alteracao lies in the range. A sale dated the 3rd
        /// and edited on the 10th yields the 3rd for a range covering the 10th, so the summary for
        /// the 3rd is rebuilt.
        /// </summary>
        public static List<DateTime> listDatasAlteradas(DateRangeVr dataAlteracaoRange)
        {
            MovimentoDAL db = new MovimentoDAL();
            // The product record is assigned so its alias and fields can be used in the join and
            // filters below.
            db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            db.select = $"{SqlFunction.castToDate(() => db.tbl.Data)}";
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.TABLE_ALIAS)}";
            db.groupby = $"{SqlFunction.castToDate(() => db.tbl.Data)}";

            db.where = $@"{SqlFilter.inForString(() => db.tbl.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND
                          {SqlFilter.betweenOnlyDate(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.Efetivado)}";

            // Unlike the summary queries, this assigns a new parameter list. EndDate is pushed to
            // the end of its day so changes made at any time on the last day are included.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.Date, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.Date, dataAlteracaoRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription())
            };

            // Dates come back ascending.
            db.orderby = $"{SqlFunction.castToDate(() => db.tbl.Data)} ASC";

            return db.listDateTimeFieldJoinGroupOrderBy();
        }

        /// <summary>
        /// Counts what the summary query would return for the same range, returning 0 early when no
        /// dates changed. It selects only the date but uses the same joins, filters and grouping as
        /// listRegistrosToSync; changing one without the other puts the count out of step with the
        /// pages it describes.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            List<DateTime> datas = !dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today)
                ? listDatasAlteradas(dataAlteracaoRange)
                : new List<DateTime> { DateTime.Today };

            if (datas.isEmpty())
                return 0;

            RelComissaoResumoPorVendedorDAL db = new RelComissaoResumoPorVendedorDAL();

            db.select = $"{SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)} AS DataMovimento";

            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Vendedor__Ide, () => db.tbl.FuncionarioDR.Ide, "")}";

            db.where = $@"{SqlFilter.inForDate(() => db.tbl.MovimentoDR.Data, datas)} AND
                          {SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, Movimento.tipoOperacaoVendaOuDevolucao())} AND
                          {SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}
                         ";

            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            });

            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)},
                            {SqlFunction.castToDate(() => db.tbl.MovimentoDR.Data)},
                            {SqlField.tableAndField(() => db.tbl.FuncionarioDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.FuncionarioDR.Ide)},
                            {SqlField.tableAndField(() => db.tbl.FuncionarioDR.Nome)}
                           ";

            // The grouped query is handed to countJoinGroupBy instead of a list call.
            return db.countJoinGroupBy();
        }

        /// <summary>
        /// Passes the local table, field and key names from the request to the DAL together with
        /// the paging values.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            RelComissaoResumoPorVendedorDAL db = new RelComissaoResumoPorVendedorDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
