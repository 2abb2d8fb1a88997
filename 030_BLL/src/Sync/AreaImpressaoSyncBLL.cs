/*
 * Reads Area_Impressao rows for synchronization through Area_ImpressaoDAL. Rows are filtered by a
 * Data_Alteracao range and, on request, only those with SaveWeb false. The list is paged in Codigo
 * order, and the count covers the same filtered set. getListValuesUpdateTable hands a table, field
 * and key to the DAL. existsListCodigoDuplicadoForWeb finds stored rows that reuse the Codigo of
 * an incoming item under a different Ide and are not in status Apagado. Each method uses a fresh
 * DAL.
 */
using System;
using System.Collections.Generic;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Collections;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;
using static Util.Enumerators.Registro;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    internal class AreaImpressaoSyncBLL
    {
        /// <summary>
        /// The filter here uses the column Data_Alteracao, not DataAlteracao, and must match
        /// getCountRegistrosToSync so that the total and the pages agree.
        /// </summary>
        public static List<Area_Impressao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, Int32 take, Int32 skip, Boolean apenasAlteracaoLocal = false)
        {
            Area_ImpressaoDAL db = new Area_ImpressaoDAL();

            //FILTROS
            db.where = SqlFilter.between<Int32>(() => db.tbl.Data_Alteracao) ?? "";

            //PARAMETROS
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),//Data de Alteração
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),//Data de Alteração
            };

            //FILTRO data Local
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                // The Bit parameter is false, so only rows with SaveWeb false remain when
                // apenasAlteracaoLocal is true.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            //ORDENACAO IMPORTANTE PELO CODIGO PARA MANTER O COM ITENS COM CÓDIGOS PROXIMOS
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Codigo) ?? "";

            // Pages are cut from the ascending Codigo order. For example, skip 40 and take 20
            // return rows 41 to 60 by Codigo.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, Boolean apenasAlteracaoLocal = false)
        {
            Area_ImpressaoDAL db = new Area_ImpressaoDAL();

            //FILTROS
            db.where = SqlFilter.between<Int32>(() => db.tbl.Data_Alteracao) ?? "";

            //PARAMETROS
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),//Data de Alteração
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),//Data de Alteração
            };

            //FILTRO data Local
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // This counts the filtered set with no ordering or paging, giving the total for the
            // caller's page loop.
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, Int32 take, Int32 skip)
        {
            Area_ImpressaoDAL db = new Area_ImpressaoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        #region FUNCOES PARA NOVO SYNC OTIMIZADO

        /// <summary>
        /// Buscar as Area_Impressao que existem e que estão com Codigo repetido dos itens da lista
        /// </summary>
        public static List<Area_Impressao> existsListCodigoDuplicadoForWeb(List<Area_Impressao> listAreaImpressao)
        {
            //Busca os registros com o mesmo código dos itens do array
            if (listAreaImpressao.isEmpty()) return new List<Area_Impressao>();

            // The empty-list return above comes before this DAL is created, so an empty input runs
            // no query.
            Area_ImpressaoDAL db = new Area_ImpressaoDAL();

            Int32 i = 0;
            foreach (Area_Impressao item in listAreaImpressao)
            {
                // " OR " goes before every group except the first. Because SQL binds AND tighter
                // than OR, each item's three conditions stay together without parentheses.
                if (i.isGreaterThanZero()) db.where += " OR ";
                // i is incremented before use, so the parameter suffixes start at areaImpressao1.
                // For two items the suffixes are areaImpressao1 and areaImpressao2, which keeps
                // each group's parameter names distinct.
                i++;

                // A match needs the same Codigo as the item, a different Ide, and a Status other
                // than the one bound below. A row that is the item itself is therefore never
                // reported.
                db.where += SqlFilter.notEqual<Int32>(() => db.tbl.Ide, null, $"areaImpressao{i}") + " AND\r\n                               " +
                            SqlFilter.equal<Int32>(() => db.tbl.Codigo, null, $"areaImpressao{i}") + " AND\r\n                               " +
                            SqlFilter.notEqual<Int32>(() => db.tbl.Status, null, $"areaImpressao{i}");

                // Each parameter name is built with the same column and suffix as its condition in
                // the where clause, so a row binds to the right item.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Ide, null, $"areaImpressao{i}"), SqlDbType.UniqueIdentifier, item.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Codigo, null, $"areaImpressao{i}"), SqlDbType.Int, item.Codigo));
                // Status is compared against Apagado, so rows in that status are not counted as
                // duplicates.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<Int32>(() => db.tbl.Status, null, $"areaImpressao{i}"), SqlDbType.Int, Status.Apagado.toInt()));
            }

            // The list has no ordering or paging, so every matching row for all items comes back
            // at once.
            return db.list();
        }

        #endregion
    }
}
