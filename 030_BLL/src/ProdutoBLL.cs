/*
 * Business rules and data access for products, mostly built on ProdutoDAL: each method fills the
 * DAL's field, where and param and then calls updateField, get or getLastLong. It validates
 * products before saving and deleting, and runs lookups by related records that skip soft-deleted
 * rows. Deleting is soft: Status is set to Apagado, Ultima_Alteracao gets the current time and
 * SaveWeb is cleared. When a sync bridge login brings a new Ide for a product code that is already
 * stored, it moves that product and its dependent rows to the new Ide. saveAdicionais and
 * delTransaction wrap writes to several tables in a DbHelper.instance transaction, rolling back
 * and rethrowing on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;
using Util.Enumerators;
using System.Data;
using Util.Exceptions;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DAL;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Boleto2Net;
using BLL.Configs;
using System.Windows.Controls;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Rejects a product that has a composition but is marked neither desagregado nor
        /// fabricado. The composition check is made with produto.Ide, not with Codigo.
        /// </summary>
        public static void validProdutoFabricadoTemComposicao(Produto produto)
        {
            if (!produto.Desagregado && !produto.Fabricado && ProdutoComposicaoBLL.hasAnyByProduto__Codigo(produto.Ide))
            {
                throw new ExceptionFP($"Já existe uma composição cadastrada para este produto. Ele precisa ser fabricado ou desagregado.");
            }
        }

        /// <summary>
        /// Passes the unit save straight to the older DAL's upUnidade, with no validation and no
        /// transaction of its own.
        /// </summary>
        internal static void saveUnidadeWithoutEF(Produto obj) => DAL.ProdutoDAL.oldProdutoDAL.upUnidade(obj);

        /// <summary>
        /// Moves every product row that points at class ideAntigo to ideNovo. SET and WHERE use the
        /// same column, and the "old" variant gives the WHERE side a second parameter name so the
        /// two values can bind separately.
        /// </summary>
        internal static void updateClasseImpostoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide, "old")})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ClasseImposto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        /// <summary>
        /// Same SET/WHERE pattern as updateClasseImpostoIde, but rewrites the product's own Ide.
        /// Only upRelacionadosByNewIde calls it.
        /// </summary>
        private static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide, "old")})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }
        /// <summary>
        /// Writes three columns in one UPDATE on the row with this Ide: the new ProdutoFilialCodigo
        /// value, Ultima_Alteracao set to now, and SaveWeb cleared to false.
        /// </summary>
        public static void updateProdutoFilialCodigo(Guid produtoIde, string novasFiliaisCydaro)
        {
            var db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ProdutoFilialCodigo) +
                          $", \r\n                          {SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao)}" +
                          $",\r\n                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoFilialCodigo), SqlDbType.VarChar, novasFiliaisCydaro),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produtoIde)
            };
            db.updateField();
        }

        /// <summary>
        /// Re-keys a product when the bridge sends a different Ide for a code already on file. It
        /// does nothing for logins that are not the sync bridge, when valExists accepts the
        /// product, when no stored product has this Codigo (empty Ide), or when the Ide is
        /// unchanged. Example: code "15" stored under Ide A arrives with Ide B, so the product row
        /// and then each listed dependent table are updated from A to B.
        /// </summary>
        internal static void upRelacionadosByNewIde(Produto produto)
        {
            var login = Login.get;
            if (!login.IsSyncBridge) return;
            if (valExists(produto)) return;
            var oldProduto = getOnlyProduto(produto.Codigo);
            // getOnlyProduto returns a product with an empty Ide when the code is not found, so an
            // empty Ide here means there is nothing to re-key.
            if (oldProduto.Ide.isEmpty()) return;
            if (oldProduto.Ide.Equals(produto.Ide)) return;
            // The product row is updated first, then each related table through its own BLL. No
            // transaction is opened here.
            updateProdutoIde(oldProduto.Ide, produto.Ide);
            AdicionalBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            AdicionalBLL.updateAdicionalIde(oldProduto.Ide, produto.Ide);
            Estoque_AtualBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            EtiquetaBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            Favorito_ProdutoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            Movimento_ProdutoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProducaoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProducaoProdutoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            Produto_ComissaoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            Produto_FornecedoresBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            FotoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProdutoPromocaoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            Produto_RemarcaPrecoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProdutoComposicaoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProdutoInsumoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProdutoPrecoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProdutoGradeBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            ProdutoValidadeBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
            Transferencia_ProdutoBLL.updateProdutoIde(oldProduto.Ide, produto.Ide);
        }

        /// <summary>
        /// Returns the one product that db.get yields for this tax class, ignoring soft-deleted
        /// rows through the Status &lt;&gt; Apagado filter.
        /// </summary>
        internal static Produto getByClasseImposto(Guid ideClasseImposto)
        {
            try
            {
                var db = new ProdutoDAL();
                db.where = $"{SqlFilter.equal(() => db.tbl.ClasseImposto__Ide)}" +
                        $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter> {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, ideClasseImposto),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
                return db.get();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks only AdicionaisAtivos, so a product whose add-ons are all inactive is rejected.
        /// </summary>
        public static void isValidSaveAdicionais(Produto produto)
        {
            if (produto.AdicionaisAtivos.isEmpty())
                throw new ExceptionFP("Informe ao menos 1 adicional");
        }
        /// <summary>
        /// Saves every entry in Adicionais, not only the active ones, together with a log entry, in
        /// one transaction.
        /// </summary>
        public static void saveAdicionais(Produto produto)
        {
            try
            {
                // Validation runs before BeginTransaction, so bad input throws without opening a
                // transaction.
                isValidSaveAdicionais(produto);
                DbHelper.instance.BeginTransaction();
                foreach (var adicional in produto.Adicionais)
                {
                    // Sets the back-reference to the owning product on each add-on before
                    // AdicionalBLL.save stores it.
                    adicional.Produto = produto;
                    AdicionalBLL.save(adicional, Tela.Adicional_Produto);
                }
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Adicional_Produto.logGravou($"Gravados adicionais para o produto: {produto.Codigo}"), Tela.Adicional_Produto, false);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Rolls back and then rethrows the original exception, so callers see the real
                // error.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Same lookup pattern as getByClasseImposto, keyed on the mercadological classification
        /// and excluding Apagado rows.
        /// </summary>
        internal static Produto existeJoinProdutoClassificacao(Guid classificacaoIde)
        {
            var db = new ProdutoDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Classificacao_Mercadologica__Ide)}" +
                        $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, classificacaoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Looks up one non-deleted product by Marca, whose parameter is bound as a
        /// uniqueidentifier.
        /// </summary>
        public static Produto getProdutoOnlyByMarca(Guid ideMarca)
        {
            var db = new ProdutoDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Marca)}" +
                        $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Marca), SqlDbType.UniqueIdentifier, ideMarca),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Looks up one non-deleted product by the CEST column, also bound as a uniqueidentifier.
        /// </summary>
        public static Produto getProdutobyCEST(Guid ide)
        {
            try
            {
                var db = new ProdutoDAL();
                db.where = $"{SqlFilter.equal(() => db.tbl.CEST)}" +
                            $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter> {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CEST), SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
                return db.get();
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Runs the checks in order and throws the message of the first one that fails, so nothing
        /// is deleted while any reference exists. Product code "0" is always protected. The
        /// composition check uses Ide, while the others use Codigo.
        /// </summary>
        public static void isValidDelete(Produto produto)
        {
            if (produto.Codigo == "0")
                throw new ExceptionFP("O produto 0 não pode ser apagado.");
            if (AdicionalBLL.hasAnyByProduto(produto.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto pois existe adicional relacionado");
            if (Movimento_ProdutoBLL.hasAnyByProduto__Codigo(produto.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto pois existem um ou mais movimentos relacionados a ele");
            if (ProdutoGradeBLL.countByProduto(produto.Codigo) > 0)
                throw new ExceptionFP("Não é possível apagar o produto. Ele está presente em uma ou mais grades.");
            if (ProducaoBLL.hasAnyByProduto__Codigo(produto.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto pois existem uma ou mais fabricações relacionados a ele");
            if (ProducaoProdutoBLL.hasAnyByProduto__Codigo(produto.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto. Ele é insumo de uma ou mais fabricações");
            if (ProdutoComposicaoBLL.hasAnyByProduto__Codigo(produto.Ide))
                throw new ExceptionFP("Não é possível apagar o produto pois existe uma composição relacionada a ele");
            if (ProdutoInsumoBLL.hasAnyByProduto__Codigo(produto.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto. Ele é insumo de uma ou mais composições");
            if (Produto_RemarcaPrecoBLL.hasAnyByProduto(produto.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto. Ele possui remarcações de preço em aberto");
            // Blocks deleting the product whose code is stored under the key ProdutoIfood__Codigo
            // in the bridge configuration.
            if (produto.Codigo.Equals(ConfiguracaoBLL.getValor(0, "ProdutoIfood__Codigo", Bridge_ConfigBLL.configTela)))
                throw new ExceptionFP("Não é possível apagar um produto que está configurado no bridge com ifood");
        }

        /// <summary>
        /// Soft delete: the row stays in the table with Status Apagado. The WHERE parameter for Ide
        /// is added first and the three SET parameters after it, all in the same list.
        /// </summary>
        public static void delOnlyProduto(Produto produto)
        {
            var db = new ProdutoDAL();
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produto.Ide)
            };
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Status)}, " +
                              $"\r\n                              {SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao)}" +
                              $",\r\n                              {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, DateTime.Now));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            db.updateField();
        }

        /// <summary>
        /// Validation runs outside the transaction and can throw before anything is written. When
        /// valExists is false, the method returns without deleting or logging anything.
        /// </summary>
        public static void delTransaction(Produto produto)
        {
            isValidDelete(produto);

            if (valExists(produto))
            {
                try
                {
                    DbHelper.instance.BeginTransaction();
                    // The log entry is written inside the transaction, before the product and its
                    // grade, photo, price, stock, supplier, commission, promotion and
                    // description-history rows are removed by Ide.
                    LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Produto.logApagou(produto.Codigo), Tela.Produto, false);
                    delOnlyProduto(produto);
                    ProdutoGradeBLL.delByProdutoIde(produto.Ide);
                    FotoBLL.delByProdutoIde(produto.Ide);
                    ProdutoPrecoBLL.delByProdutoIde(produto.Ide);
                    Estoque_AtualBLL.delByProdutoIde(produto.Ide);
                    Produto_FornecedoresBLL.delByProdutoIde(produto.Ide);
                    Produto_ComissaoBLL.delByProdutoIde(produto.Ide);
                    ProdutoPromocaoBLL.delByProdutoIde(produto.Ide);
                    HistoricoDescricaoProdutoBLL.deleteHistorioDescricaoProduto(produto.Ide);
                    DbHelper.instance.Commit();
                }
                catch
                {
                    // Any failure in the steps above rolls back the whole delete and rethrows.
                    DbHelper.instance.Rollback();
                    throw;
                }
            }
        }

        public static void delAll()
        {
            db.Delete("Produtos", "Codigo <> ''");
            db.Commit();
        }

        /// <summary>
        /// Requires a Codigo before handing the whole object to ProdutoDAL.update. An unsaved
        /// product is rejected with a message.
        /// </summary>
        private static void updateOnlyProduto(Produto p)
        {
            try
            {
                if (string.IsNullOrEmpty(p.Codigo))
                    throw new ExceptionFP("O produto precisa estar gravado para ser atualizado");
                new ProdutoDAL().update(p);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only CSTs for which isIcmsOrCsosn is true must carry a tax class. Example: a list
        /// holding one ICMS CST with an empty ClasseImposto.Ide throws, while CSTs of other kinds
        /// are never checked.
        /// </summary>
        private static void validCadastrarTodos(List<Cst> listCst)
        {
            if (listCst.Where(i => i.isIcmsOrCsosn()).Any(i => i.ClasseImposto.Ide.isEmpty()))
                throw new ExceptionFP("Preencha as classes de imposto nas informações de CST");
        }

        internal static Produto getByUnidade(Guid guid)
        {
            var apagado = Registro.Status.Apagado.toInt();
            // Returns a new empty Produto in place of null when no match is found, so callers can
            // inspect its fields directly.
            return db.First(i => (i.Unidade_Venda__Ide.Equals(guid) && !i.Status.Equals(apagado))) ?? new Produto();
        }

        public static List<Produto> getListByCombinado(Guid guid)
        {
            var apagado = Registro.Status.Apagado.toInt();
            return db.Get(i => (i.Classificacao_Mercadologica__Ide.Equals(guid) && !i.Status.Equals(apagado))).ToList() ?? new List<Produto>();
        }

        /// <summary>
        /// Works out the next numeric product code. The filter keeps only non-deleted rows whose
        /// Codigo parses as a bigint, so codes such as "ABC" are ignored. The selected field is
        /// that parsed value.
        /// </summary>
        public static long nextCodigo()
        {
            var db = new ProdutoDAL();
            db.where = $"(({SqlFilter.tryParseBigInt(() => db.tbl.Codigo)})" +
                        $" AND ({SqlFilter.notEqual(() => db.tbl.Status)}))";
            db.field = SqlFunction.tryParseBigInt(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter>
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            // Adds one to what getLastLong returns. Example: if it returns 7, the next code is 8.
            return db.getLastLong() + 1;
        }
    }
}
