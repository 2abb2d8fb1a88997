/*
 * Pages and counts Funcionario rows by DataAlteracao range for synchronisation, fetches generic
 * update-table values, and finds other active rows that reuse a given Codigo. Each method builds a
 * fresh FuncionarioDAL, sets its where text and matching SqlParameter list, then runs a DAL query.
 * The count and list methods build the same filter, so a caller can use the count to size the
 * take/skip pages that listRegistrosToSync returns.
 */
using System;
using System.Collections.Generic;
using DAL;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using ApiGalnoVia.Model;
using Util.CustomClasses;
using Util.Extensions;

namespace
BLL.Sync
{
    class FuncionarioSyncBLL
    {
        /// <summary>
        /// Returns one page of rows whose DataAlteracao falls in the range, sorted by Id so that
        /// successive skip values walk the set without gaps or repeats.
        /// </summary>
        public static List<Funcionario> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            // The "IN" and "FN" suffixes name the range bounds and must match the suffixes used in
            // SqlFilter.get below, or the placeholders in the where text get no values; if between
            // yields null the where text falls back to empty.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                    System.Data.SqlDbType.DateTime,
                    dataAlteracaoRange.StartDate
                ),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                    System.Data.SqlDbType.DateTime,
                    dataAlteracaoRange.EndDate
                )
            };

            // When set, the result is narrowed to rows whose SaveWeb bit is false, appended with
            // AND so the date range still applies.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.SaveWeb),
                        System.Data.SqlDbType.Bit,
                        false
                    )
                );
            }

            // Id ascending is the order the pagination relies on; without a fixed order, skip
            // could repeat or drop rows between pages.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Must build exactly the same where clause and parameters as listRegistrosToSync,
        /// otherwise the count no longer matches the number of rows the pages return.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>() {
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                    System.Data.SqlDbType.DateTime,
                    dataAlteracaoRange.StartDate
                ),
                SqlDbParameter.create(
                    SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                    System.Data.SqlDbType.DateTime,
                    dataAlteracaoRange.EndDate
                )
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.SaveWeb),
                        System.Data.SqlDbType.Bit,
                        false
                    )
                );
            }

            return db.count();
        }

        /// <summary>
        /// Passes the local table, field and key names from the input model straight to the DAL,
        /// together with take and skip, and returns what it gives back.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            return db.getListGenericValuesUpdateTable(
                updateTable.TableLocal,
                updateTable.FieldLocal,
                updateTable.PkLocal,
                take,
                skip
            );
        }

        /// <summary>
        /// Returns rows that share a Codigo with any item but have a different Ide and a Status
        /// other than Desativado; an empty input returns an empty list without querying.
        /// </summary>
        public static List<Funcionario> existListCodigosDuplicadosForWeb(List<Funcionario> listFuncionario)
        {
            if (listFuncionario.isEmpty()) return new List<Funcionario>();

            FuncionarioDAL db = new FuncionarioDAL();
            int i = 0;
            foreach (Funcionario item in listFuncionario)
            {
                // Each item's three conditions are joined by AND and the items by OR, relying on
                // SQL giving AND precedence over OR, so no parentheses are needed.
                if (i.isGreaterThanZero()) db.where += " OR ";

                // Incremented before building the names, so suffixes start at "funcionario1"; for
                // two items the parameters end in funcionario1 and funcionario2 and never collide.
                i++;
                db.where +=
                    SqlFilter.notEqual(() => db.tbl.Ide, null, "funcionario" + i) + " AND" + @"
                                " + SqlFilter.equal(() => db.tbl.Codigo, null, "funcionario" + i) + " AND" + @"
                                " + SqlFilter.notEqual(() => db.tbl.Status, null, "funcionario" + i);

                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Ide, null, "funcionario" + i), 
                        System.Data.SqlDbType.UniqueIdentifier, 
                        item.Ide
                    )
                );
                 db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Codigo, null, "funcionario" + i), 
                        System.Data.SqlDbType.Int, 
                        item.Codigo
                    )
                );
                // The Desativado value is compared with notEqual, so deactivated rows never count
                // as duplicates.
                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Status, null, "funcionario" + i), 
                        System.Data.SqlDbType.Int, 
                        Util.Enumerators.Registro.Status.Desativado.toInt()
                    )
                );
            }

            return db.list();
        }
    }
}
