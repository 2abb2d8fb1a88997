/*
 * Serves synchronisation of CentroCusto rows through parameterised queries. It offers a paged list
 * and a matching count of rows whose DataAlteracao falls inside a date range, optionally limited
 * to rows with SaveWeb false. It also finds local rows whose Codigo clashes with incoming records,
 * and forwards generic update-table reads to the DAL. Each method creates its own CentroCustoDAL,
 * fills its where, param, orderby, take and skip fields, then runs one query, so calls share no
 * state.
 */
using ApiGalnoVia;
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
    class CentroCustoSyncBLL
    {
        /// <summary>
        /// Returns one page of rows changed within dataAlteracaoRange; getCountRegistrosToSync
        /// applies the same filter, so a caller can size its pages, e.g. 250 rows with take 100
        /// give pages at skip 0, 100 and 200.
        /// </summary>
        public static List<CentroCusto> listRegistrosToSync(
            DateRangeVr dataAlteracaoRange,
            int take, int skip,
            bool apenasAlteracaoLocal = false)
        {
            var db = new CentroCustoDAL();
            // The IN and FN suffixes here are the same ones passed to SqlFilter.get below, which
            // ties the two bounds of the between filter to the StartDate and EndDate parameters.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // When set, the filter also requires SaveWeb to be false; its parameter joins the same
            // list so the added placeholder gets a value.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            // Ordering by Codigo gives the rows a defined sequence, which skip and take depend on
            // to cut consecutive pages without overlap.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo, null) + "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Must build the same where and param as listRegistrosToSync; changing one filter without
        /// the other makes the count disagree with the pages.
        /// </summary>
        public static int getCountRegistrosToSync(
            DateRangeVr dataAlteracaoRange,
            bool apenasAlteracaoLocal = false)
        {
            var db = new CentroCustoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN", null), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Verifica se existem algum registro com codigo duplicado de acordo com os dados passados por parametro e de acordo com os registros locais
        /// </summary>
        /// <param name="listCentroCusto">Lista com os centro de custo que vão ser salvos localmente</param>
        public static List<CentroCusto> existsListCodigoDuplicadoForWeb(List<CentroCusto> listCentroCusto)
        {
            // An empty input returns an empty list before any query, because the loop below would
            // leave where unbuilt.
            if (listCentroCusto.isEmpty())
                return new List<CentroCusto>();

            var db = new CentroCustoDAL();

            int i = 0;
            foreach (var regCentroCusto in listCentroCusto)
            {
                // " OR " goes only between groups; i is still 0 on the first pass, so nothing is
                // prefixed there.
                if (i.isGreaterThanZero())
                    db.where += " OR ";

                // Incrementing before building the suffix makes the parameter sets run
                // centroCusto1, centroCusto2 and so on, one distinct set per input record.
                i++;

                // Each group matches a local row with the record's Codigo, a different Ide and a
                // Status other than the excluded one; SQL binds AND tighter than OR, so two
                // records give group1 OR group2 and rows clashing with either are returned.
                db.where += 
                   $@"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"centroCusto{i}")} AND
                               {SqlFilter.equal(() => db.tbl.Codigo, null, $"centroCusto{i}")} AND
                               {SqlFilter.notEqual(() => db.tbl.Status, null, $"centroCusto{i}")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"centroCusto{i}"), System.Data.SqlDbType.UniqueIdentifier, regCentroCusto.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"centroCusto{i}"), System.Data.SqlDbType.Int, regCentroCusto.Codigo));
                // The Status parameter carries the excluded status, so rows in that status are not
                // reported as duplicates.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"centroCusto{i}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            }

            return db.list();
        }

        /// <summary>
        /// Forwards the table, field and primary key names from updateTable with take and skip to
        /// the DAL; this method adds no filter or ordering of its own.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(
            UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new CentroCustoDAL();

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
