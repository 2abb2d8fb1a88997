/*
 * Business rules and data access for variation types ("TipoVariacao"), built on DAL objects that
 * each take a WHERE text, a parameter list and then run one query. save validates, stamps the
 * change date and then inserts or updates depending on whether the Ide is already stored. delete
 * is a soft delete that sets Status to ApagadoTemp, so nearly every query filters on Status not
 * equal to ApagadoTemp. The transactional wrappers check permissions and write the operation log
 * on the shared DbHelper transaction, rolling back and rethrowing on any error. Sync paths driven
 * by Login.get.IsSyncBridge skip permission checks, logging and the change-date stamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using Util;
using Util.Extensions;
using Entity;
using Util.Exceptions;
using Util.Enumerators;

namespace BLL
{
    public class TipoVariacaoBLL
    {
        /// <summary>
        /// Runs checks in order and throws ExceptionFP on the first failure, so later checks run
        /// only once earlier ones pass. The duplicate-name and duplicate-code queries run only when
        /// the object's own Status is not ApagadoTemp, so a record being soft-deleted is never
        /// blocked by duplicates.
        /// </summary>
        public static void isValid(TipoVariacao obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (obj.Nome.isEmpty())
                throw new ExceptionFP("A descrição é obrigatória.");

            if (obj.Status.isNotApagado() && valExistsNomeRepetido(obj))
                throw new ExceptionFP("Já existe um tipo de variação com esse nome.");

            if (obj.Codigo.isLessThanEqualToZero())
                throw new ExceptionFP("Código é obrigatório.");

            if (obj.Status.isNotApagado() && valExistsCodigoRepetido(obj))
                throw new ExceptionFP("Já existe um tipo de variação com esse código");
        }


        /// <summary>
        /// Blocks deletion while a variation that is not soft-deleted, or a product in any of its
        /// three variation-type slots, still points at this type. It throws on the first match
        /// found.
        /// </summary>
        public static void isValidDelete(Guid tipoVariacaoIde)
        {
            if (validaVariacao(tipoVariacaoIde))
                throw new ExceptionFP("Não é possível apagar o tipo de variação, pois existe variação de produto relacionada.");

            if (validTipoVariacaoNoProduto(tipoVariacaoIde)) throw new ExceptionFP("Não é possível apagar o tipo de variação, pois existe produto relacionado.");
        }

        /// <summary>
        /// Returns true if any Variacao row with this TipoVariacao__Ide has Status other than
        /// ApagadoTemp.
        /// </summary>
        public static bool validaVariacao(Guid tipoVariacaoIde)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.TipoVariacao__Ide)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
                       {
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao__Ide), SqlDbType.UniqueIdentifier, tipoVariacaoIde),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt())
                        };

            return db.exists();
        }

        /// <summary>
        /// The three variation-type columns are OR-ed, so a product matches if the type appears in
        /// any slot. Each column gets its own parameter carrying the same Guid.
        /// </summary>
        public static bool validTipoVariacaoNoProduto(Guid tipoVariacaoIde)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.TipoVariacao1__Ide)} OR
                           {SqlFilter.equal(() => db.tbl.TipoVariacao2__Ide)} OR
                           {SqlFilter.equal(() => db.tbl.TipoVariacao3__Ide)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
                       {
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao1__Ide), SqlDbType.UniqueIdentifier, tipoVariacaoIde),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao2__Ide), SqlDbType.UniqueIdentifier, tipoVariacaoIde),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao3__Ide), SqlDbType.UniqueIdentifier, tipoVariacaoIde),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt())
                        };
            return db.exists();
        }

        /// <summary>
        /// Excluding the object's own Ide lets an update keep its current code without matching
        /// itself. Codigo is compared against other rows whose Status is not ApagadoTemp.
        /// </summary>
        public static bool valExistsCodigoRepetido(TipoVariacao obj)
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Codigo)} AND
                            {SqlFilter.notEqual(() => db.tbl.Ide)} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> 
                        { 
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt())
                        };


            return db.exists();
        }
        /// <summary>
        /// Unlike the other lookups, this one has no Status filter, so a soft-deleted row with the
        /// same Ide still counts as existing. save then updates that row instead of inserting a
        /// second one.
        /// </summary>
        public static bool valNotExists(TipoVariacao obj)
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };

            return db.notExists();
        }

        /// <summary>
        /// The name is sent uppercased. How that compares with the stored Nome depends on the DAL
        /// filter and the database collation.
        /// </summary>
        public static bool valExistsNomeRepetido(TipoVariacao obj)
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Nome)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
                        {
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, obj.Nome.ToUpper()),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt()),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)

                        };
            return db.exists();
        }

        public static void save(TipoVariacao obj)
        {
            TipoVariacaoDAL Tipovariacao = new TipoVariacaoDAL();

            // The Guid must be filled before isValid, otherwise a new object with an empty Ide
            // would fail the "Ide é obrigatório" check. It must also be filled before
            // valNotExists, which looks the row up by Ide.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // When the sync bridge is saving, DataAlteracao keeps the value the object already
            // carries.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            // Chooses insert or update from whether the Ide is already stored. Validation has
            // already run, so neither branch validates again.
            if (valNotExists(obj))
                Tipovariacao.insert(obj);
            else
                Tipovariacao.update(obj);
        }

        public static void saveComLogTransaction(TipoVariacao obj)
        {
            try
            {
                // The permission check, the log and the save all run inside this transaction. A
                // failure in any of them reaches the catch and undoes whatever was already
                // written.
                DbHelper.instance.BeginTransaction();

                if (!Login.get.IsSyncBridge)
                {
                    // Só validar se ação não for pelo Bridge.
                    PermissionValidatorBLL.valPermissao(Tela.TipoVariacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    // Gravando o Log da operação antes porque se operação for upadate ou remove na hora de gravar EntityLog depois não
                    // conseguirá mais os valores antigos dos campos que está sendo feita a alteração.
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.TipoVariacao.logGravou($"{obj.Ide.ToString()}"), Tela.TipoVariacao);
                }

                // Validation happens inside save, after the log was written. A validation error
                // therefore also rolls back the log entry.
                save(obj);

                DbHelper.instance.Commit();

            }
            catch
            {
                // Rethrowing with a bare throw keeps the original exception and stack for the
                // caller after the rollback.
                DbHelper.instance.Rollback();

                throw;
            }
        }

        public static void delWithTransaction(Guid pk)
        {
            try
            {
                isValidDelete(pk); // Deve ser chamado antes para não abrir desnecessariamente a transaction
                // Unlike saveComLogTransaction, the permission check here is not skipped for the
                // sync bridge.
                PermissionValidatorBLL.valPermissao(Tela.TipoVariacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                DbHelper.instance.BeginTransaction();

                // The log is written before the delete. Both are in the same transaction, so they
                // are committed or rolled back together.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.TipoVariacao.logApagou($"{pk.ToString()}"), Tela.TipoVariacao);
                delete(pk);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();

                throw;
            }
        }

        /// <summary>
        /// Soft delete: loads the active row, marks it ApagadoTemp and updates it, so the row stays
        /// in the table. get filters out rows already in ApagadoTemp, so this loads only records
        /// that are not yet soft-deleted.
        /// </summary>
        public static void delete(Guid pk)
        {
            TipoVariacaoDAL tipovariacao = new TipoVariacaoDAL();
            TipoVariacao obj = get(pk);
            obj.Status = Registro.Status.ApagadoTemp.toInt();
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Objeto inválido.");
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            tipovariacao.update(obj);
        }

        /// <summary>
        /// Returns only a record whose Status is not ApagadoTemp; soft-deleted rows are not found
        /// by key here.
        /// </summary>
        public static TipoVariacao get(Guid pk)
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Ide)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
                        {
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt())
                        };
            return db.get();
        }

        /// <summary>
        /// Looks up by Codigo among records that are not soft-deleted, the same scope in which
        /// valExistsCodigoRepetido enforces uniqueness.
        /// </summary>
        public static TipoVariacao get(int codigo)
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Codigo)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Takes getLast over the Codigo field among records that are not soft-deleted and adds
        /// one. For example, if the last such code is 7, this returns 8. Soft-deleted codes are
        /// outside this query, so the result depends only on active rows.
        /// </summary>
        public static int getNextCodigo()
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt()) };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Default order is by Nome ascending when orderBy is empty. skip and take are passed
        /// straight to the paginated query, and both default to 0.
        /// </summary>
        public static List<TipoVariacao> list(string searchCriteria, int skip = 0, int take = 0, string orderBy = "")
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.orderby = orderBy.isNotEmpty() ? orderBy : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt()) };

            if (searchCriteria.isNotEmpty())
            {
                // A leading '*' switches to multi-term mode. For example, "*abc*12" is uppercased,
                // the first '*' is removed and the rest is split into ["ABC", "12"]. These terms
                // go to likeAll on both Nome and Codigo.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    var searchCriteriaList = searchCriteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += $@" AND ({SqlFilter.likeAll(() => db.tbl.Nome, searchCriteriaList, true)} OR {SqlFilter.likeAll(() => db.tbl.Codigo, searchCriteriaList, false)})";

                }
                else
                {
                    // Plain mode matches names starting with the text or an exact code. For
                    // example, "12" gives Nome LIKE "12%" OR Codigo = 12.
                    db.where += $@" AND ({SqlFilter.like(() => db.tbl.Nome)} OR
                                        {SqlFilter.equal(() => db.tbl.Codigo )})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, $"{searchCriteria.toInt()}"));
                }
            }
            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns every record whose Status is not ApagadoTemp, with no ordering or paging.
        /// </summary>
        public static List<TipoVariacao> listAll()
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, ((int)Registro.Status.ApagadoTemp).toInt()) };
            return db.list();
        }

        /// <summary>
        /// Selects rows whose DataAlteracao falls between the bridge sync start and end dates.
        /// There is no Status filter, so soft-deleted rows changed in that window are included.
        /// </summary>
        public static List<TipoVariacao> listAllBridge()
        {
            TipoVariacaoDAL db = new TipoVariacaoDAL();
            // The "IN" and "FN" suffixes give the two bounds distinct parameter names for the same
            // DataAlteracao field.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }
    }
}
