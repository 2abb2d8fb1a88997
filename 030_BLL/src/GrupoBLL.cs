/*
 * Stores and reads product groups through GrupoDAL, with each query leaving out rows whose Status
 * is Excluido. save generates the Ide, validates, stamps, checks permission and logs when not
 * syncing, chooses insert or update by Ide, and then saves the group's photo under the group's
 * code. del validates references, then soft-deletes by setting the status and reusing save inside
 * a transaction. The remaining methods look groups up by code, name or Ide, page a search, propose
 * the next code and list groups for the Gourmet tiles.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using DALCore.DataRecords;
using Entity;
using System.Linq;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Product groups (the third level of the product classification), with their photo.
    /// </summary>
    public class GrupoBLL
    {
        #region Val
        /// <summary>
        /// Throws ExceptionFP on the first failed rule and otherwise returns true, so callers rely
        /// on the exception rather than the result. Zero and negative codes are rejected here, but
        /// no upper bound is checked despite the message.
        /// </summary>
        public static bool isValid(Grupo o)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (o.Codigo.isZero())
                throw new ExceptionFP(Grupo.EXCEPTION_CODIGO_EMPTY);

            if (o.Codigo < 0)
                throw new ExceptionFP("Código deve ser entre 1 e 9999.");

            if (string.IsNullOrEmpty(o.Nome))
                throw new ExceptionFP(Grupo.EXCEPTION_NOME_EMPTY);

            if (o.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (isValidExisteGrupoComMesmoCodigo(o))
                throw new ExceptionFP("Código duplicado.");
            return true;
        }

        /// <summary>
        /// Matches on Ide whatever the status, so a soft-deleted row still counts as existing and
        /// save updates it instead of inserting.
        /// </summary>
        public static bool valNotExists(Grupo obj)
        {
            GrupoDAL db = new GrupoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.notExists();
        }

        /// <summary>
        /// True when another row (a different Ide) has the same code and is not deleted. Example:
        /// group x already holds code 5, and saving a new Ide y with code 5 finds x, so validation
        /// fails. A deleted row with code 5 does not block reuse.
        /// </summary>
        public static bool isValidExisteGrupoComMesmoCodigo(Grupo obj)
        {
            GrupoDAL db = new GrupoDAL();
            db.where = string.Format(@"({0})
                      AND ({1})
                      AND ({2})", SqlFilter.notEqual(() => db.tbl.Ide),
                                     SqlFilter.equal(() => db.tbl.Codigo),
                                     SqlFilter.notEqual(() => db.tbl.Status));
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// A group still used by a product or by a product classification cannot be deleted.
        /// </summary>
        public static void isValidDelete(int codigo)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (ProdutoBLL.valExistsGrupo(codigo))
                throw new ExceptionFP(Grupo.EXCEPTION_PRODUTO_RELACIONADO);

            if (Classificacao_MercadologicaBLL.valExistsGrupo(codigo))
                throw new ExceptionFP(Grupo.EXCEPTION_CLASSIFICACAO_MERCADOLOGICA_RELACIONADA);
        }
        #endregion

        #region DML
        /// <summary>
        /// Not transactional by itself; use saveTransaction or an enclosing transaction so the
        /// group and its photo commit together.
        /// </summary>
        public static void save(Grupo obj)
        {
            GrupoDAL db = new GrupoDAL();

            // The Ide is generated before isValid because validation requires a non-empty Ide.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // Rows arriving through the bridge sync keep their own date and web flag and skip the
            // permission check and the log entry.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;

                PermissionValidatorBLL.valPermissao(Tela.Grupo, TipoPermissionEnumerator.Gravar);
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Grupo.logGravou(obj.Codigo.ToString()), Tela.Grupo);
            }

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);

            // Grupo_Foto is dereferenced unconditionally, so it must be set; the photo is linked
            // by group code, not by Ide.
            obj.Grupo_Foto.CodigoGrupo = obj.Codigo;
            Grupos_FotoBLL.save(obj.Grupo_Foto);
        }

        public static void saveTransaction(Grupo obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch { DbHelper.instance.Rollback(); throw; }
        }

        /// <summary>
        /// Marks the group deleted (its photo is kept), once no product or classification uses it.
        /// </summary>
        public static void del(int pk)
        {
            try
            {
                // References are checked before the transaction begins, so a refused delete writes
                // nothing.
                isValidDelete(pk);

                DbHelper.instance.BeginTransaction();

                PermissionValidatorBLL.valPermissao(Tela.Grupo, TipoPermissionEnumerator.Apagar);
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Grupo.logApagou(pk.ToString()), Tela.Grupo);

                Grupo obj = get(pk);
                obj.Status = Registro.Status.Excluido.toInt();
                // Reusing save means, outside the bridge sync, a second Gravar permission check
                // and a Gravar log entry besides the Apagar one, and a fresh DataAlteracao.
                save(obj);

                DbHelper.instance.Commit();
            }
            catch { DbHelper.instance.Rollback(); throw; }
        }
        #endregion

        #region Gets
        /// <summary>
        /// Only non-deleted codes from 1 to 9998 are considered, since the filter is greater than 0
        /// and less than 9999; the result is the value getLast reads from them plus one.
        /// </summary>
        public static int nextCodigo()
        {
            GrupoDAL db = new GrupoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) + "";
            db.where = SqlFilter.greater(() => db.tbl.Codigo, null, "min") + @" AND 
                          " + SqlFilter.less(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 9999),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, "min"), System.Data.SqlDbType.Int, 0),
            };
            return db.getLast() + 1;
        }

        public static Grupo get(int codigo)
        {
            GrupoDAL db = new GrupoDAL();
            // Deleted groups are not found by code.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// An exact name match, subject to the database collation, again ignoring deleted groups.
        /// </summary>
        public static Grupo get(string nome)
        {
            GrupoDAL db = new GrupoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Nome) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, nome),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.get();
        }

        public static Grupo getWithFoto(int codigo)
        {
            GrupoDAL db = new GrupoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.Grupo_FotoDR.allFields();
            // The LEFT join keeps a group that has no photo row.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Grupo_FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.Grupo_FotoDR.CodigoGrupo, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.getJoin();
        }

        /// <summary>
        /// Takes list's default ordering, by ascending code, and uses the code as text for the item
        /// value.
        /// </summary>
        public static ItemCombobox[] listGrupoComboBox() => list().Select(i => new ItemCombobox { Text = i.Nome, Value = i.Codigo.ToString() }).ToArray();

        /// <summary>
        /// A criterion starting with "*" is split into keywords, each matched against name or code;
        /// any other criterion is a prefix match on either. An explicit orderBy string replaces the
        /// default ascending code order.
        /// </summary>
        public static List<Grupo> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0)
        {
            GrupoDAL db = new GrupoDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Codigo) + "" : orderBy;
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            if (searchCriteria.isNotEmpty())
            {
                if (searchCriteria.StartsWith("*"))
                {
                    // Example: "*car*beb" becomes the keywords ["CAR", "BEB"].
                    List<string> keywords = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += string.Format(@" AND (({0}) OR ({1}))",
                                SqlFilter.likeAll(() => db.tbl.Nome, keywords, true),
                                SqlFilter.likeAll(() => db.tbl.Codigo, keywords, false));
                }
                else
                {
                    db.where += string.Format(@" AND (({0}) OR ({1}))",
                              SqlFilter.like(() => db.tbl.Nome),
                              SqlFilter.like(() => db.tbl.Codigo));
                    // The trailing % turns the criterion into a prefix, so "12" matches codes 12
                    // and 120 and names starting with "12".
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        public static List<Grupo> listGrupoByIde(IEnumerable<Guid> listGrupoIde)
        {
            // An empty input returns early, so no query with an empty IN list is built.
            if (!listGrupoIde.Any())
                return new List<Grupo>();

            GrupoDAL db = new GrupoDAL();
            db.where = @"(" + SqlFilter.inForGuid(() => db.tbl.Ide, listGrupoIde) + @") AND 
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.list();
        }
        #endregion

        #region Gourmet
        /// <summary>
        /// The groups that the branch's product classifications place under the class and
        /// subclass, for the Gourmet tiles (name, code and photo).
        /// </summary>
        public static List<GrupoForGourmetViewModel> listForGourmet(int idClasse, int idSubclasse)
        {
            GrupoDAL db = new GrupoDAL();

            // The classification record must exist on tbl before its alias and columns are used in
            // the join and filters.
            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();
            db.select = $@"{SqlField.get(() => db.tbl.Nome)}, 
                           {SqlField.get(() => db.tbl.Codigo)},
                           {SqlField.get(() => db.tbl.Grupo_FotoDR.Foto)}";
            // The INNER join on the photo drops any group that has no photo row, even though the
            // classification join is a RIGHT join.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT_JOIN, db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.GrupoId, () => db.tbl.Codigo, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Grupo_FotoDR.TABLE_ALIAS, () => db.tbl.Grupo_FotoDR.CodigoGrupo, () => db.tbl.Codigo)}";
            // Code 0 is excluded, as are deleted classifications and deleted groups; only
            // classifications of branches in the branch filter count.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Classificacao_MercadologicaCoreDR.ClasseId)} AND
                          {SqlFilter.equal(() => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId)} AND
                          {SqlFilter.notEqual(() => db.tbl.Codigo)} AND
                          {SqlFilter.notEqual(() => db.tbl.Classificacao_MercadologicaCoreDR.Status)} AND
                          {SqlFilter.inForInt(() => db.tbl.Classificacao_MercadologicaCoreDR.Filial, Classificacao_Mercadologica.getFiltroFilial())} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            // The sector filter applies only when at least one non-empty sector is configured; its
            // Guid.Empty parameter is added in every case.
            if (Login.get.Gourmet.Setores?.Any(i => i.isNotEquals(Guid.Empty)) ?? false)
                db.where += $@" AND {SqlFilter.inForGuid(() => db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor())}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.ClasseId), System.Data.SqlDbType.Int, idClasse),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId), System.Data.SqlDbType.Int, idSubclasse),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
            };

            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Nome)}";
            // Distinct makes a group that several classifications point to appear only once,
            // ordered by name.
            return db.listJoinOrderByDistinct<GrupoForGourmetViewModel>(db.tbl.buildIndexForGourmet, db.tbl.fillJoinForGourmet);
        }
        #endregion
    }
}
