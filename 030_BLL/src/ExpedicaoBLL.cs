/*
 * Manages dispatch records (Expedicao) tied to either a movement or a romaneio: starting one,
 * loading it with its items, counting items one at a time, restarting it, completing it in one
 * step and finalizing it. Every write of the header goes through save, which assigns a Guid,
 * validates, stamps DataAlteracao and inserts or updates depending on whether a row with that Ide
 * exists. When the config is in scheduled-delivery mode, quantity changes on an item are also
 * spread over the MovimentoProdutoEntrega schedules of the same movement, product and grade.
 * Counting spreads them as additions, while restarting and resetting spread them as subtractions.
 * The multi-step writes run inside DbHelper.instance transactions that roll back and rethrow on
 * any exception. The usual call order is iniciarExpedicao, then incrementarItem... once per
 * scanned product, then finalizarExpedicao or expedicaoRapida.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using ComercialEnumerators = Entity.Enumerators.ComercialEnumerators;
using MovimentoProdutoEncomendaEnumerators = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;

namespace BLL
{
    /// <summary>
    /// Holds no state: every member is static and each query builds its own ExpedicaoDAL.
    /// </summary>
    public class ExpedicaoBLL
    {
        /// <summary>
        /// Checks the required header fields in order, and the first failure throws ExceptionFP;
        /// when reached through save, the Ide check cannot fail because save generates the Guid
        /// first.
        /// </summary>
        public static void isValid(Expedicao expedicao)
        {
            if (expedicao.Ide.isEmpty())
                throw new ExceptionFP("Expedição sem Ide");

            // A zero Tipo means no TipoExpedicao (MOVIMENTO or ROMANEIO) was assigned.
            if (expedicao.Tipo.isZero())
                throw new ExceptionFP("Expedição sem tipo definido");

            if (expedicao.Relacionado__Ide.isEmpty())
                throw new ExceptionFP("Expedição sem relacionado definido");

            if (expedicao.FuncionarioResponsavel.Ide.isEmpty())
                throw new ExceptionFP("Expedição sem relacionado definido");
        }

        public static void validMovimentoSaidaForExpedicao(Movimento movimento, Romaneio romaneio)
        {
            // Throws only when both conditions hold: a romaneio with an Ide allows a dispatch for
            // any movement kind, and an exit movement is accepted without a romaneio.
            if (movimento.isNotSaida() && romaneio.Ide.isEmpty())
                throw new ExceptionFP("Só é possível fazer expedições de saída ou romaneio");
        }

        /// <summary>
        /// Returns true when no row has this Ide; the filter ignores Status, so a REMOVIDO row
        /// still counts as existing and save will update it instead of inserting.
        /// </summary>
        public static bool valNotExists(Expedicao expedicao)
        {
            var db = new DAL.ExpedicaoDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, expedicao.Ide)
            };

            return db.notExists();
        }

        public static void save(Expedicao expedicao)
        {
            // The Guid must exist before isValid and valNotExists run, since both depend on Ide.
            expedicao.Ide = expedicao.Ide.genGuidIfEmpty();

            isValid(expedicao);

            // Under the sync bridge login DataAlteracao is left as received, so the incoming
            // timestamp is what gets stored.
            if (!Login.get.IsSyncBridge)
                expedicao.DataAlteracao = DateTime.Now;

            var db = new DAL.ExpedicaoDAL();

            if (valNotExists(expedicao))
                db.insert(expedicao);
            else
                db.update(expedicao);
        }

        public static Expedicao get(Guid pk)
        {
            var db = new DAL.ExpedicaoDAL();
            // Soft-deleted records (Status REMOVIDO) are excluded, so a restarted dispatch is not
            // returned here.
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.REMOVIDO.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Finds the live dispatch of a movement or romaneio by Relacionado__Ide and fills
        /// FuncionarioResponsavel from the employee join; iniciarExpedicao treats an empty Ide on
        /// the result as "no dispatch yet".
        /// </summary>
        public static Expedicao getFullByRelacionadoIdeWithFuncionario(Guid ideRelacionado, ExpedicaoConfig config)
        {
            var db = new DAL.ExpedicaoDAL();
            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.FuncionarioCoreDR.allFields()}";
            db.where = $@"{SqlFilter.equal(() => db.tbl.Relacionado__Ide)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            // INNER join: a dispatch whose FuncionarioResponsavel__Ide has no matching employee
            // row is not returned.
            db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioCoreDR.TABLE_ALIAS, () => db.tbl.FuncionarioResponsavel__Ide, () => db.tbl.FuncionarioCoreDR.Ide, db.tbl.TABLE_ALIAS);
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Relacionado__Ide), System.Data.SqlDbType.UniqueIdentifier, ideRelacionado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.REMOVIDO.toInt())
            };

            return fillProdutosExpedicao(db.getJoin(), config);
        }

        public static Expedicao fillProdutosExpedicao(Expedicao expedicao, ExpedicaoConfig config)
        {
            // An entity without Ide (nothing found) is passed through untouched, with no item
            // query.
            if (expedicao.Ide.isNotEmpty())
            {
                expedicao.ProdutosExpedidos = ExpedicaoProdutoBLL.listByExpedicaoIdeJoinMovimentoProduto(expedicao.Ide);

                if (config.isModoEntregaProgramada())
                    foreach (var i in expedicao.ProdutosExpedidos)
                        i.configureForModeEntregaProgramada();
            }

            return expedicao;
        }

        /// <summary>
        /// Adds quantidadeExpedida to the item that matches the product and its selected grade, in
        /// memory and in the database. Products with no matching item are only reported through
        /// produtosForaDaLista when QtdeColetada is above zero; otherwise ExceptionFP is thrown.
        /// Zero or negative quantities are rejected before anything changes.
        /// </summary>
        public static Expedicao incrementarItemExpedicaoAndRetornarMovimentoAtualizadoTransaction(Expedicao expedicao, Produto produto, decimal quantidadeExpedida, ExpedicaoConfig config, Movimento movimento, out List<string> produtosForaDaLista)
        {
            produtosForaDaLista = new List<string>();

            if (quantidadeExpedida.isLessThanEqualToZero())
                throw new ExceptionFP("Insira uma quantidade válida");

            // The fallback new ExpedicaoProduto has an empty Ide, which is how the check below
            // detects a product that is not on the list.
            ExpedicaoProduto expedicaoProduto1 = expedicao.ProdutosExpedidos.Where(i => i.MovimentoProdutoRelacionado.Produto__Ide.Equals(produto.Ide) && i.MovimentoProdutoRelacionado.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide)).FirstOrDefault() ?? new ExpedicaoProduto();

            if (expedicaoProduto1.Ide.isNotEmpty())
            {
                // The in-memory total is raised before the transaction starts.
                expedicaoProduto1.QuantidadeExpedida += quantidadeExpedida;

                try
                {
                    DbHelper.instance.BeginTransaction();

                    ExpedicaoProdutoBLL.incrementaQtdeExpedida(expedicaoProduto1.Ide, quantidadeExpedida);

                    if (config.isModoEntregaProgramada())
                    {
                        var listAgendamentos = MovimentoProdutoEntregaBLL.listByExpedicaoInformarItem(movimento.Ide, produto.Ide, produto.SelectedGrade.Ide);

                        if (listAgendamentos.isNotEmpty())
                        {
                            // Spreads the counted quantity over the schedules in list order.
                            // Example: balances 3 and 5 with 4 counted; the first takes 3 (4-3 is
                            // still positive), then the second, being last, takes the remaining 1
                            // and the loop stops.
                            var saldoRestante = quantidadeExpedida;

                            foreach (var entrega in listAgendamentos)
                            {
                                // The last schedule always takes whatever is left, even when that
                                // exceeds its QtdeSaldoFinal; earlier schedules with zero balance
                                // are skipped.
                                var isLastItem = listAgendamentos.LastOrDefault().Equals(entrega);

                                if (isLastItem || entrega.QtdeSaldoFinal.isNotZero())
                                {
                                    var tmpQtde = (saldoRestante - entrega.QtdeSaldoFinal).isLessThanEqualToZero() || isLastItem ? saldoRestante : entrega.QtdeSaldoFinal;
                                    saldoRestante -= tmpQtde;

                                    MovimentoProdutoEntregaBLL.updateEntregaIncrementar(entrega.Ide, tmpQtde, false);

                                    if (saldoRestante.isLessThanEqualToZero())
                                        break;
                                }
                            }
                        }
                    }

                    DbHelper.instance.Commit();
                }
                catch
                {
                    // Rolls back the item increment and any schedule updates together, then
                    // rethrows the original exception.
                    DbHelper.instance.Rollback();

                    throw;
                }
            }
            else if (produto.QtdeColetada.isGreaterThanZero())
                produtosForaDaLista.Add(produto.Codigo);
            else
                throw new ExceptionFP("Produto não existe na lista de expedição");

            return expedicao;
        }

        /// <summary>
        /// Reuses the live dispatch of the movement, or failing that of the romaneio, and creates
        /// one only when none exists. The movement wins when both have an Ide. Only the movement
        /// branch links the result back through movimento.ExpedicaoRelacionada. With neither Ide
        /// set it throws.
        /// </summary>
        public static Expedicao iniciarExpedicao(Movimento movimento, Romaneio romaneio, ExpedicaoConfig config, Funcionario funcionarioResponsavel)
        {
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteRealizarExpedicao))
                throw new ExceptionFP("Usuário sem permissão para realizar expedições");

            Expedicao expedicao = new Expedicao();

            if (movimento.Ide.isNotEmpty())
            {
                expedicao = getFullByRelacionadoIdeWithFuncionario(movimento.Ide, config);

                // The empty entity returned by the lookup is filled in place; generating the Ide
                // here means save later keeps this Guid.
                if (expedicao.Ide.isEmpty())
                {
                    expedicao.Ide = expedicao.Ide.genGuidIfEmpty();
                    expedicao.FuncionarioResponsavel = funcionarioResponsavel;
                    expedicao.DataAlteracao = DateTime.Now;
                    expedicao.DataInicio = DateTime.Now;
                    expedicao.Relacionado__Ide = movimento.Ide;
                    expedicao.Status = Registro.Status.NORMAL.toInt();
                    expedicao.Tipo = ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators.TipoExpedicao.MOVIMENTO.toInt();
                    expedicao = iniciarExpedicaoDeMovimento(expedicao, movimento, config);
                }

                movimento.ExpedicaoRelacionada = expedicao;
            }
            else if (romaneio.Ide.isNotEmpty())
            {
                expedicao = getFullByRelacionadoIdeWithFuncionario(romaneio.Ide, config);

                if (expedicao.Ide.isEmpty())
                {
                    expedicao.Ide = expedicao.Ide.genGuidIfEmpty();
                    expedicao.FuncionarioResponsavel = funcionarioResponsavel;
                    expedicao.DataAlteracao = DateTime.Now;
                    expedicao.DataInicio = DateTime.Now;
                    expedicao.Relacionado__Ide = romaneio.Ide;
                    expedicao.Status = Registro.Status.NORMAL.toInt();
                    expedicao.Tipo = ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators.TipoExpedicao.ROMANEIO.toInt();
                    expedicao = iniciarExpedicaoDeRomaneio(expedicao, romaneio);
                }
            }
            else
                throw new ExceptionFP("Movimento ou romaneio não encontrado para expedição");

            return expedicao;
        }

        /// <summary>
        /// Saves the header first, then creates one saved ExpedicaoProduto per grouped movement
        /// line, so every item references a stored dispatch.
        /// </summary>
        public static Expedicao iniciarExpedicaoDeMovimento(Expedicao expedicao, Movimento movimento, ExpedicaoConfig config)
        {
            checkPermissaoAcessoTelaExpedicao();

            save(expedicao);

            List<Movimento_Produto> produtos;

            if (config.isModoEntregaProgramada())
            {
                // Both ENTREGA_IMEDIATA and RETIRADA_LOJA schedules are fetched, but only lines
                // with a RETIRADA_LOJA schedule are kept as items.
                var listEntregas = MovimentoProdutoEntregaBLL.list(movimento.Ide, new List<int>() { MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.ENTREGA_IMEDIATA.toInt(), MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.RETIRADA_LOJA.toInt() });
                var idesMovimentoProdutoMarcadosParaRetirada = listEntregas.Where(i => i.isRetiradaLoja()).Select(i => i.MovimentoProduto__Ide).ToList();

                produtos = movimento.ProdutosAgrupadosConferenciaEntrada();
                produtos = produtos.Where(i => idesMovimentoProdutoMarcadosParaRetirada.Contains(i.Ide)).ToList();

                foreach (var movProduto in produtos)
                    movProduto.Qtde = listEntregas.Where(i => i.Produto__Ide.Equals(movProduto.Produto__Ide) && i.ProdutoGrade__Ide.Equals(movProduto.ProdutoGrade__Ide)).Sum(i => i.QtdeSaldoFinal);
            }
            else
                produtos = movimento.ProdutosAgrupadosConferenciaEntrada();

            foreach (Movimento_Produto i in produtos)
                expedicao.ProdutosExpedidos.Add(ExpedicaoProdutoBLL.saveExpedicaoProduto(i, expedicao));

            return expedicao;
        }

        /// <summary>
        /// In scheduled-delivery mode this returns a trimmed copy holding only dispatched lines;
        /// otherwise it returns the caller's own movimento instance, not a copy.
        /// </summary>
        public static Movimento cloneMovimentoForPrintExpedicao(Expedicao expedicao, Movimento movimento, ExpedicaoConfig config)
        {
            if (config.isModoEntregaProgramada())
            {
                // Lines are matched by product and grade, so only dispatched grades stay in the
                // print copy.
                var ideExpedidos = expedicao.ProdutosExpedidos.Select(i => new { i.MovimentoProdutoRelacionado.Produto__Ide, i.MovimentoProdutoRelacionado.ProdutoGrade__Ide }).ToList();

                // Removing lines from a deep copy leaves the caller's movimento and its Produtos
                // list unchanged.
                var movimentoForPrint = Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(movimento);
                movimentoForPrint.Produtos.RemoveAll(i => !ideExpedidos.Any(e => e.Produto__Ide.Equals(i.Produto__Ide) && e.ProdutoGrade__Ide.Equals(i.ProdutoGrade__Ide)));

                return movimentoForPrint;
            }
            else
                return movimento;
        }

        /// <summary>
        /// Same order as the movement case: save the header, then one saved item per grouped
        /// romaneio product, with no scheduled-delivery filtering.
        /// </summary>
        public static Expedicao iniciarExpedicaoDeRomaneio(Expedicao expedicao, Romaneio romaneio)
        {
            checkPermissaoAcessoTelaExpedicao();

            save(expedicao);

            foreach (var produto in romaneio.produtosAgrupadosParaExpedicao())
                expedicao.ProdutosExpedidos.Add(ExpedicaoProdutoBLL.saveExpedicaoProduto(produto, expedicao));

            return expedicao;
        }

        /// <summary>
        /// Soft-deletes the dispatch and all its items so that the next iniciarExpedicao creates a
        /// fresh one. In scheduled-delivery mode it first subtracts each item's counted quantity
        /// from the schedules again. All of this runs in a single transaction.
        /// </summary>
        public static void reiniciarExpedicaoTransaction(Expedicao expedicao, ExpedicaoConfig config, Movimento movimento)
        {
            // The first check applies when the current user is the responsible employee and the
            // second when it is someone else; each case requires only its own permission.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteReiniciarExpedicao) && expedicao.FuncionarioResponsavel__Ide.Equals(Login.get.User.Ide))
                throw new ExceptionFP("Usuário sem permissão para reiniciar expedições");

            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteReiniciarExpedicaoDeOutroFuncionario) && !expedicao.FuncionarioResponsavel__Ide.Equals(Login.get.User.Ide))
                throw new ExceptionFP("Usuário sem permissão para reiniciar expedições iniciadas por outro funcionário");

            try
            {
                DbHelper.instance.BeginTransaction();

                expedicao.Status = Registro.Status.REMOVIDO.toInt();
                save(expedicao);

                foreach (var expProduto in expedicao.ProdutosExpedidos)
                {
                    expProduto.Status = Registro.Status.REMOVIDO.toInt();
                    ExpedicaoProdutoBLL.save(expProduto);

                    if (config.isModoEntregaProgramada())
                    {
                        var listAgendamentos = MovimentoProdutoEntregaBLL.listByExpedicaoInformarItem(movimento.Ide, expProduto.MovimentoProdutoRelacionado.Produto__Ide, expProduto.MovimentoProdutoRelacionado.ProdutoGrade__Ide);

                        if (listAgendamentos.isNotEmpty() && expProduto.QuantidadeExpedida.isNotZero())
                        {
                            // Returns the counted quantity by walking QtdeEntregue. Example: 4
                            // counted and delivered amounts 3 and 2; the first gets -3 and the
                            // last gets -1, and then the remainder is zero.
                            var qtdeRestante = expProduto.QuantidadeExpedida;

                            foreach (var entrega in listAgendamentos)
                            {
                                var isLastItem = listAgendamentos.LastOrDefault().Equals(entrega);

                                if (isLastItem || entrega.QtdeEntregue.isNotZero())
                                {
                                    var tmpQtde = ((qtdeRestante - entrega.QtdeEntregue).isLessThanEqualToZero() || isLastItem) && qtdeRestante.isNotZero() ? qtdeRestante : entrega.QtdeEntregue;
                                    qtdeRestante -= tmpQtde;

                                    // The amount is negated so the same increment call subtracts;
                                    // this path passes true as the last argument, where counting
                                    // passes false.
                                    MovimentoProdutoEntregaBLL.updateEntregaIncrementar(entrega.Ide, tmpQtde.toNegativeValue(), true);

                                    if (qtdeRestante.isLessThanEqualToZero())
                                        break;
                                }
                            }
                        }
                    }
                }

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Both failures tell the user to restart: there are no items, or some linked movement
        /// product was deleted or cancelled after the items were created.
        /// </summary>
        private static void validFinalizarExpedicao(Expedicao expedicao)
        {
            if (expedicao.ProdutosExpedidos.Count.isZero())
                throw new ExceptionFP("Não existem produtos na lista de expedição. Reinicie a expedição.");

            if (Movimento_ProdutoBLL.valExisteMovProdutosExcluidoOuCancelado(expedicao.ProdutosExpedidos.Select(i => i.MovimentoProduto__Ide).ToList()))
                throw new ExceptionFP("Movimento ou romaneio alterado após expedição. Reinicie a expedição.");
        }

        public static Expedicao finalizarExpedicao(Expedicao expedicao, Funcionario funcionarioResponsavel)
        {
            // The permission is consulted only for items whose Quantidade differs from
            // QuantidadeExpedida, so a dispatch with no differences finalizes without it.
            if (expedicao.ProdutosExpedidos.Any(i => !i.Quantidade.Equals(i.QuantidadeExpedida) && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFinalizarExpedicaoComDivergencias)))
                throw new ExceptionFP("Usuário sem permissão para finalizar expedições com divergência");

            validFinalizarExpedicao(expedicao);

            // Setting DataFim marks the dispatch as finalized, which verificaEsxpedicaoFinalizada
            // checks before any item reset.
            expedicao.DataFim = System.DateTime.Now;
            // The finishing employee replaces whoever started the dispatch.
            expedicao.FuncionarioResponsavel = funcionarioResponsavel;
            save(expedicao);

            return expedicao;
        }

        /// <summary>
        /// Marks every item as fully dispatched and records only the pending difference. The header
        /// is saved as finished before the item loop runs. Example: Quantidade 10 with 4 already
        /// counted adds 6 and sets QuantidadeExpedida to 10.
        /// </summary>
        public static Expedicao expedicaoRapida(Expedicao expedicao, Funcionario funcionarioResponsavel, Movimento movimento, ExpedicaoConfig config)
        {
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteRealizarExpedicaoRapida))
                throw new ExceptionFP("Usuário sem permissão para realizar expedição rápida");

            validFinalizarExpedicao(expedicao);

            setAndSaveForExpedicaoRapida(expedicao, funcionarioResponsavel);

            foreach (var item in expedicao.ProdutosExpedidos)
            {
                // When nothing has been counted yet, the full Quantidade is pending.
                var qdtePendente = item.QuantidadeExpedida.isGreaterThanZero() ? item.Quantidade - item.QuantidadeExpedida : item.Quantidade;
                item.QuantidadeExpedida = item.Quantidade;

                ExpedicaoProdutoBLL.incrementaQtdeExpedida(item.Ide, qdtePendente);

                if (config.isModoEntregaProgramada())
                {
                    var listAgendamentos = MovimentoProdutoEntregaBLL.listByExpedicaoInformarItem(movimento.Ide, item.MovimentoProdutoRelacionado.Produto__Ide, item.MovimentoProdutoRelacionado.ProdutoGrade__Ide);

                    if (listAgendamentos.isNotEmpty())
                    {
                        // Only the pending part that was added to the item above is spread here.
                        var saldoRestante = qdtePendente;

                        foreach (var entrega in listAgendamentos)
                        {
                            var isLastItem = listAgendamentos.LastOrDefault().Equals(entrega);

                            if (isLastItem || entrega.QtdeSaldoFinal.isNotZero())
                            {
                                // Example: balances 3 and 5 with 6 pending; the first schedule
                                // takes 3, and the last takes the remaining 3 because 3-5 is not
                                // positive.
                                var tmpQtde = (saldoRestante - entrega.QtdeSaldoFinal).isLessThanEqualToZero() ? saldoRestante : entrega.QtdeSaldoFinal;
                                saldoRestante -= tmpQtde;

                                MovimentoProdutoEntregaBLL.updateEntregaIncrementar(entrega.Ide, tmpQtde, false);

                                if (saldoRestante.isLessThanEqualToZero())
                                    break;
                            }
                        }
                    }
                }
            }

            return expedicao;
        }

        public static void setAndSaveForExpedicaoRapida(Expedicao expedicao, Funcionario funcionarioResponsavel)
        {
            // A DataInicio already set by iniciarExpedicao is kept; only a default date is
            // replaced with now.
            expedicao.DataInicio = expedicao.DataInicio.isDefaultDate() ? System.DateTime.Now : expedicao.DataInicio;
            expedicao.DataFim = System.DateTime.Now;
            expedicao.FuncionarioResponsavel = funcionarioResponsavel;
            save(expedicao);
        }

        public static void checkPermissaoAcessoTelaExpedicao()
        {
            // The bridge-mode check runs before the screen permission check.
            CommonBLL.verifBlockedByModoBridge();

            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAcessarTelaDeExpedicao))
                throw new ExceptionFP("Usuário sem permissão para realizar expedições");
        }

        /// <summary>
        /// Zeroes the counted quantity of one item, but only while the dispatch is not finalized.
        /// In scheduled-delivery mode it first subtracts that item's QuantidadeExpedida from the
        /// schedules by QtdeEntregue, in the same way as the restart. The whole operation runs in
        /// one transaction.
        /// </summary>
        public static Expedicao resetItemFromExpedicaoTransaction(Expedicao expedicao, ExpedicaoProduto expedicaoProduto, ExpedicaoConfig config, Movimento movimento)
        {
            verificaEsxpedicaoFinalizada(expedicao);

            try
            {
                DbHelper.instance.BeginTransaction();

                if (config.isModoEntregaProgramada())
                {
                    var listAgendamentos = MovimentoProdutoEntregaBLL.listByExpedicaoInformarItem(movimento.Ide, expedicaoProduto.MovimentoProdutoRelacionado.Produto__Ide, expedicaoProduto.MovimentoProdutoRelacionado.ProdutoGrade__Ide);

                    if (listAgendamentos.isNotEmpty())
                    {
                        // The amount returned comes from the expedicaoProduto argument, while the
                        // item that gets zeroed is the matching entry in
                        // expedicao.ProdutosExpedidos.
                        var qtdeRestante = expedicaoProduto.QuantidadeExpedida;

                        foreach (var entrega in listAgendamentos)
                        {
                            var isLastItem = listAgendamentos.LastOrDefault().Equals(entrega);

                            if (isLastItem || entrega.QtdeEntregue.isNotZero())
                            {
                                var tmpQtde = (qtdeRestante - entrega.QtdeEntregue).isLessThanEqualToZero() || isLastItem ?
                                    qtdeRestante :
                                    entrega.QtdeEntregue;
                                qtdeRestante -= tmpQtde;

                                MovimentoProdutoEntregaBLL.updateEntregaIncrementar(entrega.Ide, tmpQtde.toNegativeValue(), false);

                                if (qtdeRestante.isLessThanEqualToZero())
                                    break;
                            }
                        }
                    }
                }

                // An Ide that is not in the list makes FirstOrDefault return null and this access
                // throw, which rolls back the schedule changes made above.
                expedicao.ProdutosExpedidos.FirstOrDefault(i => i.Ide.Equals(expedicaoProduto.Ide)).QuantidadeExpedida = 0;
                ExpedicaoProdutoBLL.save(expedicao.ProdutosExpedidos.FirstOrDefault(i => i.Ide.Equals(expedicaoProduto.Ide)));

                DbHelper.instance.Commit();

                return expedicao;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void verificaEsxpedicaoFinalizada(Expedicao expedicao)
        {
            // A non-default DataFim is written by finalizarExpedicao and by
            // setAndSaveForExpedicaoRapida.
            if (expedicao.DataFim.isNotDefaultDate())
                throw new ExceptionFP("Expedição já finalizada");
        }

        public static void fillQtdeExpedidaParaImpressao(Movimento movimento, Expedicao expedicao)
        {
            // Matches by MovimentoProduto__Ide; a line with no dispatched item gets the
            // QuantidadeExpedida that a fresh ExpedicaoProduto holds.
            foreach (var movimentoProduto in movimento.ProdutosOnlyEntradaSaida)
                movimentoProduto.QtdeExpedida = (expedicao.ProdutosExpedidos.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(movimentoProduto.Ide)) ?? new ExpedicaoProduto()).QuantidadeExpedida;
        }
    }
}
