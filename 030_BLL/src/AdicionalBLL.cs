/*
 * Manages add-on rows (Adicional), which attach an add-on product either to an owning product or
 * to a merchandise classification, plus kit rows (TipoAdc Kit) that make up a kit's composition.
 * Each query builds a fresh AdicionalDAL, sets its select/join/where text and named SqlParameters,
 * then calls one of its list, get, exists or count methods. Deletion is soft: rows get Status
 * Apagado and Ordem 0 and are saved again, and because valNotExists ignores status, that save
 * becomes an update. Multi-row changes run inside the shared DbHelper.instance transaction and
 * roll back and rethrow on any exception. For kits, arrangeComposicaoKitForGrid groups rows by
 * classification for editing, and saveAdicionaisForKit turns the edited classifications back into
 * rows.
 */
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.AdicionalEnumerators;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases.SqlRecords;
using System.Data;
using System.Data.SqlClient;
using Util.Exceptions;
using Util.Enumerators;
using BLL.Ifood;
using Util.CustomClasses;
using Util;
using static Util.Enumerators.Registro;

namespace BLL
{
    /// <summary>
    /// Stateless static service: nothing is kept between calls, and every method creates its own
    /// AdicionalDAL, so DAL settings never leak from one query to the next.
    /// </summary>
    public class AdicionalBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first failed rule, so a caller sees one message at a time; the
        /// screen decides whether the target product or the target classification must be filled.
        /// </summary>
        public static void isValidProdutoParaIncluirNovoAdicional(Produto adicionalSerValidado, Produto produtoQueRecebeAdicional, Classificacao_Mercadologica classificacaoQueRecebeAdicional, Tela tela, int tipo, bool autoIncluir, bool solicitarObs, bool solicitarQtde)
        {
            // Only the Normal product type may be an add-on; the check compares the stored Tipo
            // string with the enum's description text.
            if (!adicionalSerValidado.Tipo.Equals(Produto.TIPO.Normal.toStringDescription()))
                throw new ExceptionFP("Somente produtos do tipo Normal podem ser adicionais");

            if (adicionalSerValidado.Ide.isEmpty())
                throw new ExceptionFP("Informe um produto");

            if (tela.Equals(Tela.Adicional_Produto) && produtoQueRecebeAdicional.Ide.isEmpty())
                throw new ExceptionFP("Informe o produto.");

            // Stops a product from being its own add-on on the product screen, where both Ide
            // values are known.
            if (tela.Equals(Tela.Adicional_Produto) && produtoQueRecebeAdicional.Ide.Equals(adicionalSerValidado.Ide))
                throw new ExceptionFP("Não permite incluir um produto adicional que já foi inserido como produto.");

            if (tela.Equals(Tela.Adicional_C_Mercadologica) && classificacaoQueRecebeAdicional.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar a classificação mercadológica selecionada");

            // Auto-include is rejected when the add-on type is Normal or when it would ask for a
            // note or a quantity. For example, tipo Obrigatório with both request flags false
            // passes even with autoIncluir set, while tipo Normal with autoIncluir set always
            // throws.
            if ((tipo.Equals(Adicional.TIPO_ADICIONAL.Normal.toInt()) ||
                 solicitarObs || solicitarQtde) &&
                 autoIncluir)
                throw new ExceptionFP("Essas opções não são permitidas com o Auto Incluir.");
        }

        /// <summary>
        /// Upsert with no screen validation, used by the delete and copy paths. Outside a bridge
        /// sync it fills a missing Ide, stamps DataAlteracao and clears SaveWeb; during a sync the
        /// incoming values are stored as received.
        /// </summary>
        public static void save(Adicional obj)
        {
            if (Login.get.isNotSyncBridge())
            {
                obj.Ide = GuidExtension.genGuidIfEmpty(obj.Ide);
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            AdicionalDAL db = new AdicionalDAL();
            // The existence check looks up the Ide regardless of status, so a soft-deleted row
            // being saved again is updated in place, not inserted twice.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Bulk rewrite of the Produto__Ide column on every row that holds the old value. The
        /// second parameter on the same column takes the "old" suffix, so new and old values can
        /// both be bound, one for the SET part and one for the filter.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            AdicionalDAL db = new AdicionalDAL();

            // field holds the SET assignment that updateField applies; the where clause below
            // selects the rows to change.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            //apenas ide do produto, por que o do adicional nao muda
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        /// <summary>
        /// Same bulk rewrite as updateProdutoIde, applied to the Adicional__Ide column; the "old"
        /// suffix again keeps the two parameters on one column apart.
        /// </summary>
        public static void updateAdicionalIde(Guid ideAntigo, Guid ideNovo)
        {
            AdicionalDAL db = new AdicionalDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.Adicional__Ide) ?? "";
            //nao atualiza produto__ide, por que quando gera ide novo de adicional, primeiro atualiza adicional__ide e depois produto__ide
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Adicional__Ide, "old") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Adicional__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Adicional__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        /// <summary>
        /// Returns true when no row with this Ide exists, whatever its status, and that result
        /// picks insert or update in both save overloads.
        /// </summary>
        public static bool valNotExists(Adicional obj)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.notExists();
        }

        /// <summary>
        /// Only the Ide of the argument is used: the row is reloaded through get, which skips rows
        /// already Apagado, so deleting an already-deleted or never-saved entry changes nothing.
        /// The caller's instance is left unmodified.
        /// </summary>
        public static void del(Adicional adicional)
        {
            try
            {
                Adicional obj = AdicionalBLL.get(adicional.Ide);
                if (obj.Ide.isNotEmpty())
                {
                    // Ordem is reset to 0 so a deleted entry no longer takes a place in the active
                    // ordering.
                    obj.Ordem = 0;
                    obj.Status = Status.Apagado.toInt();
                    AdicionalBLL.save(obj);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Permission is checked against the normal add-on screen for Normal rows and against the
        /// kit screen for any other model, before the transaction starts. The deletion and its log
        /// entry then commit together.
        /// </summary>
        public static void delByProdutoTransaction(string codProduto, Adicional.MODELO_ADICIONAL modelo)
        {
            try
            {
                if (modelo.Equals(Adicional.MODELO_ADICIONAL.Normal))
                    PermissionValidatorBLL.valPermissao(Tela.Adicional_Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                else
                    PermissionValidatorBLL.valPermissao(Tela.Cadastrar_Kit, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                DbHelper.instance.BeginTransaction();
                AdicionalBLL.delByProduto(codProduto, modelo);
                // The log entry is written inside the same transaction, so it is kept only if the
                // deletions commit.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Adicional_Produto.logApagou("Deletados adicionais para o produto:" + codProduto), Tela.Adicional_Produto, false);
                DbHelper.instance.Commit();
            }
            catch (ExceptionFP ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Deletes every Normal add-on attached to one classification and logs it under the
        /// classification screen, all in one transaction.
        /// </summary>
        public static void delByClassificacaoMercadologicaTransaction(Guid ideClassMercad)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Adicional_Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                AdicionalBLL.delByClassificacaoMercadologica(ideClassMercad);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Adicional_C_Mercadologica.logApagou(string.Format("Ide: {0}", ideClassMercad)), Tela.Adicional_C_Mercadologica, ideClassMercad);
                DbHelper.instance.Commit();
            }
            catch (ExceptionFP ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Soft-deletes every active row of the given model for a product code. It does nothing
        /// during a bridge sync, so synced rows are never deleted through this path.
        /// </summary>
        public static void delByProduto(string codProduto, Adicional.MODELO_ADICIONAL modelo)
        {
            try
            {
                if (Login.get.isNotSyncBridge())
                {
                    // listByProdutoCodigo already excludes Apagado rows, so each row found is
                    // saved once with Status Apagado and Ordem 0.
                    List<Adicional> lst = listByProdutoCodigo(codProduto, modelo);
                    foreach (var item in lst)
                    {
                        if (item.Ide.isNotEmpty())
                        {
                            item.Ordem = 0;
                            item.Status = Status.Apagado.toInt();
                            save(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Same soft-delete loop as delByProduto, over the Normal rows of one classification, and
        /// likewise skipped during a bridge sync.
        /// </summary>
        public static void delByClassificacaoMercadologica(Guid ideClassMercad)
        {
            try
            {
                if (Login.get.isNotSyncBridge())
                {
                    List<Adicional> lst = listByClassMercadIde(ideClassMercad);
                    foreach (var item in lst)
                    {
                        if (item.Ide.isNotEmpty())
                        {
                            item.Ordem = 0;
                            item.Status = Status.Apagado.toInt();
                            save(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// True when the product has at least one active Normal add-on, either attached to its own
        /// code or inherited from its classification.
        /// </summary>
        public static bool hasAnyAdicional(Produto produto)
        {
            AdicionalDAL db = new AdicionalDAL();
            // The classification branch needs the row's classification to differ from Guid.Empty,
            // so when the product has no classification (Guid.Empty) that branch can never match
            // and only rows tied to the product code count.
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Codigo) + @" OR 
                          (" + SqlFilter.notEqualOnlyField(() => db.tbl.ClassificacaoMercadologica__Ide, "Empty") + " AND " + SqlFilter.equalOnlyField(() => db.tbl.ClassificacaoMercadologica__Ide) + @")) AND
                          " + SqlFilter.equalOnlyField(() => db.tbl.TipoAdc) + " AND " + SqlFilter.notEqualOnlyField(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, produto.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide, "Empty"), SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, produto.Classificacao_Mercadologica__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.exists();
        }

        /// <summary>
        /// Fetches one entry by primary key, excluding soft-deleted rows, so del and similar
        /// callers cannot act on an entry that is already Apagado.
        /// </summary>
        public static Adicional get(Guid pk)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Finds the kit row that links one component product to a kit. Rows with an empty
        /// classification are excluded, so only components placed in a classification group match.
        /// </summary>
        public static Adicional getItemKit(string codProdKit, string codProdAdicional)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Codigo) + @") AND
                              (" + SqlFilter.equal(() => db.tbl.Adicional__Codigo) + @") AND 
                              (" + SqlFilter.equal(() => db.tbl.TipoAdc) + @") AND
                              (" + SqlFilter.notEqual(() => db.tbl.ClassificacaoMercadologica__Ide) + @") AND 
                              (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, codProdKit),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Adicional__Codigo), SqlDbType.VarChar, codProdAdicional),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Kit.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Finds a kit row by kit code and classification. It does not filter on Adicional__Codigo,
        /// so either the classification's placeholder row or a product row in that group can match.
        /// </summary>
        public static Adicional getItemKitByClassMerc(string codProdKit, Guid ideClassMerc)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Codigo) + @") AND
                              (" + SqlFilter.equal(() => db.tbl.TipoAdc) + @") AND
                              (" + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide) + @") AND 
                              (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, codProdKit),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Kit.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, ideClassMerc),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// Resolves the typed code through ProdutoBLL first, then looks for the entry whose add-on
        /// product has that resolved code in the list the caller already holds. A failure in either
        /// step gives the same message.
        /// </summary>
        public static Adicional getAndValidAdicional(string codigoProdutoAdicional, List<Adicional> adicionais)
        {
            var produto = ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(codigoProdutoAdicional);
            if (produto.Codigo.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o adicional selecionado.");

            // The empty Adicional fallback keeps the Ide check uniform: no match ends up as an
            // empty Ide and the same exception.
            var adicional = adicionais.FirstOrDefault(i => i.ProdutoAdicional.Codigo.Equals(produto.Codigo)) ?? new Adicional();
            if (adicional.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o adicional selecionado.");
            return adicional;
        }

        /// <summary>
        /// Keeps the first entry for each distinct classification Ide and preserves input order.
        /// For example, rows in classes X, X, Y give two entries, the first X row and the Y row.
        /// </summary>
        public static List<Adicional> getClassificacoesDoKit(List<Adicional> list)
        {
            List<Adicional> classMercads = new List<Adicional>();
            foreach (var item in list)
                if (!classMercads.Any(i => i.ClassificacaoMercadologica__Ide.Equals(item.ClassificacaoMercadologica__Ide)))
                    classMercads.Add(item);

            return classMercads;
        }

        /// <summary>
        /// Loads a kit's composition with its component products and the full classification tree
        /// (class, subclass, group, family, sector and their photos) through left joins, so
        /// classification-only rows with no component product are still returned.
        /// </summary>
        public static List<Adicional> getByProdutoForKit(string codProduto, Classificacao_Mercadologica classMerc = null, bool filtrarApagados = true, bool filtraClassificacaoMercadologicaPorFilial = true, bool filtraClassificacaoMercadologicaPorSetor = false)
        {
            var modelo = Adicional.MODELO_ADICIONAL.Kit.toInt();
            var apagado = Status.Apagado.toInt();

            AdicionalDAL db = new AdicionalDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.ProdutoAdicionalDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.allFields() + @",
                           " + db.tbl.ClassificacaoMercadologicaDR.ClasseDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.ClasseDR.FotoDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.SubclasseDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.SubclasseDR.Subclasse_FotoDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.GrupoDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.GrupoDR.Grupo_FotoDR.allFields() + @",
                           " + db.tbl.ClassificacaoMercadologicaDR.FamiliaDR.allFields() + @", 
                           " + db.tbl.ClassificacaoMercadologicaDR.FamiliaDR.Familia_FotoDR.allFields() + @",
                           " + db.tbl.ClassificacaoMercadologicaDR.SetorDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.TABLE_ALIAS, () => db.tbl.Adicional__Codigo, () => db.tbl.ProdutoAdicionalDR.Codigo, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologica__Ide, () => db.tbl.ClassificacaoMercadologicaDR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.ClasseDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.Classe__Ide, () => db.tbl.ClassificacaoMercadologicaDR.ClasseDR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.ClasseDR.FotoDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.ClasseId, () => db.tbl.ClassificacaoMercadologicaDR.ClasseDR.FotoDR.CodigoClasse) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.SubclasseDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.Subclasse__Ide, () => db.tbl.ClassificacaoMercadologicaDR.SubclasseDR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.SubclasseDR.Subclasse_FotoDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.SubclasseId, () => db.tbl.ClassificacaoMercadologicaDR.SubclasseDR.Subclasse_FotoDR.CodigoSubclasse) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.GrupoDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.Grupo__Ide, () => db.tbl.ClassificacaoMercadologicaDR.GrupoDR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.GrupoDR.Grupo_FotoDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.GrupoId, () => db.tbl.ClassificacaoMercadologicaDR.GrupoDR.Grupo_FotoDR.CodigoGrupo) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.FamiliaDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.Familia__Ide, () => db.tbl.ClassificacaoMercadologicaDR.FamiliaDR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.FamiliaDR.Familia_FotoDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.FamiliaId, () => db.tbl.ClassificacaoMercadologicaDR.FamiliaDR.Familia_FotoDR.CodigoFamilia) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.SetorDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.Setor__Ide, () => db.tbl.ClassificacaoMercadologicaDR.SetorDR.Ide);
            // The IS NULL branch keeps placeholder rows whose left-joined product is missing; when
            // a product is present, it must not be Apagado.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Codigo) + @" 
                              AND " + SqlFilter.equal(() => db.tbl.TipoAdc) + @"
                              AND (" + SqlFilter.isNull(() => db.tbl.ProdutoAdicionalDR.Status) + @" 
                              OR " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.Status) + "))";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, codProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, modelo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Status), SqlDbType.Int, Status.Apagado.toInt())
            };

            // The optional filters are appended after the base where clause, and each one adds its
            // own parameter only when used.
            if (classMerc.isNotNull())
            {
                db.where += "AND (" + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, classMerc.Ide));
            }

            // Callers that reconcile edits pass false here to see deleted rows as well, so they
            // can reuse them instead of creating duplicates.
            if (filtrarApagados)
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Status);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, apagado));
            }

            // The branch filter tests a column of the left-joined classification table, so it
            // applies only to rows whose classification row is present.
            if (filtraClassificacaoMercadologicaPorFilial)
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.ClassificacaoMercadologicaDR.Filial, Classificacao_Mercadologica.getFiltroFilial());

            if (filtraClassificacaoMercadologicaPorSetor)
                db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.ClassificacaoMercadologicaDR.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor());
            
            var list = db.listJoin();


            // Main photos are fetched in one batch for all distinct related Ide values, then each
            // component product gets the subset whose RelacionadoIde matches its own.
            var fotos = FotoBLL.listFotoPrincipal(list.Where(i => i.ProdutoAdicional.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.ProdutoAdicional.Foto__RelacionadoIde).ToList());
            list.ForEach(i => i.ProdutoAdicional.Fotos = fotos.Where(j => j.RelacionadoIde.Equals(i.ProdutoAdicional.Foto__RelacionadoIde)).ToList());

            return list;
        }

        /// <summary>
        /// Turns kit rows into the flat list of tiles used by the gourmet screen: optional
        /// classification header tiles followed by one tile per component product, sorted by Tipo
        /// at the end.
        /// </summary>
        public static List<Classificacao_MercadologicaWrapper> fillKitForGourmet(List<Adicional> lstAdc, bool showClassMerc = false, bool enableVerMais = false)
        {
            List<Classificacao_MercadologicaWrapper> lstKitClassMerc = new List<Classificacao_MercadologicaWrapper>();
            Classificacao_MercadologicaWrapper obj;
            foreach (var item in lstAdc)
            {
                obj = new Classificacao_MercadologicaWrapper();
                // An item is handled only when no tile yet shows its component product code, so
                // the same product listed twice produces one tile.
                if (!lstKitClassMerc.Any(i => i.Produto.Codigo.Equals(item.ProdutoAdicional.Codigo)))
                {
                    // A header tile is built for each classification not yet shown, but it is
                    // added only when showClassMerc or enableVerMais is set. Product tiles also
                    // carry their classification, so a later product from the same class never
                    // creates a header. For example, rows P1 in X and P2 in X give tiles [X, P1,
                    // P2] with showClassMerc and [P1, P2] without it.
                    if (!lstKitClassMerc.Any(i => i.ClassificacaoMercadologica.Ide.Equals(item.ClassificacaoMercadologica.Ide)))
                    {
                        obj.Classe = item.ClassificacaoMercadologica.Classe;
                        obj.Classe_Foto = item.ClassificacaoMercadologica.Classe.Classe_Foto;
                        obj.Subclasse = item.ClassificacaoMercadologica.Subclasse;
                        obj.Subclasse_Foto = item.ClassificacaoMercadologica.Subclasse.Subclasse_Foto;
                        obj.Grupo = item.ClassificacaoMercadologica.Grupo;
                        obj.Grupo_Foto = item.ClassificacaoMercadologica.Grupo.Grupo_Foto;
                        obj.Familia = item.ClassificacaoMercadologica.Familia;
                        obj.Familia_Foto = item.ClassificacaoMercadologica.Familia.Familia_Foto;
                        obj.Tipo = item.ClassificacaoMercadologica.getTipo;
                        obj.ClassificacaoMercadologica = item.ClassificacaoMercadologica;
                        if (showClassMerc | enableVerMais)
                        {
                            // The chained assignment writes into the Classe, Subclasse, Grupo and
                            // Familia objects taken from the item; product tiles built from the
                            // same item share the same Classe object and show that name too.
                            if (enableVerMais)
                                obj.Classe.Nome = obj.Subclasse.Nome = obj.Grupo.Nome = obj.Familia.Nome = "Ver mais...";

                            lstKitClassMerc.Add(obj);
                        }
                    }

                    // Classification-only rows have an empty product code and yield no product
                    // tile here.
                    if (item.ProdutoAdicional.Codigo.isNotEmpty())
                    {
                        obj = new Classificacao_MercadologicaWrapper();
                        obj.Tipo = Classificacao_Mercadologica.TIPO.Produto;
                        obj.Classe = item.ClassificacaoMercadologica.Classe;
                        obj.Classe_Foto = item.ClassificacaoMercadologica.Classe.Classe_Foto;
                        obj.Produto = item.ProdutoAdicional;
                        obj.Fotos = item.ProdutoAdicional.Fotos;
                        obj.ClassificacaoMercadologica = item.ClassificacaoMercadologica;
                        lstKitClassMerc.Add(obj);
                    }
                }
                else if (String.IsNullOrEmpty(item.ProdutoAdicional.Codigo) && !lstKitClassMerc.Any(i => i.ClassificacaoMercadologica.Ide.Equals(item.ClassificacaoMercadologica__Ide)))
                {
                    obj = new Classificacao_MercadologicaWrapper();
                    var classMerc = Classificacao_MercadologicaBLL.get(item.ClassificacaoMercadologica__Ide);
                    obj.Tipo = classMerc.getTipo;
                    obj.Classe_Foto = classMerc.Classe.Classe_Foto;
                    obj.Classe = classMerc.Classe;
                    obj.Subclasse = classMerc.Subclasse;
                    obj.Subclasse_Foto = classMerc.Subclasse.Subclasse_Foto;
                    obj.Grupo = classMerc.Grupo;
                    obj.Grupo_Foto = classMerc.Grupo.Grupo_Foto;
                    obj.Familia = classMerc.Familia;
                    obj.Familia_Foto = classMerc.Familia.Familia_Foto;
                    obj.ClassificacaoMercadologica = classMerc;
                    lstKitClassMerc.Add(obj);
                }
            }

            // The sort direction depends on enableVerMais: ascending by Tipo normally, descending
            // when the "see more" mode is on.
            if(!enableVerMais)
                lstKitClassMerc = lstKitClassMerc.OrderBy(i => i.Tipo).ToList();
            else
                lstKitClassMerc = lstKitClassMerc.OrderByDescending(i => i.Tipo).ToList();
            return lstKitClassMerc;
        }

        /// <summary>
        /// Counts rows whose DataAlteracao lies in the bridge's current sync window. The "IN" and
        /// "FN" suffixes name the lower and upper bound parameters of the between filter on the
        /// same column.
        /// </summary>
        public static int countAdicional()
        {
            try
            {
                AdicionalDAL db = new AdicionalDAL();
                db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
                db.param = new List<System.Data.SqlClient.SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
                };

                return db.count();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns one page of rows changed within the bridge sync window. The window and page
        /// bounds come from BridgeBLL static state, so callers set them before each call.
        /// </summary>
        public static List<Adicional> listByBridge()
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            // Ordering by Id keeps pages stable between successive calls with growing skip values.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Screen-dependent checks: the product screens and the clone screen need an owner product
        /// code, and the classification screen needs a classification with an Ide.
        /// </summary>
        public static void isValid(Adicional obj, Tela tela)
        {
            if ((tela.Equals(Tela.Adicional_Produto) || tela.Equals(Tela.ProdutoClonar)) && obj.Produto__Codigo.isEmpty())
                throw new ExceptionFP("Informe o produto.");

            if (tela.Equals(Tela.Adicional_C_Mercadologica) && obj.ClassificacaoMercadologica.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar a classificação mercadológica selecionada");
        }

        /// <summary>
        /// Screen-aware upsert. Unlike the one-argument overload, the Ide is generated before
        /// validation whether or not a bridge sync is running; only the DataAlteracao and SaveWeb
        /// stamping depends on the sync state.
        /// </summary>
        public static void save(Adicional obj, Tela tela)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj, tela);
            if (Login.get.isNotSyncBridge())
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            AdicionalDAL db = new AdicionalDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Renumbers in list order, giving consecutive positions from 1 to the active entries and 0
        /// to deleted ones. For example, statuses active, deleted, active yield Ordem 1, 0, 2.
        /// </summary>
        public static void recalculeOrdemClassificacoes(List<Classificacao_Mercadologica> listClassMerc)
        {
            int ordem = 0;
            listClassMerc.ForEach(i =>
            {
                i.Ordem = 0;
                if (i.Status.isNotApagado())
                {
                    ordem++;
                    i.Ordem = ordem;
                }
            });
        }

        /// <summary>
        /// Builds the grid model for editing a kit: one classification per distinct Ide, each
        /// holding its rows, then renumbered. Renumbering must come after incluiAdicionais, because
        /// that step can mark a classification Apagado and so move it to Ordem 0.
        /// </summary>
        public static List<Classificacao_Mercadologica> arrangeComposicaoKitForGrid(List<Adicional> composicaoKit)
        {
            // GroupBy with FirstOrDefault keeps the first classification instance seen for each
            // Ide, in order of first appearance.
            var listClassMerc = composicaoKit.Select(i => i.ClassificacaoMercadologica).GroupBy(i => i.Ide).Select(i => i.FirstOrDefault()).ToList();
            incluiAdicionaisInClassificacoesMercadologicas(listClassMerc, composicaoKit);
            recalculeOrdemClassificacoes(listClassMerc);
            return listClassMerc;
        }

        /// <summary>
        /// Attaches to each classification every row that shares its Ide, deleted ones included.
        /// The first active row supplies QtdeMax, QtdeMin and Valor, and a classification with no
        /// active row is itself marked Apagado.
        /// </summary>
        public static void incluiAdicionaisInClassificacoesMercadologicas(List<Classificacao_Mercadologica> listClassMerc, List<Adicional> composicaoKit)
        {
            foreach (var classificacao in listClassMerc)
            {
                classificacao.Adicionais = composicaoKit.Where(j => j.ClassificacaoMercadologica__Ide.Equals(classificacao.Ide)).ToList();
                // An empty Adicional stands in for "no active row", so the Ide test below picks
                // the branch.
                Adicional adc = classificacao.Adicionais.Where(j => j.Status.isNotApagado()).FirstOrDefault() ?? new Adicional();
                if (adc.Ide.isNotEmpty())
                {
                    classificacao.QtdeMax = adc.QtdeMax;
                    classificacao.QtdeMin = adc.QtdeMin;
                    classificacao.Valor = adc.Valor;
                }
                else
                    classificacao.Status = Status.Apagado.toInt();
            }
        }

        #region KIT

        /// <summary>
        /// Runs before any write. The product must be a kit, and the summed Valor of the
        /// non-deleted entries must not be zero; for example, two active entries each valued 0 give
        /// a total of 0 and throw.
        /// </summary>
        private static void isValidComposicaoKit(Produto selProduto, List<Adicional> listAdicionais)
        {
            if (!selProduto.UtilizaKit)
                throw new ExceptionFP("Só é possível cadastrar produtos do tipo Kit");

            if (listAdicionais.Where(i => !i.Status.Equals(Status.Apagado.toInt())).Sum(i => i.Valor).isZero())
                throw new ExceptionFP("Valor total do kit deve ser superior a zero");
        }

        /// <summary>
        /// Turns the edited classifications into the full list of rows to persist: every row the
        /// grid holds, plus one placeholder row per classification that has no product component,
        /// keyed by classification and an empty Adicional__Codigo.
        /// </summary>
        private static List<Adicional> extractAdicionaisFromClassificacoes(Produto selProduto, List<Classificacao_Mercadologica> listClassMerc)
        {
            // Loads current kit rows including deleted ones, so an old placeholder row can be
            // found and revived instead of duplicated.
            List<Adicional> adcAtual = AdicionalBLL.getByProdutoForKit(selProduto.Codigo, null, false);
            List<Adicional> adcExcluir = listClassMerc.SelectMany(i => i.Adicionais).ToList();

            foreach (var classMerc in listClassMerc)
            {
                // The placeholder is the stored row for this classification with no component
                // product; when none exists, an empty Adicional is used and a new Ide is generated
                // below.
                Adicional newAdicional = adcAtual.FirstOrDefault(i => i.ClassificacaoMercadologica__Ide.Equals(classMerc.Ide) && i.Adicional__Codigo.isEmpty()) ?? new Adicional();

                // Without any active component in this classification, the placeholder is kept and
                // carries the group's settings and status. An existing placeholder already present
                // in the list is removed first so it is not saved twice.
                if (!adcExcluir.Any(i => i.ClassificacaoMercadologica__Ide.Equals(classMerc.Ide) && i.Status.isNotApagado()))
                {
                    if (newAdicional.Ide.isEmpty())
                        newAdicional.Ide = newAdicional.Ide.genGuidIfEmpty();
                    else
                        adcExcluir.RemoveAll(i => i.Ide.Equals(newAdicional.Ide));

                    newAdicional.Ordem = classMerc.Ordem;
                    newAdicional.Produto = selProduto;
                    newAdicional.ClassificacaoMercadologica = classMerc;
                    newAdicional.ProdutoAdicional = new Produto();
                    newAdicional.SolicitarObservacao = false;
                    newAdicional.SolicitarQtde = false;
                    newAdicional.TipoAdc = Adicional.MODELO_ADICIONAL.Kit.toInt();
                    // The placeholder takes the classification's status, so a group that
                    // incluiAdicionais marked Apagado sends its placeholder down the delete path
                    // in saveAdicionaisForKit.
                    newAdicional.Status = classMerc.Status;
                    newAdicional.QtdeMin = classMerc.QtdeMin;
                    newAdicional.QtdeMax = classMerc.QtdeMax;
                    newAdicional.Valor = classMerc.Valor;
                    adcExcluir.Add(newAdicional);
                }
                else if (classMerc.AdicionaisNaoApagados.Any() && newAdicional.Ide.isNotEmpty())
                {
                    newAdicional.Ordem = 0;
                    newAdicional.QtdeMin = classMerc.QtdeMin;
                    newAdicional.QtdeMax = classMerc.QtdeMax;
                    newAdicional.Valor = classMerc.Valor;
                    newAdicional.Status = Status.Apagado.toInt();
                    adcExcluir.Add(newAdicional);
                }
            }
            return adcExcluir;
        }

        /// <summary>
        /// Builds and validates the full row list before the transaction begins, then writes every
        /// row and the log entry in one transaction.
        /// </summary>
        public static void saveAdicionaisForKit(Produto selProduto, List<Classificacao_Mercadologica> listClassMerc)
        {
            try
            {
                List<Adicional> adcExcluir = AdicionalBLL.extractAdicionaisFromClassificacoes(selProduto, listClassMerc);
                AdicionalBLL.isValidComposicaoKit(selProduto, adcExcluir);
                DbHelper.instance.BeginTransaction();
                foreach (var item in adcExcluir)
                {
                    // Apagado rows go through del, which reloads by Ide and skips rows not stored
                    // as active, so a deleted placeholder that was never saved causes no write.
                    if (item.Status.isApagado())
                        AdicionalBLL.del(item);
                    else
                        AdicionalBLL.save(item);
                }
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cadastrar_Kit.logGravou("Gravados adicionais para o produto " + selProduto.Codigo), Tela.Cadastrar_Kit, false);
                DbHelper.instance.Commit();
            }
            catch (ExceptionFP ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Despite the parameter name, filters by owner Produto__Ide. The inner join, with its
        /// status condition, drops entries whose add-on product is missing or Apagado, and the
        /// result is sorted by Ordem in memory.
        /// </summary>
        public static List<Adicional> listJoinByProdutoCodigo(Guid ideProduto, Adicional.MODELO_ADICIONAL tipoadc)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.ProdutoAdicionalDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.ProdutoAdicionalDR.TABLE_ALIAS, () => db.tbl.Adicional__Codigo, () => db.tbl.ProdutoAdicionalDR.Codigo, db.tbl.TABLE_ALIAS) + " AND " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.Status);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + @" 
                       AND " + SqlFilter.equal(() => db.tbl.TipoAdc) + @" 
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, tipoadc.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Status), SqlDbType.Int, Status.Apagado.toInt())
            });

            var list = db.listJoinProduto().OrderBy(i => i.Ordem).ToList();

            // Photos are loaded in one batch and matched to each add-on product by RelacionadoIde;
            // the false argument is passed to FotoBLL.list as given.
            var fotos = FotoBLL.list(list.Where(i => i.ProdutoAdicional.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.ProdutoAdicional.Foto__RelacionadoIde).ToList(), false);
            list.ForEach(i => i.ProdutoAdicional.Fotos = fotos.Where(j => j.RelacionadoIde.Equals(i.ProdutoAdicional.Foto__RelacionadoIde)).ToList());

            return list;
        }

        /// <summary>
        /// Plain lookup with no joins, by owner product code and model; the delete-by-product path
        /// uses it, so only active rows come back.
        /// </summary>
        public static List<Adicional> listByProdutoCodigo(string codProduto, Adicional.MODELO_ADICIONAL tipoadc)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Codigo) + @" 
                       AND " + SqlFilter.equal(() => db.tbl.TipoAdc) + @" 
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, codProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, tipoadc.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt())
            });

            return db.list();
        }

        /// <summary>
        /// Like listJoinByProdutoCodigo, keyed by classification and fixed to the Normal model,
        /// with add-on products joined and photos attached.
        /// </summary>
        public static List<Adicional> listJoinByClassMercadIde(Guid ideClassMercad)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.ProdutoAdicionalDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.ProdutoAdicionalDR.TABLE_ALIAS, () => db.tbl.Adicional__Codigo, () => db.tbl.ProdutoAdicionalDR.Codigo, db.tbl.TABLE_ALIAS) + " AND " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.Status);
            db.where = "(" + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide) + @" 
                       AND " + SqlFilter.equal(() => db.tbl.TipoAdc) + @" 
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, ideClassMercad),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()), 
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Status), SqlDbType.Int, Status.Apagado.toInt())
            });

            var list = db.listJoinProduto().OrderBy(i => i.Ordem).ToList();

            var fotos = FotoBLL.list(list.Where(i => i.ProdutoAdicional.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.ProdutoAdicional.Foto__RelacionadoIde).ToList(), false);
            list.ForEach(i => i.ProdutoAdicional.Fotos = fotos.Where(j => j.RelacionadoIde.Equals(i.ProdutoAdicional.Foto__RelacionadoIde)).ToList());

            return list;
        }

        /// <summary>
        /// Active Normal rows of a classification without joins, used by the
        /// delete-by-classification path.
        /// </summary>
        public static List<Adicional> listByClassMercadIde(Guid ideClassMercad)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide) + @" 
                       AND " + SqlFilter.equal(() => db.tbl.TipoAdc) + @" 
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, ideClassMercad),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            });

            return db.list();
        }

        /// <summary>
        /// Despite its name, returns the active Kit rows of a product code, which are the kit
        /// composition.
        /// </summary>
        public static List<Adicional> listOnlyAdicional(string produtoCodigo)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = SqlFilter.equal(() => db.tbl.Produto__Codigo) + @"
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + @"
                       AND " + SqlFilter.equal(() => db.tbl.TipoAdc);
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, produtoCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Kit.toInt()),
            });

            return db.list();
        }

        /// <summary>
        /// Rebuilds a kit's classification groups for a sale line. It does not renumber Ordem,
        /// unlike arrangeComposicaoKitForGrid.
        /// </summary>
        public static List<Classificacao_Mercadologica> listClassificacoesDoKit(Movimento_Produto movProduto)
        {
            var listAdicionais = AdicionalBLL.listOnlyAdicional(movProduto.Produto__Codigo);
            var listClassMerc = Classificacao_MercadologicaBLL.listByGuidAdicionaisAndFillOnlyNome(listAdicionais);
            incluiAdicionaisInClassificacoesMercadologicas(listClassMerc, listAdicionais);
            return listClassMerc;
        }

        #endregion
        #region GOURMET

        /// <summary>
        /// Gourmet add-on list: active Normal rows tied to the product Ide or, when the product has
        /// one, to its classification. It uses an inner join to active add-on products and sorts by
        /// product name.
        /// </summary>
        public static List<Adicional> getListAdicionaisToGourmet(Produto produto)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.ProdutoAdicionalDR.allFields();
            // The branch filter sits in the left join's ON condition, so it only decides whether
            // classification data is joined; it never removes add-on rows.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, db.tbl.ProdutoAdicionalDR.TABLE_ALIAS, () => db.tbl.Adicional__Codigo, () => db.tbl.ProdutoAdicionalDR.Codigo, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ClassificacaoMercadologicaDR.TABLE_ALIAS, () => db.tbl.ClassificacaoMercadologicaDR.Ide, () => db.tbl.ClassificacaoMercadologica__Ide) + " AND " + SqlFilter.inForInt(() => db.tbl.ClassificacaoMercadologicaDR.Filial, Classificacao_Mercadologica.getFiltroFilial());

            string ExibeSemClassMerc = string.Empty;
            // When the product has no classification, the OR branch and its parameter are left out
            // entirely, so only rows tied to the product Ide match.
            if (produto.Classificacao_Mercadologica.Ide.isNotEmpty())
            {
                ExibeSemClassMerc = " OR " + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, produto.Classificacao_Mercadologica.Ide));
            }
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + @" " + ExibeSemClassMerc + @") AND
                          " + SqlFilter.equal(() => db.tbl.TipoAdc) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.Status);
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Status), SqlDbType.Int, Status.Apagado.toInt()),
            });

            List<Adicional> list = new List<Adicional>();
            // When gourmet tiles show prices, a price table join is added and rows must have a
            // price in the default price table. Because that condition is in the where clause,
            // add-ons without a price there are left out of the list.
            if (Login.get.Gourmet?.Exibe_Preco_Produtos_Nos_Tiles ?? false)
            {
                db.select += ", " + db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.allFields();
                db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.Produto__Ide, () => db.tbl.ProdutoAdicionalDR.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, Entity.Login.get.Gourmet.TabelaPadrao));
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.TabelaPreco__Ide);

                list = db.listJoin(db.tbl.buildIndexJoinProdutoWithPreco, db.tbl.fillJoinJoinProdutoWithPreco).OrderBy(i => i.ProdutoAdicional.getNome).ToList();
            }
            else
                list = db.listJoinProduto().OrderBy(i => i.ProdutoAdicional.getNome).ToList();

            var fotos = FotoBLL.list(list.Where(i => i.ProdutoAdicional.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.ProdutoAdicional.Foto__RelacionadoIde).ToList(), false);
            list.ForEach(i => i.ProdutoAdicional.Fotos = fotos.Where(j => j.RelacionadoIde.Equals(i.ProdutoAdicional.Foto__RelacionadoIde)).ToList());

            return list;
        }

        /// <summary>
        /// Selects add-ons to send to iFood. The add-on product table is joined a second time under
        /// the "Adicional" alias, so its columns and filters stay separate from the owning
        /// product's.
        /// </summary>
        public static List<Adicional> listAdicionaisForIfood()
        {
            AdicionalDAL db = new AdicionalDAL();

            db.select = @"
                        " + db.tbl.allFields() + @", 
                        " + db.tbl.ProdutoDR.allFields() + @", 
                        " + db.tbl.ProdutoAdicionalDR.allFields("Adicional") + @", 
                        " + db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.allFields() + @",
                        " + db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.ClasseDR.allFields() + @",
                        " + db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.SubclasseDR.allFields() + @",
                        " + db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.GrupoDR.allFields() + @",
                        " + db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.FamiliaDR.allFields() + @"
                        ";

            db.join = @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.TABLE_ALIAS, () => db.tbl.Adicional__Codigo, () => db.tbl.ProdutoAdicionalDR.Codigo, db.tbl.TABLE_ALIAS, null, "Adicional") + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Codigo, () => db.tbl.ProdutoDR.Codigo) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.Classificacao_Mercadologica__Ide, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.Ide, "", "Adicional") + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.ClasseDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.ClasseId, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.ClasseDR.Codigo) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.SubclasseDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.SubclasseId, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.SubclasseDR.Codigo) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.GrupoDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.GrupoId, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.GrupoDR.Codigo) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.FamiliaDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.FamiliaId, () => db.tbl.ProdutoAdicionalDR.Classificacao_MercadologicaDR.FamiliaDR.Codigo) + @"
                        ";

            // Rows must be Normal and of type Obrigatório, and the add-on product must be flagged
            // as an add-on, have a SincronizarIfood value other than Selecionado, and have a
            // classification. Both the product and the row must have changed on or after
            // IfoodBLL.DateToSync.
            db.where = SqlFilter.equal(() => db.tbl.TipoAdc) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.ProdutoAdicionalDR.Adicional, "Adicional") + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.SincronizarIfood, "Adicional") + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.Classificacao_Mercadologica__Ide, "Adicional") + @" AND
                          " + SqlFilter.greaterEqual(() => db.tbl.ProdutoAdicionalDR.Ultima_Alteracao, "Adicional") + @" AND
                          " + SqlFilter.greaterEqual(() => db.tbl.DataAlteracao) + @"";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, Adicional.TIPO_ADICIONAL.Obrigatório.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Adicional, "Adicional"), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.SincronizarIfood, "Adicional"), SqlDbType.Int, Produto.SINCRONIZAR_IFOOD.Selecionado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Classificacao_Mercadologica__Ide, "Adicional"), SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Ultima_Alteracao, "Adicional"), SqlDbType.DateTime, IfoodBLL.DateToSync),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, IfoodBLL.DateToSync),
            };

            return db.listAdicionaisForIfood();
        }

        /// <summary>
        /// PDV add-on list for a product and a price table, ordered by add-on name. The
        /// classification branch is added only when the product has a classification, as in
        /// getListAdicionaisToGourmet.
        /// </summary>
        public static List<Adicional> getListAdicionais(Produto produto, Guid IdeTabelaPreco)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.ProdutoAdicionalDR.allFields() + @", 
                           " + db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.allFields();
            // The status check on the add-on product is part of the left join, while the
            // price-table test in the where clause requires a matching price row, so entries
            // without a price in IdeTabelaPreco do not appear.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.TABLE_ALIAS, () => db.tbl.Adicional__Codigo, () => db.tbl.ProdutoAdicionalDR.Codigo, db.tbl.TABLE_ALIAS) + " AND " + SqlFilter.notEqual(() => db.tbl.ProdutoAdicionalDR.Status) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.Left, db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoAdicionalDR.Ide, () => db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.Produto__Ide);

            db.param = new List<System.Data.SqlClient.SqlParameter>();

            string ExibeSemClassMerc = string.Empty;
            if (produto.Classificacao_Mercadologica.Ide.isNotEmpty())
            {
                ExibeSemClassMerc = " OR " + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, produto.Classificacao_Mercadologica.Ide));
            }

            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Codigo) + @" " + ExibeSemClassMerc + @") AND
                           " + SqlFilter.equal(() => db.tbl.TipoAdc) + @" AND
                           " + SqlFilter.equal(() => db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.TabelaPreco__Ide) + @" AND
                           " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, produto.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, IdeTabelaPreco),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoAdicionalDR.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            });

            db.orderby = SqlOrderBy.ascending(() => db.tbl.ProdutoAdicionalDR.Nome) ?? "";

            return db.getAdicionaisPDV();
        }

        #endregion

        /// <summary>
        /// True when the code is used by any active row as the add-on product or as the owner
        /// product, of any model.
        /// </summary>
        public static bool hasAnyByProduto(string codigo)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Adicional__Codigo) + " OR " + SqlFilter.equal(() => db.tbl.Produto__Codigo) + @")
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + " ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Adicional__Codigo), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.exists();
        }

        /// <summary>
        /// True when any active row of any model points at this classification.
        /// </summary>
        public static bool hasAnyByClassificacaoMercadologica(Guid classificacaoIde)
        {
            AdicionalDAL db = new AdicionalDAL();
            db.where = " " + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide) + @"
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + " ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, classificacaoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.exists();
        }

        /// <summary>
        /// Filters in memory. An empty search or a lone "*" returns the list unchanged. A leading
        /// "*" splits the rest on '*' into fragments checked with containsAll against the
        /// normalized name or the code. Otherwise it prefix-matches the lower-cased, accent-free
        /// name or the raw code. descricaoBusca itself is not normalized here.
        /// </summary>
        public static List<Adicional> filterAdicionaisForGourmet(List<Adicional> adicionais, string descricaoBusca)
        {
            if (descricaoBusca.isEmpty() || (descricaoBusca.Length.Equals(1) && descricaoBusca.Equals("*")))
                return adicionais;
            else if (descricaoBusca.StartsWith("*"))
            {
                // For example, "*que*bac" becomes the fragments "que" and "bac".
                List<string> filtros = descricaoBusca.Substring(1).Split('*').ToList();
                return adicionais.Where(i => filtros.containsAll(i.ProdutoAdicional.Nome.toLowerWithoutAcentuacao()) || filtros.containsAll(i.ProdutoAdicional.Codigo)).ToList();
            }
            else
                return adicionais.Where(i => i.ProdutoAdicional.Nome.toLowerWithoutAcentuacao().StartsWith(descricaoBusca) || i.ProdutoAdicional.Codigo.StartsWith(descricaoBusca)).ToList();
        }

        /// <summary>
        /// Looks up rows by their own Ide, not Adicional__Ide. An empty input list returns an empty
        /// result without querying.
        /// </summary>
        public static List<Adicional> listByProdutosAdicionais(List<Guid> ideListProdutosAdicionais)
        {
            if (ideListProdutosAdicionais.isEmpty())
                return new List<Adicional>();

            AdicionalDAL db = new AdicionalDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListProdutosAdicionais) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };
            return db.list();
        }

        /// <summary>
        /// Finds active rows whose add-on product is in the list, narrowed by owner product and by
        /// classification only when those lists are non-empty; the copy routine uses it to find
        /// targets that already hold an add-on.
        /// </summary>
        public static List<Adicional> listFiltrandoProdutoEAdicional(List<Guid> ideListAdicionais, List<Guid> ideListProdutos, List<Guid> ideListClassificacoes)
        {
            var db = new AdicionalDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Adicional__Ide, ideListAdicionais) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };

            if (ideListProdutos.isNotEmpty())
                db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.Produto__Ide, ideListProdutos);

            if (ideListClassificacoes.isNotEmpty())
                db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.ClassificacaoMercadologica__Ide, ideListClassificacoes);

            return db.list();
        }

        /// <summary>
        /// Counts active rows for the product when produtoIde is set (any model), otherwise Normal
        /// rows of the classification. If both default to Guid.Empty, the classification branch
        /// runs with Guid.Empty.
        /// </summary>
        public static int qtdeAdicionalAtivo(Guid produtoIde = default(Guid), Guid classificacaoMercadologicaIde = default(Guid))
        {
            var db = new AdicionalDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
            };

            if (produtoIde.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ClassificacaoMercadologica__Ide);
                db.where += " AND " + SqlFilter.equal(() => db.tbl.TipoAdc);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, classificacaoMercadologicaIde));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoAdc), SqlDbType.Int, Adicional.MODELO_ADICIONAL.Normal.toInt()));
            }
            return db.count();
        }

        #region COPIAR ADICIONAIS PARA PRODUTOS

        /// <summary>
        /// Copies add-ons to each target product or category. Targets that already hold the same
        /// add-on get its flags updated instead of a duplicate row. The work runs in one
        /// transaction, so a failure rolls back the earlier copies.
        /// </summary>
        public static void copiarAdicionaisTransaction(List<Adicional> adicionais, ComportamentoTelaAdicional comportamento, List<Produto> produtos = null, List<Classificacao_Mercadologica> classificacoes = null)
        {
            // Absent target lists become empty Guid lists, so the duplicate lookup drops that
            // filter instead of failing.
            var ideListProdutos = produtos?.Select(i => i.Ide).ToList() ?? new List<Guid>();
            var ideListClassificacoes = classificacoes?.Select(i => i.Ide).ToList() ?? new List<Guid>();
            var ideListAdicionais = adicionais.Select(i => i.Adicional__Ide).ToList();
            // Existing target rows are read once before the transaction; copies created during
            // this call are not added to this list.
            var listAdicionaisJaDuplicados = listFiltrandoProdutoEAdicional(ideListAdicionais, ideListProdutos, ideListClassificacoes);

            try
            {
            DbHelper.instance.BeginTransaction();
            // Exactly one branch runs, chosen by comportamento; the matching target list is
            // enumerated directly.
            if (comportamento.Equals(ComportamentoTelaAdicional.Produto))
            {
                foreach (var produto in produtos)
                {
                    foreach (var adicional in adicionais)
                    {
                        // Copying a product onto itself aborts the whole batch, and the catch
                        // rolls back any copies already saved.
                        if (produto.Ide.Equals(adicional.Adicional__Ide))
                            throw new ExceptionFP("Não permite incluir um produto adicional que já foi inserido como produto.");

                        if (!listAdicionaisJaDuplicados.Any(i => i.Produto__Ide.Equals(produto.Ide) && i.Adicional__Ide.Equals(adicional.Adicional__Ide)))
                        {
                            // Only Ide, DataAlteracao, the target owner fields and Ordem are
                            // replaced; every other value comes from the deep clone of the source
                            // row.
                            var newAdicional = DeepCopyByExpressionTrees.deepCloneByExpressionTree(adicional, null);
                            newAdicional.Ide = Guid.NewGuid();
                            newAdicional.DataAlteracao = DateTime.Now;
                            newAdicional.Produto__Codigo = produto.Codigo;
                            newAdicional.Produto__Ide = produto.Ide;
                            // The copy is placed after the target's current active rows. For
                            // example, a product with 2 active add-ons gives the copy Ordem 3.
                            newAdicional.Ordem = qtdeAdicionalAtivo(produtoIde: produto.Ide) + 1;
                            save(newAdicional);
                        }
                        else
                        {
                            var adcAjusttado = listAdicionaisJaDuplicados.FirstOrDefault(i => i.Produto__Ide.Equals(produto.Ide) && i.Adicional__Ide.Equals(adicional.Adicional__Ide));
                            // A target that already holds this add-on keeps its row, and only its
                            // behaviour flags are refreshed from the source.
                            updateAdicional(adcAjusttado, adicional);
                        }
                    }
                }
            }
            else if (comportamento.Equals(ComportamentoTelaAdicional.ClassificacaoMercadologica))
            {
                foreach (var classificacao in classificacoes)
                {
                    foreach (var adicional in adicionais)
                    {
                        // Same copy-or-update logic as the product branch, matched on
                        // classification. There is no self-reference check, since a classification
                        // cannot be an add-on product.
                        if (!listAdicionaisJaDuplicados.Any(i => i.ClassificacaoMercadologica__Ide.Equals(classificacao.Ide) && i.Adicional__Ide.Equals(adicional.Adicional__Ide)))
                        {
                            var newAdicional = DeepCopyByExpressionTrees.deepCloneByExpressionTree(adicional, null);
                            newAdicional.Ide = Guid.NewGuid();
                            newAdicional.DataAlteracao = DateTime.Now;
                            newAdicional.ClassificacaoMercadologica__Ide = classificacao.Ide;
                            newAdicional.Ordem = qtdeAdicionalAtivo(classificacaoMercadologicaIde: classificacao.Ide) + 1;
                            save(newAdicional);
                        }
                        else
                        {
                            var adcAjusttado = listAdicionaisJaDuplicados.FirstOrDefault(i => i.ClassificacaoMercadologica__Ide.Equals(classificacao.Ide) && i.Adicional__Ide.Equals(adicional.Adicional__Ide));
                            updateAdicional(adcAjusttado, adicional);
                        }
                    }
                }
            }
                DbHelper.instance.Commit();
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Copies Tipo, the note and quantity request flags, AutoIncluir and PermiteRemover onto an
        /// existing row, then stamps and saves it. Ordem, Valor, quantity limits and owner fields
        /// stay as they were.
        /// </summary>
        private static void updateAdicional(Adicional adicionalParaAtualizar, Adicional adicionalCopiado)
        {
            adicionalParaAtualizar.Tipo = adicionalCopiado.Tipo;
            adicionalParaAtualizar.SolicitarObservacao = adicionalCopiado.SolicitarObservacao;
            adicionalParaAtualizar.SolicitarQtde = adicionalCopiado.SolicitarQtde;
            adicionalParaAtualizar.AutoIncluir = adicionalCopiado.AutoIncluir;
            adicionalParaAtualizar.PermiteRemover = adicionalCopiado.PermiteRemover;
            adicionalParaAtualizar.DataAlteracao = DateTime.Now;
            save(adicionalParaAtualizar);
        }

        #endregion
    }
}
