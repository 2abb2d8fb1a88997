/*
 * Applies the business rules for Familia records: validating them, saving or soft-deleting them
 * through FamiliaDAL, and listing them for lookups, combo boxes, bridge sync and the Gourmet
 * screen. Each method builds a fresh FamiliaDAL and sets its where, param, select and join strings
 * with the SqlFilter, SqlJoin and SqlField helpers, where each SqlFilter.get call names the
 * parameter its filter refers to. Deletion only sets Status to Excluido, and most reads exclude
 * that status. save opens no transaction itself; saveTransaction and del wrap it in one on
 * DbHelper.instance and roll back when any exception occurs.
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
using Util;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class FamiliaBLL
    {
        #region Val
        /// <summary>
        /// Returns true or throws ExceptionFP at the first failed rule, in this order: the
        /// bridge-mode block, then Codigo zero, then Codigo negative, then Nome null or empty, then
        /// Ide empty. A Nome made only of spaces passes.
        /// </summary>
        public static bool isValid(Familia o)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (o.Codigo.isZero())
                throw new ExceptionFP("Código é obrigatório.");

            if (o.Codigo.isLessThanZero())
                throw new ExceptionFP("Código deve ser entre 1 e 9999.");

            if (string.IsNullOrEmpty(o.Nome))
                throw new ExceptionFP("Nome é obrigatório");

            if (o.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            return true;
        }

        /// <summary>
        /// Looks up by Ide with no Status filter, so a soft-deleted row with the same Ide still
        /// counts as existing.
        /// </summary>
        public static bool valNotExists(Familia obj)
        {
            FamiliaDAL db = new FamiliaDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Ide),System.Data.SqlDbType.UniqueIdentifier,obj.Ide),
            };
            return db.notExists();
        }
                
        /// <summary>
        /// Returns true when a conflict exists, meaning another row with a different Ide and not
        /// marked Excluido already uses obj.Codigo. The record's own row is left out by the Ide
        /// inequality, so saving an unchanged record does not match itself.
        /// </summary>
        public static Boolean isValidExisteFamiliaComMesmoCodigo(Familia obj)
        {
            FamiliaDAL db = new FamiliaDAL();
            db.where = string.Format(@"({0})
                      AND ({1})
                      AND ({2})", SqlFilter.notEqual<int>(() => db.tbl.Ide),
                                     SqlFilter.equal<int>(() => db.tbl.Codigo),
                                     SqlFilter.notEqual<int>(() => db.tbl.Status));
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Ide),System.Data.SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Codigo),System.Data.SqlDbType.Int,obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int,Registro.Status.Excluido)
            };
            return db.exists();
        }
        #endregion

        #region DML        
        /// <summary>
        /// Callers must supply their own transaction, since this method opens none.
        /// obj.Familia_Foto must be non-null, because its CodigoFamilia is assigned after the
        /// family is written.
        /// </summary>
        public static void save(Familia obj)
        {
            try
            {
                FamiliaDAL dao = new FamiliaDAL();

                // The Ide is generated before isValid runs, so a new record with an empty Ide
                // passes the Ide rule rather than failing it.
                obj.Ide = obj.Ide.genGuidIfEmpty();
                isValid(obj);

                // During a bridge sync, the timestamp, the SaveWeb reset, the permission check and
                // the log entry are all skipped, so obj is stored with the values it came with.
                if (!Login.get.IsSyncBridge)
                {
                    obj.DataAlteracao = DateTime.Now;
                    obj.SaveWeb = false;

                    PermissionValidatorBLL.valPermissao(Entity.Tela.Familia, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Familia.logGravou(obj.Codigo.ToString()), Tela.Familia);
                }

                // Whether to insert or update is decided by Ide alone, through valNotExists.
                // Saving an object whose Ide matches a deleted row therefore updates that row.
                if (valNotExists(obj))
                    dao.insert(obj);
                else
                    dao.update(obj);

                // The photo is tied to the family by Codigo rather than by Ide, so it is
                // re-pointed every time the family is saved.
                obj.Familia_Foto.CodigoFamilia = obj.Codigo;
                Familia_FotoBLL.save(obj.Familia_Foto);
            }
            catch { throw; }
        }

        /// <summary>
        /// Wraps save in a transaction on DbHelper.instance. Any exception from save rolls the
        /// whole save back, photo included, and is then rethrown to the caller.
        /// </summary>
        public static void saveTransaction(Familia obj)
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
        /// Soft delete: the row stays, with Status set to Excluido, and is written through save.
        /// Because of that, when no bridge sync is running, save also checks the Gravar permission
        /// and logs a save, on top of the Apagar check and log done here.
        /// </summary>
        public static void del(int pk)
        {
            try
            {
                // The reference checks run before BeginTransaction, so a family still in use is
                // rejected without opening a transaction.
                isValidDelete(pk);

                DbHelper.instance.BeginTransaction();
                Familia fam = @get(pk);

                PermissionValidatorBLL.valPermissao(Entity.Tela.Familia, TipoPermissionEnumerator.Apagar);
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Familia.logApagou(pk.ToString()), Tela.Familia);

                // get filters out Excluido rows, so a code that is already deleted is not found
                // here.
                Familia obj = @get(pk);
                obj.Status = Registro.Status.Excluido.toInt();

                save(obj);

                DbHelper.instance.Commit();
            }
            catch { DbHelper.instance.Rollback(); throw; }
        }
        #endregion

        #region Validações de Frente Loja

        /// <summary>
        /// Throws ExceptionFP when bridge mode blocks changes, when any product uses this family
        /// code, or when a mercadological classification references it. Otherwise it returns
        /// normally.
        /// </summary>
        public static void isValidDelete(Int32 codigo)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (ProdutoBLL.valExistsFamilia(codigo))
                throw new ExceptionFP("Não é possível apagar a Família, pois existe produto relacionado");

            if (Classificacao_MercadologicaBLL.existeJuncaoFamilia(codigo))
                throw new ExceptionFP("Não é possível apagar a família, pois existe classificação mercadológica relacionada.");
        }
        #endregion

        #region Gets
        /// <summary>
        /// Takes the family codes strictly between 0 and 9999 that are not Excluido and adds one to
        /// the value getLast returns for them. For example, if getLast yields 41, the result is 42.
        /// Codes at or above 9999 play no part in the result.
        /// </summary>
        public static int nextCodigo()
        {
            FamiliaDAL db = new FamiliaDAL();
            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo) + "";
            db.where = SqlFilter.greater<int>(() => db.tbl.Codigo, null, "min") + @" AND 
                          " + SqlFilter.less<int>(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Codigo),System.Data.SqlDbType.Int, 9999),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Codigo,"min") ,System.Data.SqlDbType.Int,0),
            };
            // Deleted rows are excluded by the Status filter, so a code used only by a deleted
            // family can be handed out again.
            return db.getLast() + 1;
        }


        /// <summary>
        /// Matches the code among rows that are not Excluido.
        /// </summary>
        public static Familia get(Int32 codigo)
        {
            FamiliaDAL db = new FamiliaDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Codigo),System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Finds a family by exact name among rows that are not Excluido, with the name sent as a
        /// VarChar parameter.
        /// </summary>
        public static Entity.Familia get(String nome)
        {
            FamiliaDAL db = new FamiliaDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Nome) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Nome),System.Data.SqlDbType.VarChar, nome),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// The inner join to Familia_Foto on Codigo means a family with no photo row is not
        /// returned. The Status filter here keeps rows whose Status is greater than the Excluido
        /// value.
        /// </summary>
        public static Familia getWithFoto(int codigo)
        {
            FamiliaDAL db = new FamiliaDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.Familia_FotoDR.allFields() + "";
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Inner, db.tbl.Familia_FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.Familia_FotoDR.CodigoFamilia, db.tbl.TABLE_ALIAS) + "";
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Codigo) +
                             " AND " + SqlFilter.greater<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Codigo),System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            return db.getJoin();
        }

        /// <summary>
        /// Calls list with its defaults, so every family that is not Excluido is included, ordered
        /// by Codigo, with the name as Text and the code as Value.
        /// </summary>
        public static ItemCombobox[] listFamiliaComboBox()
        {
            var familia = list();

            return familia.Select(i => new ItemCombobox { Text = i.Nome, Value = i.Codigo.ToString() }).ToArray();
        }

        /// <summary>
        /// An empty searchCriteria adds no text filter. An empty orderBy falls back to ascending
        /// Codigo, while a non-empty orderBy is used verbatim as SQL. skip and take are passed
        /// straight to the paginated query.
        /// </summary>
        public static List<Entity.Familia> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0)
        {
            FamiliaDAL db = new FamiliaDAL();
            db.where = "("
                       + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Codigo) + "" : orderBy;
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            if (searchCriteria.isNotEmpty())
            {
                // A leading asterisk switches to keyword mode. For example, "*arroz*br" is
                // upper-cased, loses its first character and is split on asterisks into ARROZ and
                // BR, which are then matched against Nome or Codigo through likeAll.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    // A trailing asterisk, as in "*a*", yields an empty last keyword, so the list
                    // becomes A and an empty string.
                    List<string> keywords = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += string.Format(@" AND (({0})
                                OR ({1}))",
                                SqlFilter.likeAll<int>(() => db.tbl.Nome, keywords, true),
                                SqlFilter.likeAll<int>(() => db.tbl.Codigo, keywords, false));
                }
                else
                {
                    // Without a leading asterisk, the search is a prefix match. For example, "12"
                    // becomes "12%" and is matched against both Nome and Codigo, with both bound
                    // as VarChar.
                    db.where += string.Format(@" AND (({0})
                                OR ({1}))",
                              SqlFilter.like<int>(() => db.tbl.Nome),
                              SqlFilter.like<int>(() => db.tbl.Codigo));

                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, string.Concat(searchCriteria, "%")));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, string.Concat(searchCriteria, "%")));
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// An empty list returns a new empty list without querying. Only Status is bound as a
        /// parameter, while the codes go through inForInt.
        /// </summary>
        public static List<Familia> listByCodigo(List<int> codigos)
        {
            if (!codigos.Any())
                return new List<Familia>();

            FamiliaDAL db = new FamiliaDAL();
            db.where = @"(" + SqlFilter.inForInt<int>(() => db.tbl.Codigo, codigos) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.list();
        }

        /// <summary>
        /// Same as listByCodigo, but the lookup is by Ide through inForGuid, and an empty input
        /// again returns a new empty list without querying.
        /// </summary>
        public static List<Familia> listFamiliaByIde(IEnumerable<Guid> listFamiliaIde)
        {
            if (!listFamiliaIde.Any())
                return new List<Familia>();

            FamiliaDAL db = new FamiliaDAL();
            db.where = @"(" + SqlFilter.inForGuid<int>(() => db.tbl.Ide, listFamiliaIde) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };
            return db.list();

        }

        #region BRIDGE
        /// <summary>
        /// Returns the families whose DataAlteracao lies in BridgeBLL.DateRangeToSync, joined to
        /// their photo. There is no Status filter, so soft-deleted rows inside the range are
        /// included as well.
        /// </summary>
        public static List<Familia> listAllBridge()
        {
            FamiliaDAL db = new FamiliaDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.Familia_FotoDR.allFields() + "";
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Inner, db.tbl.Familia_FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.Familia_FotoDR.CodigoFamilia, db.tbl.TABLE_ALIAS) + "";
            // The IN and FN suffixes separate the two DataAlteracao parameters, which hold the
            // start and end of the range.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
           return db.listJoin();
        }

        #endregion
        #endregion

        #region Gourmet
        /// <summary>
        /// Lists the distinct families, ordered by name, that are classified under the given class,
        /// subclass and group for the current branch filter. Each row carries the family's name,
        /// code and photo, mapped by buildIndexForGourmet and fillJoinForGourmet.
        /// </summary>
        public static List<FamiliaForGourmetViewModel> listForGourmet(int idClasse, int idSubclasse, int idGrupo)
        {
            FamiliaDAL db = new FamiliaDAL();

            // The classification record must be created before the select, join and where strings
            // are built, because their lambdas read its table alias and fields.
            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();
            db.select = string.Format(@"{0}, 
                           {1},
                           {2}",
                             SqlField.get<int>(() => db.tbl.Nome),
                             SqlField.get<int>(() => db.tbl.Codigo),
                             SqlField.get<int>(() => db.tbl.Familia_FotoDR.Foto));
            db.join = string.Format(@"{0}
                         {1}
                         {2}
                         {3}
                         {4}",
                             SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Right, db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.FamiliaId, () => db.tbl.Codigo, db.tbl.TABLE_ALIAS),
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Inner, db.tbl.Familia_FotoDR.TABLE_ALIAS, () => db.tbl.Familia_FotoDR.CodigoFamilia, () => db.tbl.Codigo, ""),
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Right, db.tbl.Classificacao_MercadologicaCoreDR.GrupoDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.GrupoId, () => db.tbl.Classificacao_MercadologicaCoreDR.GrupoDR.Codigo, ""),
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Right, db.tbl.Classificacao_MercadologicaCoreDR.ClasseDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.ClasseId, () => db.tbl.Classificacao_MercadologicaCoreDR.ClasseDR.Codigo, ""),
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.Right, db.tbl.Classificacao_MercadologicaCoreDR.SubclasseDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId, () => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseDR.Codigo, ""));

            // Codigo <> 0 drops rows where the family side is empty. Both the family and the
            // classification must be non-Excluido, and Filial must be among the values from
            // Classificacao_Mercadologica.getFiltroFilial.
            db.where = string.Format(@"{0} AND
                          {1} AND
                          {2} AND
                          {3} AND
                          {4} AND
                          {5} AND
                          {6}",
                                    SqlFilter.notEqual<int>(() => db.tbl.Codigo),
                                    SqlFilter.notEqual<int>(() => db.tbl.Status),
                                    SqlFilter.notEqual<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.Status),
                                    SqlFilter.equal<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.ClasseId),
                                    SqlFilter.equal<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId),
                                    SqlFilter.equal<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.GrupoId),
                                    SqlFilter.inForInt<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.Filial, Classificacao_Mercadologica.getFiltroFilial()));

            // The sector filter is added only when the logged-in Gourmet user has at least one
            // non-empty sector Guid. A null Setores list makes the comparison false, so the filter
            // is skipped.
            if (Login.get.Gourmet.Setores?.Any(i => i.isNotEquals(Guid.Empty)) == true)
                db.where += " AND " + SqlFilter.inForGuid<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor());

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Codigo),System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Classificacao_MercadologicaCoreDR.Status),System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Classificacao_MercadologicaCoreDR.ClasseId),System.Data.SqlDbType.Int, idClasse),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId),System.Data.SqlDbType.Int, idSubclasse),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Classificacao_MercadologicaCoreDR.GrupoId),System.Data.SqlDbType.Int, idGrupo),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide),System.Data.SqlDbType.UniqueIdentifier, Guid.Empty)
            };

            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Nome) + "";
            return db.listJoinOrderByDistinct<FamiliaForGourmetViewModel>(db.tbl.buildIndexForGourmet, db.tbl.fillJoinForGourmet);
        }
        #endregion
    }
}
