/*
 * Reads Adicional rows for synchronization through AdicionalDAL. Rows are filtered by a
 * DataAlteracao date range and, on request, only those with SaveWeb false. listRegistrosToSync
 * returns one ordered page of that set, getCountRegistrosToSync counts the same set, and
 * getListValuesUpdateTable hands a table, field and key description to the DAL for paging. Each
 * method builds its own DAL object, so calls share no state.
 */
using System;
using System.Collections.Generic;
using DAL;
using Entity;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using Util.Collections;
using Util.Extensions;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    internal class AdicionalSyncBLL
    {
        /// <summary>
        /// The filter is built on the DAL's where and param fields, and the rows are then paged
        /// with take and skip. The filter must stay the same as in getCountRegistrosToSync, or the
        /// total will not match the pages.
        /// </summary>
        public static List<Adicional> listRegistrosToSync(DateRangeVr dataAlteracaoRange, Int32 take, Int32 skip, Boolean apenasAlteracaoLocal = false)
        {
            AdicionalDAL db = new AdicionalDAL();

            //FILTROS
            db.where = SqlFilter.between<Int32>(() => db.tbl.DataAlteracao) ?? "";

            //PARAMETROS
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),//Data de Alteração
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),//Data de Alteração
            };

            //FILTRO data Local
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                // The Bit parameter is false, so when apenasAlteracaoLocal is true only rows with
                // SaveWeb false remain.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            //ORDENACAO IMPORTANTE PELO Ordem PARA MANTER O COM ITENS COM NÍVEIS PROXIMOS
            db.orderby = SqlOrderBy.ascending<int> (() => db.tbl.Ordem) ?? "";

            // Paging depends on the Ordem ordering above. For example, take 50 and skip 100 return
            // the third block of 50 rows in Ordem order.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, Boolean apenasAlteracaoLocal = false)
        {
            AdicionalDAL db = new AdicionalDAL();

            //FILTROS
            db.where = SqlFilter.between<Int32>(() => db.tbl.DataAlteracao) ?? "";

            //PARAMETROS
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),//Data de Alteração
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),//Data de Alteração
            };

            //FILTRO data Local
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // The count uses the same filters and no ordering or paging, so it gives the total
            // that callers page through.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, Int32 take, Int32 skip)
        {
            AdicionalDAL db = new AdicionalDAL();
            // The table, field and key names pass from the input model unchanged, and no date or
            // SaveWeb filter is added here.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
