/*
 * Builds per-branch, per-day sales summaries for a sync, reading movement headers joined to their
 * product items. A sync first finds which movement dates had a change in the given alteration
 * range (listDatasAlteradas). It then either counts (getCountRegistrosToSync) or pages through
 * (listRegistrosToSync) the summary rows for those whole dates, so a change anywhere in a day
 * makes that whole day's totals be rebuilt. Each query method creates its own MovimentoDAL, sets
 * select, join, where, parameters, grouping and order on it, then runs one fill or count call, so
 * calls share no state. getListValuesUpdateTable hands a table update request to ResumoVendasDAL.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Entity;
using DAL;
using System.Linq.Expressions;
using DALCore.Databases;
using Util.Enumerators;
using Util.CustomClasses;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using Util;
using System.Data;

namespace BLL.Sync
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls.
    /// </summary>
    internal class ResumoVendasSyncBLL
    {
        /// <summary>
        /// Returns one ResumoVendas per branch and movement date, ordered by branch then date; take
        /// and skip page through those grouped rows, and getCountRegistrosToSync gives their total.
        /// </summary>
        public static List<ResumoVendas> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip)
        {
            // A range that starts today skips the alteration lookup and uses today alone, whatever
            // EndDate is. A range from three days ago to today instead queries the movement dates
            // altered in those days, and those dates can be older than the range itself.
            List<DateTime> listDatasAlteradas = dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today) ? new List<DateTime> { DateTime.Today } : ResumoVendasSyncBLL.listDatasAlteradas(dataAlteracaoRange);

            // No changed dates means no rows, so the query below is never built with an empty date
            // list.
            if (listDatasAlteradas.isEmpty())
                return new List<ResumoVendas>();

            MovimentoDAL db = new MovimentoDAL();
            // The item record is set here so the lambdas below can reach its fields and its
            // TABLE_ALIAS.
            db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            // Each sum keeps a sale (S) item's value as is and negates every other type, so a
            // day with a sale of 100 and another item of 30 gives 70. Deactivated rows are
            // left out of the sums through the Desefetivado filter.
            db.select =
                SqlFunction.castToDate<Int32>(() => db.tbl.Data) + ",\r\n" +
                SqlField.get<Int32>(()=>db.tbl.Filial__Codigo) + ",\r\n" +
                SqlFunction.getSumIff<Int32>(() => db.tbl.Total_Produtos, (SqlFilter.equal<int>(() => db.tbl.Desefetivado) ?? ""), null, null, "CASE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Tipo) + " WHEN '" + Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " + SqlField.tableAndField<Int32>(() => db.tbl.Total_Produtos) + " ELSE " + SqlField.tableAndField<Int32>(() => db.tbl.Total_Produtos) + " * -1 END") +",\r\n"+
                SqlFunction.getSumIff<Int32>(() => db.tbl.Movimento_ProdutoDR.Valor_Final, (SqlFilter.equal<int>(() => db.tbl.Desefetivado) ?? ""), null, null, "CASE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Tipo) + " WHEN '" + Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + " ELSE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + " * -1 END") + ",\r\n" +
                SqlFunction.getSumIff<Int32>(() => db.tbl.Movimento_ProdutoDR.Total_Custo, (SqlFilter.equal<int>(() => db.tbl.Desefetivado) ?? ""), null, null, "CASE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Tipo) + " WHEN '" + Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Total_Custo) + " ELSE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Total_Custo) + " * -1 END") + ",\r\n" +
                SqlFunction.getCountDistinct<Int32>(()=>db.tbl.Sequencia, null, null, "(CASE " + SqlField.tableAndField<Int32>(() => db.tbl.Desefetivado) + " WHEN 0 THEN " + SqlField.tableAndField<Int32>(() => db.tbl.Sequencia) + " ELSE NULL END)") + ",\r\n" +
                SqlFunction.getSumIff<Int32>(() => db.tbl.Movimento_ProdutoDR.Qtde, (SqlFilter.equal<int>(() => db.tbl.Desefetivado) ?? ""), null, null, "CASE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Tipo) + " WHEN '" + Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Qtde) + " ELSE " + SqlField.tableAndField<Int32>(() => db.tbl.Movimento_ProdutoDR.Qtde) + " * -1 END");

             // Inner join, so a movement with no product items adds nothing. A movement also
             // appears once per item row, which is why the movement count above uses COUNT
             // DISTINCT on Sequencia.
             db.join =
                SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS,
                   () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.TABLE_ALIAS) ?? "";

            db.where =
                    SqlFilter.inForDate<Int32>(() => db.tbl.Data, listDatasAlteradas) + " AND\r\n" +
                    SqlFilter.notEqual<Int32>(() => db.tbl.Status) + " AND\r\n" +
                    SqlFilter.equal<Int32>(() => db.tbl.Efetivado) + " AND\r\n" +
                    SqlFilter.equal<Int32>(() => db.tbl.Movimento_ProdutoDR.Tipo) + " AND\r\n" +
                    SqlFilter.equal<Int32>(() => db.tbl.Tipo_Operacao);
            // Parameter names come from SqlFilter.get on the same fields, so they line up with the
            // placeholders the filters emit; Desefetivado is read by the conditions inside the
            // sums, not by the where clause.
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Efetivado), SqlDbType.Bit, true),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Desefetivado), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                };
            // Grouping by branch and the date part of Data gives one row per branch and day,
            // matching the first two select columns.
            db.groupby =
                SqlField.tableAndField<Int32>(() => db.tbl.Filial__Codigo) + ",\r\n" +
                SqlFunction.castToDate<Int32>(() => db.tbl.Data);

            // A fixed branch-then-date order keeps pages from skip and take consistent from one
            // call to the next.
            db.orderby = 
                SqlOrderBy.ascending<Int32>(()=>db.tbl.Filial__Codigo) + ",\r\n" +
                SqlOrderBy.ascendingCastToDate<Int32>(()=>db.tbl.Data);
            db.take = take;
            db.skip = skip;

            // The two delegates map the selected columns, in the order given above, onto each
            // ResumoVendas.
            return db.listJoinGroupOrderByPaginationFill<ResumoVendas>(db.tbl.buildIndexJoinForResumoVendas, db.tbl.fillForResumoVendas);
        }

        public static List<DateTime> listDatasAlteradas(DateRangeVr dataAlteracaoRange)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            db.select = SqlFunction.castToDate<Int32>(() => db.tbl.Data) ?? "";
            db.join =
               SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS,
                   () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.groupby = SqlFunction.castToDate<Int32>(() => db.tbl.Data) ?? "";
            // The IN and FN suffixes give the two bounds of the between filter separate parameter
            // names, matched in the list below.
            db.where = 
                    SqlFilter.betweenOnlyDate<Int32>(() => db.tbl.Data_Alteracao, null, "IN", "FN")+ " AND\r\n" +
                    SqlFilter.notEqual<Int32>(() => db.tbl.Status) + " AND\r\n" +
                    SqlFilter.equal<Int32>(() => db.tbl.Efetivado) + " AND\r\n" +
                    SqlFilter.equal<Int32>(() => db.tbl.Movimento_ProdutoDR.Tipo);

            // EndDate is passed as the end of its day so the range's last day is included.
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Data_Alteracao, "IN"), SqlDbType.Date, dataAlteracaoRange.StartDate),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Data_Alteracao, "FN"), SqlDbType.Date, dataAlteracaoRange.EndDate.endOfDay()),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Efetivado), SqlDbType.Bit, true),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription())
                };
            db.orderby = SqlFunction.castToDate<Int32>(()=>db.tbl.Data) + " ASC";

            return db.listDateTimeFieldJoinGroupOrderBy();
        }

        /// <summary>
        /// Counts branch-and-date groups using the same date choice, join, filters and grouping as
        /// listRegistrosToSync, so the count matches the rows that method pages through. Returns 0
        /// without querying when no date changed.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            List<DateTime> listDatasAlteradas = dataAlteracaoRange.StartDate.Date.Equals(DateTime.Today) ? new List<DateTime> { DateTime.Today } : ResumoVendasSyncBLL.listDatasAlteradas(dataAlteracaoRange);

            if (listDatasAlteradas.isEmpty())
                return 0;

            MovimentoDAL db = new MovimentoDAL();
            db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            // Only the date is selected, since only the number of groups matters here.
            db.select = SqlFunction.castToDate<Int32>(()=>db.tbl.Data) + " AS DataMovimento";

            db.join =
                SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS,
                   () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, db.tbl.TABLE_ALIAS) ?? "";

            db.where =
                    SqlFilter.inForDate<Int32>(()=>db.tbl.Data, listDatasAlteradas) + " AND\r\n" +
                    SqlFilter.notEqual<Int32>(()=>db.tbl.Status) + " AND\r\n" +
                    SqlFilter.equal<Int32>(() => db.tbl.Efetivado) + " AND\r\n" +
                    SqlFilter.equal<Int32>(()=>db.tbl.Movimento_ProdutoDR.Tipo) + " AND\r\n" +
                    SqlFilter.equal<Int32>(()=>db.tbl.Tipo_Operacao);

            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Efetivado), SqlDbType.Bit, true),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Desefetivado), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get<Int32>(()=>db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                };
            db.groupby =
                SqlField.tableAndField<Int32>(() => db.tbl.Filial__Codigo) + ",\r\n" +
                SqlFunction.castToDate<Int32>(() => db.tbl.Data);

            db.orderby =
                SqlOrderBy.ascending<Int32>(() => db.tbl.Filial__Codigo) + ",\r\n" +
                SqlOrderBy.ascendingCastToDate<Int32>(() => db.tbl.Data);
            return db.countJoinGroupBy();
        }

        /// <summary>
        /// Passes the request's local table, field and key names to ResumoVendasDAL with the same
        /// take and skip paging. The request's properties are read directly, so it must not be
        /// null.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            ResumoVendasDAL db = new ResumoVendasDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
