/*
 * Reads ClasseImposto records for syncing: a page or a count of rows changed within a date range,
 * with the same optional SaveWeb-false filter, and the generic update values for a caller-named
 * table. It also finds existing records that clash with a batch of incoming ones. A clash is a row
 * with the same Codigo but a different Ide that is not marked deleted. Each method works on a
 * fresh ClasseImpostoDAL whose where and param are filled in before a single list or count call.
 */
using ApiGalnoVia.Model;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using Util.Enumerators;
using static Util.Enumerators.Registro;
using Util.Extensions;

namespace BLL.Sync
{
    class ClasseImpostoSyncBLL
    {
        public static List<ClasseImposto> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();

            // The where text is empty if between yields null, but the two range parameters are
            // still added.
            db.where  = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param  = new List<SqlParameter>()
            { 
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                // Joining with AND limits the date match to rows whose SaveWeb is false, the value
                // bound below.
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit,false));
            }

            // A fixed Id order makes pagination repeatable, so no row is skipped or repeated
            // between pages while the data is unchanged.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.take    = take;
            db.skip    = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();

            // Wrapped in parentheses so the range stays one term when the SaveWeb condition is
            // appended.
            db.where = "(" + SqlFilter.between<int>(() => db.tbl.DataAlteracao) + ")";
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

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            // Delegates entirely to the DAL, passing the table, field and key named by the input
            // model plus take and skip.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        public static List<ClasseImposto> existListCodigoDuplicadoForWeb(List<ClasseImposto> listClasseImposto)
        {
            // Returns early on an empty list so no query is built with an empty where.
            if (listClasseImposto.isEmpty())
                return new List<ClasseImposto>();

            ClasseImpostoDAL db = new ClasseImpostoDAL();

            int count = 0;
            foreach (var item in listClasseImposto)
            {
                // Groups are separated by OR. SQL binds AND tighter than OR, so each item's three
                // conditions stay together without extra parentheses.
                if (count.isGreaterThanZero())
                    db.where += " OR ";

                count++;

                // One group per item: a different Ide, the same Codigo and a non-deleted Status.
                // For two items, the groups use parameter suffixes classeImposto1 and
                // classeImposto2, so names never collide.
                db.where += SqlFilter.notEqual<int>(() => db.tbl.Ide,    null, "classeImposto" + count) + " AND\r\n" +
                            SqlFilter.equal<int>   (() => db.tbl.Codigo, null, "classeImposto" + count) + " AND\r\n" +
                            SqlFilter.notEqual<int>(() => db.tbl.Status, null, "classeImposto" + count);

                // Parameters are added in step with the group above and use the same suffix.
                // Status is bound to Deletado, so the not-equal test excludes deleted rows.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide   , null, "classeImposto" + count), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo, null, "classeImposto" + count), SqlDbType.Int, item.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status, null, "classeImposto" + count), SqlDbType.Int, Status.Deletado.toInt()));
            }

            return db.list();
        }
    }
}
