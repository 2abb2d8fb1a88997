/*
 * Handles Classe records for syncing in the same way as the other sync classes. It pages or counts
 * rows changed in a DataAlteracao range, optionally only those with SaveWeb false. It looks up
 * rows whose Codigo clashes with incoming records and reads generic update values for a named
 * table. Every method creates its own ClasseDAL, composes the where clause and parameters on it,
 * then calls one query method.
 */
using ApiGalnoVia.Model;
using DAL;
using DALCore.Databases.SqlRecords;
using DevExpress.Utils;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using static Util.Enumerators.Registro;
using Util.Extensions;

namespace BLL.Sync
{
    class ClasseSyncBLL
    {
        public static List<Classe> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            ClasseDAL db = new ClasseDAL();

            // If between returns null, the clause becomes an empty string, so the optional AND
            // below still appends to a string.
            db.where  = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param  = new List<SqlParameter>()
            { 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                // Binding false as a Bit selects only rows whose SaveWeb flag is 0.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Ascending Id gives a stable order for skip and take, so consecutive pages do not
            // overlap.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.take    = take;
            db.skip    = skip;

            return db.listOrderByPagination();
        }

        public static int getCounRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            ClasseDAL db = new ClasseDAL();

            // Unlike the list method in ClasseImpostoSyncBLL's count, the range is not
            // parenthesised here. The same filter as listRegistrosToSync is built, so the count
            // matches the rows paged there.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<Classe> existListCodigoDuplicadoForWeb(List<Classe> listClasses)
        {
            // With an empty input, no query is made and an empty list is returned.
            if (listClasses.isEmpty())
                return new List<Classe>();

            ClasseDAL db = new ClasseDAL();

            int count = 0;
            foreach (var item in listClasses)
            {
                // The count starts at 0 and is checked before it is incremented, so OR goes only
                // between groups, never before the first.
                if (count.isGreaterThanZero())
                    db.where += " OR ";

                count++;

                // Each item adds a group that matches another row (different Ide) with the same
                // Codigo that is not deleted. The suffix "classe" plus count keeps each item's
                // parameter names distinct, e.g. classe1, classe2.
                db.where += SqlFilter.notEqual<int>(() => db.tbl.Ide,    null, "classe" + count) + " AND\r\n" +
                            SqlFilter.equal<int>   (() => db.tbl.Codigo, null, "classe" + count) + " AND\r\n" +
                            SqlFilter.notEqual<int>(() => db.tbl.Status, null, "classe" + count);

                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide,    null, "classe" + count), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo, null, "classe" + count), SqlDbType.Int, item.Codigo));
                // The Status parameter holds Deletado's integer value, so the notEqual condition
                // above leaves deleted rows out of the result.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status, null, "classe" + count), SqlDbType.Int, Status.Deletado.toInt()));
            }

            return db.list();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            ClasseDAL db = new ClasseDAL();
            // Passes the input model's table, field and key names and the paging values straight
            // to the DAL.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
