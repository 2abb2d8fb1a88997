/*
 * Reads Transferencia rows whose Data_Alteracao lies in a given period, in pages ordered by Id,
 * and counts the matching rows with the same filter. An optional flag restricts both queries to
 * rows whose SaveWeb bit is false. Each call builds its own TransferenciaDAL, so no state is
 * shared between calls. A final method hands the table, field and key names of an update request
 * to a generic paged DAL read.
 */
using System;
using System.Collections.Generic;
using DALCore.Databases;
using Entity;
using DALCore;
using DAL;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;

namespace BLL.Sync
{
    internal class TransferenciaSyncBLL
    {
        public static List<Transferencia> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new TransferenciaDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            // The IN and FN parameters pair with the aliases passed to SqlFilter.between just
            // above. Their values are the period's start and end dates.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            // Appends SaveWeb = false with AND, so the date range still holds.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Offset paging depends on this fixed Id order to keep page contents consistent across
            // calls with growing skip.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Its filter must stay identical to listRegistrosToSync's, or the count and the pages will
        /// disagree.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new TransferenciaDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// The update request's table, field and key names are passed as given, together with take
        /// and skip.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new TransferenciaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
