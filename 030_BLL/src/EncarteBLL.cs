/*
 * Validates, saves, soft-deletes, lists and activates Encarte records through EncarteDAL. Each
 * query is built on a fresh DAL instance by setting its where, select, join and orderby strings
 * plus a matching param list. Write operations check a permission, open a transaction on the
 * shared DbHelper.instance, call save, then commit, or roll back and rethrow. Activation and
 * deactivation push the Encarte's product prices through ProdutoPrecoBLL, and saving an active
 * Encarte diffs its old and new product lists so prices follow the edits. validEncartesAtivos
 * keeps one in-period active Encarte per price table and deactivates expired ones that share it.
 */
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Util.Collections;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Util.Enumerators.Registro;
using SqlRecords = DALCore.Databases.SqlRecords;

namespace BLL
{
    public class EncarteBLL
    {
        /// <summary>
        /// Checks run in a fixed order and the first failure throws, so its message is the one the
        /// user sees. Only active products count: a list whose items are all inactive fails as
        /// empty, and any active product priced at zero or below, for example 0.00, is rejected.
        /// The Periodo check runs last.
        /// </summary>
        public static void isValid(Encarte obj)
        {
            PermissionValidatorBLL.valPermissao(Tela.Encarte, TipoPermissionEnumerator.Gravar);

            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (obj.Descricao.isEmpty())
                throw new ExceptionFP("Descrição é obrigatório");

            if (obj.TabelaPreco.Ide.isEmpty())
                throw new ExceptionFP("Tabela de preço é obrigatória.");

            if (obj.ProdutosOnlyAtivos.isEmpty())
                throw new ExceptionFP("Este encarte não possui produtos cadastrados. Por favor, insira pelo menos um produto.");

            if (obj.ProdutosOnlyAtivos.Exists(i => i.PrecoEncarte.isLessThanEqualToZero()))
                throw new ExceptionFP("Não é possível utilizar produto com valor zerado.");

            obj.Periodo.isValid();
        }

        /// <summary>
        /// Returns true when no row has this Ide. Status is not filtered, so soft-deleted rows
        /// still count as existing.
        /// </summary>
        public static bool valNotExists(Encarte obj)
        {
            var db = new EncarteDAL();
            db.where = "(" + SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));

            return db.notExists();
        }

        public static void save(Encarte obj)
        {
            // The key is generated before anything else so that saveTransaction can copy obj.Ide
            // into each product's Encarte__Ide after this call.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // In sync-bridge mode the timestamps, the SaveWeb flag and isValid are all skipped,
            // and the object is stored as received.
            if (Login.get.isNotSyncBridge())
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;

                // DataCriacao is set only while it still holds the default date, so it keeps the
                // first save's time.
                if (obj.DataCriacao.isDefaultDate())
                    obj.DataCriacao = DateTime.Now;

                isValid(obj);
            }

            var db = new EncarteDAL();

            db.save(obj);
        }

        public static void saveTransaction(Encarte obj)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Encarte, TipoPermissionEnumerator.Gravar);

                // The original products are read before anything is written, because after save
                // listByEncarte would return the new rows. A null value means the record is new or
                // inactive, and the price diff is skipped.
                List<ProdutoEncarte> produtosOriginais = null;

                if (obj.Ide.isNotEmpty() && obj.Ativo)
                    produtosOriginais = ProdutoEncarteBLL.listByEncarte(obj.Ide);

                // validEncartesAtivos may deactivate other Encartes, each in its own transaction.
                // It runs before this transaction begins.
                if (obj.Ativo)
                    validEncartesAtivos(obj);

                DbHelper.instance.BeginTransaction();

                save(obj);

                foreach (var produto in obj.ProdutosEncarte)
                {
                    // Links every product to the Encarte's key, which may have been generated
                    // inside save just above.
                    produto.Encarte__Ide = obj.Ide;

                    ProdutoEncarteBLL.save(produto);
                }

                // The price diff runs inside the same transaction, so a failure there also undoes
                // the Encarte and product saves.
                if (produtosOriginais != null)
                    updateEncarteAtivo(obj, produtosOriginais, obj.ProdutosEncarte);

                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Encarte.logGravou(obj.Ide.ToString()), Tela.Encarte);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();

                throw;
            }
        }

        /// <summary>
        /// This is a soft delete: the Status is set to APAGADO and the row is kept. Because save
        /// runs isValid outside sync-bridge mode, deleting also needs Gravar permission and a
        /// record that still passes validation.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Encarte, TipoPermissionEnumerator.Apagar);

                Encarte obj = getEncarteWithProdutos(pk);

                DbHelper.instance.BeginTransaction();

                obj.Status = Status.APAGADO.toInt(); // apaga

                save(obj);

                DbHelper.instance.Commit();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Encarte.logApagou(pk.ToString()), Tela.Encarte);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();

                throw;
            }
        }

        public static Encarte get(Guid pk)
        {
            var db = new EncarteDAL();
            // Rows whose Status is APAGADO are excluded, so a deleted or missing key does not
            // return a live record.
            db.where = SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + @" AND 
                          " + SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);

            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk));
            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.APAGADO.toInt()));

            return db.get();
        }

        public static Encarte getEncarteWithProdutos(Guid pk)
        {
            Encarte encarte = get(pk);

            // Products are loaded only when get found a record, so for an unknown key the object
            // from get is returned without products.
            if (encarte.Ide.isNotEmpty())
            {
                encarte.Produtos = ProdutoEncarteBLL.listProdutoByEncarte(encarte);
                encarte.ProdutosEncarte = ProdutoEncarteBLL.listByEncarte(encarte.Ide);
            }

            return encarte;
        }

        public static List<Encarte> list(DateRangeVr periodo, string searchCriteria, string order_by, int skip, int take)
        {
            var db = new EncarteDAL();

            db.select = db.tbl.allFields() + @",
                           " + SqlRecords.SqlField.get(() => db.tbl.TabelaPrecoDR.Nome);

            db.join = SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.EQUAL, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);

            db.where = SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.orderby = order_by.isNotEmpty() ? order_by : SqlRecords.SqlOrderBy.ascending(() => db.tbl.Descricao) ?? "";

            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.APAGADO.toInt()));

            // periodo
            if (periodo.isValidDates())
            {
                // This is an overlap test between the filter range and the Encarte's dates.
                // DataFinal is compared with StartDate and DataInicial with EndDate. For example,
                // a filter of the 10th to the 20th keeps an Encarte running from the 18th to the
                // 25th, because 25 ≥ 10 and 18 ≤ 20. Only the date parts are compared.
                db.where += " AND " + SqlRecords.SqlFilter.greaterEqualOnlyDate(() => db.tbl.DataFinal)
                         + " AND " + SqlRecords.SqlFilter.lessEqualOnlyDate(() => db.tbl.DataInicial);
                    

                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.DataFinal), System.Data.SqlDbType.DateTime, periodo.StartDate.Date));
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.DataInicial), System.Data.SqlDbType.DateTime, periodo.EndDate.Date));
            }

            if (searchCriteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-term matching. For example, "*abc*def" is
                // upper-cased, its first character is dropped, and it is split into ["ABC","DEF"]
                // for likeAll. Any other text becomes a prefix match, as in "abc%".
                if (searchCriteria.StartsWith("*"))
                {
                    var searchCriterios = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND " + SqlRecords.SqlFilter.likeAll(() => db.tbl.Descricao, searchCriterios, true);
                }
                else
                {
                    db.where += " AND " + SqlRecords.SqlFilter.like(() => db.tbl.Descricao);
                    db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Descricao), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            // skip and take give paging over the filtered, ordered rows.
            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinEncarteView, db.tbl.fillJoinEncarteView);
        }

        /// <summary>
        /// Maps the sort names used by callers to qualified columns. Any other name is returned
        /// unchanged and is used as given.
        /// </summary>
        public static string getCustomOrderBy(string field)
        {
            var db = new EncarteDAL();

            if (field.Equals("Descricao"))
                return SqlRecords.SqlField.tableAndField(() => db.tbl.Descricao);

            else if (field.Equals("Periodo.StartDate"))
                return SqlRecords.SqlField.tableAndField(() => db.tbl.DataInicial);

            else if (field.Equals("Periodo.EndDate"))
                return SqlRecords.SqlField.tableAndField(() => db.tbl.DataFinal);

            return field;
        }

        public static int getNextSequencia()
        {
            // Returns 0 when not running as sync bridge but ModoBridge is on.
            if (Login.get.isNotSyncBridge() && Login.get.ModoBridge)
                return 0;

            EncarteDAL db = new EncarteDAL();
            db.where = "(" + SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.field = SqlRecords.SqlField.tableAndField(() => db.tbl.Descricao) ?? "";
            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.APAGADO.toInt()));

            // Adds one to what getLast returns for non-deleted rows on Descricao, so 41 yields 42.
            return db.getLast() + 1;
        }

        /// <summary>
        /// Changes the Encarte passed in and returns that same object. Produtos is always reloaded,
        /// and ProdutosEncarte is reloaded only when incluirProdutos is set.
        /// </summary>
        public static Encarte fillEncarteCompleto(Encarte encarte, bool incluirProdutos = false)
        {
            if (incluirProdutos)
                encarte.ProdutosEncarte = ProdutoEncarteBLL.listByEncarte(encarte.Ide);

            encarte.Produtos = ProdutoEncarteBLL.listProdutoByEncarte(encarte);

            return encarte;
        }

        /// <summary>
        /// Returns every non-deleted Encarte whose Ativo flag is set, regardless of period or price
        /// table.
        /// </summary>
        public static List<Encarte> listEncarteAtivo()
        {
            var db = new EncarteDAL();
            db.where = SqlRecords.SqlFilter.equal(() => db.tbl.Ativo) + @" AND 
                          " + SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);

            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Ativo), System.Data.SqlDbType.Bit, true));
            db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.APAGADO.toInt()));

            return db.list();
        }

        /// <summary>
        /// Ativa preço de encarte na loja.
        /// </summary>
        public static void ativarEncarteTransaction(Encarte encarte)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.AtivarDesativarEncarte, TipoPermissionEnumerator.Permitir);
                // An unsaved Encarte is rejected before any data is loaded. The product list is
                // then refreshed from the database, so edits that were not saved are ignored.
                isValidAtivarEncarte(encarte);

                fillEncarteCompleto(encarte, true);
                validEncartesAtivos(encarte);

                DbHelper.instance.BeginTransaction();

                // Prices are applied before Ativo is set and saved, so both happen in one
                // transaction or not at all. save also re-runs isValid, which needs Gravar
                // permission.
                ProdutoPrecoBLL.ativarEncarte(encarte);

                encarte.Ativo = true;
                save(encarte);

                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Encarte.logGravou("Ativou: " + encarte.Ide.ToString()), Tela.Encarte);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Desativa o preço do encarte na loja. 
        /// </summary>
        public static void desativarEncarteTransaction(Encarte encarte)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.AtivarDesativarEncarte, TipoPermissionEnumerator.Permitir);
                // Unlike activation, there is no Ide check and no conflict check here. This method
                // is also called from validEncartesAtivos to switch off expired Encartes.
                fillEncarteCompleto(encarte, true);

                DbHelper.instance.BeginTransaction();

                ProdutoPrecoBLL.desativarEncarte(encarte);

                encarte.Ativo = false;
                save(encarte);

                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Encarte.logGravou("Desativou: " + encarte.Ide.ToString()), Tela.Encarte);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Realiza as alterações no preço do produto investigando o produto e os preços, pois o encarte esta ativo.
        /// </summary>
        public static void updateEncarteAtivo(Encarte encarte, List<ProdutoEncarte> produtosOriginais, List<ProdutoEncarte> produtosSave)
        {
            // Deleted items are dropped from both lists, and products are then matched by
            // Produto__Ide rather than by row. For example, originals {A:5, B:7} and new {B:8,
            // C:3} give inserted C, removed A, and price-changed B.
            produtosOriginais = produtosOriginais.Where(i => i.Status.isNotApagado()).ToList();
            produtosSave = produtosSave.Where(i => i.Status.isNotApagado()).ToList();

            var produtosInseridos = produtosSave.Where(i => produtosOriginais.All(j => j.Produto__Ide.isNotEquals(i.Produto__Ide)) && i.Status.isNotApagado()).ToList();
            var produtosRemovidos = produtosOriginais.Where(i => produtosSave.All(j => j.Produto__Ide.isNotEquals(i.Produto__Ide)) && i.Status.isNotApagado()).ToList();
            var produtosSalvos = produtosSave.Where(atual => produtosOriginais.Any(original => 
                                                            original.Produto__Ide.Equals(atual.Produto__Ide) &&
                                                            original.PrecoEncarte.isNotEquals(atual.PrecoEncarte))).ToList();

            if (produtosInseridos.isNotEmpty())
                ProdutoPrecoBLL.ativarProdutosEncarteAtivo(encarte, produtosInseridos);

            if (produtosRemovidos.isNotEmpty())
                ProdutoPrecoBLL.desativarProdutosEncarteAtivo(encarte, produtosRemovidos);

            if (produtosSalvos.isNotEmpty())
                ProdutoPrecoBLL.atualizarProdutosEncarteAtivo(encarte, produtosSalvos);

            // This log is written in addition to the one saveTransaction writes, in the same
            // transaction.
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Encarte.logGravou("Alterou: " + encarte.Ide.ToString()), Tela.Encarte);
        }

        /// <summary>
        /// For each item in Produtos whose product is found, Preco is set from the given price
        /// table. Nothing here saves the items.
        /// </summary>
        public static void atualizarPrecoEncarteByTabelaPreco(Encarte encarte, TabelaPreco tabelaPreco)
        {
            foreach (var produtoEncarte in encarte.Produtos)
            {
                var produto = ProdutoBLL.get(produtoEncarte.Produto__Ide);

                if (produto.Ide.isNotEmpty())
                    produtoEncarte.Preco = ProdutoPrecoBLL.get(produto.Ide, tabelaPreco.Ide).Preco;
            }
        }

        private static void isValidAtivarEncarte(Encarte encarte)
        {
            if (encarte.Ide.isEmpty())
                throw new ExceptionFP("Salve o encarte antes para realizar essa operação.");
        }

        /// <summary>
        /// Only other active Encartes with the same TabelaPreco__Ide are considered. If one has
        /// valid dates and its period contains the current time, an error is thrown. If its period
        /// does not contain the current time, it is deactivated. The period of the Encarte being
        /// checked is not examined.
        /// </summary>
        private static void validEncartesAtivos(Encarte encarte)
        {
            var encartesAtivo = listEncarteAtivo();
            foreach (var encarteAtivo in encartesAtivo)
            {
                if (encarteAtivo.Ide.isNotEmpty() && encarteAtivo.Periodo.isValidDates() && isPeriodoValidoForAtivo(encarteAtivo)
                    && encarteAtivo.Ide.isNotEquals(encarte.Ide) 
                    && encarteAtivo.TabelaPreco__Ide.Equals(encarte.TabelaPreco__Ide))
                    throw new ExceptionFP($"Já existe um encarte ativo com a tabela {encarte.TabelaPreco.Nome}.");

                if (encarteAtivo.Ide.isNotEmpty() && !isPeriodoValidoForAtivo(encarteAtivo) && encarteAtivo.Ide.isNotEquals(encarte.Ide) && encarteAtivo.TabelaPreco__Ide.Equals(encarte.TabelaPreco__Ide))
                    desativarEncarteTransaction(encarteAtivo);
            }
        }

        /// <summary>
        /// Compares with the current clock time, so the same Encarte can pass or fail depending on
        /// when this runs.
        /// </summary>
        private static bool isPeriodoValidoForAtivo(Encarte encarte) => encarte.Periodo.contains(DateTime.Now);
    }
}
