/*
 * Lists and counts ContaBancariaMov rows for synchronisation. Both methods filter a new
 * ContaBancariaMovDAL on a DataAlteracao range, using IN and FN parameters for the start and end
 * dates. Optionally they also keep only rows whose SaveWeb is false. The listing orders by Id and
 * applies take and skip, so it can be paged to the total reported by getCountRegistrosToSync.
 * getListValuesUpdateTable hands the table, field and key names and the paging values from the
 * input model to the DAL unchanged.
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
    internal class ContaBancariaMovSyncBLL
    {
        #region postData
        #endregion postData

        #region getData

        public static List<ContaBancariaMov> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ContaBancariaMovDAL();
            // If SqlFilter.between yields null, the coalescing turns it into an empty string, so
            // the later concatenation with AND still works on a string.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                // Requested only for local changes: the appended condition is matched by a Bit
                // parameter set to false, so rows with SaveWeb true are excluded.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));                
            }
            
            // A stable ascending Id order keeps skip and take pages from overlapping; with take
            // 100, skip 0 and skip 100 return the first and second hundred rows.
            db.orderby = SqlOrderBy.ascending(()=> db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            var list = db.listOrderByPagination();

            return list;
        }


        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ContaBancariaMovDAL();
            // The count builds the same where text and parameters as the listing, so its result
            // matches the number of rows the paged calls can return in total.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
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
            var dbLocal = new ContaBancariaMovDAL();
            // The paging values go to the DAL with the names taken from updateTable, so the table
            // read is not fixed by ContaBancariaMovDAL.
            var listGenericValues = dbLocal.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);

            return listGenericValues;
        }

        #endregion getData
    }
}
