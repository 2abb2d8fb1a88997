/*
 * Imports sales orders from the Mercos API as local Movimento records. Orders pending invoicing
 * are fetched from the configured start date, and the customers, carriers, products, price tables
 * and employees they reference are loaded once into static lists. Each order not yet stored
 * locally is then converted into the shared static mov field, together with its carrier and its
 * items, and saved inside its own transaction. The conversion helpers read and write those static
 * fields, so they only work after syncMovimentosMercos has filled them, and only for one sync at a
 * time.
 */
using ApiMercos;
using ApiMercos.Providers;
using ApiMercos.Responses;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Util.Exceptions;
using Util.Enumerators;
using Util.CustomClasses;
using Util.Extensions;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace BLL.Mercos
{
    public class MovimentoMercosBLL
    {
        #region variáveis

        /// <summary>
        /// Lookup caches reloaded by each syncMovimentosMercos call. Transportadoras holds Cli_For
        /// rows too, loaded by the carrier ids of the orders.
        /// </summary>
        static List<Cli_For> Clientes                  = new List<Cli_For>();
        static List<Cli_For> Transportadoras           = new List<Cli_For>();
        static List<TabelaPreco> Tabelas  = new List<TabelaPreco>();
        static List<Produto> Produtos                  = new List<Produto>();
        static List<ProdutoGrade> Grades               = new List<ProdutoGrade>();
        static List<Funcionario> Funcionarios          = new List<Funcionario>();
        static Entity.Operacao OperacaoMercos          = new Entity.Operacao();
        /// <summary>
        /// Per-item working values set in convertItensMercosToMovimentoProduto and then checked by
        /// isValidHeaderMercos.
        /// </summary>
        static Funcionario vendedor                    = new Funcionario();
        static Produto produto                         = new Produto();
        static TabelaPreco tabelaPreco = new TabelaPreco();
        /// <summary>
        /// Order currently being built. It is replaced for every response in syncMovimentosMercos,
        /// and all convert methods write into it.
        /// </summary>
        static Movimento mov                           = new Movimento();

        #endregion
        #region downMovimento

        /// <summary>
        /// Runs the sync and records the result in MercosBLL's shared log. The step counter
        /// advances only on success; a failure is logged with the step unchanged and the full
        /// message is added to errorHistory instead of propagating.
        /// </summary>
        public static void downMovimento(BackgroundWorker workerMercos)
        {
            try
            {
                syncMovimentosMercos();
                MercosBLL.step++;
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela MOVIMENTO sincronizada com sucesso!{Environment.NewLine}";
            }
            catch (Exception ex)
            {
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha em um movimento - {ex.getExceptionMessage()} {Environment.NewLine}";
                MercosBLL.errorHistory += "Erro: Falha em um movimento - " + ex.getCompleteExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                // Runs on success and on failure, so progress is always reported through
                // MercosBLL.worker and the connection always returns to the local database.
                MercosBLL.worker.ReportProgress(10);
                Entity.Connection.Instance.changeToLocal();
            }
        }
        #endregion

        #region lists

        /// <summary>
        /// Each list helper returns an empty list without querying when given no ids. Otherwise it
        /// selects the non-deleted rows whose IdMercos is in the given list, with the deleted
        /// status bound as a parameter.
        /// </summary>
        public static List<TabelaPreco> listTabelasPreco(List<int> idsMercos)
        {
            if (!idsMercos.Any())
                return new List<TabelaPreco>();

            DAL.TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status)
                       + " AND\r\n                          " + SqlFilter.inForInt(() => db.tbl.IdMercos, idsMercos);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()) };
            return db.list();
        }
        public static List<Produto> listProdutos(List<int> idsMercos)
        {
            if (!idsMercos.Any())
                return new List<Produto>();

            DAL.ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status)
                       + " AND\r\n                          " + SqlFilter.inForInt(() => db.tbl.IdMercos, idsMercos);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()) };
            List<Produto> list = db.list();
            // Products also get the extra data that movement items need before they are cached.
            list.ForEach(i => ProdutoBLL.fillForMovimento(i));
            return list;
        }
        public static List<Funcionario> listFuncionarios(List<int> idsMercos)
        {
            if (!idsMercos.Any())
                return new List<Funcionario>();

            DAL.FuncionarioDAL db = new FuncionarioDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status)
                       + " AND\r\n                          " + SqlFilter.inForInt(() => db.tbl.IdMercos, idsMercos);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()) };
            return db.list();
        }
        public static List<Cli_For> listClientes(List<int> idsMercos)
        {
            if (!idsMercos.Any())
                return new List<Cli_For>();

            DAL.Cli_ForDAL db = new Cli_ForDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status)
                       + " AND\r\n                          " + SqlFilter.inForInt(() => db.tbl.IdMercos, idsMercos);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()) };
            return db.list();
        }
        /// <summary>
        /// Loads the grade rows of one product, joined to their color and size, whose color name is
        /// in cores and size name is in tamanhos. The two filters are independent, so for pairs
        /// (red, M) and (blue, P) the row (red, P) also matches; the caller must therefore pick
        /// rows by the exact color and size pair.
        /// </summary>
        public static List<ProdutoGrade> listGrades(string Produto__Codigo, List<string> cores, List<string> tamanhos)
        {
            if (!cores.Any() && !tamanhos.Any())
                return new List<ProdutoGrade>();

            DAL.ProdutoGradeDAL db = new ProdutoGradeDAL();
            db.select = db.tbl.allFields() + ",\r\n                           " + db.tbl.CorDR.allFields() + ",\r\n                           " + db.tbl.TamanhoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CorDR.TABLE_ALIAS, () => db.tbl.Cor__Ide, () => db.tbl.CorDR.Ide, db.tbl.TABLE_ALIAS)
                      + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TamanhoDR.TABLE_ALIAS, () => db.tbl.Tamanho__Ide, () => db.tbl.TamanhoDR.Ide);
            db.where = SqlFilter.notEqual(() => db.tbl.Status)
                       + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.Produto__Codigo)
                       + " AND\r\n                          " + SqlFilter.inForString(() => db.tbl.CorDR.Nome, cores)
                       + " AND\r\n                          " + SqlFilter.inForString(() => db.tbl.TamanhoDR.Nome, tamanhos);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()), 
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, Produto__Codigo) };
            return db.listJoin();
        }
        /// <summary>
        /// Finds the local, non-deleted movement linked to a Mercos order id, or null. The sync
        /// uses it to skip orders that were already imported.
        /// </summary>
        public static Movimento getMovimento(int idMercos)
        {
            DAL.MovimentoDAL db = new MovimentoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status)
                       + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.IdMercos);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdMercos), SqlDbType.Int, idMercos) };
            return db.get();
        }
        #endregion
        #region get

        /// <summary>
        /// Fetches one order straight from the Mercos API. Any failure is rethrown as ExceptionFP
        /// naming the requested id.
        /// </summary>
        public static MovimentoResponse getMovimentoMercos(int idMovimentoMercos)
        {
            try
            {
                MovimentoProvider Movimento = new MovimentoProvider();
                var movResponse = Movimento.getMovimento(idMovimentoMercos);
                return movResponse;
            }
            catch (Exception e)
            {
                throw new ExceptionFP(string.Format("Erro ao pegar movimento idMercos para faturamento: {0}. ", idMovimentoMercos), e);
            }
        }
        #endregion


        /// <summary>
        /// Only orders with the pending-invoicing status are imported. When none remain, the caches
        /// keep their previous contents and nothing is written.
        /// </summary>
        public static void syncMovimentosMercos()
        {
            MovimentoProvider provider = new MovimentoProvider();
            List<MovimentoResponse> responses = provider.listMovimentosByDate(MercosBLL.DateRangeToSync.StartDate)
                                                        .Where(i => i.status.Equals(ApiMercos.Requests.MovimentoRequest.STATUS_PEDIDO_MERCOS.PENDENTE_DE_FATURAMENTO.toInt())).ToList();
            if (!responses.Any())
                return;
            // GroupBy and then Key reduces each id list to distinct values, so every cache costs
            // one query. Carriers with id zero are left out, because zero means the order has
            // none.
            Clientes = listClientes(responses.GroupBy(i => i.cliente_id).Select(i => i.Key).ToList());
            Transportadoras = listClientes(responses.Where(i => i.transportadora_id.isNotZero()).GroupBy(i => i.transportadora_id).Select(i => i.Key).ToList());
            Produtos = listProdutos(responses.SelectMany(i => i.itens.Select(j => j.produto_id)).GroupBy(i => i).Select(i => i.Key).ToList());
            Tabelas = listTabelasPreco(responses.SelectMany(i => i.itens.Select(j => j.tabela_preco_id)).GroupBy(i => i).Select(i => i.Key).ToList());
            Funcionarios = listFuncionarios(responses.GroupBy(i => i.criador_id).Select(i => i.Key).ToList());
            // The operation configured on the logged-in branch supplies the type fields of every
            // imported order.
            OperacaoMercos = OperacaoBLL.get(Login.get.Filial.OperacaoMercos__Codigo);
            foreach (var response in responses)
            {
                // An existing local movement has a non-empty Ide, and such orders are left
                // untouched; only new ones are converted and saved.
                mov = getMovimento(response.id) ?? new Movimento();
                try
                {
                    if (mov.Ide.isEmpty())
                    {
                        // Each order is committed on its own, so orders saved before a failure
                        // stay saved.
                        DALCore.Databases.DbHelper.instance.BeginTransaction();
                        convertMovimentoMercosToMibevio(response);
                        MovimentoBLL.save(mov, true, false, true, default(Movimento.LIBERAR_MOVIMENTO), true, false, true, true, true, true, false, false);
                        DALCore.Databases.DbHelper.instance.Commit();
                    }
                }
                catch (Exception e)
                {
                    // A failure rolls back the current order and rethrows, which stops the loop;
                    // downMovimento then logs it and the remaining orders wait for the next sync.
                    DALCore.Databases.DbHelper.instance.Rollback();
                    throw new ExceptionFP(string.Format("Movimento: {0}. ", response.id), e);
                }
            }
        }

        /// <summary>
        /// Fills the header of mov from the response. Missing customer or seller matches become
        /// empty entities; they are rejected later by isValidHeaderMercos, which runs for each
        /// non-deleted item.
        /// </summary>
        private static void convertMovimentoMercosToMibevio(MovimentoResponse response)
        {
            // A zero filialDemander falls back to the logged-in branch.
            mov.Filial__Codigo = response.filialDemander.isZero() ? Login.get.Filial.Codigo : response.filialDemander;
            mov.Ide = mov.Ide.genGuidIfEmpty();
            mov.IdMercos = response.id;
            mov.Cli_For = Clientes.FirstOrDefault(i => i.IdMercos.Equals(response.cliente_id)) ?? new Cli_For();
            mov.Vendedor = Funcionarios.FirstOrDefault(i => i.IdMercos.Equals(response.criador_id)) ?? new Funcionario();
            mov.Total_Final = response.total;
            // An emission date other than today keeps the creation timestamp. An order emitted
            // today gets today's date with the current clock time; emitted today and synced at
            // 14:30, the date becomes today at 14:30.
            mov.Data = !response.data_emissao.Date.Equals(DateTime.Now.Date) ? response.data_criacao : response.data_emissao.Date + DateTime.Now.TimeOfDay;
            mov.Observacao = "#CONDIÇÃO DE PAGAMENTO# " + response.condicao_pagamento + " - #INFORMAÇÕES ADICIONAIS# " + response.observacoes;
            mov.Desefetivado = false;
            mov.Frete_Tipo = MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt();
            mov.Valor_Frete = response.valor_frete;
            mov.Ref_Interna = response.numero.ToString();
            mov.Tipo = OperacaoMercos.Entrada_Saida;
            mov.Tipo_Operacao = OperacaoMercos.Tipo;
            mov.Operacao = OperacaoMercos;
            mov.Operacao.Entrada_Saida = OperacaoMercos.Entrada_Saida;
            // The order-level price table comes from the first item only, while each item's own
            // table is looked up separately when it is added.
            mov.TabelaPreco = TabelaPrecoBLL.getByIdMercos(response.itens.FirstOrDefault().tabela_preco_id);

            convertTransportadoraMercosToMibevio(response);
            if (response.itens.Any())
                convertItensMercosToMovimentoProduto(response);
            else
                throw new ExceptionFP($"{"Não foi adicionado nenhum produto no pedido:"} {response.numero}");
        }

        /// <summary>
        /// Copies the carrier's registration and address into the transport fields. With no
        /// carrier, or one not found locally, the values come from an empty Cli_For, while
        /// Transp_Por is still set.
        /// </summary>
        private static void convertTransportadoraMercosToMibevio(MovimentoResponse response)
        {
            Cli_For Transportadora = Transportadoras.FirstOrDefault(i => i.IdMercos.Equals(response.transportadora_id)) ?? new Cli_For();
            mov.Transportadora_ID = Transportadora.Codigo;
            mov.Transp_Por = "T";
            mov.Transp_Fisica_Juridica = Transportadora.FisicaJuridica;
            mov.Transp_CNPJ = Transportadora.CNPJ;
            mov.Transp_Nome = Transportadora.Nome;
            mov.Transp_Tipo_IE = Transportadora.Tipo_IE;
            mov.Transp_IE = Transportadora.Inscricao;
            mov.Transp_Endereco = Transportadora.Endereco;
            mov.Transp_Numero = Transportadora.Numero;
            mov.Transp_Complemento = Transportadora.Complemento;
            mov.Transp_Bairro = Transportadora.Bairro;
            mov.Transp_Cidade = Transportadora.Cidade;
            mov.Transp_UF = Transportadora.UF;
        }
        /// <summary>
        /// Adds each non-deleted item to mov as an outgoing line. Deleted items are skipped before
        /// any lookup or validation, so they can never fail the order.
        /// </summary>
        private static void convertItensMercosToMovimentoProduto(MovimentoResponse response)
        {
            foreach (var item in response.itens.Where(i => !i.excluido))
            {
                // The seller is the order's creator, so it is the same for every item of a
                // response.
                vendedor = Funcionarios.FirstOrDefault(i => i.IdMercos.Equals(response.criador_id)) ?? new Funcionario();
                produto = Produtos.FirstOrDefault(i => i.IdMercos.Equals(item.produto_id)) ?? new Produto();
                tabelaPreco = Tabelas.FirstOrDefault(i => i.IdMercos.Equals(item.tabela_preco_id)) ?? new TabelaPreco();
                isValidHeaderMercos(response, item);
                // Products with grades produce one line per color and size quantity; other
                // products produce a single line with the item quantity.
                if (item.quantidade_grades.Any())
                {
                    List<ProdutoGrade> grades = listGrades(produto.Codigo,
                                                           item.quantidade_grades.Select(j => j.cor).ToList(),
                                                           item.quantidade_grades.Select(j => j.tamanho).ToList());
                    foreach (var qtdeGrade in item.quantidade_grades)
                    {
                        // Each grade line gets its own deep copy of the cached product, so setting
                        // SelectedGrade does not change the shared cache entry or the other lines.
                        Produto produtoCerto = DeepCopyByExpressionTrees.deepCloneByExpressionTree(produto, null);
                        produtoCerto.SelectedGrade = grades.FirstOrDefault(i => i.Cor.Nome.Equals(qtdeGrade.cor) && i.Tamanho.Nome.Equals(qtdeGrade.tamanho)) ?? new ProdutoGrade();
                        // A pair with no matching grade throws. The whole order is then rolled
                        // back, even if other lines were already added.
                        if(produtoCerto.SelectedGrade.Ide.isNotEmpty())
                            MovimentoBLL.addOutgoingItem(mov, produtoCerto, vendedor, qtdeGrade.quantidade, tabelaPreco,
                                Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), item.totalDescontos, true, false, false, item.precoUnitario,
                                Entity.Movimento_Produto.TIPO.SAIDA, null, "", false, decimal.Zero, null, true, false, false, false, false, true,
                                item.totalAcrescimos, Decimal.Zero, Decimal.Zero, Decimal.Zero, Guid.Empty, null, mov.Filial__Codigo);
                        else
                            throw new ExceptionFP(" Grade indisponível para o produto." + Environment.NewLine + "Grade: " + qtdeGrade.cor + " - " + qtdeGrade.tamanho + "." + Environment.NewLine
                                                + "Produto: " + produto.getCodigoENome);
                    }
                }
                else
                {
                    MovimentoBLL.addOutgoingItem(mov, produto, vendedor, item.quantidade, tabelaPreco,
                                Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), item.totalDescontos.getRound(), true, false, false, item.precoUnitario,
                                Entity.Movimento_Produto.TIPO.SAIDA, null, "", false, decimal.Zero, null, true, false, false, false, true, true,
                                item.totalAcrescimos, Decimal.Zero, Decimal.Zero, Decimal.Zero, Guid.Empty, null, mov.Filial__Codigo);
                }                
            }
        }
        /// <summary>
        /// Checks the lookups and values of one item in a fixed order: product, seller, customer,
        /// price table, then subtotal. The first failure throws an ExceptionFP carrying the order
        /// number, and for product and subtotal failures also the item's code and name.
        /// </summary>
        private static void isValidHeaderMercos(MovimentoResponse response, ItemMovimentoResponse item)
        {
            if (produto.Ide.isEmpty())
                throw new ExceptionFP(string.Format("{0}{1}Número do pedido {2}.{3}Cod idMercos: {4} Cod Item: {5} - Nome: {6}", "Erro: produto não localizado.", Environment.NewLine, response.numero, Environment.NewLine, item.produto_id, item.produto_codigo, item.produto_nome));
            if (vendedor.Ide.isEmpty())
                throw new ExceptionFP(string.Format("{0}{1}Número do pedido: {2}", "Esse movimento não possui vendedor cadastrado no MibeVio.", Environment.NewLine, response.numero));
            if (mov.Cli_For.Ide.isEmpty())
                throw new ExceptionFP(string.Format("{0}{1}Número do pedido: {2}", "Não foi possível encontrar o cliente.", Environment.NewLine, response.numero));
            if (tabelaPreco.Ide.isEmpty())
                throw new ExceptionFP(string.Format("{0}{1}Número do pedido: {2}", "Não foi possível encontrar a tabela de preço para o movimento.", Environment.NewLine, response.numero));
            // Zero counts as invalid as well as negative, so an item with subtotal 0 rejects the
            // whole order.
            if (item.subtotal.isLessThanEqualToZero())
                throw new ExceptionFP(string.Format("{0}{1}Número do pedido: {2}{3}Produto: {4} - {5}", "O valor final do produto não pode ser igual a zero.", Environment.NewLine, response.numero, Environment.NewLine, item.produto_codigo, item.produto_nome));
        }
    }
}
