/*
 * Handles the business rules for mercadological classifications, which are rows that tie a Classe,
 * Subclasse, Grupo and Familia code to a Setor, and builds the gourmet menu lists on top of them.
 * Each query creates its own Classificacao_MercadologicaDAL, fills its select, join, where and
 * param through the SqlFilter and SqlJoin helpers, and runs it. Most reads add a
 * Status-not-Apagado test, so soft-deleted rows stay hidden. Every write passes through save,
 * which validates the object, stamps DataAlteracao and picks insert or update. saveTransaction,
 * saveAdicionais and del wrap their work in BeginTransaction/Commit on the shared DbHelper
 * instance and call Rollback on any exception. The gourmet list methods turn view models from
 * other BLL classes into Classificacao_MercadologicaWrapper items tagged with a TIPO.
 */
using ConstantManager;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    /// <summary>
    /// Every member is static and each query builds a fresh DAL object, so calls share nothing
    /// except DbHelper.instance and the Login state.
    /// </summary>
    public class Classificacao_MercadologicaBLL
    {
        #region Métodos Públicos

        /// <summary>
        /// Duplicate check that returns true when a different non-deleted row (another Ide) has the
        /// same Classe, Subclasse, Grupo and Familia codes in the same Setor. Excluding obj.Ide
        /// lets an existing row be saved again without matching itself. The same four codes under
        /// another Setor do not count as a duplicate.
        /// </summary>
        private static bool valExistClassificacaoMercadologica(Classificacao_Mercadologica obj)
        {
            try
            {
                var db = new DAL.Classificacao_MercadologicaDAL();
                // Each condition here has a matching entry in db.param, created with SqlFilter.get
                // on the same column expression. A new condition needs its parameter added to that
                // list as well.
                db.where = $@"({SqlFilter.equal(() => db.tbl.ClasseId)} AND
                               {SqlFilter.equal(() => db.tbl.SubclasseId)}) AND
                               {SqlFilter.equal(() => db.tbl.GrupoId)} AND
                               {SqlFilter.equal(() => db.tbl.FamiliaId)} AND
                               {SqlFilter.notEqual(() => db.tbl.Ide)} AND
                               {SqlFilter.notEqual(() => db.tbl.Status)} AND
                               {SqlFilter.equal(() => db.tbl.Setor__Ide)}";
                db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                    new[] {DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseId), System.Data.SqlDbType.Int, obj.ClasseId),
                                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseId), System.Data.SqlDbType.Int, obj.SubclasseId),
                                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoId), System.Data.SqlDbType.Int, obj.GrupoId),
                                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaId), System.Data.SqlDbType.Int, obj.FamiliaId),
                                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Setor__Ide)
                        });

                return db.exists();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Validation that save runs before any write, so every insert, update and soft delete
        /// passes through it.
        /// </summary>
        public static void isValid(Classificacao_Mercadologica obj)
        {
            // The check reads the nested Classe object's Codigo and not ClasseId, so callers must
            // fill Classe. A code of 0 is always rejected.
            if (obj.Classe.Codigo == 0) throw new ExceptionFP("Classe é obrigatório.");
            // The duplicate query is skipped while Login.get.IsSyncBridge is set, so rows saved
            // during a bridge sync are written even if they collide with an existing combination.
            if (!Login.get.IsSyncBridge && valExistClassificacaoMercadologica(obj)) throw new ExceptionFP("Esta Classificação Mercadológica já existe.");
        }

        /// <summary>
        /// Returns true when any non-deleted classification uses this Classe code.
        /// valExistsSubclasse, valExistsGrupo and existeJuncaoFamilia below run the same query on
        /// their own code column. Rows marked Apagado are ignored, so a code used only by deleted
        /// classifications gives false.
        /// </summary>
        public static bool valExistsClasse(int codigo)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.ClasseId)}) AND
                               ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseId), System.Data.SqlDbType.Int, codigo),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                });

            return db.exists();
        }

        public static bool valExistsSubclasse(int codigo)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.SubclasseId)}) AND
                               ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseId), System.Data.SqlDbType.Int, codigo),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                });

            return db.exists();
        }

        public static bool valExistsGrupo(int codigo)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.GrupoId)}) AND
                               ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoId), System.Data.SqlDbType.Int, codigo),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                });

            return db.exists();
        }

        public static bool existeJuncaoFamilia(int codigo)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.FamiliaId)}) AND
                               ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaId), System.Data.SqlDbType.Int, codigo),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                });

            return db.exists();
        }

        /// <summary>
        /// Unlike the code checks above, the Setor is matched by its Guid Ide. Deleted rows are
        /// still excluded.
        /// </summary>
        public static bool valExistsSetor(Guid ide)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Setor__Ide)}) AND
                           {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                            DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                });

            return db.exists();
        }

        /// <summary>
        /// Guard that del runs before it opens its transaction. A non-empty Ide on the returned
        /// Produto means some product still points at this classification, and that product's
        /// Codigo goes into the message. After that check, any linked kit or adicional also blocks
        /// the delete.
        /// </summary>
        public static void isValidDelete(Guid ide)
        {
            Produto produto = ProdutoBLL.existeJoinProdutoClassificacao(ide);
            if (produto.Ide.isNotEmpty()) throw new ExceptionFP("Não é possível apagar a Classificação Mercadológica, pois existe produto relacionado:  " + produto.Codigo);
            if (AdicionalBLL.hasAnyByClassificacaoMercadologica(ide)) throw new ExceptionFP("Não é possível apagar a Classificação Mercadológica, pois existem kits e/ou adicionais relacionados");
        }

        /// <summary>
        /// Looks up the Ide alone, without the Status filter used elsewhere, so a soft-deleted row
        /// still counts as existing. save therefore updates such a row instead of inserting a
        /// second row with the same Ide.
        /// </summary>
        public static bool valNotExists(Classificacao_Mercadologica obj)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
                });

            return db.notExists();
        }

        /// <summary>
        /// Writes one classification without opening a transaction. Callers that need atomicity use
        /// saveTransaction, or wrap the call themselves as del does.
        /// </summary>
        public static void save(ref Classificacao_Mercadologica obj)
        {
            try
            {
                // Validation comes first, so an invalid object is rejected before an Ide is
                // generated or any date is touched.
                isValid(obj);

                obj.Ide = obj.Ide.genGuidIfEmpty();//caso o ide vier vazio significa que voltou do bridge para a inserção

                // Outside the sync bridge, the row gets the current time and SaveWeb is reset to
                // false. During a bridge sync, the incoming DataAlteracao and SaveWeb are kept.
                // listAllBridge selects rows by this DataAlteracao.
                if (!Login.get.IsSyncBridge)
                {
                    obj.DataAlteracao = DateTime.Now;//para controle de update de registros
                    obj.SaveWeb = false;
                }

                var db = new DAL.Classificacao_MercadologicaDAL();
                // Insert or update is decided by the Ide alone. A freshly generated Ide finds
                // nothing, so that row is inserted.
                if (valNotExists(obj))
                    db.insert(obj);
                else
                    db.update(obj);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Transaction wrapper around save: it commits on success, and on any exception, including
        /// the ExceptionFP from isValid, it rolls back and rethrows. save mutates the same object
        /// the caller holds, so a generated Ide is visible to the caller afterwards.
        /// </summary>
        public static void saveTransaction(Classificacao_Mercadologica obj)
        {
            try
            {
                // The transaction starts before save, so the duplicate and existence queries
                // inside save run inside it too.
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                save(ref obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Counts only AdicionaisNaoApagados, so a list that holds nothing but deleted adicionais
        /// is rejected.
        /// </summary>
        public static void isValidSaveAdicionais(Classificacao_Mercadologica classificacaoMercadologica)
        {
            if (ListGeneric.isEmpty(classificacaoMercadologica.AdicionaisNaoApagados)) throw new ExceptionFP("Informe ao menos 1 adicional");
        }

        /// <summary>
        /// Saves the whole adicional list of one classification in one transaction and writes a log
        /// entry. Validation runs before BeginTransaction, so an empty list causes no writes at
        /// all.
        /// </summary>
        public static void saveAdicionais(Classificacao_Mercadologica classificacaoMercadologica)
        {
            try
            {
                isValidSaveAdicionais(classificacaoMercadologica);

                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // The loop runs over Adicionais, not AdicionaisNaoApagados, so entries marked as
                // deleted also reach AdicionalBLL.save with whatever status they carry.
                foreach (Adicional adicional in classificacaoMercadologica.Adicionais)
                {
                    // Each adicional is pointed at this classification before it is saved, so
                    // entries built elsewhere end up linked to it.
                    adicional.ClassificacaoMercadologica__Ide = classificacaoMercadologica.Ide;
                    AdicionalBLL.save(adicional, Tela.Adicional_C_Mercadologica);
                }

                // Writes one log entry per call, not one per adicional, under the
                // Adicional_C_Mercadologica screen with the classification Ide.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                            Tela.Adicional_C_Mercadologica.logGravou($"Gravados adicionais para a classificação mercadológica:" + $" {classificacaoMercadologica.Ide}"),
                            Tela.Adicional_C_Mercadologica,
                            classificacaoMercadologica.Ide);

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Loads one non-deleted classification through createDalDefault, so every level, its photo
        /// and the Setor come back in the same query. getJoin maps the joined columns.
        /// </summary>
        public static Classificacao_Mercadologica get(Guid ide)
        {
            var db = createDalDefault();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND\r\n" +
                       SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                            });


            return db.getJoin();
        }
        /// <summary>
        /// Finds a classification by its four level codes. Each code is compared with equal and
        /// never skipped, so a level left at its default 0 must also be 0 in the row. Example:
        /// get(3) matches only rows with ClasseId 3 and SubclasseId, GrupoId and FamiliaId all 0,
        /// while get(3, 2) needs SubclasseId 2 and the other two at 0.
        /// </summary>
        public static Classificacao_Mercadologica get(int idClasse, int idSubClasse = 0, int idGrupo = 0, int idFamilia = 0, bool filtraClassificacaoMercadologicaPorFilial = true, bool filtraClassificacaoMercadologicaPorSetor = false)
        {
            var db = createDalDefault();
            db.where = SqlFilter.equal(() => db.tbl.ClasseId) + " AND\r\n" +
                       SqlFilter.equal(() => db.tbl.SubclasseId) + " AND\r\n" +
                       SqlFilter.equal(() => db.tbl.GrupoId) + " AND\r\n" +
                       SqlFilter.equal(() => db.tbl.FamiliaId) + " AND\r\n" +
                       SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseId), System.Data.SqlDbType.Int, idClasse),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseId), System.Data.SqlDbType.Int, idSubClasse),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoId), System.Data.SqlDbType.Int, idGrupo),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaId), System.Data.SqlDbType.Int, idFamilia),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
                            });

            // The Filial filter is on by default and the Setor filter is off. Each adds an IN list
            // from getFiltroFilial or getFiltroSetor to the where text without adding anything to
            // db.param.
            if (filtraClassificacaoMercadologicaPorFilial)
            {
                db.where += $" AND {SqlFilter.inForInt(() => db.tbl.Filial, Classificacao_Mercadologica.getFiltroFilial())}";
            }
            if (filtraClassificacaoMercadologicaPorSetor)
            {
                db.where += $" AND {SqlFilter.inForGuid(() => db.tbl.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor())}";
            }

            return db.getJoin();
        }

        /// <summary>
        /// Builds the DAL that both get overloads use. It selects every column of the
        /// classification, each level, each level's photo table and the Setor. Left joins keep the
        /// classification even when a level, a photo or the Setor row is missing.
        /// </summary>
        private static DAL.Classificacao_MercadologicaDAL createDalDefault()
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.select = db.tbl.allFields() + ", " +
                        db.tbl.ClasseDR.allFields() + ", " +
                        db.tbl.ClasseDR.FotoDR.allFields() + ", " +
                        db.tbl.SubclasseDR.allFields() + ", " +
                        db.tbl.SubclasseDR.Subclasse_FotoDR.allFields() + ", " +
                        db.tbl.GrupoDR.allFields() + ", " +
                        db.tbl.GrupoDR.Grupo_FotoDR.allFields() + ", " +
                        db.tbl.FamiliaDR.allFields() + ", " +
                        db.tbl.FamiliaDR.Familia_FotoDR.allFields() + ", " +
                        db.tbl.SetorDR.allFields();

            // Level tables and the Setor are joined by Ide, while each photo table is joined on
            // its level's Codigo. The order matters: every photo join refers to the level table
            // joined just before it. Only the first join passes the main table alias; the rest
            // pass an empty string.
            db.join = DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.ClasseDR.TABLE_ALIAS, () => db.tbl.Classe__Ide, () => db.tbl.ClasseDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.ClasseDR.FotoDR.TABLE_ALIAS, () => db.tbl.ClasseDR.FotoDR.CodigoClasse, () => db.tbl.ClasseDR.Codigo, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.SubclasseDR.TABLE_ALIAS, () => db.tbl.Subclasse__Ide, () => db.tbl.SubclasseDR.Ide, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.SubclasseDR.Subclasse_FotoDR.TABLE_ALIAS, () => db.tbl.SubclasseDR.Subclasse_FotoDR.CodigoSubclasse, () => db.tbl.SubclasseDR.Codigo, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.GrupoDR.TABLE_ALIAS, () => db.tbl.Grupo__Ide, () => db.tbl.GrupoDR.Ide, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.GrupoDR.Grupo_FotoDR.TABLE_ALIAS, () => db.tbl.GrupoDR.Grupo_FotoDR.CodigoGrupo, () => db.tbl.GrupoDR.Codigo, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.FamiliaDR.TABLE_ALIAS, () => db.tbl.Familia__Ide, () => db.tbl.FamiliaDR.Ide, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.FamiliaDR.Familia_FotoDR.TABLE_ALIAS, () => db.tbl.FamiliaDR.Familia_FotoDR.CodigoFamilia, () => db.tbl.FamiliaDR.Codigo, "") + "\r\n" +
                      DALCore.Databases.SqlRecords.SqlJoin.leftJoin(db.tbl.SetorDR.TABLE_ALIAS, () => db.tbl.Setor__Ide, () => db.tbl.SetorDR.Ide, "");

            return db;
        }

        /// <summary>
        /// Paged grid listing. orderBy arrives as a property-style name and is rewritten into SQL
        /// before use. searchCriteria is matched against the names of every level and of the Setor.
        /// </summary>
        public static List<Classificacao_Mercadologica> list(string searchCriteria = "",
                                                             string orderBy = "",
                                                             int skip = 0,
                                                             int take = 0)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            //Precisa disso pois "get_getFilialCodigo()" não existe no banco de dados, recebendo uma exception de inválido coluna.
            if (orderBy.Equals(DALCore.Databases.SqlRecords.SqlField.onlyField(() => new Classificacao_Mercadologica().getFilialCodigo))) orderBy = DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.Filial);
            // Contains and Replace are case-sensitive, so "Subclasse" does not trigger the
            // "Classe" check and each level is rewritten only by its own line. The word is swapped
            // for the alias that SqlField.onlyTableAlias returns for that level's Nome field,
            // which points the sort at the joined table.
            if (orderBy.Contains("Classe")) orderBy = orderBy.Replace("Classe", DALCore.Databases.SqlRecords.SqlField.onlyTableAlias(() => db.tbl.ClasseDR.Nome));
            if (orderBy.Contains("Subclasse")) orderBy = orderBy.Replace("Subclasse", DALCore.Databases.SqlRecords.SqlField.onlyTableAlias(() => db.tbl.SubclasseDR.Nome));
            if (orderBy.Contains("Grupo")) orderBy = orderBy.Replace("Grupo", DALCore.Databases.SqlRecords.SqlField.onlyTableAlias(() => db.tbl.GrupoDR.Nome));
            if (orderBy.Contains("Familia")) orderBy = orderBy.Replace("Familia", DALCore.Databases.SqlRecords.SqlField.onlyTableAlias(() => db.tbl.FamiliaDR.Nome));
            if (orderBy.Contains("Setor")) orderBy = orderBy.Replace("Setor", DALCore.Databases.SqlRecords.SqlField.onlyTableAlias(() => db.tbl.SetorDR.Nome));

            // Unlike createDalDefault, this select has no photo tables, and the joins below match
            // it. listJoinOrderByPagination fills each entity through buildIndexJoinWithSetor and
            // fillJoinWithSetor.
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.ClasseDR.allFields() + @",
                           " + db.tbl.SubclasseDR.allFields() + @",
                           " + db.tbl.GrupoDR.allFields() + @",
                           " + db.tbl.FamiliaDR.allFields() + @",
                           " + db.tbl.SetorDR.allFields();

            db.join = DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.ClasseDR.TABLE_ALIAS), (() => db.tbl.ClasseDR.Ide), (() => db.tbl.Classe__Ide), (db.tbl.TABLE_ALIAS)) + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.SubclasseDR.TABLE_ALIAS), (() => db.tbl.Subclasse__Ide), (() => db.tbl.SubclasseDR.Ide), "") + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.GrupoDR.TABLE_ALIAS), (() => db.tbl.Grupo__Ide), (() => db.tbl.GrupoDR.Ide), "") + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.FamiliaDR.TABLE_ALIAS), (() => db.tbl.Familia__Ide), (() => db.tbl.FamiliaDR.Ide), "") + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.SetorDR.TABLE_ALIAS), (() => db.tbl.Setor__Ide), (() => db.tbl.SetorDR.Ide), "");

            // The Status filter always comes first, so the search block can start its clause with
            // " AND ".
            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                            new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                                        });

            // The five LIKE tests share one pattern value, which is added once under each column's
            // own parameter name.
            if (searchCriteria.isNotEmpty())
            {
                db.where += $" AND ({SqlFilter.like(() => db.tbl.ClasseDR.Nome)} OR\r\n" +
                                        $"                                     {SqlFilter.like(() => db.tbl.SubclasseDR.Nome)}  OR\r\n" +
                                        $"                                     {SqlFilter.like(() => db.tbl.GrupoDR.Nome)} OR\r\n" +
                                        $"                                     {SqlFilter.like(() => db.tbl.FamiliaDR.Nome)} OR\r\n" +
                                        $"                                     {SqlFilter.like(() => db.tbl.SetorDR.Nome)})";

                // A leading "*" turns the search into a contains match; otherwise it is a prefix
                // match. Example: "carne" becomes "carne%", and "*carne" becomes "%carne%".
                // Substring is reached only after the non-empty check above.
                searchCriteria = (searchCriteria.Substring(0, 1).Equals("*") ? "%" + searchCriteria.Substring(1) : searchCriteria) + "%";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseDR.Nome), System.Data.SqlDbType.VarChar, searchCriteria));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseDR.Nome), System.Data.SqlDbType.VarChar, searchCriteria));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoDR.Nome), System.Data.SqlDbType.VarChar, searchCriteria));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaDR.Nome), System.Data.SqlDbType.VarChar, searchCriteria));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SetorDR.Nome), System.Data.SqlDbType.VarChar, searchCriteria));
            }

            // skip and take go to the DAL unchanged, including their default of 0.
            db.skip = skip;
            db.take = take;
            // Without an orderBy, the list is sorted by Classe name ascending.
            db.orderby = orderBy.isEmpty() ? (SqlOrderBy.ascending(() => db.tbl.ClasseDR.Nome) ?? "") : orderBy;

            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinWithSetor, db.tbl.fillJoinWithSetor);
        }


        /// <summary>
        /// Turns the favorite products returned for one Setor into PRODUTO wrappers. The list order
        /// from Favorito_ProdutoBLL.listProdutosFavoritos is kept, and each product's OrdemFavorito
        /// is copied into Favorito.Ordem.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> listProdutosFavoritos(Guid ideSetor, string ordemPadrao, Guid tabelaPreco)
        {
            List<ProdutoGourmetPorClassificacaoMercadologicaViewModel> produtos = Favorito_ProdutoBLL.listProdutosFavoritos(ideSetor, ordemPadrao, tabelaPreco);
            List<Classificacao_MercadologicaWrapper> wrappers = new List<Classificacao_MercadologicaWrapper>();
            foreach (ProdutoGourmetPorClassificacaoMercadologicaViewModel produto in produtos)
            {
                Classificacao_MercadologicaWrapper classMercWrapper = new Classificacao_MercadologicaWrapper();
                classMercWrapper.Tipo = Classificacao_Mercadologica.TIPO.PRODUTO;
                classMercWrapper.Produto.Ide = produto.Ide;
                classMercWrapper.Produto.Codigo = produto.Codigo;
                classMercWrapper.Produto.Nome = produto.Nome;
                classMercWrapper.Produto.Qtde_Decimal = produto.Qtde_Decimal;
                classMercWrapper.Produto.Preco_Decimal = produto.Preco_Decimal;
                classMercWrapper.Produto_Preco.Preco = produto.Preco;
                classMercWrapper.Favorito.Ordem = produto.OrdemFavorito;
                classMercWrapper.Produto.Venda_Por_Preco = produto.Venda_Por_Preco;
                // Each wrapper gets a single photo, marked Principal, built from the view model's
                // Foto.
                classMercWrapper.Fotos = new List<Foto>() { new Foto() { Imagem = produto.Foto, Principal = true } };
                wrappers.Add(classMercWrapper);
            }
            return wrappers;
        }

        //Método para recuperar as classificaçoes mericadológicas feitas para os produtos em gourmet (Ex: Condimentos, fornecedor, etc)
        public static List<Classificacao_MercadologicaWrapper> listByProduto(Guid ideClassMercad, Guid ideTabelaPreco, bool hideCombinadoAndKit = false)
        {
            // Builds SECAO wrappers for the products of one classification under the given price
            // table. Each wrapper's Produto also stores that classification's Ide.
            List<ProdutoGourmetPorClassificacaoMercadologicaViewModel> produtos = ProdutoBLL.listProdutosGourmetByClassificacaoMercadologica(ideClassMercad, ideTabelaPreco, hideCombinadoAndKit);
            List<Classificacao_MercadologicaWrapper> wrappers = new List<Classificacao_MercadologicaWrapper>();
            foreach (ProdutoGourmetPorClassificacaoMercadologicaViewModel produto in produtos)
            {
                Classificacao_MercadologicaWrapper classMercWrapper = new Classificacao_MercadologicaWrapper();
                classMercWrapper.Produto.Classificacao_Mercadologica__Ide = ideClassMercad;
                classMercWrapper.Tipo = Classificacao_Mercadologica.TIPO.SECAO;
                classMercWrapper.Produto.Ide = produto.Ide;
                classMercWrapper.Produto.Codigo = produto.Codigo;
                classMercWrapper.Produto.Nome = produto.Nome;
                classMercWrapper.Produto.UtilizaKit = produto.UtilizaKit;
                classMercWrapper.Produto.Combinado = produto.Combinado;
                classMercWrapper.Produto.Qtde_Decimal = produto.Qtde_Decimal;
                classMercWrapper.Produto.Venda_Por_Preco = produto.Venda_Por_Preco;
                // Kit and combinado products get zero prices and the default date for both encarte
                // limits. Example: a combinado with Preco 25 and PrecoEncarte 20 gives a wrapper
                // with Preco 0 and PrecoEncarte 0, while a plain product keeps 25, 20 and its own
                // encarte dates.
                classMercWrapper.Produto_Preco.Preco = (produto.UtilizaKit || produto.Combinado) ? 0 : produto.Preco;
                classMercWrapper.Produto_Preco.EncarteInicio = (produto.UtilizaKit || produto.Combinado) ? Tool.getDefaultDateTime() : produto.EncarteInicio;
                classMercWrapper.Produto_Preco.EncarteFim = (produto.UtilizaKit || produto.Combinado) ? Tool.getDefaultDateTime() : produto.EncarteFim;
                classMercWrapper.Produto_Preco.PrecoEncarte = (produto.UtilizaKit || produto.Combinado) ? 0 : produto.PrecoEncarte;
                classMercWrapper.Fotos = new List<Foto>() { new Foto() { Imagem = produto.Foto, Principal = true } };
                wrappers.Add(classMercWrapper);
            }
            return wrappers;
        }

        /// <summary>
        /// Top gourmet level: one CLASSE wrapper per class from ClasseBLL.listForGourmet, followed
        /// by the favorite products. The class part does not depend on setores; only the favorites
        /// do.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> listByClasse(List<Guid> setores, string ordemPadrao, Guid tabelaPreco)
        {
            List<Entity.Models.View.ClassificacaoMercadologicaViewModels.ClasseForGourmetViewModel> classes = ClasseBLL.listForGourmet();
            List<Classificacao_MercadologicaWrapper> wrappers = new List<Classificacao_MercadologicaWrapper>();
            foreach (Entity.Models.View.ClassificacaoMercadologicaViewModels.ClasseForGourmetViewModel classe in classes)
            {
                Classificacao_MercadologicaWrapper classMercWrapper = new Classificacao_MercadologicaWrapper();
                classMercWrapper.Tipo = Classificacao_Mercadologica.TIPO.CLASSE;
                classMercWrapper.Classe.Codigo = classe.Codigo;
                classMercWrapper.Classe.Nome = classe.Nome;
                classMercWrapper.Classe_Foto.Foto = classe.Foto;
                wrappers.Add(classMercWrapper);
            }

            // With no setores, favorites are fetched once with Guid.Empty as the Setor and the
            // caller's ordemPadrao, and no de-duplication runs.
            if (ListGeneric.isEmpty(setores))
            {
                wrappers.AddRange(listProdutosFavoritos(Guid.Empty, ordemPadrao, tabelaPreco));
            }
            else
            {
                // With setores, each Setor is loaded and its own Ordem replaces ordemPadrao, so
                // ordemPadrao is unused on this path.
                foreach (Guid ideSetor in setores)
                {
                    Setor setor = SetorBLL.get(ideSetor);
                    wrappers.AddRange(listProdutosFavoritos(setor.Ide, setor.Ordem, tabelaPreco));
                }

                // A product favorited in several setores would appear once per setor; distinctBy
                // reduces the list to one wrapper per Produto.Ide. Example: setores A and B that
                // both favorite product P give two P wrappers, reduced to one.
                var produtos = wrappers.Where(i => i.Produto.Ide.isNotEmpty()).distinctBy(i => i.Produto.Ide).ToList();
                // Class wrappers have an empty Produto.Ide, so they are taken out by that test and
                // placed ahead of the de-duplicated products again.
                wrappers = wrappers.Where(i => i.Produto.Ide.isEmpty()).Concat(produtos).ToList();
            }

            return wrappers;
        }

        /// <summary>
        /// Second level: SUBCLASSE wrappers for one Classe, each carrying the parent Classe code.
        /// The products of ideClassMercad are then appended by agroupListWrapperAndProdutos.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> listBySubClasse(int idClasse, Guid ideClassMercad, bool hideCombinadoAndKit = false)
        {
            List<Entity.Models.View.ClassificacaoMercadologicaViewModels.SubclasseGourmetViewModel> subclasses = SubclasseBLL.listForGourmet(idClasse);
            List<Classificacao_MercadologicaWrapper> wrappers = new List<Classificacao_MercadologicaWrapper>();
            foreach (Entity.Models.View.ClassificacaoMercadologicaViewModels.SubclasseGourmetViewModel subclasse in subclasses)
            {
                Classificacao_MercadologicaWrapper classMercWrapper = new Classificacao_MercadologicaWrapper();
                classMercWrapper.Tipo = Classificacao_Mercadologica.TIPO.SUBCLASSE;
                classMercWrapper.Subclasse.Codigo = subclasse.Codigo;
                classMercWrapper.Subclasse.Nome = subclasse.Nome;
                classMercWrapper.Subclasse_Foto.Foto = subclasse.Foto;
                classMercWrapper.Classe.Codigo = idClasse;
                wrappers.Add(classMercWrapper);
            }

            return agroupListWrapperAndProdutos(wrappers, ideClassMercad, hideCombinadoAndKit);
        }

        /// <summary>
        /// Same pattern one level down: GRUPO wrappers carry the Classe and Subclasse codes, and
        /// the products of ideClassMercad follow.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> listByGrupo(int idClasse, int idSubclasse, Guid ideClassMercad, bool hideCombinadoAndKit = false)
        {
            List<Entity.Models.View.ClassificacaoMercadologicaViewModels.GrupoForGourmetViewModel> grupos = GrupoBLL.listForGourmet(idClasse, idSubclasse);
            List<Classificacao_MercadologicaWrapper> wrappers = new List<Classificacao_MercadologicaWrapper>();
            foreach (Entity.Models.View.ClassificacaoMercadologicaViewModels.GrupoForGourmetViewModel grupo in grupos)
            {
                Classificacao_MercadologicaWrapper classMercWrapper = new Classificacao_MercadologicaWrapper();
                classMercWrapper.Tipo = Classificacao_Mercadologica.TIPO.GRUPO;
                classMercWrapper.Grupo.Codigo = grupo.Codigo;
                classMercWrapper.Grupo.Nome = grupo.Nome;
                classMercWrapper.Grupo_Foto.Foto = grupo.Foto;
                classMercWrapper.Classe.Codigo = idClasse;
                classMercWrapper.Subclasse.Codigo = idSubclasse;
                wrappers.Add(classMercWrapper);
            }

            return agroupListWrapperAndProdutos(wrappers, ideClassMercad, hideCombinadoAndKit);
        }

        /// <summary>
        /// FAMILIA wrappers carry all three parent codes, and the products of ideClassMercad
        /// follow.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> listByFamilia(int idClasse, int idSubclasse, int idGrupo, Guid ideClassMercad, bool hideCombinadoAndKit = false)
        {
            List<Entity.Models.View.ClassificacaoMercadologicaViewModels.FamiliaForGourmetViewModel> familias = FamiliaBLL.listForGourmet(idClasse, idSubclasse, idGrupo);
            List<Classificacao_MercadologicaWrapper> wrappers = new List<Classificacao_MercadologicaWrapper>();
            foreach (Entity.Models.View.ClassificacaoMercadologicaViewModels.FamiliaForGourmetViewModel familia in familias)
            {
                Classificacao_MercadologicaWrapper classMercWrapper = new Classificacao_MercadologicaWrapper();
                classMercWrapper.Tipo = Classificacao_Mercadologica.TIPO.FAMILIA;
                classMercWrapper.Familia.Codigo = familia.Codigo;
                classMercWrapper.Familia.Nome = familia.Nome;
                classMercWrapper.Familia_Foto.Foto = familia.Foto;
                classMercWrapper.Classe.Codigo = idClasse;
                classMercWrapper.Subclasse.Codigo = idSubclasse;
                classMercWrapper.Grupo.Codigo = idGrupo;
                wrappers.Add(classMercWrapper);
            }

            return agroupListWrapperAndProdutos(wrappers, ideClassMercad, hideCombinadoAndKit);
        }

        /// <summary>
        /// Appends the products in place and returns the same list instance. The price table is
        /// always the logged-in Gourmet default, whereas listByClasse takes tabelaPreco from its
        /// caller.
        /// </summary>
        private static List<Classificacao_MercadologicaWrapper> agroupListWrapperAndProdutos(List<Classificacao_MercadologicaWrapper> listWrapper, Guid ideClassMercad, bool hideCombinadoAndKit)
        {
            listWrapper.AddRange(listByProduto(ideClassMercad, Login.get.Gourmet.TabelaPadraoObj.Ide, hideCombinadoAndKit));
            return listWrapper;
        }

        /// <summary>
        /// Returns rows whose DataAlteracao falls between BridgeBLL.DateRangeToSync.StartDate and
        /// EndDate. There is no Status filter, so soft-deleted rows are included. The "IN" and "FN"
        /// tags pair each bound in the between filter with its own parameter.
        /// </summary>
        public static List<Classificacao_Mercadologica> listAllBridge()
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $@"{SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")}" ?? "";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                         new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
                                    });

            return db.list();
        }

        /// <summary>
        /// Lists classifications used by MIX adicionais. The inner join keeps only classifications
        /// that have at least one adicional, and both the classification and the adicional must be
        /// non-deleted.
        /// </summary>
        public static List<Classificacao_Mercadologica> listJoinAdicional(string nome, string order_by = "", int skip = 0)
        {
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.tbl.AdicionalDR = new DALCore.DataRecords.AdicionalCoreDR();//precisa instanciar para o join funcionar
            db.select = db.tbl.selectJoinAdicional();
            db.join = DALCore.Databases.SqlRecords.SqlJoin.innerJoin((db.tbl.AdicionalDR.TABLE_ALIAS), (() => db.tbl.Ide), (() => db.tbl.AdicionalDR.ClassificacaoMercadologica__Ide), (db.tbl.TABLE_ALIAS)) + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.ClasseDR.TABLE_ALIAS), (() => db.tbl.Classe__Ide), (() => db.tbl.ClasseDR.Ide), "") + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.SubclasseDR.TABLE_ALIAS), (() => db.tbl.Subclasse__Ide), (() => db.tbl.SubclasseDR.Ide), "") + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.GrupoDR.TABLE_ALIAS), (() => db.tbl.Grupo__Ide), (() => db.tbl.GrupoDR.Ide), "") + @"
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.FamiliaDR.TABLE_ALIAS), (() => db.tbl.Familia__Ide), (() => db.tbl.FamiliaDR.Ide), "") + @"                        
                         " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.SetorDR.TABLE_ALIAS), (() => db.tbl.Setor__Ide), (() => db.tbl.SetorDR.Ide), "");

            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)} \r\n" +
                      $"AND {SqlFilter.notEqual(() => db.tbl.AdicionalDR.Status)}\r\n" +
                      $"AND {SqlFilter.equal(() => db.tbl.AdicionalDR.TipoAdc)}";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdicionalDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                                        DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdicionalDR.TipoAdc), System.Data.SqlDbType.Int, Adicional.MODELO_ADICIONAL.MIX.toInt())
                            });

            if (nome.isNotEmpty())
            {
                if (nome.StartsWith("*"))
                {
                    // A leading "*" switches to multi-term search: the rest is uppercased and
                    // split on "*", and likeAll tests the terms against one CONCAT of the four
                    // level names. Example: "*carne*boi" gives ["CARNE", "BOI"]. The Setor name is
                    // not part of this CONCAT.
                    List<string> parametros = nome.ToUpper().Substring(1).Split('*').ToList();
                    string concat = $"CONCAT({SqlField.tableAndField(() => db.tbl.ClasseDR.Nome)},{SqlField.tableAndField(() => db.tbl.SubclasseDR.Nome)},{SqlField.tableAndField(() => db.tbl.GrupoDR.Nome)},{SqlField.tableAndField(() => db.tbl.FamiliaDR.Nome)})";
                    db.where += $" AND ({SqlFilter.likeAll(() => db.tbl.ClasseDR.Nome, parametros, true, field: concat)})";
                }
                else
                {
                    // Without a leading "*", each of the five names is tested with LIKE against
                    // nome + "%", which is a prefix match.
                    db.where += $" AND (({SqlFilter.like(() => db.tbl.ClasseDR.Nome)}) \r\n" +
                                      $"OR ({SqlFilter.like(() => db.tbl.SubclasseDR.Nome)})\r\n" +
                                      $"OR ({SqlFilter.like(() => db.tbl.GrupoDR.Nome)})\r\n" +
                                      $"OR ({SqlFilter.like(() => db.tbl.FamiliaDR.Nome)})\r\n" +
                                      $"OR ({SqlFilter.like(() => db.tbl.SetorDR.Nome)}))";
                }

                // These five parameters are added on both search paths.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseDR.Nome), System.Data.SqlDbType.VarChar, nome + "%"));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SubclasseDR.Nome), System.Data.SqlDbType.VarChar, nome + "%"));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.GrupoDR.Nome), System.Data.SqlDbType.VarChar, nome + "%"));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.FamiliaDR.Nome), System.Data.SqlDbType.VarChar, nome + "%"));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.SetorDR.Nome), System.Data.SqlDbType.VarChar, nome + "%"));
            }

            // Grouping by the Ide and the names gives one row per classification, because the
            // inner join would otherwise repeat it once for every matching adicional.
            db.groupby = SqlField.tableAndField(() => db.tbl.Ide) + @",
                            " + SqlField.tableAndField(() => db.tbl.ClasseDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.SubclasseDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.GrupoDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.FamiliaDR.Nome) + @",
                            " + SqlField.tableAndField(() => db.tbl.SetorDR.Nome);

            db.skip = skip;
            // The page size comes from the logged-in user's Linhas setting, not from the caller.
            db.take = Login.get.User.Linhas;
            db.orderby = order_by.isEmpty() ? (SqlOrderBy.ascending(() => db.tbl.ClasseDR.Nome) ?? "") : order_by;

            return db.listJoinAdicional();
        }

        public static List<Classificacao_Mercadologica> listByGuidAdicionaisAndFillOnlyNome(List<Adicional> adicionais)
        {
            // An empty input returns an empty list without running a query.
            if (ListGeneric.isEmpty(adicionais)) return new List<Classificacao_Mercadologica>();
            var db = new DAL.Classificacao_MercadologicaDAL();
            db.select = db.tbl.selectJoinAdicional();
            db.join = @"
                        " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.ClasseDR.TABLE_ALIAS), (() => db.tbl.ClasseDR.Ide), (() => db.tbl.Classe__Ide), (db.tbl.TABLE_ALIAS)) + @"
                        " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.SubclasseDR.TABLE_ALIAS), (() => db.tbl.Subclasse__Ide), (() => db.tbl.SubclasseDR.Ide), "") + @"
                        " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.GrupoDR.TABLE_ALIAS), (() => db.tbl.Grupo__Ide), (() => db.tbl.GrupoDR.Ide), "") + @"
                        " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.FamiliaDR.TABLE_ALIAS), (() => db.tbl.Familia__Ide), (() => db.tbl.FamiliaDR.Ide), "") + @"                        
                        " + DALCore.Databases.SqlRecords.SqlJoin.leftJoin((db.tbl.SetorDR.TABLE_ALIAS), (() => db.tbl.Setor__Ide), (() => db.tbl.SetorDR.Ide), "") + @"
                        ";
            // The Ides come from each adicional's ClassificacaoMercadologica__Ide and are passed
            // to inForGuid. Only Status gets a SqlDbParameter, and it is appended with AddRange
            // instead of replacing db.param as the other methods do.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, adicionais.Select(i => i.ClassificacaoMercadologica__Ide).ToList()) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param.AddRange(new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()) });

            return db.listJoin((db.tbl).buildIndexJoinAdicionalWithoutAlias, (db.tbl).fillJoinAdicional);
        }

        /// <summary>
        /// Plain fetch by a list of Ides, with no joins set. An empty list returns an empty result
        /// without a query. listClassificacaoMercadologicaByIde below runs the same query.
        /// </summary>
        public static List<Classificacao_Mercadologica> listByClassificacaoMercadologica(List<Guid> ideClassificacaoMercadologica)
        {
            if (ListGeneric.isEmpty<Guid>(ideClassificacaoMercadologica)) return new List<Classificacao_Mercadologica>();

            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Ide, ideClassificacaoMercadologica)} AND\r\n" +
                      $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()) });

            return db.list();
        }

        /// <summary>
        /// Soft delete. The guard checks run before the transaction. The row is then reloaded, its
        /// Status set to Apagado and written back through save, which validates again. Outside the
        /// sync bridge, save also gives the row a new DataAlteracao, the column that listAllBridge
        /// filters on.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);

                DALCore.Databases.DbHelper.instance.BeginTransaction();
                // get filters out rows already marked Apagado.
                Classificacao_Mercadologica obj = get(pk);
                obj.Status = Util.Enumerators.Registro.Status.Apagado.toInt();
                save(ref obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Delegates to the DAL's delAll, with no validation, no transaction and no Status change.
        /// </summary>
        public static void delAll()
        {
            var dal = new DAL.Classificacao_MercadologicaDAL();
            dal.delAll();
        }
        #endregion

        #region Metodos Utilitários
        /// <summary>
        /// Returns the type name that getObjectTypeName gives for ClasseDR, followed by ".Nome", as
        /// a sort key for the Classe name.
        /// </summary>
        public static string getCustomOrderByName()
        {
            DAL.DataRecords.Classificacao_MercadologicaDR classeDr = new DAL.DataRecords.Classificacao_MercadologicaDR();
            return classeDr.ClasseDR.getObjectTypeName() + ".Nome";
        }

        /// <summary>
        /// Adds or updates a classification in an in-memory list; nothing is written to the
        /// database. A new entry gets the next Ordem plus the given limits and value. An existing
        /// entry gets the new limits and value, is revived if deleted, and passes them on to its
        /// adicionais.
        /// </summary>
        public static void inserirClassificacaoMercadologica(List<Classificacao_Mercadologica> classificacoes, Classificacao_Mercadologica selClassMerc, int qtdeMaxima, int qtdeMinima, decimal valorTotal)
        {
            // Presence is tested by Ide, so a deleted entry with the same Ide is still found and
            // handled by the else branch.
            if (!classificacoes.Any(i => i.Ide.Equals(selClassMerc.Ide)))
            {
                // Ordem is computed before the add. Example: three entries, one of them Apagado,
                // give Ordem 3.
                selClassMerc.Ordem = calcLinhasClassificacao(classificacoes);

                selClassMerc.QtdeMin = qtdeMinima;
                selClassMerc.QtdeMax = qtdeMaxima;
                selClassMerc.Valor = valorTotal;
                classificacoes.Add(selClassMerc);
            }
            else
            {
                // The parameter now points at the list's own instance, so from here on only the
                // list entry changes and the object the caller passed is left as it was.
                selClassMerc = classificacoes.Find(i => i.Ide.Equals(selClassMerc.Ide));
                selClassMerc.QtdeMin = qtdeMinima;
                selClassMerc.QtdeMax = qtdeMaxima;
                selClassMerc.Valor = valorTotal;
                // A deleted entry is revived. Its Ordem is computed while it is still Apagado, so
                // it goes after the active entries. Example: two active entries plus this deleted
                // one give Ordem 3, and then Status becomes Inserido.
                if (selClassMerc.Status.isApagado())
                {
                    selClassMerc.Ordem = calcLinhasClassificacao(classificacoes);
                    selClassMerc.Status = Util.Enumerators.Registro.Status.Inserido.toInt();
                }

                // Every adicional in Adicionais receives the classification's QtdeMin, QtdeMax and
                // Valor.
                foreach (Adicional item in selClassMerc.Adicionais)
                {
                    item.QtdeMin = selClassMerc.QtdeMin;
                    item.QtdeMax = selClassMerc.QtdeMax;
                    item.Valor = selClassMerc.Valor;
                }

                // Runs only in the update branch; a newly added classification keeps its
                // adicionais' order as it came in.
                selClassMerc.recalculeOrdemAdicionais();
            }
        }

        /// <summary>
        /// Returns the count of non-deleted entries plus one, so an empty list or one where every
        /// entry is Apagado gives 1.
        /// </summary>
        private static int calcLinhasClassificacao(List<Classificacao_Mercadologica> classificacoes)
        {
            return classificacoes.Where(i => i.Status.isNotApagado()).ToList().Count + 1;
        }

        /// <summary>
        /// In-memory filter for combinado wrappers. Names are lowercased and stripped of accents
        /// before matching, but descricaoBusca is used as given, so it must already be in that form
        /// to match a name. Product codes are compared unchanged.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> filterCombinadosForGourmet(List<Classificacao_MercadologicaWrapper> combinados, string descricaoBusca)
        {
            // Empty text or a lone "*" returns the input list itself.
            if (descricaoBusca.isEmpty() || (descricaoBusca.Length.Equals(1) && descricaoBusca.Equals("*"))) return combinados;

            if (descricaoBusca.StartsWith("*"))
            {
                // "*a*b" becomes ["a", "b"], and each wrapper's normalized name or product Codigo
                // goes to containsAll with these terms.
                List<string> filtros = descricaoBusca.Substring(1).Split('*').ToList();
                return combinados.Where(i => filtros.containsAll(i.Nome.toLowerWithoutAcentuacao()) || filtros.containsAll(i.Produto.Codigo)).ToList();
            }
            // Without a leading "*", this is a prefix match on the normalized name or on the
            // product Codigo.
            return combinados.Where(i => i.Nome.toLowerWithoutAcentuacao().StartsWith(descricaoBusca) || i.Produto.Codigo.StartsWith(descricaoBusca)).ToList();
        }

        /// <summary>
        /// Runs the same query as listByClassificacaoMercadologica, including the empty-list
        /// shortcut.
        /// </summary>
        public static List<Classificacao_Mercadologica> listClassificacaoMercadologicaByIde(List<Guid> listClassificacoes)
        {
            if (ListGeneric.isEmpty<Guid>(listClassificacoes)) return new List<Classificacao_Mercadologica>();

            var db = new DAL.Classificacao_MercadologicaDAL();
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Ide, listClassificacoes)} AND\r\n" +
                      $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>(
                                new[] { DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()) });

            return db.list();
        }


        #endregion
    }
}
