/*
 * Selects ProdutoComposicao rows whose DataAlteracao falls in a given range, optionally keeping
 * only rows with SaveWeb false. listRegistrosToSync returns one page of them ordered by Id.
 * getCountRegistrosToSync applies the same filter and returns the total, so a caller can work out
 * how many pages to request. getListValuesUpdateTable fetches generic column values for a
 * table-update request. Each method creates its own DAL instance, so calls share no state.
 */
using Entity;
using DAL;
using Util.Extensions;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using Util.CustomClasses;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    internal class ProdutoComposicaoSyncBLL
    {
        //Registros para envio para a web,
        //lados: Local para Web
        //não verifica se foi importado pois nem sempre terá composição.

        public static List<Entity.ProdutoComposicao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoComposicaoDAL();

            // =======================
            //Where principal
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            // The parameter names come from SqlFilter.get with the same IN and FN suffixes passed
            // to between, so the placeholders in the where text bind to StartDate and EndDate.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // =======================
            //Where
            if (apenasAlteracaoLocal)
            {
                // This clause is appended after the date clause, so its parameter is added to the
                // existing list instead of replacing it.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            //Orderby
            //sempre tem que ser por pk para não dar problema de repetição na paginação
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id, null) ?? "";

            // ================================
            //Pagination
            db.take = take;
            db.skip = skip;

            // Ordering by Id gives the DAL a unique, stable order, so consecutive take/skip pages
            // neither overlap nor drop rows.
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Repeats the filter of listRegistrosToSync without ordering or paging. A change to one
        /// filter must be made in the other, or the count will not match the rows the pages return.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new ProdutoComposicaoDAL();

            // =======================
            //Where principal
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // =======================
            //Where
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new ProdutoComposicaoDAL();
            // The table, field and key names are taken straight from the input model, and take and
            // skip are passed through for paging.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

    }
}
