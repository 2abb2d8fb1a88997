/*
 * Lists and counts ContaBancariaCarteira rows for synchronisation. Both methods filter a new
 * ContaBancariaCarteiraDAL on a DataAlteracao range. When apenasAlteracaoLocal is true, they also
 * require SaveWeb to be false. The listing adds ascending Id order plus take and skip, so pages of
 * a fixed size can be read after getCountRegistrosToSync reports the total.
 * getListValuesUpdateTable forwards the table, field and key names from the input model, with the
 * paging values, to the DAL.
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
    internal class ContaBancariaCarteiraSyncBLL
    {
        #region postData
        #endregion postData

        #region getData

        public static List<ContaBancariaCarteira> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ContaBancariaCarteiraDAL();
            // StartDate and EndDate of the range become the two DateTime parameters that follow,
            // named by SqlFilter.get with the IN and FN suffixes.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                // The SaveWeb condition and its false Bit parameter are added as a pair, keeping
                // the where text and the parameter list in step.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));                
            }
            
            // Ordering by Id gives each skip offset a repeatable position; with take 50, skip 100
            // returns rows 101 to 150.
            db.orderby = SqlOrderBy.ascending(()=> db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            var list = db.listOrderByPagination();

            return list;
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ContaBancariaCarteiraDAL();
            // Here the range condition is parenthesised before the optional AND is appended, while
            // the listing uses it bare.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";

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
            var dbLocal = new ContaBancariaCarteiraDAL();
            // The DAL instance only runs the query; the table and columns it reads come from the
            // input model.
            var listGenericValues = dbLocal.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);

            return listGenericValues;
        }

        #endregion getData
    }
}
