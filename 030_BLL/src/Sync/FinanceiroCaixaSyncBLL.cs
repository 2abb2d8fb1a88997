/*
 * Selects Financeiro_Caixa rows for the web in pages and counts the same set, limited to the
 * current bridge. Both query methods inner-join each caixa row to its movement on Movimento__Ide =
 * MovimentoDR.Ide. They keep rows whose Data_Alteracao lies in the given range and whose
 * movement's TokenBridge equals the logged-in bridge's private token, and on request only rows
 * with SaveWeb false. The listing adds a web select list and maps rows with the table's
 * buildIndexForWeb and fillForWeb, while the count needs only the join and filter.
 * getListValuesUpdateTable hands the input model's table, field and key names to the DAL.
 */
using ApiGalnoVia.Model;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Entity;

namespace BLL.Sync
{
    class FinanceiroCaixaSyncBLL
    {
        /// <summary>Lista os registros que devem ser sincronizados com a web</summary>
        /// <param name="dataAlteracaoRange">Range de data que os registros devem ser extraídos</param>
        public static List<Entity.Financeiro_Caixa> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Financeiro_CaixaDAL();
            // The column list from selectForWeb goes to the same listing call as buildIndexForWeb
            // and fillForWeb, which turn the selected columns back into entities.
            db.select = db.tbl.selectForWeb() ?? "";
            // Because this is an inner join, a caixa row with no matching movement is dropped, so
            // it is neither listed nor counted.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS, null, null) ?? "";
            // The date filter applies to the caixa table's Data_Alteracao, while the token filter
            // applies to the joined movement table.
            db.@where = $@"{SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.TokenBridge, null, null, false, null, false)}";
            // TokenBridge is bound as a UniqueIdentifier taken from the logged-in session, so the
            // result depends on which bridge is logged in when the query is built.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.MovimentoDR.TokenBridge, null, null), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
            };
            // SaveWeb here is the caixa table's own flag; the clause and its parameter are
            // appended together.
            if (apenasAlteracaoLocal)
            {
                db.@where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }
            // A stable Id order keeps take/skip pages from overlapping or skipping rows while the
            // data is unchanged.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id, null) ?? "";
            db.take = take;
            db.skip = skip;

            // Runs the select, join, filter, order and paging set above, and builds each entity
            // with buildIndexForWeb and fillForWeb.
            return db.listJoinOrderByPagination<Entity.Financeiro_Caixa>(db.tbl.buildIndexForWeb, db.tbl.fillForWeb);
        }

        /// <summary>
        /// Repeats the listing's join and filter without a select list; countJoin applies the join,
        /// so the total equals what the paged listing returns.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Financeiro_CaixaDAL();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS, null, null) ?? "";
            db.@where = $@"{SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.TokenBridge, null, null, false, null, false)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.MovimentoDR.TokenBridge, null, null), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia),
            };
            if (apenasAlteracaoLocal)
            {
                db.@where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            return db.countJoin();
        }

        /// <summary>Lista os registros do relatório solicitado no formato da web</summary>        
        /// <returns>Lista de registro que devem ser salvos na Web</returns>
        /// <param name="updateTable">Tabela que será atualizada</param>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            // Table, field and key names from the input model go to the DAL as given, with take
            // and skip paging the rows.
            var daoFinanceiroCaixa = new DAL.Financeiro_CaixaDAL();
            var listRegistros = daoFinanceiroCaixa.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);

            return listRegistros;
        }
    }
}
