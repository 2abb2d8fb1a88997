/*
 * Holds the business rules for label report layouts stored through EtiquetaReportDAL: validation,
 * save, lookup, listing, deletion and a default label layout. Every query sets a where string and
 * a matching SqlParameter list on a fresh DAL object, and the parameter names come from the same
 * column expressions used in the filter. The transactional entry points check permissions (and,
 * for deletion, related records) before opening a DbHelper transaction. Inside it they run save or
 * del and write the LogBLL entry, so a failure rolls back both. When Login.get.BridgeOn is set,
 * removal becomes a soft delete: the record is saved with status REMOVIDO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.XtraReports.UI;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class EtiquetaReportBLL
    {
        /// <summary>
        /// Runs before every insert or update in save, and reports the first broken rule as an
        /// ExceptionFP. The name clash query only runs when o.Status.isNotApagado() holds, so a
        /// record saved in that state skips it.
        /// </summary>
        private static void isValid(EtiquetaReport o)
        {
            if (o.Nome.isEmpty())
                throw new ExceptionFP("O nome da etiqueta é obrigatório");
            if (o.Status.isNotApagado() && verificaNomeExistente(o))
                throw new ExceptionFP("Já existe outra etiqueta com este nome");

            if (o.Report == null || o.Report.Length.isZero())
                throw new ExceptionFP("Selecione um report para a etiqueta");
            if (o.Tipo.Equals(EtiquetaReport.TIPO.TIPO_ETIQUETA.toInt()))
                throw new ExceptionFP("Tipo de etiqueta é obrigatório");
        }

        /// <summary>
        /// Decides between insert and update in save: true when no row, in any status, has this
        /// Ide.
        /// </summary>
        public static bool valNotExists(EtiquetaReport obj)
        {
            var db = new EtiquetaReportDAL();

            var tbl = db.tbl;
            db.where = "(" + SqlFilter.equal(() => tbl.Ide) + ")";

            db.param = new List<SqlParameter>
            {
                #region ---------------------- Parâmetros de Pesquisa ---------------------

                SqlDbParameter.create(SqlFilter.get(() => tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),

                #endregion ---------------------- Parâmetros de Pesquisa ---------------------
            };

            return db.notExists();
        }

        /// <summary>
        /// Looks for another record with the same name and type that is not REMOVIDO. Its own Ide
        /// is excluded, so saving a record under its current name finds no clash. The same name
        /// under a different Tipo is allowed.
        /// </summary>
        private static bool verificaNomeExistente(EtiquetaReport o)
        {
            var db = new EtiquetaReportDAL();
            var tbl = db.tbl;

            db.where = SqlFilter.notEqual(() => tbl.Ide) + " AND " +
                          SqlFilter.notEqual(() => tbl.Status) + " AND " +
                          SqlFilter.equal(() => tbl.Nome) + " AND " +
                          SqlFilter.equal(() => tbl.Tipo);

            db.param = new List<SqlParameter>
            {
                #region ---------------------- Parâmetros de Pesquisa ---------------------

                SqlDbParameter.create(SqlFilter.get(() => tbl.Ide), SqlDbType.UniqueIdentifier, o.Ide),
                SqlDbParameter.create(SqlFilter.get(() => tbl.Status), SqlDbType.Int, (int)Registro.Status.REMOVIDO),
                SqlDbParameter.create(SqlFilter.get(() => tbl.Nome), SqlDbType.VarChar, o.Nome),
                SqlDbParameter.create(SqlFilter.get(() => tbl.Tipo), SqlDbType.Int, o.Tipo),

                #endregion ---------------------- Parâmetros de Pesquisa ---------------------
            };

            return db.exists();
        }

        public static void save(EtiquetaReport obj)
        {
            // With the bridge off, saving a REMOVIDO record means a physical delete, which returns
            // before any validation runs. With the bridge on, the record falls through and is
            // updated with the removed status.
            if(!Login.get.BridgeOn && obj.Status == (int)Registro.Status.REMOVIDO)
            {
                del(obj.Ide);
                return;
            }

            // A new record gets its Guid here, before valNotExists runs. So a record arriving with
            // an empty Ide is always inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // During a bridge sync the incoming DataAlteracao is kept, so the sync range in
            // listAllBridge sees the source's timestamp rather than the local save time.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            isValid(obj);

            var db = new EtiquetaReportDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else db.update(obj);
        }

        public static void saveTransaction(EtiquetaReport o)
        {
            try
            {
                // The permission check runs before the transaction begins, so a refusal writes
                // nothing.
                PermissionValidatorBLL.valPermissao(Tela.Etiqueta_Report, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                DbHelper.instance.BeginTransaction();

                save(o);
                // The log entry is written inside the same transaction as the save, so a rollback
                // removes both.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Etiqueta_Report.logAcessou(), Tela.Etiqueta_Report, o.Ide);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Records in status REMOVIDO are treated as absent; del checks the returned Ide for
        /// emptiness to tell whether anything was found.
        /// </summary>
        public static EtiquetaReport get(Guid ide)
        {
            var db = new EtiquetaReportDAL();
            var tbl = db.tbl;

            db.where = SqlFilter.equal(() => tbl.Ide) + @"
                      AND " + SqlFilter.notEqual(() => tbl.Status);

            db.param = new List<SqlParameter>
            {
                #region ---------------------- Parâmetros de Pesquisa ---------------------

                SqlDbParameter.create(SqlFilter.get(() => tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => tbl.Status), SqlDbType.Int, (int)Registro.Status.REMOVIDO),

                #endregion ---------------------- Parâmetros de Pesquisa ---------------------
            };

            return db.get();
        }

        /// <summary>
        /// The query runs on a thread-pool task, so the caller is not blocked while the paged list
        /// is read.
        /// </summary>
        public static async Task<List<EtiquetaReport>> list(string criteria, EtiquetaReport.TIPO tipo, string orderby, int skip, int take)
        {
            return await Task.Run(() =>
            {
                var db = new EtiquetaReportDAL();
                var tbl = db.tbl;

                db.where = SqlFilter.notEqual(() => tbl.Status) + @" 
                      AND " + SqlFilter.equal(() => tbl.Tipo);

                db.param = new List<SqlParameter>
                {
                    #region ---------------------- Parâmetros de Pesquisa ---------------------

                    SqlDbParameter.create(SqlFilter.get(() => tbl.Status), SqlDbType.Int, (int)Registro.Status.REMOVIDO),
                    SqlDbParameter.create(SqlFilter.get(() => tbl.Tipo), SqlDbType.Int, tipo.toInt()),

                    #endregion ---------------------- Parâmetros de Pesquisa ---------------------
                };

                if (criteria.isNotEmpty())
                {
                    // A leading '*' switches to multi-word search. For example, "*cx*azul" is
                    // upper-cased, its first star dropped and the rest split into ["CX", "AZUL"],
                    // which are handed to likeAll for the Nome column. Splitting "**a" keeps an
                    // empty entry.
                    if (criteria.StartsWith("*"))
                    {
                        var palavras = criteria.ToUpper().Substring(1).Split('*').ToList();
                        db.where += " AND (" + SqlFilter.likeAll(() => tbl.Nome, palavras) + 
                                              ")";
                    }
                    else
                    {
                        // Without a star the criteria is a prefix match: "Cx" becomes the
                        // parameter "Cx%". No upper-casing is applied on this path.
                        db.where += " AND (" + SqlFilter.like(() => tbl.Nome) +
                                              ")";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => tbl.Nome), SqlDbType.VarChar, criteria + "%"));
                    }
                }
                // An empty orderby falls back to ascending by Nome. A non-empty value is passed to
                // the DAL as given.
                db.orderby = orderby.isEmpty() ? SqlOrderBy.ascending(() => tbl.Nome) ?? "" : orderby;
                db.skip = skip;
                db.take = take;

                return db.listOrderByPagination();
            });
        }

        /// <summary>
        /// Same filter as list, but with no search text and no paging: every non-removed record of
        /// the type, sorted by name.
        /// </summary>
        public static List<EtiquetaReport> listByTipo(EtiquetaReport.TIPO tipo)
        {
            var db = new EtiquetaReportDAL();
            var tbl = db.tbl;

            db.where = SqlFilter.notEqual(() => tbl.Status) + @" 
                      AND " + SqlFilter.equal(() => tbl.Tipo);

            db.param = new List<SqlParameter>
            {
                #region ---------------------- Parâmetros de Pesquisa ---------------------

                SqlDbParameter.create(SqlFilter.get(() => tbl.Status), SqlDbType.Int, (int)Registro.Status.REMOVIDO),
                SqlDbParameter.create(SqlFilter.get(() => tbl.Tipo), SqlDbType.Int, tipo.toInt()),

                #endregion ---------------------- Parâmetros de Pesquisa ---------------------
            };
            db.orderby = SqlOrderBy.ascending(() => tbl.Nome) ?? "";
            return db.listOrderBy();
        }

        public static List<EtiquetaReport> listAllBridge()
        {
            var db = new EtiquetaReportDAL();
            var tbl = db.tbl;

            // Selects by DataAlteracao between the "IN" and "FN" parameters taken from
            // BridgeBLL.DateRangeToSync. There is no status filter, so records marked REMOVIDO in
            // that range are included.
            db.where = SqlFilter.between(() => tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>
            {
                #region ---------------------- Parâmetros de Pesquisa ---------------------

                SqlDbParameter.create(SqlFilter.get(() => tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),

                #endregion ---------------------- Parâmetros de Pesquisa ---------------------
            };
            return db.list();
        }

        public static void del(Guid ide)
        {
            // With the bridge off the row is physically deleted. With it on, the record is
            // reloaded and saved with status REMOVIDO. Because BridgeOn is set, save then updates
            // the row instead of calling back into del.
            if (!Login.get.BridgeOn)
            {
                var db = new EtiquetaReportDAL();
                var tbl = db.tbl;

                db.where = "(" + SqlFilter.equalOnlyField(() => tbl.Ide) + ")";

                db.param = new List<SqlParameter>
                {
                    #region ---------------------- Parâmetros de Pesquisa ---------------------

                    SqlDbParameter.create(SqlFilter.get(() => tbl.Ide), SqlDbType.UniqueIdentifier, ide)

                    #endregion ---------------------- Parâmetros de Pesquisa ---------------------
                };

                db.del();
            }
            else
            {
                // get skips REMOVIDO rows, so a record already soft-deleted is left unchanged.
                var obj = get(ide);
                if (obj.Ide.isNotEmpty())
                {
                    obj.Status = (int)Registro.Status.REMOVIDO;
                    save(obj);
                }
            }
        }

        /// <summary>
        /// Removes every record through the DAL, with no filter, permission check, transaction or
        /// log entry here.
        /// </summary>
        public static void delAll() => new EtiquetaReportDAL().delAll();

        public static void delTransaction(Guid ide)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Etiqueta_Report, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                // Deletion is refused while an operation references this layout, or while a
                // configuration value equals the Guid's string form. Both checks run before the
                // transaction opens.
                if (OperacaoBLL.valLayoutCarneRelacionado(ide))
                    throw new ExceptionFP("Não é possível apagar o Layout, pois existe uma operação relacionada.");

                if (ConfiguracaoBLL.valExistsByValor(ide.ToString()))
                    throw new ExceptionFP("Não é possível apagar o Layout, pois existe uma configuração de carnê relacionada.");

                DbHelper.instance.BeginTransaction();
                del(ide);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Etiqueta_Report.logApagou(ide.ToString()), Tela.Etiqueta_Report, ide);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Builds the built-in label layout with zero margins. The pitch equals the label size
        /// (1050 by 300), so labels sit edge to edge with no gap. By these figures the 2100 by 3000
        /// paper holds 2 labels across (2100/1050) and 10 down (3000/300).
        /// </summary>
        public static XtraReport callDefaultReport()
        {
            var builder = new CustomLabelReportBuilder();
            var model = new CustomLabelReportModel
            {
                LabelHeight = 300,
                LabelWidth = 1050,
                TopMargin = 0,
                BottomMargin = 0,
                LeftMargin = 0,
                RightMargin = 0,
                VerticalPitch = 300,
                HorizontalPitch = 1050,
                MeasurementUnit = GraphicsUnit.Millimeter,
                PaperHeight = 3000,
                PaperWidth = 2100
            };

            var xtraReport = builder.GenerateLabelReport(model);
            return xtraReport;
        }
    }
}
