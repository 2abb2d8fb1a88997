/*
 * Holds the business rules and queries for cancellation reasons (MotivoCancelamento records) over
 * MotivoCancelamentoDAL. Each method builds a new DAL object, sets its where, param, field,
 * orderby or paging members, and then runs one DAL call, so no query state is shared between
 * calls. Writes go through save, which validates, stamps the change date, ensures an Ide and then
 * chooses insert or update. The transactional wrappers add a permission check and commit or roll
 * back through DbHelper.instance. When the sync bridge is on, deletes and reads follow the synced
 * date range or a status flag rather than the plain table.
 */
using DAL;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Linq;
using Util.Extensions;
using System.Linq.Expressions;
using DAL.DataRecords;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class MotivoCancelamentoBLL
    {
        /// <summary>
        /// Rejects a record whose Codigo is zero or negative or whose Nome is empty, throwing
        /// ExceptionFP with a message for the user.
        /// </summary>
        public static void isValid(MotivoCancelamento obj)
        {
            if (obj.Codigo.isLessThanEqualToZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório");
        }

        /// <summary>
        /// Blocks deletion while Movimento_ProdutoBLL reports any product movement that uses this
        /// reason.
        /// </summary>
        public static void isValidDelete(Guid pk)
        {
            if (Movimento_ProdutoBLL.verifAnyByMotivoCancelamento(pk)) throw new ExceptionFP("Não é possível deletar esse motivo de cancelamento, pois ele está relacionado a produto que foi cancelado.");
        }

        /// <summary>
        /// Looks up the record by Ide alone, ignoring Status, so a record that is marked deleted
        /// still counts as existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(MotivoCancelamento obj)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
               SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Validation runs first, so an invalid record never reaches the database.
        /// </summary>
        public static void save(MotivoCancelamento obj)
        {
            isValid(obj);
            // Under the sync bridge the incoming DataAlteracao is kept as received instead of
            // being stamped with the local time.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            // A new record gets its Guid here, before valNotExists runs, so the existence check
            // always has a key to look up.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            if (valNotExists(obj)) db.insert(obj); else db.update(obj);
        }

        /// <summary>
        /// The save permission is checked only outside the sync bridge, and an ExceptionFP from the
        /// check stops the save.
        /// </summary>
        public static void SaveAndValidPermissao(MotivoCancelamento obj)
        {
            if (!Login.get.IsSyncBridge) PermissionValidatorBLL.valPermissao(Tela.MotivoCancelamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            save(obj);
        }
        /// <summary>
        /// Opens a transaction around the permission check and save, and on any exception rolls
        /// back and rethrows the original error.
        /// </summary>
        public static void saveTransaction(MotivoCancelamento obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                SaveAndValidPermissao(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Deletes a reason by primary key inside a transaction, after confirming that no product
        /// movement refers to it.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                // The reference check runs before BeginTransaction, so a blocked delete throws
                // before any write is attempted.
                isValidDelete(pk);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge) PermissionValidatorBLL.valPermissao(Tela.MotivoCancelamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                // Without the bridge the row is physically deleted. With the bridge on, the row is
                // kept and marked DELETADO through save, so the change date is updated under the
                // normal rules.
                if (!Login.get.BridgeOn)
                {
                    MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
                    db.where = SqlFilter.equal(() => db.tbl.Ide);
                    db.param = new List<SqlParameter>
                    {
                       SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk)
                    };
                    db.del();
                }
                else
                {
                    // get excludes rows whose Status equals Apagado, so m comes from a row that
                    // has not yet been marked that way.
                    MotivoCancelamento m = MotivoCancelamentoBLL.get(pk);
                    m.Status = (int)Util.Enumerators.Registro.Status.DELETADO;
                    MotivoCancelamentoBLL.save(m);
                }
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Removes every row of the table with no validation, permission check or transaction of
        /// its own.
        /// </summary>
        public static void delAll()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.delAll();
        }

        /// <summary>
        /// Matches on Ide and skips rows whose Status equals Apagado, so a record in that state
        /// reads as not found.
        /// </summary>
        public static MotivoCancelamento get(Guid pk)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where =
                SqlFilter.equal(() => db.tbl.Ide)
                + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Same lookup as get(Guid) but keyed by the numeric Codigo.
        /// </summary>
        public static MotivoCancelamento get(int codigo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where =
                SqlFilter.equal(() => db.tbl.Codigo)
                + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Returns one page of reasons, hiding rows with Status Apagado and sorting by Codigo
        /// ascending unless orderBy is given.
        /// </summary>
        public static List<MotivoCancelamento> list(string search_criteria, string orderBy, int skip, int take, int tipoMotivo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.orderby = orderBy.isNotEmpty() ? orderBy : SqlOrderBy.ascending(() => db.tbl.Codigo);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            // For NFCE the Tipo and Inativo filters are both left out, so every reason that is not
            // Apagado is listed. Any other type narrows the list to active reasons of that Tipo.
            if (!tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.NFCE))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo) + @"
                                AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipoMotivo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            if (search_criteria.isNotEmpty())
            {
                // A leading asterisk switches to keyword mode, where "*abc*12" becomes the
                // keywords ABC and 12 matched with likeAll against Nome and Codigo.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> keyWords = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND (" + SqlFilter.likeAll(() => db.tbl.Nome, keyWords, true) + @" OR 
                                         " + SqlFilter.likeAll(() => db.tbl.Codigo, keyWords, false) + @")";
                }
                else
                {
                    // Otherwise a prefix match is used on either column, so "abc" is sent as the
                    // parameter "abc%".
                    db.where += @" AND (" + SqlFilter.like(() => db.tbl.Nome) + @" OR 
                                         " + SqlFilter.like(() => db.tbl.Codigo) + @")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }
            // skip and take are passed straight to the DAL paging call without being checked.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses the same status, type and active rules as list, but with no search, ordering or
        /// paging.
        /// </summary>
        public static List<MotivoCancelamento> listByTipo(int tipoMotivo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            if (!tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.NFCE))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo) + @"
                                AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipoMotivo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }
            return db.list();
        }

        /// <summary>
        /// Unlike list, the active filter always applies here and only the Tipo filter is dropped
        /// for NFCE, so for NFCE this checks whether any active reason exists at all.
        /// </summary>
        public static bool existsByTipo(int tipoMotivo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Inativo);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false)
            };
            if (!tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.NFCE))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipoMotivo));
            }
            return db.exists();
        }

        /// <summary>
        /// Proposes the next Codigo from the getLast result over codes strictly between 0 and 9999,
        /// plus one. For example, if the highest code in that range is 12, the result is 13.
        /// </summary>
        public static int nextCodigo()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo);
            db.where = @"(" + SqlFilter.greater(() => db.tbl.Codigo, null, "min") + @") AND 
                          (" + SqlFilter.less(() => db.tbl.Codigo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
               SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, 9999),
               SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, "min"), SqlDbType.Int, 0)
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Reads one page of rows changed within BridgeBLL.DateRangeToSync, using BridgeBLL.SKIP
        /// and TAKE. It does not filter by Status, so rows marked deleted are synced too.
        /// </summary>
        public static List<MotivoCancelamento> listByBridge()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            // A fixed order by Codigo keeps the pages stable while the bridge steps through them.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts the rows in the same sync date range as listByBridge, without paging or a status
        /// filter.
        /// </summary>
        public static int count()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = @"(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.count();
        }

        /// <summary>
        /// Writes both the reason Ide and Codigo onto the Movimento row whose Ide matches, through
        /// a single field update.
        /// </summary>
        public static void updateMotivoCancelamentoForMovimento(Movimento movimento)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Ide) + "," + SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Codigo);
            db.where = @"(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + @")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, movimento.MotivoCancelamento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Codigo), SqlDbType.Int, movimento.MotivoCancelamento__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movimento.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// Chooses which column of the Movimento row to update from tipoMotivo. CUPOM_FISCAL writes
        /// the cancellation reason and DESCONTO_ACRESCIMO writes the discount or surcharge reason.
        /// </summary>
        public static void updateMotivoMovimento(Movimento mov, int tipoMotivo)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, mov.Ide));

            // Only these two types set db.field. Any other tipoMotivo reaches updateField with
            // just the Ide filter set.
            if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.CUPOM_FISCAL))
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, mov.MotivoCancelamento__Ide));
            }
            else if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTO_ACRESCIMO))
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MotivoDescontoAcrescimo__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoDescontoAcrescimo__Ide), SqlDbType.UniqueIdentifier, mov.MotivoDescontoAcrescimo__Ide));
            }
            db.updateField();
        }

        /// <summary>
        /// Works like updateMotivoMovimento for a product line. ITEM writes MotivoCancelamento__Ide
        /// and ITEM_BALCAO writes MotivoDescontoAcrescimo__Ide on the Movimento_Produto row with
        /// the matching Ide.
        /// </summary>
        public static void updateMotivoItem(Movimento_Produto movProd, int tipoMotivo)
        {
            Movimento_ProdutoDAL db = new Movimento_ProdutoDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movProd.Ide));

            if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.ITEM))
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, movProd.MotivoCancelamento__Ide));
            }
            else if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.ITEM_BALCAO))
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MotivoDescontoAcrescimo__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoDescontoAcrescimo__Ide), SqlDbType.UniqueIdentifier, movProd.MotivoDescontoAcrescimo__Ide));
            }
            db.updateField();
        }
    }

}
