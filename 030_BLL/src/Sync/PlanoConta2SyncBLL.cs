/*
 * Selects PlanoConta2 rows for synchronisation through DAL.PlanoConta2DAL. Each method builds a
 * new DAL object, fills its where text and parameters, and runs a single query. The paged list and
 * the count share one filter: DataAlteracao in the given range, plus SaveWeb equal to false when
 * apenasAlteracaoLocal is set. This lets a caller read the total first and then fetch pages with
 * take and skip. The duplicate check compares incoming items with stored Codigo values, and the
 * update-table method passes its request to the DAL.
 */
using System;
using System.Collections.Generic;
using Entity;
using System.Data;
using ApiGalnoVia.Model;
using Util.Extensions;


namespace BLL.Sync
{
    internal class PlanoConta2SyncBLL
    {
        /// <summary>
        /// Builds the range filter, optionally narrows it to SaveWeb false, orders by ascending
        /// Codigo and lets listOrderByPagination apply take and skip. Keep this filter in step with
        /// getCounRegistrosToSync so that the count matches the rows being paged.
        /// </summary>
        public static List<PlanoConta2> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.PlanoConta2DAL db = new DAL.PlanoConta2DAL();
            // The null fallback to an empty string keeps where a string, so the SaveWeb term can
            // still be appended.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            // The range start is bound under the "IN"-suffixed DataAlteracao name and the range
            // end under the "FN"-suffixed name, supplying the values for the between term.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // When the flag is false, rows are selected by DataAlteracao alone whatever their
            // SaveWeb value. When it is true, the extra term and its false-valued Bit parameter
            // are both added.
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
        /// Applies exactly the filter of listRegistrosToSync and returns db.count(), with no
        /// ordering or paging.
        /// </summary>
        public static int getCounRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            DAL.PlanoConta2DAL db = new DAL.PlanoConta2DAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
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
        /// Finds stored rows with the same Codigo as an input item but a different Ide, skipping
        /// deleted (Apagado) rows. An empty input returns an empty list without a
        /// query.
        /// </summary>
        public static List<PlanoConta2> existListCodigoDuplicadoForWeb(List<PlanoConta2> listPlanoContas)
        {
            // An empty list returns at once, since no OR clause could be built from it.
            if (listPlanoContas.isEmpty()) return new List<PlanoConta2>();

            DAL.PlanoConta2DAL db = new DAL.PlanoConta2DAL();
            // Parameter names use the prefix planoConta2 followed by indice, which starts at 1.
            // The first item's parameters therefore end in planoConta21 and the second item's in
            // planoConta22, each distinct within this query.
            int indice = 0;
            foreach (var item in listPlanoContas)
            {
                // OR is written before every clause except the first, so for three items the where
                // text is clause1 OR clause2 OR clause3.
                if (indice.isGreaterThanZero()) db.where += $" OR ";
                indice++;
                db.where +=
                $@"{DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Ide, null, $"planoConta2{indice}")} AND
                {DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Codigo, null, $"planoConta2{indice}")} AND
                {DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status, null, $"planoConta2{indice}")}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Ide, null, $"planoConta2{indice}"), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Codigo, null, $"planoConta2{indice}"), SqlDbType.Int, item.Codigo));
                // Each item gets its own copy of the Apagado status value, because every clause
                // refers to its own suffixed Status parameter.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status, null, $"planoConta2{indice}"), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            }

            // The result is unordered and unpaged: every stored row matching any clause comes back
            // in one list.
            return db.list();
        }

        /// <summary>
        /// Passes the input model's local table, field and primary-key names, together with take
        /// and skip, to the DAL's generic update-table query.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.PlanoConta2DAL db = new DAL.PlanoConta2DAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
