using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.SqlClient;
using System.Data;
using DAL;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;

namespace BLL
{
    public class VariacaoBLL
    {
        public static void isValid(Variacao obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório");
            if (obj.Status.isNotApagado() && !valNotExistsByNome(obj))
                throw new ExceptionFP("Já existe uma variação com o mesmo nome relacionada à esse tipo.");
            if (obj.Codigo.isLessThanEqualToZero())
                throw new ExceptionFP("Código é obrigatório.");
            if(obj.TipoVariacao__Ide.isEmpty())
                throw new ExceptionFP("Selecione pelo menos um tipo de variação.");
            if (obj.Status.isNotApagado() && valExistsCodigoRepetido(obj))
                throw new ExceptionFP("Já existe uma variação com o mesmo código relacionada à esse tipo.");
        }
        /// <summary>
        /// Runs before any permission check or transaction in delWithTransaction, so a variation in
        /// use is refused without writing a log entry.
        /// </summary>
        public static void isValidDelete(Guid variacaoIde)
        {
            if (existsVariacaoProduto(variacaoIde))
                throw new ExceptionFP("Não foi possível excluir, essa variação está sendo utilizada.");
        }

        /// <summary>
        /// True when any product that is not soft-deleted references this variation in any of its
        /// three variation slots (Variacao1, Variacao2 or Variacao3).
        /// </summary>
        public static bool existsVariacaoProduto(Guid variacaoIde)
        {
            ProdutoVariacaoDAL db = new ProdutoVariacaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Variacao1__Ide) + " OR\r\n                           " +
                       SqlFilter.equal(() => db.tbl.Variacao2__Ide) + " OR\r\n                           " +
                       SqlFilter.equal(() => db.tbl.Variacao3__Ide) + ") AND \r\n                          " +
                      $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Variacao1__Ide), SqlDbType.UniqueIdentifier, variacaoIde),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Variacao2__Ide), SqlDbType.UniqueIdentifier, variacaoIde),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Variacao3__Ide), SqlDbType.UniqueIdentifier, variacaoIde),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Returns true when no other live variation of the same type has this name. The record's
        /// own Ide is excluded, so an update that keeps its own name still passes.
        /// </summary>
        public static bool valNotExistsByNome(Variacao obj)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Nome) + " AND \r\n                          " +
                       SqlFilter.equal(() => db.tbl.TipoVariacao__Ide) + " AND \r\n                          " +
                      $"{SqlFilter.notEqual(() => db.tbl.Status)} AND\r\n                          " +
                      $"{SqlFilter.notEqual(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, obj.Nome.ToUpper()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao__Ide), SqlDbType.UniqueIdentifier, obj.TipoVariacao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Unlike the name check, this does not filter by TipoVariacao__Ide, so a code must be
        /// unique across all live variations, whatever the error message says.
        /// </summary>
        public static bool valExistsCodigoRepetido(Variacao obj)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + " AND \r\n                            " +
                       SqlFilter.notEqual(() => db.tbl.Ide) + " AND\r\n                            " +
                      $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Decides between insert and update in save. Status is not filtered here, so a
        /// soft-deleted row with the same Ide is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(Variacao obj)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Order matters here. The Ide is generated first so that isValid and the duplicate checks
        /// can exclude this record by its own Ide.
        /// </summary>
        public static void save(Variacao obj)
        {
            VariacaoDAL db = new VariacaoDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // During synchronisation the incoming DataAlteracao is kept, so the change date
            // matches the source rather than the local clock.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Wraps save in a transaction with its log entry. On any failure everything is rolled back
        /// and the exception is rethrown.
        /// </summary>
        public static void saveComLogTransaction(Variacao obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // Permission checking and logging are skipped for synchronisation. Otherwise the
                // log row is written before save, and it is rolled back together with save if
                // validation fails.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Variacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Variacao.logGravou(obj.Ide.ToString()), Tela.Variacao);
                }
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Validation and the permission check run before the transaction is opened. If either
        /// throws, Rollback is still called in the catch block.
        /// </summary>
        public static void delWithTransaction(Guid pk)
        {
            try
            {
                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.Variacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Variacao.logApagou(pk.ToString()), Tela.Variacao);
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
        /// Soft delete: the row stays in the table with Status set to APAGADO. All the lookups and
        /// lists in this class then exclude it.
        /// </summary>
        public static void delete(Guid pk)
        {
            VariacaoDAL db = new VariacaoDAL();
            // get joins on the variation type and skips deleted rows. A missing or already deleted
            // variation is rejected through the empty-Ide check below.
            Variacao variacao = get(pk);
            variacao.Status = Registro.Status.APAGADO.toInt();
            if (variacao.Ide.isEmpty())
                throw new ExceptionFP("Objeto inválido.");
            db.update(variacao);
        }

        /// <summary>
        /// Looks up one live variation by Ide, together with the fields of its variation type.
        /// </summary>
        public static Variacao get(Guid pk)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TipoVariacaoCoreDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.TipoVariacaoCoreDR.TABLE_ALIAS, () => db.tbl.TipoVariacao__Ide, () => db.tbl.TipoVariacaoCoreDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND\r\n                          "+
                      $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.getJoin();
        }
        /// <summary>
        /// Same as get(Guid), but matches on Codigo instead of Ide.
        /// </summary>
        public static Variacao get(int searchCriteria)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TipoVariacaoCoreDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.TipoVariacaoCoreDR.TABLE_ALIAS, () => db.tbl.TipoVariacao__Ide, () => db.tbl.TipoVariacaoCoreDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND\r\n                          " +
                      $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, searchCriteria),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.getJoin();
        }

        /// <summary>
        /// Suggests the next code as the last live Codigo plus one. For example, if the last code
        /// is 41, the result is 42. Codes held by deleted rows can therefore be reused.
        /// </summary>
        public static int getLastCodigo()
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// With skip and take set, this returns one page of live variations. tipoVariacao is
        /// optional and narrows the results to that type when given.
        /// </summary>
        public static List<Variacao> list(string searchCriteria, int skip = 0, int take = 0, TipoVariacao tipoVariacao = null, string orderBy = "")
        {
            string nomeTabelaDR = "VariacaoCoreDR";
            VariacaoDAL db = new VariacaoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TipoVariacaoCoreDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.TipoVariacaoCoreDR.TABLE_ALIAS, () => db.tbl.TipoVariacao__Ide, () => db.tbl.TipoVariacaoCoreDR.Ide,
                db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            // A caller-supplied ORDER BY is used only after isColumnOrder accepts it. Anything
            // else falls back to ordering by Nome in ascending order.
            db.orderby = orderBy.isNotEmpty() && isColumnOrder(db.tbl, orderBy) ? nomeTabelaDR + "." + orderBy : SqlOrderBy.ascending(() => db.tbl.Nome, db.tbl.TABLE_NAME ?? "") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };

            if (tipoVariacao != null && tipoVariacao.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.TipoVariacao__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao__Ide), SqlDbType.UniqueIdentifier, tipoVariacao.Ide));
            }

            if (searchCriteria.isNotEmpty())
            {
                // A leading "*" switches to multi-word search. For example, "*red*xl" becomes the
                // words RED and XL, each matched with likeAll on Nome or Codigo.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    List<string> words = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $" AND ({SqlFilter.likeAll(() => db.tbl.Nome, words, true, null, "", null, true)} OR " +
                                    $"{SqlFilter.likeAll(() => db.tbl.Codigo, words, false, null, "", null, true)})";
                }
                else
                {
                    db.where += $" AND ({SqlFilter.like(() => db.tbl.Nome)} OR " +
                                    $"{SqlFilter.equal(() => db.tbl.Codigo)})";
                    // The non-star search matches names that start with the text. Codigo is also
                    // compared against the text converted to an integer, so "12" finds code 12.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, $"{searchCriteria.toInt()}"));
                }
            }
            db.skip = skip;
            db.take = take;
            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Accepts only "Column" or "Column ASC|DESC", where Column is a public instance member of
        /// the table object, ignoring case. This keeps free text out of the ORDER BY clause.
        /// </summary>
        private static bool isColumnOrder(object tbl, string orderBy)
        {
            string[] parts = orderBy.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.Length > 2)
                return false;
            if (parts.Length == 2 && !parts[1].Equals("ASC", StringComparison.OrdinalIgnoreCase) && !parts[1].Equals("DESC", StringComparison.OrdinalIgnoreCase))
                return false;
            return tbl.GetType().GetMember(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).Length > 0;
        }

        public static List<Variacao> listByTipoIde(Guid ide)
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " +
                      $"{SqlFilter.equal(() => db.tbl.TipoVariacao__Ide)}\r\n                         ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoVariacao__Ide), SqlDbType.UniqueIdentifier, ide)
            };
            return db.list();
        }

        public static List<Variacao> listAll()
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            return db.listOrderBy();
        }

        /// <summary>
        /// Returns every variation changed within the sync date range, including soft-deleted ones,
        /// so that deletions are synchronised too.
        /// </summary>
        public static List<Variacao> listAllBridge()
        {
            VariacaoDAL db = new VariacaoDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            return db.list();
        }
    }
}
