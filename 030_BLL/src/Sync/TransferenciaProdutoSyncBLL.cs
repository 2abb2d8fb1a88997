/*
 * Pages and counts Transferencia_Produto rows changed within a date range for synchronization.
 * Both listRegistrosToSync and getCountRegistrosToSync build a fresh Transferencia_ProductoDAL
 * filter on Data_Alteracao, and they add the same optional SaveWeb = false condition. The count
 * therefore covers exactly the rows that the paged list walks through. getListValuesUpdateTable
 * forwards an update request's table, field and key names to a generic paged DAL read.
 */
using System;
using System.Collections.Generic;
using DALCore.Databases;
using Entity;
using DALCore;
using DAL;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;

namespace BLL.Sync
{
    internal class TransferenciaProdutoSyncBLL
    {
        public static List<Transferencia_Produto> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Transferencia_ProdutoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            // Parameter names come from SqlFilter.get with the same IN and FN aliases used in the
            // between filter, which keeps the two in step.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            // Adds SaveWeb = false with AND, narrowing the date range to rows with that bit unset.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            // Skip/take paging relies on this Id order. Changing it changes which rows land on
            // each page between calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id);
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Repeats the list filter without ordering or paging, so its result is the total that the
        /// pages of listRegistrosToSync add up to.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new Transferencia_ProdutoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN");
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Uses a new DAL instance and passes the request's names, take and skip straight through.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new Transferencia_ProdutoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
