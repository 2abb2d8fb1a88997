/*
 * Builds the queries that pick Configuracao rows for synchronisation. Each call sets where, param,
 * orderby, take and skip on a new ConfiguracaoDAL and then runs it. getCountRegistrosToSync
 * applies the same filter as listRegistrosToSync, so a caller can read the total first and then
 * page through it: a count of 250 with take 100 needs skip 0, 100 and 200.
 * getListValuesUpdateTable passes table, field and key names from the caller straight to the DAL.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System;

using Util.Collections;
using ApiGalnoVia.Model;
using System.Data;
using System.Collections.Generic;
using Util.CustomClasses;

namespace BLL.Sync
{
    internal class ConfiguracaoSyncBLL
    {
        #region postData
        #endregion postData

        #region getData

        public static List<Configuracao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ConfiguracaoDAL();
            // The range condition gets its values from the two DateTime parameters below, which
            // carry StartDate and EndDate under names built by SqlFilter.get with the IN and FN
            // suffixes.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                // This is added only on request, together with a Bit parameter of false, so the
                // rows kept are those whose SaveWeb flag is unset.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));                
            }
            
            // Paging with take and skip needs a fixed order so that successive pages follow one
            // another; here rows are sorted by Tela, ascending.
            db.orderby = SqlOrderBy.ascending(()=> db.tbl.Tela) ?? "";
            db.take = take;
            db.skip = skip;

            var list = db.listOrderByPagination();

            return list;
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ConfiguracaoDAL();
            // The range condition is wrapped in parentheses before any SaveWeb condition is joined
            // to it with AND.
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));                
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var dbLocal = new ConfiguracaoDAL();
            var listGenericValues = dbLocal.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);

            return listGenericValues;
        }

        #endregion getData
    }
}
