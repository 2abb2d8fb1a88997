/*
 * Manages scheduled price changes for products in price tables. Schedules are validated and saved,
 * listed together with their product, movement, price table and product price, applied to current
 * prices and then deleted, or cancelled. Applying prices immediately and creating schedules each
 * run inside a DbHelper transaction, which is rolled back and the exception rethrown on any
 * failure, while CommonVr's splash screen shows progress line by line. A base-table price is saved
 * through createAndSaveProdutoPrecoForReajuste before the calculated tables derived from that base
 * are recomputed from it. Each query sets select, join, where, parameters and ordering on a new
 * Produto_RemarcaPrecoDAL.
 */
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.ProdutoPrecoViewModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class Produto_RemarcaPrecoBLL
    {
        private static Produtos_RemarcaPrecoRepository db = new Produtos_RemarcaPrecoRepository();

        /// <summary>
        /// Guards a schedule before it is persisted. The checks run in order and the first failure
        /// throws ExceptionFP: missing product, missing price table, a calculated table (its price
        /// is derived from a base table, so it cannot be scheduled), then an unset date.
        /// </summary>
        public static void valid(Produto_RemarcaPreco obj)
        {
            if (obj.Produto.Ide.isEmpty())
                throw new ExceptionFP("Produto não encontrado");
            if (obj.Tabela_Preco.Ide.isEmpty())
                throw new ExceptionFP("Tabela de preço não relacionada a remarcação");
            if (obj.Tabela_Preco.isTabelaCalculada())
                throw new ExceptionFP("Não permitimos o agendamento de preço de tabela calculada");

            if (obj.Data.isDefaultDate())
                throw new ExceptionFP("Data inválida.");

        }

        /// <summary>
        /// The key is generated before validation, so a new record reaches the DAL with an Ide
        /// already set.
        /// </summary>
        public static void save(Produto_RemarcaPreco produtoRemarcacaoPreco)
        {
            produtoRemarcacaoPreco.Ide = produtoRemarcacaoPreco.Ide.genGuidIfEmpty();

            valid(produtoRemarcacaoPreco);
            new Produto_RemarcaPrecoDAL().save(produtoRemarcacaoPreco);
        }

        /// <summary>
        /// Moves every schedule from one product key to another by updating only the Produto__Ide
        /// column.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Produto_RemarcaPrecoDAL();

            // The SET target and the WHERE filter use the same column. The "old" suffix gives the
            // filter its own parameter name, so ideNovo feeds the SET and ideAntigo feeds the
            // WHERE without the two clashing.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" +
                SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") +
            ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Ide),      System.Data.SqlDbType.UniqueIdentifier,       ideNovo),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Ide,"old"),System.Data.SqlDbType.UniqueIdentifier,       ideAntigo),
            };

            db.updateField();
        }

        /// <summary>
        /// Loads schedules with their related rows for applying them. With both arguments left at
        /// their defaults no optional filter is added. When idesRemarcacoes is non-null it limits
        /// the result to those keys, and a funcionarioIde that passes isNotEmpty limits it to that
        /// employee's schedules.
        /// </summary>
        public static List<Produto_RemarcaPreco> list(List<Guid> idesRemarcacoes = null, Guid funcionarioIde = new Guid())
        {
            var db = new Produto_RemarcaPrecoDAL();

            // The related product's fields get the "Relacionado" alias because ProdutoDR is
            // already in the select. Without the alias the two sets of product columns would
            // collide.
            db.select = db.tbl.allFields() + ", " +
                        db.tbl.ProdutoDR.allFields() + ", " +
                        db.tbl.MovimentoDR.allFields() + ", " +
                        db.tbl.TabelaPrecoDR.allFields() + ", " +
                        db.tbl.ProdutoPrecoDR.allFields() + ", " +
                        db.tbl.ProdutoRelacionadoDR.allFields("Relacionado");
            // The four INNER joins drop any schedule whose product, movement, price table or
            // product price row is missing. Only the related product is optional, through the LEFT
            // join.
            db.join =  SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Codigo,        () => db.tbl.ProdutoDR.Codigo,            db.tbl.TABLE_ALIAS) + "\r\n" +
                       SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide,         () => db.tbl.MovimentoDR.Ide) + "\r\n" +
                       SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.Tabela_Preco__Ide,   () => db.tbl.TabelaPrecoDR.Ide) + "\r\n" +
                       SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Produto_Preco__Ide,  () => db.tbl.ProdutoPrecoDR.Ide) + "\r\n" +
                       SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoRelacionadoDR.TABLE_ALIAS , () => db.tbl.ProdutoDR.Relacionado_Ide,  () => db.tbl.ProdutoRelacionadoDR.Relacionado_Ide,"",null,"Relacionado") +" \r\n" +
                       $" AND {SqlFilter.notEqual(()=> db.tbl.ProdutoRelacionadoDR.Relacionado_Ide,"Relacionado")}";

            // Keeps only rows where both the product price and the product have a Status different
            // from Registro.Status.NENHUM. The parameters bind NENHUM as an int.
            db.where =  $"{SqlFilter.notEqual(()=> db.tbl.ProdutoDR.ProdutoPrecoDR.Status)} AND\r\n" +
                $" {SqlFilter.notEqual(()=> db.tbl.ProdutoDR.Status)} ";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.ProdutoPrecoDR.Status)          ,System.Data.SqlDbType.Int,(int)Registro.Status.NENHUM),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.Status)          ,System.Data.SqlDbType.Int,(int)Registro.Status.NENHUM),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoRelacionadoDR.Relacionado_Ide,"Relacionado"),System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
            };

            if (idesRemarcacoes != null)
                db.where += $" AND {SqlFilter.inForGuid(()=> db.tbl.Ide, idesRemarcacoes)}";

            if (funcionarioIde.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(()=> db.tbl.Funcionario__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, funcionarioIde));
            }
                
            // Newest schedules come first, and schedules with the same date are ordered by the
            // movement's Sequencia, also descending.
            db.orderby = $"{SqlOrderBy.descending(()=> db.tbl.Data)}, {SqlOrderBy.descending(()=> db.tbl.MovimentoDR.Sequencia)}";

            return db.listJoinReajuste();
        }

        public static void del(List<Guid> remarcacoesAgendadasIdes)
        {
            // An empty list returns before any DAL is created, so nothing is deleted.
            if (remarcacoesAgendadasIdes.isEmpty()) return;
            var db = new Produto_RemarcaPrecoDAL();
            // The filter is an IN over the given keys. When the builder returns null, the where
            // clause becomes an empty string.
            db.where = SqlFilter.inForGuidOnlyField(()=> db.tbl.Ide,remarcacoesAgendadasIdes) ?? "";
            db.del();
        }

        /// <summary>
        /// Changes the passed ProdutoPreco in place: the pending PrecoNovo becomes the current
        /// Preco, stamped with the current time and linked to the product's code and Ide, and then
        /// the price is saved. Callers must set PrecoNovo first. Anything holding this object
        /// afterwards sees the new Preco.
        /// </summary>
        public static void createAndSaveProdutoPrecoForReajuste(ProdutoPreco produtoPrecoAlterar, Produto produto)
        {
            produtoPrecoAlterar.Preco            = produtoPrecoAlterar.PrecoNovo;
            produtoPrecoAlterar.DataAlteracao    = DateTime.Now;
            produtoPrecoAlterar.Produto__Codigo  = produto.Codigo; 
            produtoPrecoAlterar.Produto__Ide     = produto.Ide;
            ProdutoPrecoBLL.save(produtoPrecoAlterar, produto); 
        }

        /// <summary>
        /// Applies the prices of entry-movement lines immediately, in one transaction. Answering No
        /// to the cost warning throws, and the catch rolls back every line already saved, including
        /// earlier items.
        /// </summary>
        public static void reajustarPrecosNowByEntradaTransaction(List<Movimento_Produto> movimentoProdutoParaRemarcar, bool naoReajustarCasoMarkupZero)
        {
            int     contador = 0 ;
            int     count    = movimentoProdutoParaRemarcar.Count;

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                // Collects the distinct price-table keys across all lines, using GroupBy to
                // deduplicate, and loads once every calculated table based on any of them. This
                // happens inside the transaction.
                List<TabelaPreco> tabelasCalculadas = TabelaPrecoBLL.listTabelaCalculadaByTabelaBase(movimentoProdutoParaRemarcar.SelectMany(i=> i.Produto__Precos.Select(j=> j.TabelaPreco__Ide)).GroupBy(i=> i, i=> i).Select(i=> i.Key).ToList());

                foreach (var item in movimentoProdutoParaRemarcar)
                {
                    contador++;
                    CommonVr.setSplashScreenState($"Alterando linha {contador}/{count} item {item.Produto.getCodigo_PadraoFilial}");

                    remarcarProdutoPreco(item.Produto__Precos, item.Produto, tabelasCalculadas, naoReajustarCasoMarkupZero);
                    // Runs after remarcarProdutoPreco, so for saved prices Preco already holds the
                    // new value. With the flag on, prices whose old and new margins are both zero
                    // were not saved and are also skipped here.
                    foreach (var produtoPrecos in naoReajustarCasoMarkupZero ? item.Produto__Precos.Where(i=> !(i.MargemNovo.isZero() && i.Margem.isZero())) : item.Produto__Precos)
                    {
                        // Warns when the new cost is not below the selling price. For example,
                        // Custo_Novo 10.00 against Preco 9.50 or 10.00 prompts, while 9.99 against
                        // 10.00 does not.
                        if(item.Custo_Novo >= produtoPrecos.Preco)
                        {
                            // The splash is hidden so the message box can be seen, and the same
                            // progress text is restored if the user continues.
                            CommonVr.hideSplashScreen();
                            if (MessageBox.Show($"O preço de custo é maior ou igual ao preço de venda para o produto {item.Produto.Nome} tabela {produtoPrecos.TabelaPreco.Nome}. Deseja continuar?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.No))
                                throw new ExceptionFP("Reajuste de preço cancelado.");
                            CommonVr.setSplashScreenState($"Alterando linha {contador}/{count} item {item.Produto.getCodigo_PadraoFilial}");
                        } 
                    }
                        
                }
                        

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }

            // Reached only after a successful commit. On the No path the splash was already hidden
            // before the prompt.
            CommonVr.hideSplashScreen();
        }

        /// <summary>
        /// Applies the pending PrecoNovo of each product's prices immediately. The emptiness and
        /// permission checks run before the transaction begins.
        /// </summary>
        public static void reajustarPrecosNowTransaction(List<Produto> produtos, bool reajustaPrecoCusto, List<TabelaPreco> tabelasCalculadas)
        {
            CommonVr.setSplashScreenState("Reajustando preços...");

            int contador = 0;
            int count    = produtos.Count;

            try
            {
                isValidRemarcarReajustarPreco(produtos);

                DALCore.Databases.DbHelper.instance.BeginTransaction();

                foreach (var item in produtos)
                {
                    contador++;

                    CommonVr.setSplashScreenState($"Alterando linha {contador}/{count} item {item.getCodigo_PadraoFilial}");

                    List<ProdutoPreco>                      produtoPrecos               = item.PrecosParaRemarcar();
                    // The cost price is applied only when asked for and when its value actually
                    // changes.
                    if(reajustaPrecoCusto && item.Custo.Preco.isNotEquals(item.Custo.PrecoNovo))
                        produtoPrecos.Add(item.Custo);
                    // Narrows the calculated tables to those whose base table is among the prices
                    // being changed for this product. For example, changing only table A leaves a
                    // calculated table based on B untouched.
                    List<Guid>                              ideTabelasBaseAlteradas     = produtoPrecos.Select(i=> i.TabelaPreco.Ide).ToList();
                    List<TabelaPreco>                       tabelasCalculadasAlteradas  = tabelasCalculadas.Where(i=> ideTabelasBaseAlteradas.Contains(i.TabelaBase__Ide)).ToList();
                    remarcarProdutoPreco(produtoPrecos, item, tabelasCalculadasAlteradas);
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }

            CommonVr.hideSplashScreen();
        }

        /// <summary>
        /// Saves each price and then recomputes the dependent calculated tables from it. The
        /// base-price model is loaded once per product, and only when there are calculated tables
        /// to recompute.
        /// </summary>
        public static void remarcarProdutoPreco(List<ProdutoPreco> produtoPrecos, Produto produto, List<TabelaPreco> tabelasCalculadas, bool naoReajustarPrecoCasoMarkupZero = false)
        {
            List<RecalcularTabelaCalculadaViewModel> model = new List<RecalcularTabelaCalculadaViewModel>();

            if (tabelasCalculadas.Any())
                model = ProdutoPrecoBLL.listProdutoPrecoBaseForRecalcularTabelaCalculada(tabelasCalculadas.Select(i => i.Ide).ToList(), produto.Ide);

            foreach (ProdutoPreco item in produtoPrecos)
            {
                // All three conditions must hold for the skip. With the flag at its default of
                // false, a price with zero margins is still saved.
                if(item.MargemNovo.isZero() &&  naoReajustarPrecoCasoMarkupZero && item.Margem.isZero())
                    continue;

                createAndSaveProdutoPrecoForReajuste(item, produto);
                ProdutoPrecoBLL.reajustarPrecosTabelasCalculadasByProdutoPrecoBase(tabelasCalculadas, model, item, produto.Preco_Decimal);
            }
        }

        /// <summary>
        /// Applies every schedule returned by list for the employee, then removes them. An employee
        /// key that fails isNotEmpty applies every schedule list returns.
        /// </summary>
        public static void reajusteAllTransaction(Guid funcionarioIde)
        {
            CommonVr.setSplashScreenState("Reajustando preços...");

            List<Produto_RemarcaPreco> produtosPrecoParaRemarcar = list(funcionarioIde: funcionarioIde);

            reajustePrecosAgendadosTransaction(produtosPrecoParaRemarcar);
        }

        /// <summary>
        /// Applies only the selected schedules. The keys become an IN filter in list.
        /// </summary>
        public static void reajusteSelecionadosTransaction(List<Guid> listIde)
        {
            CommonVr.setSplashScreenState("Reajustando preços...");

            List<Produto_RemarcaPreco> produtosPrecoParaRemarcar = list(idesRemarcacoes :listIde);

            reajustePrecosAgendadosTransaction(produtosPrecoParaRemarcar);
        }

        /// <summary>
        /// Applies schedules and then deletes them in the same transaction, so either both the new
        /// prices and the removal of the applied schedules commit, or neither does.
        /// </summary>
        private static void reajustePrecosAgendadosTransaction(List<Produto_RemarcaPreco> produtosPrecoParaRemarcar)
        {
            // Calculated tables are looked up by the distinct price tables of the schedules. This
            // lookup runs before the transaction and outside the try, so a failure here triggers
            // no rollback.
            List<TabelaPreco> tabelasCalculadas = TabelaPrecoBLL.listTabelaCalculadaByTabelaBase(produtosPrecoParaRemarcar.GroupBy(i=> i.Tabela_Preco.Ide).Select(i=> i.Key).ToList());

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                int contador = 0;
                int count    = produtosPrecoParaRemarcar.Count();

                foreach (var item in produtosPrecoParaRemarcar)
                {
                    contador++;

                    CommonVr.setSplashScreenState($"Alterando linha {contador}/{count} item {item.Produto.getCodigo_PadraoFilial}");

                    // The stored schedule price is copied into PrecoNovo because
                    // createAndSaveProdutoPrecoForReajuste promotes PrecoNovo to Preco.
                    item.Produto_Preco.PrecoNovo = item.Preco_Novo;
                    createAndSaveProdutoPrecoForReajuste(item.Produto_Preco, item.Produto);

                    if (tabelasCalculadas.Any())
                    {
                        // The base-price model is reloaded for each schedule because it is keyed
                        // by that schedule's product.
                        List<RecalcularTabelaCalculadaViewModel> model = ProdutoPrecoBLL.listProdutoPrecoBaseForRecalcularTabelaCalculada(tabelasCalculadas.Select(i => i.Ide).ToList(), item.Produto.Ide);
                        ProdutoPrecoBLL.reajustarPrecosTabelasCalculadasByProdutoPrecoBase(tabelasCalculadas, model, item.Produto_Preco, item.Produto.Preco_Decimal);
                    }
                }

                // Deleting by the processed keys keeps any schedule that was not part of this
                // batch.
                del(produtosPrecoParaRemarcar.Select(i => i.Ide).ToList());

                DALCore.Databases.DbHelper.instance.Commit();

                CommonVr.hideSplashScreen();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                CommonVr.hideSplashScreen();
                throw;
            }
        }

        /// <summary>
        /// Prepares a movement's entry and exit lines for a price adjustment without saving
        /// anything. It sets each line's current and new cost according to tipoCusto, then pushes
        /// the new cost into every price of the product.
        /// </summary>
        public static void fillMovForReajustePreco(Movimento obj, ProdutoPreco.TIPO_CUSTO tipoCusto, bool ignorarDescontoCusto = false, bool adicionarDifalAntecipacaoIcmsCusto = false)
        {
            foreach (var item in obj.ProdutosOnlyEntradaSaida)
            {
                Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                item.Ignorar_Desconto_Custo             = ignorarDescontoCusto;
                item.AdicionarDifalAntecipacaoIcmsCusto = adicionarDifalAntecipacaoIcmsCusto;

                // For ULTIMA_COMPRA the current cost is the product's Custo1 and the new cost is
                // the line's final unit value. For CUSTO_MEDIO the line's final unit value becomes
                // the current cost and the new cost is the computed average. Any other type leaves
                // both values as they were.
                if (tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.ULTIMA_COMPRA))
                {
                    item.Custo_Atual = item.Produto.Custo1;
                    item.Custo_Novo  = item.getValor_Unit_Final(ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);
                }
                else if (tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.CUSTO_MEDIO))
                {
                    item.Custo_Atual = item.getValor_Unit_Final(ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);
                    item.Custo_Novo  = ProdutoBLL.calcCustoMedio(item.Produto, item.Qtde, item.Valor_Final_Unitario, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);
                }
                
                //ORDENO POR MODOTABELA PARA EU REAJUSTAR PRIMEIRO AS TABELAS NORMAIS E NÂO CALCULADAS, ASSIM CONSIGO REAJUSTAR
                //POSTERIORMENTE A CALCULADA COM BASE NO NOVO CALCULO DA PRIMEIRA TABELA ACIMA.
                foreach (ProdutoPreco produtoPrecoAtual in item.Produto__Precos.OrderBy(i=> i.TabelaPreco.ModoTabela))
                {
                    // Cost, replacement cost and freight percentage are set on every table,
                    // calculated or not, before the table-specific branch below.
                    produtoPrecoAtual.PrecoCustoAtual = item.Custo_Novo; 
                    produtoPrecoAtual.CustoReposicao  = item.Custo_Novo;
                    produtoPrecoAtual.Frete           = item.getFrete_Perc;

                    if (produtoPrecoAtual.TabelaPreco.isNotTabelaCalculada())
                    {
                        // For normal tables the current margin is recorded as the previous margin
                        // and also used as the starting new margin.
                        produtoPrecoAtual.MargemAnterior = produtoPrecoAtual.Margem;
                        produtoPrecoAtual.MargemNovoCalc = produtoPrecoAtual.Margem;
                    }
                    else
                    {//SE FOR TABELA CALCULADA, PEGO A TABELA BASE QUE JÁ FOI REAJUSTADA E CALCULO O REAJUSTE NA CALCULADA
                        ProdutoPreco produtoPrecoBase = item.Produto.Precos.FirstOrDefault(i=> i.TabelaPreco__Ide.Equals(produtoPrecoAtual.TabelaPreco.TabelaBase__Ide));
                        // When the base table is a cost table, the calculated price starts from
                        // the new cost. Otherwise it starts from the base price's PrecoNovo. The
                        // product's Preco_Decimal is passed to the calculation.
                        produtoPrecoAtual.PrecoNovoCalc = ProdutoPrecoBLL.calcularPrecoTabelaCalculada(produtoPrecoAtual.TabelaPreco, produtoPrecoBase.TabelaPreco.Custo ? produtoPrecoAtual.PrecoCustoAtual : produtoPrecoBase.PrecoNovo, item.Produto.Preco_Decimal);

                    }
                }
            }
        }

        /// <summary>
        /// Creates schedules from a movement's lines instead of applying prices now. It refuses an
        /// empty selection and any product that is already scheduled in this movement. Only
        /// non-calculated tables are scheduled.
        /// </summary>
        public static void createReajustePrecosScheduleTransaction(List<Movimento_Produto> movimentoProdutoParaAgendar, Guid movimentoIde, Guid vendedorIde, bool naoReajustarCasoMarkupZero)
        {
            if(movimentoProdutoParaAgendar.isEmpty())
                throw new ExceptionFP("Selecione ao menos um registro.");

            // Runs before the transaction begins, so a duplicate schedule aborts the whole batch
            // before anything is written.
            validScheduleItens(movimentoIde, movimentoProdutoParaAgendar.Select(i => i.Produto.Ide).ToList());

            CommonVr.setSplashScreenState($"Agendando reajuste de preços...");

            int          contador = 0;
            int          count    = movimentoProdutoParaAgendar.Count;

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                foreach (Movimento_Produto item in movimentoProdutoParaAgendar)
                {
                    contador++;

                    CommonVr.setSplashScreenState($"Alterando linha {contador}/{count} item {item.Produto.getCodigo_PadraoFilial}");

                    foreach (ProdutoPreco produtosPrecos in item.Produto__Precos.Where(i=> i.TabelaPreco.isNotTabelaCalculada()))
                    {
                        if (produtosPrecos.MargemNovo.isZero() && naoReajustarCasoMarkupZero && produtosPrecos.Margem.isZero())
                            continue;

                        //PEGO ESSA VALIDAÇÃO NO WINFORMS, SE O PREÇO ATUAL FOI DIFERENTE DO NOVO, 
                        //É PORQUE TEM ALGUMA ALTERAÇÃO SENDO FEITA NO PREÇO, ENTÃO, POSSO CRIAR UM NOVO AGENDAMENTO.

                        //SE O PREÇO ATUAL FOR IGUAL AO NOVO, 
                        //É PORQUE POSSIVELMENTE O USUÁRIO, EDITOU O CAMPO MARGEM NO GRID PARA GERAR APENAS UM CALCULO, 
                        //SENDO ASSIM, NÃO VOU CRIAR UM NOVO AGENDAMENTO.
                        bool alteradoPreco = !produtosPrecos.Preco.isEquals(produtosPrecos.PrecoNovo);
                        // A zero new price or a price without a table is not scheduled either.
                        if (!alteradoPreco || produtosPrecos.PrecoNovo.isZero() || produtosPrecos.TabelaPreco__Ide.isEmpty())
                            continue;

                        // A price row that does not exist yet is first saved through
                        // createAndSaveProdutoPrecoForReajuste, which writes PrecoNovo as its
                        // current Preco.
                        if (ProdutoPrecoBLL.valNotExists(produtosPrecos))
                            createAndSaveProdutoPrecoForReajuste(produtosPrecos, item.Produto);

                        // Each schedule gets a fresh key and the current time as its date. It
                        // stores the new price and margin together with the movement and the
                        // employee passed in.
                        save(new Produto_RemarcaPreco
                        {
                            Ide                 = Guid.NewGuid(),
                            Movimento__Ide      = movimentoIde,
                            Produto__Codigo     = produtosPrecos.Produto__Codigo,
                            Produto__Ide        = produtosPrecos.Produto__Ide,
                            Tabela_Preco        = produtosPrecos.TabelaPreco,
                            Produto_Preco       = produtosPrecos,
                            Data                = DateTime.Now,
                            Preco_Novo          = produtosPrecos.PrecoNovo,
                            Margem_Novo         = produtosPrecos.MargemNovo,
                            Funcionario__Ide    = vendedorIde,
                        });
                    }
                }

                DALCore.Databases.DbHelper.instance.Commit();
                // The splash is hidden only on success. The catch rolls back and rethrows without
                // hiding it.
                CommonVr.hideSplashScreen();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Schedules prices that are not tied to a movement, keyed by product code, table and
        /// Guid.Empty as the movement. An existing schedule for that combination keeps its key, so
        /// saving it again does not create a second record. The finally block hides the splash on
        /// every path.
        /// </summary>
        public static void createReajustePrecosScheduleTransaction(List<Produto> obj)
        {
            CommonVr.setSplashScreenState($"Agendando reajuste de preços...");

            try
            {
                isValidRemarcarReajustarPreco(obj);

                int     contador = 0; 
                int     count    = obj.Count;

                DALCore.Databases.DbHelper.instance.BeginTransaction();

                foreach (Produto item in obj)
                {
                    contador++;

                    CommonVr.setSplashScreenState($"Alterando linha {contador}/{count} item {item.getCodigo_PadraoFilial}");

                    foreach (ProdutoPreco produtosPrecos in item.PrecosParaRemarcar())
                    {
                        if (ProdutoPrecoBLL.valNotExists(produtosPrecos))
                            createAndSaveProdutoPrecoForReajuste(produtosPrecos, item);

                        // When the lookup yields Guid.Empty as the key, a new Guid is generated
                        // below. Otherwise the found schedule's Ide is reused.
                        Guid ideRemarcarPreco = get(produtosPrecos.Produto__Codigo, produtosPrecos.TabelaPreco__Ide, Guid.Empty).Ide;

                        save(new Produto_RemarcaPreco
                        {
                            Ide              = ideRemarcarPreco.Equals(Guid.Empty) ? Guid.NewGuid() : ideRemarcarPreco,
                            Movimento        = new Movimento(),
                            Produto          = item,
                            Tabela_Preco     = produtosPrecos.TabelaPreco,
                            Produto_Preco    = produtosPrecos,
                            Data             = DateTime.Now,
                            Preco_Novo       = produtosPrecos.PrecoNovo,
                            Margem_Novo      = produtosPrecos.MargemNovo,
                            Funcionario__Ide = Login.get.User.Ide
                        }) ;
                    }
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }
        
        /// <summary>
        /// Throws ExceptionFP on an empty list before checking that the user has write permission
        /// on the ReajustePrecoProduto screen. It therefore runs ahead of any writes.
        /// </summary>
        private static void isValidRemarcarReajustarPreco(List<Produto> remarcaPrecos)
        {
            if (remarcaPrecos.isEmpty())
                throw new ExceptionFP("Não foram encontrados registros para reajustar.");

            PermissionValidatorBLL.valPermissao(Tela.ReajustePrecoProduto, TipoPermissionEnumerator.Gravar);
        }

        /// <summary>
        /// Returns whether any schedule references the given movement.
        /// </summary>
        public static bool validSchedule(Guid ideMovimento)
        {
            var db = new Produto_RemarcaPrecoDAL();

            db.where = $"({SqlFilter.equal(() => db.tbl.Movimento__Ide)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
            };

            return db.exists();
        }

        /// <summary>
        /// Throws if the movement already has a schedule for any of the given products. The message
        /// names the product code of the single record that get returns. Only the movement
        /// parameter is bound here, and the product list goes through inForGuid.
        /// </summary>
        public static void validScheduleItens(Guid ideMovimento, List<Guid> idesProdutosAgendar)
        {
            var db = new Produto_RemarcaPrecoDAL();

            db.where = $" {SqlFilter.equal(() => db.tbl.Movimento__Ide)} " +
                $"\r\n AND {SqlFilter.inForGuid(()=> db.tbl.Produto__Ide, idesProdutosAgendar)} ";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
            };

            Produto_RemarcaPreco remarcaPreco = db.get();

            // A non-empty Ide on the result means a matching schedule was found.
            if (remarcaPreco.Ide.isNotEmpty())
                throw new ExceptionFP($"Já existe neste movimento, um agendamento para o produto {remarcaPreco.Produto__Codigo}");
        }

        /// <summary>
        /// Cancelling simply deletes the selected schedules. An empty list deletes nothing because
        /// del returns early.
        /// </summary>
        public static void cancelSelecionados(List<Guid> listIde)
        {
            CommonVr.setSplashScreenState("Cancelando reajustes...");

            del(listIde);

            CommonVr.hideSplashScreen();
        }

        /// <summary>
        /// Looks up one schedule by exact product code, price table and movement. The code is bound
        /// as VarChar and the two keys as UniqueIdentifier.
        /// </summary>
        public static Produto_RemarcaPreco get(string codigoProduto, Guid tabelaPreco, Guid movimento)
        {
            var db = new Produto_RemarcaPrecoDAL();

            db.where = $" {SqlFilter.equal(() => db.tbl.Produto__Codigo)} AND\r\n" +
                       $" {SqlFilter.equal(() => db.tbl.Tabela_Preco__Ide)} AND\r\n" +
                       $" {SqlFilter.equal(() => db.tbl.Movimento__Ide)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Codigo),     System.Data.SqlDbType.VarChar,          codigoProduto),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Tabela_Preco__Ide),   System.Data.SqlDbType.UniqueIdentifier, tabelaPreco),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Movimento__Ide),      System.Data.SqlDbType.UniqueIdentifier, movimento),
            };

            return db.get();
        }

        /// <summary>
        /// Pages through schedules for display. Product, table and price are LEFT joins, so a
        /// missing row there still keeps the schedule. Movement and employee are INNER joins, so a
        /// missing row there drops it.
        /// </summary>
        public static List<Produto_RemarcaPrecoWrapper> listProduto_RemarcaPrecoWrapper(Guid funcioanrioIde, int skip = 0, int take = 0, string customOrderBy = "")
        {
            var db = new Produto_RemarcaPrecoDAL();

            db.select = $"{db.tbl.allFields()}, \r\n" +
                           $"{db.tbl.ProdutoDR.allFields()}, \r\n" +
                           $"{db.tbl.MovimentoDR.allFields()}, \r\n" +
                           $"{db.tbl.TabelaPrecoDR.allFields()}, \r\n" +
                           $"{db.tbl.ProdutoPrecoDR.allFields()}, \r\n" +
                           $"{db.tbl.FuncionarioDR.allFields()}";

            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Codigo, () => db.tbl.ProdutoDR.Codigo, db.tbl.TABLE_ALIAS)}\r\n" +
                         $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}\r\n" +
                         $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.Tabela_Preco__Ide, () => db.tbl.TabelaPrecoDR.Ide)}\r\n" +
                         $"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Produto_Preco__Ide, () => db.tbl.ProdutoPrecoDR.Ide)}\r\n" +
                         $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide)}";

            db.where = $"{SqlFilter.notEqual(()=> db.tbl.ProdutoPrecoDR.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoPrecoDR.Status),System.Data.SqlDbType.Int,Registro.Status.NENHUM.toInt())
            };

            if (funcioanrioIde.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(()=> db.tbl.Funcionario__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, funcioanrioIde));
            }

            // A non-empty customOrderBy replaces the whole default ordering of product name and
            // then movement key, both ascending.
            db.orderby = customOrderBy.isEmpty() ? $"{SqlOrderBy.ascending(()=> db.tbl.ProdutoDR.Nome)}, {SqlOrderBy.ascending(()=> db.tbl.Movimento__Ide)}" : customOrderBy;

            db.skip = skip;
            db.take = take;

            List<Produto_RemarcaPrecoWrapper> prod = new List<Produto_RemarcaPrecoWrapper>();

            // Each record is wrapped with its nested objects exposed as separate properties of the
            // wrapper.
            foreach (Produto_RemarcaPreco item in db.listJoinOrderByPagination())
            {
                prod.Add(new Produto_RemarcaPrecoWrapper
                {
                    Produto_RemarcaPreco     = item,
                    Produto                  = item.Produto, 
                    Movimento                = item.Movimento, 
                    Tabela_Preco             = item.Tabela_Preco, 
                    Produto_Preco            = item.Produto_Preco,
                });
            }

            return prod;
        }

        /// <summary>
        /// Maps a field name to a table-qualified column for customOrderBy. For example,
        /// "MovimentoSequencia" gives the movement's Sequencia column. Any name other than
        /// "ProdutoNome" or "MovimentoSequencia" falls back to the schedule's Data.
        /// </summary>
        public static string customOrderByForProdutoRemarcaPrecoWrapper(string field)
        {
            var db = new Produto_RemarcaPrecoDAL();

            if (field.Equals("ProdutoNome"))
                return SqlField.tableAndField(()=> db.tbl.ProdutoDR.Nome);
            else if (field.Equals("MovimentoSequencia"))
                return SqlField.tableAndField(()=> db.tbl.MovimentoDR.Sequencia);

            return SqlField.tableAndField(()=> db.tbl.Data);
        }

        /// <summary>
        /// Answers whether any schedule exists for the product code. It lists the matching rows and
        /// then checks the list with Any.
        /// </summary>
        public static bool hasAnyByProduto(string codigoProduto)
        {
            var db = new Produto_RemarcaPrecoDAL();

            db.where = $"({SqlFilter.equal(()=> db.tbl.Produto__Codigo)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Codigo),System.Data.SqlDbType.VarChar,codigoProduto),
            };

            return db.list().Any();
        }

        /// <summary>
        /// Builds, for each product, the price list used on labels from its scheduled new prices,
        /// then recomputes that product's calculated tables from them. An empty input throws
        /// ExceptionFP.
        /// </summary>
        public static void prepararEtiquetasParaImpressao(List<Produto_RemarcaPrecoWrapper> produtoWrapper)
        {
            var distinctIdeProduto = produtoWrapper.Select(i => i.Produto_RemarcaPreco.Produto__Ide).Distinct().ToList();

            if (distinctIdeProduto.isEmpty())
                throw new ExceptionFP("Nenhum item encontrado.");

            foreach(var ide in distinctIdeProduto)
            {
                // The wrappers are ordered by RemarcacaoData before distinctBy reduces them to one
                // entry per price table. Each entry carries the scheduled new price as its Preco.
                // For example, a product with schedules on tables A and B yields two entries.
                var view = produtoWrapper.Where(i=> i.Produto_RemarcaPreco.Produto__Ide.Equals(ide)).OrderBy(i=> i.RemarcacaoData).distinctBy(i=> i.Tabela_Preco.Ide).Select(i=> new ProdutoPreco { TabelaPreco = i.Tabela_Preco, Preco = i.RemarcaPrecoNovo }).ToList();

                // The product passed in is taken from the first wrapper of this product.
                ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(view, produtoWrapper.FirstOrDefault(i=> i.Produto_RemarcaPreco.Produto__Ide.Equals(ide)).Produto);

                // Every wrapper of the product is given the same view list instance, so they all
                // see the recalculated prices.
                foreach (Produto_RemarcaPrecoWrapper item in produtoWrapper.Where(i => i.Produto_RemarcaPreco.Produto__Ide.Equals(ide))) item.Produto.Precos = view; 
            }
        }

        /// <summary>
        /// Copies each adjusted price back onto the original ProdutoPreco with the same Ide,
        /// searching across all original lines. Only Preco is copied, and adjusted prices with no
        /// match are ignored.
        /// </summary>
        public static void atualizaPrecoAjustados(List<Movimento_Produto> produtosOriginais, List<Movimento_Produto> produtosAjustados)
        {
            foreach (var item in produtosAjustados.SelectMany(i=> i.Produto.Precos))
            {
                var original = produtosOriginais.SelectMany(i=> i.Produto.Precos).FirstOrDefault(i=> i.Ide.Equals(item.Ide));

                if (original == null)
                    continue;

                original.Preco = item.Preco;
            }
        }

    }
}
