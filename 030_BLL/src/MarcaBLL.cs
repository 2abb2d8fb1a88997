/*
 * Business rules for brand (Marca) records: validation, saving, soft deletion and lookups, each of
 * which builds a fresh MarcaDAL. Each query sets where text with named placeholders, fills a param
 * list whose names come from SqlFilter.get on the same columns, then calls one DAL fetch method.
 * Saving fills a missing Ide, validates, then inserts or updates depending on whether that Ide
 * already has a row. Deleting only marks Status as Deleted, and every lookup except the Ide
 * existence check filters Deleted rows out. saveTransaction and del run inside a DbHelper
 * transaction and roll back and rethrow on any exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using Util.Extensions;

namespace BLL
{
    public class MarcaBLL
    {
        /// <summary>
        /// Rules are checked in order (Ide, Codigo zero, Codigo negative, Nome) and the first
        /// failure throws ExceptionFP with a Portuguese message, so callers see only one problem at
        /// a time.
        /// </summary>
        public static void isValid(Entity.Marca marca) {
            if (marca.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Ide é obrigatório.");

            if (marca.Codigo.isZero()) throw new Util.Exceptions.ExceptionFP("Código é obrigatório.");

            if (marca.Codigo.isLessThanZero()) throw new Util.Exceptions.ExceptionFP("Código deve ser entre 1 e 9999.");

            if (string.IsNullOrEmpty(marca.Nome)) throw new Util.Exceptions.ExceptionFP("Nome é obrigatório");
        }

        public static void save(Entity.Marca marca) {
            MarcaDAL db = new MarcaDAL();
            // Must run before isValid: a new brand arrives with an empty Ide, and without a
            // generated Guid here the first validation rule would reject it.
            marca.Ide = marca.Ide.genGuidIfEmpty();
            isValid(marca);

            // In sync-bridge mode the record is written as received: no new Data_Alteracao, no
            // SaveWeb reset, and no permission check or log entry.
            if (!Entity.Login.get.IsSyncBridge) { 
                marca.Data_Alteracao = DateTime.Now;
                marca.SaveWeb = false;

                PermissionValidatorBLL.valPermissao(Entity.Tela.Marca, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Marca.logGravou(marca.Codigo.ToString()), Entity.Tela.Marca);
            }

            // Insert or update is chosen by Ide alone, so a row already marked Deleted with the
            // same Ide is updated rather than duplicated.
            if (valNotExists(marca)) db.insert(marca);
            else                     db.update(marca);
        }

        /// <summary>
        /// save opens no transaction of its own; this wrapper supplies one for standalone saves,
        /// while del calls save inside its own transaction instead.
        /// </summary>
        public static void saveTransaction(Entity.Marca marca) {
            try {
                DbHelper.instance.BeginTransaction();
                save(marca);
                DbHelper.instance.Commit();
            } catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static bool valNotExists(Entity.Marca marca) {
            var db = new MarcaDAL();
            // The placeholder in this where text and the parameter below get the same name from
            // SqlFilter.get on Ide, which binds the value to the filter.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, marca.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// Returns true when another non-deleted brand uses this Codigo; the brand's own row is
        /// skipped by Ide. Example: saving Ide A with Codigo 5 while active row B also has Codigo 5
        /// returns true.
        /// </summary>
        public static bool isValidExisteMarcaComMesmoCodigo(Entity.Marca marca) {
            var db = new MarcaDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Ide) + ")\r\n                        AND (" + SqlFilter.equal(() => db.tbl.Codigo) + ")\r\n                        AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>() 
            { 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, marca.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, marca.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted)
            };
            return db.exists();
        }

        public static void del(Guid ideMarca) {

            try {

                // The usage check runs before the transaction begins, so a brand still used by a
                // product is rejected without writing anything.
                isValidDelete(ideMarca);

                DbHelper.instance.BeginTransaction();

                PermissionValidatorBLL.valPermissao(Entity.Tela.Marca, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.Marca.logApagou(ideMarca.ToString()), Entity.Tela.Marca);

                Entity.Marca marca = get(ideMarca);
                // Soft delete: the row stays, and because its Ide already exists the following
                // save takes the update path.
                marca.Status = (int)Util.Enumerators.Registro.Status.Deleted;
                save(marca);
                DbHelper.instance.Commit();
            } catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void isValidDelete(Guid ideMarca) {

            // A returned product with an empty Ide is treated as meaning no product uses this
            // brand.
            Entity.Produto produto = ProdutoBLL.getProdutoOnlyByMarca(ideMarca);
            if (produto.Ide.isNotEmpty())
                throw new Util.Exceptions.ExceptionFP("A Marca não pode ser excluida pois está em uso no produto . Código: " + produto.getCodigo_PadraoFilial);
        }

        /// <summary>
        /// Adds one to the value getLast returns for the Codigo column, limited to positive,
        /// non-deleted codes, so deleted brands are not counted.
        /// </summary>
        public static int nextCodigo() {
            var db = new MarcaDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.where = SqlFilter.greater(() => db.tbl.Codigo) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<System.Data.SqlClient.SqlParameter>() 
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted)
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Looks up a brand by Codigo, ignoring rows marked Deleted.
        /// </summary>
        public static Entity.Marca get(int codigoMarca) {
            var db = new MarcaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + " AND \r\n                           " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>() { 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigoMarca),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted)
            };
            return db.get();
        }

        /// <summary>
        /// Looks up a brand by exact Nome, sent as VarChar, ignoring rows marked Deleted.
        /// </summary>
        public static Entity.Marca get(string nome) {
            var db = new MarcaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Nome) + " AND \r\n                           " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>() { 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, nome),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted)
            };
            return db.get();
        }

        /// <summary>
        /// Looks up a brand by Ide among non-deleted rows; del relies on this to load the record it
        /// marks.
        /// </summary>
        public static Entity.Marca get(Guid ide) {
            var db = new MarcaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + " AND \r\n                           " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>() { 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted)
            };
            return db.get();
        }

        public static Util.CustomClasses.ItemCombobox[] listMarcaComboBox()
        {
            // Uses list() with its defaults: every non-deleted brand ordered by Codigo, shown by
            // Nome and keyed by the Ide string.
            return (list()).Select(i => new Util.CustomClasses.ItemCombobox() { Text = i.Nome, Value = i.Ide.ToString() }).ToArray();

        }

        public static List<Entity.Marca> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0) {
            var db = new MarcaDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            // With no orderBy the result is sorted by Codigo ascending; a non-empty orderBy is
            // used as given.
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "" : orderBy;
            db.param = new List<System.Data.SqlClient.SqlParameter>() { 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted)
            };

            if (searchCriteria.isNotEmpty()) {
                // The isNotEmpty check above guarantees a first character here. A leading asterisk
                // switches to multi-term search: "*ab*cd" becomes the terms AB and CD, matched
                // through likeAll on Nome or Codigo.
                if (searchCriteria.Substring(0, 1).Equals("*")) {
                    List<string> searchCriteriaSplit = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.Nome   , searchCriteriaSplit, true, null, "", null, true, false) + " OR " +
                                           SqlFilter.likeAll(() => db.tbl.Codigo, searchCriteriaSplit, false, null, "", null, true, false) + ")";
                } else {
                    // Otherwise this is a prefix match: "ab" is bound as "ab%" to both Nome and
                    // Codigo, and Codigo is compared as text.
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Nome   ) + " OR " +
                                           SqlFilter.like(() => db.tbl.Codigo) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }
            // Both default to 0 and are passed to listOrderByPagination unchanged.
            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        public static List<Entity.Marca> listByIde(List<Guid> ideMarcas) {
            // An empty input returns an empty list without querying, which also avoids building an
            // IN filter with no values.
            if (!ideMarcas.Any())
                return new List<Entity.Marca>();

            var db = new MarcaDAL();
            // The Guids are placed in the filter through inForGuid, and only Status gets a
            // parameter in the list below.
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Ide, ideMarcas) + ") AND \r\n                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Deleted) };

            return db.list();
        }
    }
}
