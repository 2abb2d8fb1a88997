/*
 * Applies the business rules for product-variation records, each linking a parent product
 * (ProdutoVariante) to a child product (ProdutoFilho) and up to three variation values. New rows
 * are built and validated in an in-memory grid collection by addProdutos or addProduto.
 * saveProdutoVariacaoTransaction then persists the collection inside one DbHelper transaction. For
 * each row, save validates it, checks permission and writes a log entry (except on the sync
 * bridge), then inserts or updates depending on whether the Ide exists. The queries set where,
 * param and optionally select, join, order and paging on a fresh ProdutoVariacaoDAL; every one
 * except valNotExists excludes rows with Status NA_ExcluidoPeloUsuario.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using DAL.DataRecords;
using System.Linq;
using System.Net.Http;
using Util;
using TipoPermission = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace BLL
{
    public class ProdutoVariacaoBLL
    {
        /// <summary>
        /// Cross-row duplicate check: throws when another non-deleted row in the list has the same
        /// three variation Ides as obj. A deleted obj is never rejected. Example: two live rows
        /// with Variacao1=A, Variacao2=B and an empty Variacao3 conflict.
        /// </summary>
        public static void isValid(ProdutoVariacao obj, List<ProdutoVariacao> listProdutoVariacao)
        {
            if (listProdutoVariacao.Any(i => !i.Equals(obj) && i.Variacao1__Ide.Equals(obj.Variacao1__Ide) && i.Variacao2__Ide.Equals(obj.Variacao2__Ide) && i.Variacao3__Ide.Equals(obj.Variacao3__Ide) && i.Status.isNotApagado()) && obj.Status.isNotApagado())
                throw new ExceptionFP("As variações não podem ser semelhantes ao salvar.");
        }

        /// <summary>
        /// Validation is skipped entirely for deleted rows, so a row marked deleted can be saved
        /// even if it is incomplete.
        /// </summary>
        public static void isValid(ProdutoVariacao obj)
        {
            if (obj.Status.isNotApagado())
            {
                if (obj.Ide.isEmpty() || obj.ProdutoVariante.Ide.isEmpty() || obj.ProdutoFilho.Ide.isEmpty())
                    throw new ExceptionFP("Ide é obrigatório.");

                // Each variation value is required only when the parent defines the matching
                // TipoVariacao slot. For example, with types 1 and 2 set and type 3 empty,
                // Variacao3 may stay empty.
                if (obj.ProdutoVariante.TipoVariacao1__Ide.isNotEmpty() && obj.Variacao1__Ide.isEmpty())
                    throw new ExceptionFP("Todos os itens devem ser preenchidos.");

                if (obj.ProdutoVariante.TipoVariacao2__Ide.isNotEmpty() && obj.Variacao2__Ide.isEmpty())
                    throw new ExceptionFP("Todos os itens devem ser preenchidos.");

                if (obj.ProdutoVariante.TipoVariacao3__Ide.isNotEmpty() &&  obj.Variacao3__Ide.isEmpty())
                    throw new ExceptionFP("Todos os itens devem ser preenchidos.");
            }
        }

        /// <summary>
        /// Checks a candidate child before it joins the grid: it must already exist in the database
        /// by Codigo, must not itself be a variante or grade product, and must not already be a
        /// live child in the collection.
        /// </summary>
        public static void validProdutoPraMontar(Produto produto, ObservableCollection<ProdutoVariacao> produtoVariacaos)
        {
            if (!ProdutoBLL.valExists(produto.Codigo))
                throw new ExceptionFP("O produto não foi salvo.");

            if (produto.isVariante())
                throw new ExceptionFP("Produto variante não pode ser adicionado.");

            if (produto.isGrade())
                throw new ExceptionFP("Produto grade não pode ser adicionado.");

            if (produtoVariacaos.Any(i => !i.Equals(produto.Ide) && i.ProdutoFilho.Ide.Equals(produto.Ide) && i.Status.isNotApagado()))
                throw new ExceptionFP("O produto já existe na lista.");
        }

        /// <summary>
        /// Rejects the whole selection if any product is a variante, or if any is already a child
        /// in a non-deleted database row.
        /// </summary>
        public static void validProdutoFilho(List<Produto> produtosFilho)
        {
            if (produtosFilho.Any(i => i.isVariante()))
                throw new ExceptionFP("O produto selecionado é um produto variável.");

            if (isFilho(produtosFilho.Select(i => i.Ide).ToList()))
                throw new ExceptionFP("O produto selecionado já foi relacionado.");
        }

        /// <summary>
        /// Matches on Ide alone, with no Status filter, so save updates a logically deleted row
        /// instead of inserting it again.
        /// </summary>
        public static bool valNotExists(ProdutoVariacao obj)
        {
            var db = new ProdutoVariacaoDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter> { SqlFilter.get(() => db.tbl.Ide).create(SqlDbType.UniqueIdentifier, obj.Ide) };

            return db.notExists();
        }

        public static bool isFilho(List<Guid> produtoIdes)
        {
            var db = new ProdutoVariacaoDAL();
            // Builds an IN filter over all the given Ides and needs only the Status parameter. The
            // result is true if at least one of them is a live child of some variante.
            db.where = $@"({SqlFilter.inForGuid(() => db.tbl.ProdutoFilho__Ide, produtoIdes)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter> { SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()) };

            return db.exists();
        }

        public static ObservableCollection<ProdutoVariacao> addProdutos(List<Produto> produtosSelecionados, ObservableCollection<ProdutoVariacao> loProdutoVariacao, Produto produtoPai)
        {
            // All validation runs before any row is built, so one failing product throws before
            // anything is added to loProdutoVariacao.
            if (produtosSelecionados.Any())
                validProdutoFilho(produtosSelecionados);

            produtosSelecionados.ToList().ForEach(j => validProdutoPraMontar(j, loProdutoVariacao));

            // Each new row gets a fresh Guid (genGuidIfEmpty on the empty default) and no
            // variation values, so save rejects it until they are filled in wherever the parent
            // defines variation types.
            ObservableCollection<ProdutoVariacao> loGridPai = new ObservableCollection<ProdutoVariacao>(produtosSelecionados.Select(p => new ProdutoVariacao
            {
                Ide = default(Guid).genGuidIfEmpty(),
                ProdutoVariante = produtoPai,
                ProdutoFilho = p,
            }).ToList());

            int i = 1;
            foreach (var item in loGridPai)
            {
                // The counter drives the splash text, for example "Adicionando produto 2 de 5:
                // ...".
                CommonVr.setSplashScreenState($"Adicionando produto {i} de {loGridPai.Count}: {item.ProdutoFilho.Nome}");
                loProdutoVariacao.Add(item);
                i++;
            }

            // Returns the same collection instance that was passed in, now extended.
            return loProdutoVariacao;
        }

        /// <summary>
        /// Single-item form: unlike addProdutos it skips the validProdutoFilho checks and does not
        /// add the row to the collection, so the caller must add the returned row.
        /// </summary>
        public static ProdutoVariacao addProduto(ObservableCollection<ProdutoVariacao> loProdutoVariacao, Produto produtoFilho, Produto produtoPai)
        {
            validProdutoPraMontar(produtoFilho, loProdutoVariacao);
            var produtoVariacao = new ProdutoVariacao
            {
                Ide = default(Guid).genGuidIfEmpty(),
                ProdutoVariante = produtoPai,
                ProdutoFilho = produtoFilho,
            };

            return produtoVariacao;
        }

        public static void saveProdutoVariacaoTransaction(ObservableCollection<ProdutoVariacao> loProdutoVariacao, Produto produtoPai)
        {
            try
            {
                // All rows share one transaction: any exception from validation, permission,
                // logging or the DAL rolls back every row and is rethrown.
                DbHelper.instance.BeginTransaction();
                foreach (var item in loProdutoVariacao)
                {
                    // Assigns the current parent to every row before validation, because isValid
                    // reads TipoVariacao slots from ProdutoVariante.
                    item.ProdutoVariante = produtoPai;
                    // Passes a snapshot of the whole collection, so the duplicate check also sees
                    // rows not yet saved. Deleted rows go through save too, which is how their
                    // Status change reaches the database.
                    validAndSave(item, loProdutoVariacao.ToList());
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        private static void validAndSave(ProdutoVariacao obj, List<ProdutoVariacao> listProdutoVariacao)
        {
            // The cross-row check runs first, then save performs the per-row checks.
            isValid(obj, listProdutoVariacao);
            save(obj);
        }

        public static void save(ProdutoVariacao produtoVariacao)
        {
            var db = new ProdutoVariacaoDAL();

            // The Ide must be filled before isValid, which rejects an empty Ide.
            produtoVariacao.Ide = produtoVariacao.Ide.genGuidIfEmpty();

            isValid(produtoVariacao);

            // On the sync bridge, permission checks, logging and the DataAlteracao stamp are
            // skipped, so an incoming record keeps the DataAlteracao it already carries.
            if (!Login.get.IsSyncBridge)
            {

                // The permission and log type follow the row's state: Apagar for a deleted row,
                // Gravar otherwise.
                if (produtoVariacao.Status.isApagado())
                {
                    PermissionValidatorBLL.valPermissao(Tela.ProdutoVariacao, TipoPermission.Apagar);
                    LogBLL.save(TipoPermission.Apagar, Tela.ProdutoVariacao.logGravou(produtoVariacao.Ide.ToString()), Tela.ProdutoVariacao);
                }
                else
                {
                    PermissionValidatorBLL.valPermissao(Tela.ProdutoVariacao, TipoPermission.Gravar);
                    LogBLL.save(TipoPermission.Gravar, Tela.ProdutoVariacao.logGravou(produtoVariacao.Ide.ToString()), Tela.ProdutoVariacao);
                }

                // listAllBridge selects records by this local-time stamp.
                produtoVariacao.DataAlteracao = DateTime.Now;
            }

            if (valNotExists(produtoVariacao))
                db.insert(produtoVariacao);
            else
                db.update(produtoVariacao);

        }

        public static List<ProdutoVariacao> listByVariante(Guid ideVariante)
        {
            var db = new ProdutoVariacaoDAL();
            // The ?? "" keeps the DAL strings non-null if the helper returns null.
            db.select = db.tbl.selectForVariante() ?? "";
            db.join = db.tbl.joinForVariante() ?? "";

            db.where = $@"{SqlFilter.equal(() => db.tbl.ProdutoVariante__Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlFilter.get(() => db.tbl.ProdutoVariante__Ide).create(SqlDbType.UniqueIdentifier, ideVariante),
                SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
            };

            return db.listJoinForProdutoVariacao();
        }

        /// <summary>
        /// Same select and join as listByVariante, but across all variantes, filtered only on
        /// Status.
        /// </summary>
        public static List<ProdutoVariacao> ListAllProdutoVariacao()
        {
            var db = new ProdutoVariacaoDAL();
            db.select = db.tbl.selectForVariante() ?? "";
            db.join = db.tbl.joinForVariante() ?? "";

            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)}" ?? "";

            db.param = new List<SqlParameter>
            {
                SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
            };

            return db.listJoinForProdutoVariacao();
        }

        public static List<ProdutoVariacao> listByVarianteSearch(Guid ideVariante, string nome, Guid tipoVariacao1, Guid tipoVariacao2, Guid tipoVariacao3, Guid ideTabelaPreco, string order_by = "", int skip = 0, int take = 0)
        {
            var db = new ProdutoVariacaoDAL();
            // Uses the price-aware select and join, and "Filho" qualifies the child product's
            // columns. The two ProdutoPrecoCoreDR parameters are bound here although this where
            // clause does not name them.
            db.select = db.tbl.selectForVarianteProdutoPreco() ?? "";
            db.join = db.tbl.joinForVarianteProdutoPreco() ?? "";

            db.where = $@"{SqlFilter.equal(() => db.tbl.ProdutoVariante__Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.produtoCoreDR.Status, "Filho")}";

            db.param = new List<SqlParameter>
            {
                SqlFilter.get(() => db.tbl.ProdutoVariante__Ide).create(SqlDbType.UniqueIdentifier, ideVariante),
                SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),

                SqlField.asTableAndField(() => db.tbl.ProdutoPrecoCoreDR.TabelaPreco__Ide).create(SqlDbType.UniqueIdentifier, ideTabelaPreco),
                SqlField.asTableAndField(() => db.tbl.ProdutoPrecoCoreDR.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
                SqlFilter.get(() => db.tbl.produtoCoreDR.Status, "Filho").create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
            };

            if (nome.isNotEmpty())
            {
                // A leading "*" switches to tag search: "*red*42" becomes tags ["RED","42"],
                // matched all together against either the child name or the code.
                if (nome.Substring(0, 1).Equals("*"))
                {
                    var tags = nome.ToUpper().Substring(1).Split('*').ToList();
                    db.where = $"{db.where} AND (({SqlFilter.likeAll(() => db.tbl.produtoCoreDR.Nome, tags, true, "Filho", "", useAnd: true)}) OR ({SqlFilter.likeAll(() => db.tbl.produtoCoreDR.Codigo, tags, false, "Filho", "", useAnd: true)}))";
                }
                else
                {
                    // Otherwise a prefix match: "cam" is bound as "cam%" for both name and code,
                    // joined with OR.
                    db.where = $"{db.where} AND (({SqlFilter.like(() => db.tbl.produtoCoreDR.Nome, "Filho")}) OR ({ SqlFilter.like(() => db.tbl.produtoCoreDR.Codigo, "Filho")}))";
                    db.param.Add(SqlFilter.get(() => db.tbl.produtoCoreDR.Nome, "Filho").create(SqlDbType.VarChar, nome + "%"));
                    db.param.Add(SqlFilter.get(() => db.tbl.produtoCoreDR.Codigo, "Filho").create(SqlDbType.VarChar, nome + "%"));
                }
            }

            // An empty Guid means no filter on that variation; each non-empty one adds an equality
            // condition with its own parameter.
            if (tipoVariacao1.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.Variacao1__Ide)} ";
                db.param.Add(SqlFilter.get(() => db.tbl.Variacao1__Ide).create(SqlDbType.UniqueIdentifier, tipoVariacao1));
            }

            if (tipoVariacao2.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.Variacao2__Ide)} ";
                db.param.Add(SqlFilter.get(() => db.tbl.Variacao2__Ide).create(SqlDbType.UniqueIdentifier, tipoVariacao2));
            }

            if (tipoVariacao3.isNotEmpty())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.Variacao3__Ide)} ";
                db.param.Add(SqlFilter.get(() => db.tbl.Variacao3__Ide).create(SqlDbType.UniqueIdentifier, tipoVariacao3));
            }

            // A caller-supplied order string is used as is; otherwise the results are sorted by
            // child product name, ascending.
            db.orderby = !order_by.isEmpty() ? order_by : SqlOrderBy.ascending(() => db.tbl.produtoCoreDR.Nome) ?? "";

            db.skip = skip;
            db.take = take;

            return db.listJoinForProdutoVariacaoProdutoPreco();
        }

        /// <summary>
        /// Sync export: rows whose DataAlteracao falls between the bridge range's StartDate and
        /// EndDate (parameters IN and FN), excluding deleted rows, using the DAL's default select.
        /// </summary>
        public static List<ProdutoVariacao> listAllBridge()
        {
            var db = new ProdutoVariacaoDAL();

            db.where = $@"{SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlFilter.get(() => db.tbl.DataAlteracao, "IN").create(SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlFilter.get(() => db.tbl.DataAlteracao, "FN").create(SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Logical removal inside the grid: after the Apagar permission check, matching rows keep
        /// their place but get the deleted Status. The change is persisted on the next save, and
        /// every query that filters on Status then hides them.
        /// </summary>
        public static void removeItem(ObservableCollection<ProdutoVariacao> loProdutoVariacao, Guid ideProdutoFromGrid)
        {
            PermissionValidatorBLL.valPermissao(Tela.ProdutoVariacao, TipoPermission.Apagar);
            loProdutoVariacao.Where(j=>j.Ide.Equals(ideProdutoFromGrid)).ToList().ForEach(i => i.Status = Registro.Status.NA_ExcluidoPeloUsuario.toInt());
        }

        /// <summary>
        /// True if the product is a live child of any variante.
        /// </summary>
        public static bool isVariacaoByProdutoIde(Guid produtoIde)
        {
            var db = new ProdutoVariacaoDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.ProdutoFilho__Ide)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
                SqlFilter.get(() => db.tbl.ProdutoFilho__Ide).create(SqlDbType.UniqueIdentifier, produtoIde),
            };
            return db.exists();
        }
        public static bool isNotVariacaoByProdutoIde(Guid produtoIde) => !isVariacaoByProdutoIde(produtoIde);

        /// <summary>
        /// True if the variante has at least one non-deleted variation row.
        /// </summary>
        public static bool hasVariacao(Guid ideVariante)
        {
            var db = new ProdutoVariacaoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.ProdutoVariante__Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlFilter.get(() => db.tbl.ProdutoVariante__Ide).create(SqlDbType.UniqueIdentifier, ideVariante),
                SqlFilter.get(() => db.tbl.Status).create(SqlDbType.Int, Registro.Status.NA_ExcluidoPeloUsuario.toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Throws when the variante has no live variation rows; see hasVariacao.
        /// </summary>
        public static void validVariacao(Guid ideVariante)
        {
            if (!hasVariacao(ideVariante))
                throw new ExceptionFP("O produto não possui variações cadastradas");
        }
    }
}
