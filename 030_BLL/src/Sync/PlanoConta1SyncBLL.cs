/*
 * Selects PlanoConta1 rows for synchronisation through DAL.PlanoContaDAL. Each method builds a
 * fresh DAL object, sets its where text and parameter list, and runs one query.
 * listRegistrosToSync and getCounRegistrosToSync apply the same filter: DataAlteracao within the
 * given range and, when apenasAlteracaoLocal is true, SaveWeb equal to false. A caller can
 * therefore take the count and then page through the list with take and skip.
 * existListCodigoDuplicadoForWeb checks a batch of incoming items against stored Codigo values,
 * and getListValuesUpdateTable hands an update-table request to the DAL.
 */
using System;
using System.Collections.Generic;
using Entity;
using System.Data;
using ApiGalnoVia.Model;
using Util.Extensions;


namespace BLL.Sync
{
    internal class PlanoConta1SyncBLL
    {            
        /// <summary>
        /// Returns one page of the filtered rows. take and skip are handed to listOrderByPagination
        /// together with an ascending Codigo ordering, so each page is cut from the same ordered
        /// result. The filter here must stay identical to getCounRegistrosToSync, or the count and
        /// the pages no longer describe the same rows.
        /// </summary>
        public static List<PlanoConta1> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.PlanoContaDAL db = new DAL.PlanoContaDAL();
            // If the helper returns null, the between filter on DataAlteracao falls back to an
            // empty string, so the optional AND append below still has a string to extend.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            // StartDate is bound under the DataAlteracao name with the "IN" suffix and EndDate
            // under the "FN" suffix; these two parameters feed the between filter set just above.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // A SaveWeb equality term is appended only when apenasAlteracaoLocal is true, with its
            // parameter bound to false, which narrows the range to rows whose SaveWeb is false.
            // Otherwise SaveWeb is not filtered at all.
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
         /// Counts rows using the same range and SaveWeb filter as listRegistrosToSync, but with no
         /// ordering or paging, so it gives the total that a caller pages through.
         /// </summary>
         public static int getCounRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
         {
             DAL.PlanoContaDAL db = new DAL.PlanoContaDAL();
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
        /// Returns stored accounts that share a Codigo with an input item but have a different Ide,
        /// ignoring deleted (Apagado) rows. An empty list returns an empty result
        /// without querying.
        /// </summary>
        public static List<PlanoConta1> existListCodigoDuplicadoForWeb(List<PlanoConta1> listPlanoContas)
        {
            // With no items the OR chain below would be empty, so the query is skipped entirely.
            if (listPlanoContas.isEmpty()) return new List<PlanoConta1>();

            DAL.PlanoContaDAL db = new DAL.PlanoContaDAL();
            // indice numbers the items from 1 and is placed in each parameter name as planoConta
            // plus the number. This keeps the three parameters of each item separate from those of
            // every other item.
            int indice = 0;
            foreach (var item in listPlanoContas)
            {
                // Every item after the first is joined with OR, so a stored row matches if it
                // clashes with any single item. For two items the text reads clause1 OR clause2,
                // with parameters suffixed planoConta1 and planoConta2.
                if (indice.isGreaterThanZero()) db.where += $" OR ";
                indice++;
                db.where +=
                $@"{DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Ide, null, $"planoConta{indice}")} AND
                {DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Codigo, null, $"planoConta{indice}")} AND
                {DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status, null, $"planoConta{indice}")}";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Ide, null, $"planoConta{indice}"), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Codigo, null, $"planoConta{indice}"), SqlDbType.Int, item.Codigo));
                // The Status parameter is always the Apagado value, so the notEqual term drops
                // deleted rows for every item.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status, null, $"planoConta{indice}"), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            }

            // No ordering or paging is set here, so the whole matching set is read in one list
            // call.
            return db.list();
        }

        /// <summary>
        /// Hands the table, field and primary-key names from the input model to the DAL, together
        /// with take and skip; the DAL builds the returned list.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.PlanoContaDAL db = new DAL.PlanoContaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
        
    }
}
