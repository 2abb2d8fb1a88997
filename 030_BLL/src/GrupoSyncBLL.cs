/*
 * Selects Grupo rows for synchronisation in the same way as the Funcionario counterpart: a
 * DataAlteracao range filter, optionally limited to rows with SaveWeb false, paged by take and
 * skip and counted separately. Duplicate Codigo detection builds one OR branch per input Grupo
 * with numbered parameters, and update-table values are delegated to GrupoDAL. Each call uses its
 * own DAL instance, so no state is kept between calls.
 */
using ApiGalnoVia.Model;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace
BLL.Sync
{
    class GrupoSyncBLL
    {
        /// <summary>
        /// Pages through Grupo rows changed inside the range; callers step skip by take and use
        /// getCountRegistrosToSync to know when to stop.
        /// </summary>
        public static List<Grupo> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            GrupoDAL db = new GrupoDAL();
            // Parameter names come from SqlFilter.get with the same "IN"/"FN" suffixes, which
            // keeps the placeholders in this where text bound to the start and end dates.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>() {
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
                // SaveWeb is compared with false as a Bit parameter, and only when
                // apenasAlteracaoLocal is true.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.SaveWeb),
                        System.Data.SqlDbType.Bit,
                        false
                    )
                );
            }

            // A fixed ascending Id order keeps page boundaries stable for listOrderByPagination.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts with the same filter as listRegistrosToSync, including the SaveWeb condition, so
        /// total and pages agree.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            GrupoDAL db = new GrupoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>() {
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
        /// Finds other non-deactivated groups whose Codigo equals an input group's Codigo while
        /// their Ide differs, which excludes each group matching itself.
        /// </summary>
        public static List<Grupo> existListCodigoDuplicado(List<Grupo> listGrupos)
        {
            if (listGrupos.isEmpty()) return new List<Grupo>();

            GrupoDAL db = new GrupoDAL();
            int i = 0;
            foreach (Grupo item in listGrupos)
            {
                // Only the second and later items add " OR ", so the clause never starts with a
                // dangling operator.
                if (i.isGreaterThanZero()) db.where += " OR ";

                // Each item gets its own suffix such as "grupo1", "grupo2", giving three distinct
                // parameters per item: Ide, Codigo and Status.
                i++;
                db.where +=
                    SqlFilter.notEqual(() => db.tbl.Ide, null, "grupo" + i) + " AND" + @"
                              " + SqlFilter.equal(() => db.tbl.Codigo, null, "grupo" + i) + " AND" + @"
                              " + SqlFilter.notEqual(() => db.tbl.Status, null, "grupo" + i);

                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Ide, null, "grupo" + i),
                        System.Data.SqlDbType.UniqueIdentifier,
                        item.Ide
                    )
                );
                // Codigo is bound as Int from the item, pairing with the equal condition for the
                // same suffix.
                db.param.Add(
                   SqlDbParameter.create(
                       SqlFilter.get(() => db.tbl.Codigo, null, "grupo" + i),
                       System.Data.SqlDbType.Int,
                       item.Codigo
                   )
               );
                db.param.Add(
                    SqlDbParameter.create(
                        SqlFilter.get(() => db.tbl.Status, null, "grupo" + i),
                        System.Data.SqlDbType.Int,
                        Util.Enumerators.Registro.Status.Desativado.toInt()
                    )
                );
            }

            return db.list();
        }

        /// <summary>
        /// Returns the generic update values the DAL reads for the named local table, field and
        /// key, in the page given by take and skip.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            GrupoDAL db = new GrupoDAL();
            return db.getListGenericValuesUpdateTable(
                updateTable.TableLocal,
                updateTable.FieldLocal,
                updateTable.PkLocal,
                take,
                skip
            );
        }
    }
}
