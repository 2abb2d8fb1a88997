/*
 * Counts or pages through NFe event rows whose Data_Alteracao lies in a given range, and fetches
 * generic values for a web table update. Each method creates its own DAL, fills its where clause
 * and parameter list, and for paging its order, take and skip, then runs a single query, so no
 * state carries over between calls.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.CustomClasses;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using Entity;
using DAL;
using DAL.DataRecords;
using System.Data.SqlClient;
using System.Data;

namespace BLL.Sync
{
    class MovimentoNfeEventoSyncBLL
    {
        /// <summary>
        /// With take 50 and skip 100 this returns rows 101 to 150 of the filtered, ordered set, or
        /// fewer near its end.
        /// </summary>
        public static List<Movimento_NFe_Evento> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao);

            // Parameter names come from SqlFilter.get on Data_Alteracao with BW_Init and BW_End,
            // pairing them with the lower and upper bounds of the between filter.
            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, periodo.EndDate)
            };
            db.param = param;

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Pages are ordered by Data, then Ide, while the filter uses Data_Alteracao, so skip
            // and take rely on that stable order between calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data) + ", " + SqlOrderBy.ascending(() => db.tbl.Ide);
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Applies no SaveWeb condition, so this total matches what the list can page through only
        /// when apenasAlteracaoLocal is false.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo)
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao) + ")";

            List<SqlParameter> param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_Init), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, OperatorSqlFilter.BW_End), SqlDbType.DateTime, periodo.EndDate)
            };
            db.param = param;

            int count = db.count();
            return count;
        }

        /// <summary>
        /// Hands the local table, field and key names from the input model to the DAL together with
        /// take and skip.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            MovimentoNfeEventoDAL db = new MovimentoNfeEventoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal,
                updateTable.PkLocal, take, skip);
        }

    }
}
