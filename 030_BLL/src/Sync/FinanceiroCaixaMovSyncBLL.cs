/*
 * Selects Financeiro_Caixa_Mov rows for sending to the web in pages, counts the same set, and
 * fetches generic update-table values. listRegistrosToSync and getCountRegistrosToSync build the
 * same filter: Data_Alteracao between a start and end date, CaixaWeb equal to true, and, on
 * request, SaveWeb equal to false. Because the two filters are identical, the count matches the
 * rows that take/skip pages through. getListValuesUpdateTable passes the table, field and key
 * names from the input model straight to the DAL.
 */
using ApiGalnoVia.Model;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.Sync
{
    class FinanceiroCaixaMovSyncBLL
    {
        /// <summary>Lista os registros que devem ser sincronizados com a web</summary>
        /// <param name="dataAlteracaoRange">Range de data que os registros devem ser extraídos</param>
        public static List<Entity.Financeiro_Caixa_Mov> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // A fresh DAL object per call; its where, param, orderby, take and skip are filled in
            // below and then read by the final query method.
            var db = new DAL.Financeiro_Caixa_MovDAL();
            // The IN and FN suffixes name the two placeholders of the date range; the parameters
            // below use the same suffixes, so the two sides must be kept matching.
            db.@where = $@"{SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.equal(() => db.tbl.CaixaWeb, null, null, false, null, false)}";
            // CaixaWeb is bound as a bit set to true, so only rows with that flag set are
            // returned.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.CaixaWeb, null, null), System.Data.SqlDbType.Bit, true),
            };
            // The SaveWeb clause and its parameter are appended together, so the added placeholder
            // always has a value.
            if (apenasAlteracaoLocal)
            {
                db.@where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }
            // Ordering by Id ascending gives a fixed row order, so skip values of 0, take, 2*take
            // and so on walk the set without repeats or gaps as long as the rows don't change.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id, null) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filter as listRegistrosToSync; a change to one filter must be copied to
        /// the other, or the count will stop matching the pages.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Financeiro_Caixa_MovDAL();
            db.@where = $@"{SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN")} AND
                          {SqlFilter.equal(() => db.tbl.CaixaWeb, null, null, false, null, false)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data_Alteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.CaixaWeb, null, null), System.Data.SqlDbType.Bit, true),
            };
            if (apenasAlteracaoLocal)
            {
                db.@where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>Lista os registros do relatório solicitado no formato da web</summary>        
        /// <returns>Lista de registro que devem ser salvos na Web</returns>
        /// <param name="updateTable">Tabela que será atualizada</param>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var daoFinanceiroCaixaMov = new DAL.Financeiro_Caixa_MovDAL();
            // Table, field and key names are passed through as given, and take and skip page the
            // result.
            var listRegistros = daoFinanceiroCaixaMov.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);

            return listRegistros;
        }
    }
}
