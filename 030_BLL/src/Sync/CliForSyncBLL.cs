/*
 * Builds and runs parameterised queries against the Cli_For table for the sync process. Each
 * method creates its own DAL.Cli_ForDAL, then fills in its where text, parameter list and, where
 * needed, ordering and paging. Finally it calls list, count or a paged list on that object. The
 * listing and counting methods apply the same date range filter. They can also add a SaveWeb =
 * false filter, so a total count matches the rows returned across all pages.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;
using Util.Collections;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Enumerators;
using ApiGalnoVia.Model;
using Util.CustomClasses;
using System.Data;

namespace BLL.Sync
{
    class CliForSyncBLL
    {
        /// <summary>
        /// Returns one page of rows whose DataAlteracao falls inside the range. Ordering by Id
        /// makes consecutive skip/take windows line up without overlap. Keep its filter in step
        /// with getCountRegistrosToSync, or totals and pages will disagree.
        /// </summary>
        public static List<Entity.Cli_For> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Cli_ForDAL();

            // The "IN" and "FN" suffixes must match the suffixes used to name the two parameters
            // below; otherwise the placeholders have no values to bind.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static List<Entity.Cli_For> existListCodigosDuplicadosForWeb(List<Entity.Cli_For> listClientes)
        {
            if (listClientes.isEmpty())
            {
                return new List<Entity.Cli_For>();
            }

            var db = new DAL.Cli_ForDAL();
            var i = 0;
            foreach (var registro in listClientes)
            {
                if (i.isGreaterThanZero())
                {
                    db.where += " OR ";
                }

                // Incrementing before building the clause gives the first record the suffix
                // cliente1 and the second cliente2, so every record's three parameters get
                // distinct names.
                i++;
                db.where += $@"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"cliente{i}")} AND
                                {SqlFilter.equal(() => db.tbl.Codigo, null, $"cliente{i}", false, null, false)} AND
                                {SqlFilter.notEqual(() => db.tbl.Status, null, $"cliente{i}")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"cliente{i}"), SqlDbType.UniqueIdentifier, registro.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"cliente{i}"), SqlDbType.VarChar, registro.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"cliente{i}"), SqlDbType.Int, Registro.Status.Todos.toInt()));
            }
            return db.list();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new DAL.Cli_ForDAL();

            // The parentheses keep the range condition grouped when the SaveWeb condition is
            // appended with AND.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Passes the local table, field and key names from the input straight to the DAL, paged by
        /// take and skip.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new DAL.Cli_ForDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
