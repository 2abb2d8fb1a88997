/*
 * Serves synchronisation of Cor rows. It provides a paged list and a matching count of rows whose
 * DataAlteracao lies in the given period, optionally limited to rows with SaveWeb false, plus a
 * pass-through for generic update-table reads. Every method works on its own CorDAL instance,
 * filling where and param before a single query call.
 */
using ApiGalnoVia.Model;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.Sync
{
    class CorSyncBLL
    {
        /// <summary>
        /// Returns one page of rows changed within periodo; getCountRegistrosToSync uses the same
        /// conditions so the caller can tell how many pages to request.
        /// </summary>
        public static List<Cor> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new CorDAL();
            // The IN and FN suffixes match those given to SqlFilter.get below, linking the range
            // bounds to periodo.StartDate and periodo.EndDate.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            // Restricts results to rows whose SaveWeb is false, adding the condition and its Bit
            // parameter as a pair.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by DataAlteracao ascending sends changes in the order they happened; Ide
            // fixes the order of rows sharing a timestamp.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.DataAlteracao, null) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide, null);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts rows under the same period and SaveWeb conditions as listRegistrosToSync; the two
        /// filters must change together or the count stops matching the pages.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new CorDAL();
            db.where = $"({SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")})";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Forwards the table, field and primary key names carried by updateTable, with take and
        /// skip, to the DAL unchanged.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(
            UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new CorDAL();

            return db.getListGenericValuesUpdateTable(
                updateTable.TableLocal,
                updateTable.FieldLocal,
                updateTable.PkLocal,
                take,
                skip
            );
        }
    }
}
