/*
 * Reads Filial_Foto rows whose Data_Alteracao lies between two dates, optionally only those with
 * SaveWeb false, either as one ordered page or as a total count, and forwards update-table
 * requests to Filial_FotoDAL. Every method creates a fresh Filial_FotoDAL, fills its where, param,
 * orderby and paging fields and runs one query, so nothing carries over between calls. Listing and
 * counting use identical filters, so the count tells a caller how many rows the pages will cover.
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
    class FilialFotoSyncBLL
    {
        /// <summary>
        /// The date column here is Data_Alteracao, and the "IN"/"FN" suffixes given to between must
        /// match those given to SqlFilter.get, since the parameter names are built from them.
        /// </summary>
        public static List<Filial_Foto> listRegistrosToSync(Util.Collections.DateRangeVr dateRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Filial_FotoDAL();

            //Filtro de seleção
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";

            //Parâmetros dos filtros de seleção
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dateRange.EndDate),
            };

            // Appends SaveWeb = false and its Bit parameter together, so the clause never lacks
            // its parameter.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            //OrderBy
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Filial) ?? "";

            // Rows are sorted by Filial alone before skip and take apply; with skip 50 and take
            // 25, up to 25 rows follow the first 50 in that order.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Must keep the same filter as listRegistrosToSync, otherwise the count and the paged rows
        /// disagree.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new Filial_FotoDAL();

            //Filtro de seleção
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";

            //Parâmetros dos filtros de seleção
            db.param = new List<SqlParameter>()
            {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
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
            Filial_FotoDAL db = new Filial_FotoDAL();

            // No date filter here; the local table, field and key names from the input model go
            // straight to the DAL.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
