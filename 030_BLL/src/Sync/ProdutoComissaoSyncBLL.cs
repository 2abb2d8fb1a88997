/*
 * Reads Produto_Comissao records for synchronisation through Produto_ComissaoDAL. It offers a
 * paged list, a matching count and a generic value read for table updates. The list and count
 * share one filter: a Data_Alteracao range, plus SaveWeb equal to false when only local changes
 * are requested. Each method configures a new DAL instance and runs one query on it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Entity;
using DAL;
using DAL.DataRecords;
using Util.Enumerators;
using Util.Collections;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    class ProdutoComissaoSyncBLL
    {
        #region List methods
        /// <summary>
        /// Paging is ordered by Data_Alteracao, with Ide as tie-breaker so rows sharing the same
        /// change time keep a fixed order across pages.
        /// </summary>
        public static List<Produto_Comissao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new Produto_ComissaoDAL();
            // An empty string replaces a null range filter. The range ends are bound as DateTime
            // parameters, StartDate under the IN suffix and EndDate under the FN suffix.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };
            // When the flag is set, the range is combined with AND and a SaveWeb parameter of
            // false, so only rows not marked as saved to the web remain.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }
            // The two ascending terms are joined with a comma into one ORDER BY list, each falling
            // back to an empty string if its builder returns null.
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) ?? "") + ", " + (SqlOrderBy.ascending(() => db.tbl.Ide) ?? "");
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Builds the same filter as listRegistrosToSync but skips ordering and paging, so the
        /// result is the size of the whole filtered set.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new Produto_ComissaoDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            db.param = new List<SqlParameter>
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
            var db = new Produto_ComissaoDAL();
            // The input model's table, field and key names go to the DAL unchanged along with take
            // and skip, with no date or SaveWeb filter.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        #endregion
    }
}
