/*
 * Selects Estoque_Atual rows changed within a date range for sync paging, narrowing them by branch
 * according to the logged-in bridge mode. listRegistrosToSync and getCountRegistrosToSync build
 * the same where text and parameters on a fresh Estoque_AtualDAL, so the count describes the set
 * that the paged list walks in Id order. Both methods read Entity.Login.get, so the login must be
 * set before either one runs. getListValuesUpdateTable passes an input model's table, field and
 * key names straight to the DAL, with paging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Sync
{
    internal class EstoqueAtualSyncBLL
    {
        /// <summary>
        /// Lista registros para sincronizaçõa com base em um intervalo de datas para uma determinada filial
        /// </summary>
        public static List<Entity.Estoque_Atual> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false, List<int> filiaisSync = null)
        {
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            //where
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";

            // The range bounds go in as DateTime parameters named with the IN and FN suffixes on
            // Data_Alteracao, the same column the between filter uses.
            db.param = new List<System.Data.SqlClient.SqlParameter> {  DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.Data_Alteracao, "IN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.Data_Alteracao, "FN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
            };
            //FILIAIS
            if (Entity.Login.get.Bridge.isGalnoVia && (filiaisSync?.Any() ?? false))
            {
                // With GalnoVia and a non-empty filiaisSync, only those branches are kept.
                // inForInt receives the list itself, so no parameter is added. A null list counts
                // as empty through ?. and ?? false. For example, filiaisSync [1, 3] adds an IN
                // condition over 1 and 3.
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.inForInt(() => db.tbl.Filial, filiaisSync);
            }
            else if (!Entity.Login.get.Bridge.isMultiLoja && !Entity.Login.get.Bridge.isGalnoVia)
            {
                // When the bridge is neither GalnoVia nor multi-store, rows are restricted to the
                // logged-in branch Codigo. In the other cases, multi-store without GalnoVia or
                // GalnoVia with no branches given, no branch condition is added and every branch
                // is read.
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Filial);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, Entity.Login.get.Filial.Codigo));
            }
            //DATAALTERACAO
            if (apenasAlteracaoLocal)
            {
                // This applies only with apenasAlteracaoLocal: it keeps the rows whose SaveWeb bit
                // is false.
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // Id ascending gives take and skip a fixed order to page over.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Conta quantidade de registros para sincronizaçõa com base em um intervalo de datas
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false, List<int> filiaisSync = null)
        {
            // This needs the same branch and SaveWeb rules as listRegistrosToSync, so a change
            // there needs the same change here. No ordering or paging is set.
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            //where
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";
            
            db.param = new List<System.Data.SqlClient.SqlParameter> {  DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.Data_Alteracao, "IN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.Data_Alteracao, "FN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
            };
            //FILIAIS
            if (Entity.Login.get.Bridge.isGalnoVia && (filiaisSync?.Any() ?? false))
            {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.inForInt(() => db.tbl.Filial, filiaisSync);
            }
            else if (!Entity.Login.get.Bridge.isMultiLoja && !Entity.Login.get.Bridge.isGalnoVia)
            {
                // This is the same branch choice as in listRegistrosToSync, and it reads the login
                // again on each call.
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Filial);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, Entity.Login.get.Filial.Codigo));
            }
            //DATAALTERACAO
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            return db.count();
        }

        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            // This uses none of the date, branch or SaveWeb filters; the names in updateTable,
            // with take and skip, decide what is read.
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

    }
}
