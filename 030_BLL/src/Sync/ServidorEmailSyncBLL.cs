/*
 * Selects Servidor_Email rows for synchronisation through DAL.Servidor_EmailDAL. A paged list and
 * a count share one filter: DataAlteracao within the range and, when apenasAlteracaoLocal is true,
 * SaveWeb equal to false. A third method passes an update-table request on to the same DAL.
 */
using System;
using System.Collections.Generic;
using Entity;
using System.Data;
using ApiGalnoVia.Model;


namespace BLL.Sync
{
    internal class ServidorEmailSyncBLL
    {            
        /// <summary>
        /// Returns one page of matching rows ordered by ascending Codigo, with take and skip
        /// applied by listOrderByPagination.
        /// </summary>
        public static List<Servidor_Email> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.Servidor_EmailDAL db = new DAL.Servidor_EmailDAL();
            // The between term is wrapped in parentheses, so the optional SaveWeb term appended
            // below is ANDed with the whole range condition.
            db.where = $"({DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao)})";
            // StartDate and EndDate fill the "IN" and "FN" suffixed DataAlteracao parameters used
            // by the between term.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // The SaveWeb term and its false Bit parameter are added only when
            // apenasAlteracaoLocal is true.
            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.SaveWeb, null)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending<int>(() => db.tbl.Codigo) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

         /// <summary>
         /// Repeats the filter of listRegistrosToSync without ordering or paging, so the returned
         /// count is the total the list pages through.
         /// </summary>
         public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
         {
            DAL.Servidor_EmailDAL db = new DAL.Servidor_EmailDAL();
            db.where = $"({DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
             if (apenasAlteracaoLocal)
            {
                db.where += $" AND {DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.SaveWeb, null)}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            return db.count();
         }

        /// <summary>
        /// Hands the input model's local table, field and primary-key names, with take and skip, to
        /// the DAL's generic query.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.Servidor_EmailDAL db = new DAL.Servidor_EmailDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);            
        }
        
    }
}
