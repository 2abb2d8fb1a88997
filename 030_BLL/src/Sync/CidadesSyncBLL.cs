/*
 * Supplies city records for synchronisation, selected by a Data_Alteracao range and fetched in
 * pages. The list query and the count query share one filter built from the range's start and end.
 * When apenasAlteracaoLocal is true, both also require SaveWeb = false, so the count equals the
 * number of rows the list returns across all pages. getListValuesUpdateTable forwards the input
 * model's table, field and key names, with paging, to the DAL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using DAL;
using DALCore;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using Entity;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    class CidadesSyncBLL
    {
        public static List<Cidades> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // New DAL instance per call; the where, param, orderby, take and skip set below belong
            // to this query only.
            var db = new CidadesDAL();
            // The column here is Data_Alteracao, with an underscore. The "IN"/"FN" aliases tie the
            // filter to the two date parameters created next.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // Only local changes: appends SaveWeb = false with AND, plus its bit parameter.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            // Ascending Id order makes the skip/take pages follow a fixed sequence, so no row
            // appears on two pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id)??"";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new CidadesDAL();
            // Parenthesised so the optional AND condition combines with the whole between clause.
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") + ")";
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
            var db = new CidadesDAL();

            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
