/*
 * Reads AreaEntrega rows for synchronization through AreaEntregaDAL. Rows are filtered by a
 * DataAlteracao date range and, on request, only those with SaveWeb false. listRegistrosToSync
 * returns one page ordered by Valor, getCountRegistrosToSync counts the same filtered set, and
 * getListValuesUpdateTable hands a table, field and key description to the DAL for paging. Each
 * method creates its own DAL object, so calls share no state.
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
    internal class AreaEntregaSyncBLL
    {
        /// <summary>
        /// The where clause and parameter list are built on a new DAL, and the rows are then paged.
        /// These filters must match getCountRegistrosToSync so that the total and the pages agree.
        /// </summary>
        public static List<AreaEntrega> listRegistrosToSync(DateRangeVr dataAlteracaoRange, Int32 take, Int32 skip, Boolean apenasAlteracaoLocal = false)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();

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
                // The Bit parameter is false, so only rows with SaveWeb false stay when
                // apenasAlteracaoLocal is true.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            //ORDENACAO IMPORTANTE PELO VALOR PARA MANTER O COM INTERVALOS PROXIMOS
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Valor) ?? "";

            // skip and take are applied over the ascending Valor order set just above. For
            // example, skip 0 and take 20 return the 20 lowest Valor rows in the range.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, Boolean apenasAlteracaoLocal = false)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();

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

            // This counts the same filtered set without ordering or paging, which gives the total
            // for the caller's page loop.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, Int32 take, Int32 skip)
        {
            AreaEntregaDAL db = new AreaEntregaDAL();
            // The table, field and key come straight from the input model, and no date or SaveWeb
            // filter is applied.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

    }
}
