/*
 * Selects ManifestoDestinatario records for synchronization. Each call builds filter text and a
 * matching SqlParameter list on a new ManifestoDestinatarioDAL, then runs a list, count or paged
 * query. listRegistrosToSync and getCountRegistrosToSync apply the same DataAlteracao range and
 * optional SaveWeb filter, so a caller can use the count to decide how many take/skip pages to
 * fetch. existsListCodigoDuplicadoForWeb looks up stored records that clash on ChaveAcesso with
 * the given ones. getListValuesUpdateTable forwards the input's table and column names to the DAL.
 */
using ApiGalnoVia.Model;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using DAL;
using System.Linq.Expressions;

namespace BLL.Sync
{
    class ManifestoDestinatarioSyncBLL
    {
        public static List<ManifestoDestinatario> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            var db = new ManifestoDestinatarioDAL();
            // The range bounds become two DateTime parameters taken from periodo.StartDate and
            // EndDate, named with the IN and FN suffixes that the between filter refers to.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate)
            };
            // When set, only rows whose SaveWeb bit is false are kept. The clause is appended with
            // AND, so it narrows the date range rather than replacing it.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            // Ordering by Id gives each row a fixed position, so consecutive take/skip pages
            // neither repeat nor skip rows.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same filters as listRegistrosToSync so the total matches what paging through
        /// that method returns.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            var db = new ManifestoDestinatarioDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate)
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var manifestoDestinatarioDAL = new ManifestoDestinatarioDAL();
            return manifestoDestinatarioDAL.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        /// <summary>
        /// An empty input returns an empty list without querying. Otherwise one clause per item is
        /// joined with OR; each matches a row with the same ChaveAcesso, a different Ide and a
        /// Status other than Apagado.
        /// </summary>
        public static List<Entity.ManifestoDestinatario> existsListCodigoDuplicadoForWeb(List<Entity.ManifestoDestinatario> listManifestoDestinatario)
        {
            var lista = new List<Entity.ManifestoDestinatario>();
            if (!listManifestoDestinatario.isEmpty())
            {
                var db = new ManifestoDestinatarioDAL();
                int count = 0;
                foreach (var manifestoDestinatario in listManifestoDestinatario)
                {
                    if (count.isGreaterThanZero())
                        db.where += " OR ";

                    // count is raised before the clause is built, so suffixes start at 1. With two
                    // items the parameters are suffixed manifestoDestinatario1 and
                    // manifestoDestinatario2, giving six parameters with no repeated name.
                    ++count;
                    db.where += $@"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"manifestoDestinatario{count}")} AND
                               {SqlFilter.equal(() => db.tbl.ChaveAcesso, null, $"manifestoDestinatario{count}")} AND
                               {SqlFilter.notEqual(() => db.tbl.Status, null, $"manifestoDestinatario{count}")}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"manifestoDestinatario{count}"), System.Data.SqlDbType.UniqueIdentifier, manifestoDestinatario.Ide));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ChaveAcesso, null, $"manifestoDestinatario{count}"), System.Data.SqlDbType.VarChar, manifestoDestinatario.ChaveAcesso));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"manifestoDestinatario{count}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
                }
                lista = db.list();
            }
            return lista;
        }
    }
}
