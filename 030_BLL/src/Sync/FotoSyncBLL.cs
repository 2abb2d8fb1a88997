/*
 * Reads Foto rows whose DataAlteracao lies between two dates, optionally only those with SaveWeb
 * false, either as one ordered page or as a total count, and forwards update-table requests to
 * FotoDAL. Each method builds its own FotoDAL, sets where, param, orderby and paging, then runs
 * one query, so calls share no state. The list and count methods apply the same filter, which lets
 * the count drive how many pages a caller requests.
 */
using DAL;
using DAL.DataRecords;
using System.Collections.Generic;
using Entity;
using System.Data.SqlClient;
using Util.Collections;
using System.Data;
using DALCore.Databases.SqlRecords;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    class FotoSyncBLL
    {
        /// <summary>
        /// Both range bounds are DateTime parameters named through SqlFilter.get with the "IN"/"FN"
        /// suffixes that between also uses, so the two must stay in step.
        /// </summary>
        public static List<Foto> listRegistrosToSync(Util.Collections.DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new FotoDAL();

            //Filtro de seleção
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            //Parâmetros dos filtros de seleção
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, periodo.EndDate),
            };

            // Adds the SaveWeb = false condition and its Bit parameter in one step, keeping clause
            // and parameters aligned.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            //OrderBy
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.DataAlteracao) ?? "") + ", " + (SqlOrderBy.ascending(() => db.tbl.Ide) ?? "");

            // Ordering is by DataAlteracao and then Ide, so rows changed at the same moment still
            // keep one fixed order across pages before skip and take apply.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Must mirror the filter in listRegistrosToSync so the count matches the rows the pages
        /// return.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new FotoDAL();

            //Filtro de seleção
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            //Parâmetros dos filtros de seleção
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, periodo.EndDate),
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
            FotoDAL db = new FotoDAL();

            // No date filter applies here; table, field and key names come straight from the input
            // model.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
