/*
 * Builds and maintains the rows of a purchase-order grid, one MovimentoPedidoWrapper per product,
 * together with the order movements behind them. listForPedido builds a paged product query from
 * classification, supplier and name filters and stores the rows in the PedidoParameter.
 * fillMovimentoPedido then attaches prices, stock and purchase/sale history from three batched
 * lookups, and populaColunasPedido copies per-branch quantities into numbered Pedido_ properties.
 * The item methods find or create the movement for a branch, or the grouped movement, and then
 * add, update or cancel a product line; validators throw ExceptionFP with a user message. The cost
 * methods run set-based SQL updates on line values and then recompute movement totals.
 */
using DAL;
using Entity;
using DevExpress.Xpf.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Data.SqlClient;
using Util.Extensions;
using Util.Exceptions;
using System.Reflection;
using Util.Enumerators;
using System.Data;
using Util;
using Entity.Parameters;
using Entity.Configs;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    /// <summary>
    /// Holds no state of its own; every member is static and works only on the lists, entities and
    /// PedidoParameter passed in, several of which it mutates.
    /// </summary>
    public class MovimentoPedidoWrapperBLL
    {
        /// <summary>
        /// Runs the whole query and the follow-up lookups on a thread-pool thread via Task.Run;
        /// skip and take page the product query, and the awaited result is the list left in
        /// parameter.MovimentoPedidoWrapper after filling and filtering.
        /// </summary>
        public static async Task<List<MovimentoPedidoWrapper>> listForPedido(PedidoParameter parameter, string orderBy, int skip, int take)
        {
            return await Task.Run(() =>
            {
                // With no classification code, no brand and no supplier, the method returns an
                // empty list without querying, even when FiltroNome is set. The guard tests Codigo
                // for the four classification levels, while the filters below test Ide.
                if (parameter.ClassificacaoCollection.Classe.Codigo.isZero() && parameter.ClassificacaoCollection.Subclasse.Codigo.isZero() &&
                parameter.ClassificacaoCollection.Grupo.Codigo.isZero() && parameter.ClassificacaoCollection.Familia.Codigo.isZero() &&
                parameter.ClassificacaoCollection.Marca.Ide.isEmpty() && parameter.Fornecedor.Ide.isEmpty())
                    return new List<MovimentoPedidoWrapper>();

                // The DAL object carries select, join, where, param, orderby, skip and take, which
                // listJoinOrderByPagination reads together at the end.
                var db = new MovimentoPedidoWrapperDAL();
                // The ?? "" fallbacks keep select and join as strings, so the clauses appended
                // later build on a non-null value.
                db.select = db.tbl.allFields()??"";
                db.join = db.tbl.joinAllTables()??"";
                // Only active products that are not deleted are kept. The base
                // filter and its two parameters must stay together, because each SqlFilter
                // placeholder needs a parameter with the matching name.
                db.where = $"({SqlFilter.equal(() => db.tbl.ProdutoDR.Inativo)}) AND \r\n                          " +
                  $"({SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)}) ";

                // Base values: Inativo must equal false, and Status must differ from the Apagado
                // status code.
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                };

                // Each classification level with a non-empty Ide appends one AND clause and one
                // UniqueIdentifier parameter. The levels combine, so setting Classe and Grupo
                // requires a product to match both.
                if (parameter.ClassificacaoCollection.isNotVazio())
                {
                    if (parameter.ClassificacaoCollection.Classe.Ide.isNotEmpty())
                    {
                        db.where += $" AND ({SqlFilter.equal(() => db.tbl.ProdutoDR.Classe__Ide)})";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Classe__Ide), SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Classe.Ide));
                    }

                    if (parameter.ClassificacaoCollection.Subclasse.Ide.isNotEmpty())
                    {
                        db.where += $" AND ({SqlFilter.equal(() => db.tbl.ProdutoDR.Subclasse__Ide)})";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Subclasse__Ide), SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Subclasse.Ide));
                    }

                    if (parameter.ClassificacaoCollection.Grupo.Ide.isNotEmpty())
                    {
                        db.where += $" AND ({SqlFilter.equal(() => db.tbl.ProdutoDR.Grupo__Ide)})";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Grupo__Ide), SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Grupo.Ide));
                    }

                    if (parameter.ClassificacaoCollection.Familia.Ide.isNotEmpty())
                    {
                        db.where += $" AND ({SqlFilter.equal(() => db.tbl.ProdutoDR.Familia__Ide)})";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Familia__Ide), SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Familia.Ide));
                    }

                    if (parameter.ClassificacaoCollection.Marca.Ide.isNotEmpty())
                    {
                        // For the brand, the compared column is ProdutoDR.Marca itself rather than
                        // a __Ide field, bound to Marca.Ide.
                        db.where += $" AND ({SqlFilter.equal(() => db.tbl.ProdutoDR.Marca)})";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Marca), SqlDbType.UniqueIdentifier, parameter.ClassificacaoCollection.Marca.Ide));
                    }
                }

                if (parameter.Fornecedor.Ide.isNotEmpty())
                {
                    // The supplier filter adds an inner join to the product-supplier link.
                    // Products not linked to this supplier, or whose link is deleted, drop out.
                    db.join += SqlJoin.join(SqlJoin.TIPO_JOIN.INNER,
                        db.tbl.ProdutoDR.Produto_FornecedorDR.TABLE_ALIAS,
                        () => db.tbl.ProdutoDR.Ide,
                        () => db.tbl.ProdutoDR.Produto_FornecedorDR.Produto__Ide,
                        "");

                    db.where += " AND " +
                                SqlFilter.equal(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide) + " AND\r\n                                        " +
                                SqlFilter.notEqual(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Status);

                    // These two parameters pair with the two placeholders appended just above, for
                    // the supplier Ide and the deleted-status code.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Produto_FornecedorDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
                }

                if (parameter.FiltroNome.isNotEmpty())
                {
                    // A leading * switches to multi-fragment matching. For example, "*abc*xy" is
                    // upper-cased, loses the first character and is split on *, giving
                    // ["ABC","XY"]. Each likeAll clause then requires all fragments in one field,
                    // and the name branch searches a CONCAT of product, class, subclass, group,
                    // family and brand names plus Obs. This branch adds no entries to db.param.
                    if (parameter.FiltroNome.StartsWith("*"))
                    {
                        var filtros = parameter.FiltroNome.ToUpper().Substring(1).Split('*').ToList();
                        var field = $"CONCAT({SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},{SqlField.tableAndField(() => db.tbl.ProdutoDR.ClasseDR.Nome)},{SqlField.tableAndField(() => db.tbl.ProdutoDR.SubclasseDR.Nome)},{SqlField.tableAndField(() => db.tbl.ProdutoDR.GrupoDR.Nome)},{SqlField.tableAndField(() => db.tbl.ProdutoDR.FamiliaDR.Nome)},{SqlField.tableAndField(() => db.tbl.ProdutoDR.MarcaDR.Nome)},{SqlField.tableAndField(() => db.tbl.ProdutoDR.Obs)})";
                        db.where += " AND ((" + SqlFilter.likeAll(() => db.tbl.ProdutoDR.Nome, filtros, true, field: field) + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo, filtros, true, field: "") + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_Fabricante1, filtros, true, field: "") + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_Fabricante2, filtros, true, field: "") + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_EAN, filtros, true, field: "") + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.MedPrincipioAtivo, filtros, true, field: "") + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.NomeApelido, filtros, true, field: "") + ")\r\n                                 OR (" +
                                    SqlFilter.likeAll(() => db.tbl.ProdutoDR.NomeNF, filtros, true, field: "") + "))";
                    }
                    else
                    {
                        // Without a leading *, each of the nine fields is tested with LIKE. The
                        // parameter values below get a trailing %, so "PARA" becomes "PARA%" and
                        // only values starting with the typed text match. The text is not
                        // upper-cased in this branch.
                        db.where += " AND ((" + SqlFilter.like(() => db.tbl.ProdutoDR.Nome) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.Codigo) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_Fabricante1) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_Fabricante2) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_EAN) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.MedPrincipioAtivo) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.NomeApelido) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.NomeNF) + ")\r\n                                 OR (" +
                                    SqlFilter.like(() => db.tbl.ProdutoDR.Obs) + "))";

                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Nome), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ClasseDR.Nome), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.SubclasseDR.Nome), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.GrupoDR.Nome), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.FamiliaDR.Nome), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.MarcaDR.Nome), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_EAN), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.MedPrincipioAtivo), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Obs), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.NomeApelido), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.NomeNF), SqlDbType.VarChar, parameter.FiltroNome + "%"));
                    }
                }

                // Because ?? binds tighter than ?:, the "" fallback applies only to the default
                // clause; a non-empty orderBy from the caller is used verbatim, otherwise rows
                // sort by product name ascending.
                db.orderby = !orderBy.isEmpty() ? orderBy : SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome) ?? "";
                db.skip = skip;
                db.take = take;
                // The page is stored on the parameter rather than passed along, because
                // fillMovimentoPedido and populaColunasPedido read and replace
                // parameter.MovimentoPedidoWrapper.
                parameter.MovimentoPedidoWrapper = db.listJoinOrderByPagination();
                return fillMovimentoPedido(parameter);
            });
        }

        /// <summary>
        /// Turns the entry/exit product lines of one movement into wrappers, one per distinct
        /// product Ide, with only Produto set. Prices, stock and history are added later once the
        /// list is placed in a PedidoParameter and passed to listForPedidoByMovimento.
        /// </summary>
        public static List<MovimentoPedidoWrapper> convertMovimentoToMovimentoPedidoWrapper(Movimento obj)=>
            obj.ProdutosOnlyEntradaSaida.distinctBy(i=> i.Produto.Ide).Select(i => new MovimentoPedidoWrapper
            {                
                Produto = i.Produto
            })
                .ToList();

        /// <summary>
        /// Expects parameter.MovimentoPedidoWrapper to be filled already, for example from
        /// convertMovimentoToMovimentoPedidoWrapper.
        /// </summary>
        public static List<MovimentoPedidoWrapper> listForPedidoByMovimento(PedidoParameter parameter) => fillMovimentoPedido(parameter);

        /// <summary>
        /// Collects the product Ides once and runs three batched lookups: prices, current stock,
        /// and movement lines within parameter.DateRange. The results are then distributed to each
        /// wrapper by Produto__Ide. With an empty list the lookups are skipped, but
        /// populaColunasPedido still runs.
        /// </summary>
        public static List<MovimentoPedidoWrapper> fillMovimentoPedido(PedidoParameter parameter)
        {
            var listCodigoProduto = parameter.MovimentoPedidoWrapper.Select(i => i.Produto.Ide).ToList();
            if (listCodigoProduto.Any())
            {
                var pvp = ProdutoPrecoBLL.listByIdeProdutoForPedido(listCodigoProduto);
                var estoque = Estoque_AtualBLL.listEstoqueAtualForPedido(listCodigoProduto);
                // Purchase and sale lines come from the same lookup and are split below by
                // comparing TipoOperacao with the operation-type descriptions; lines of any other
                // type go to neither list.
                var movC = Movimento_ProdutoBLL.listByCodigoProduto(listCodigoProduto, parameter.DateRange);

                foreach (var pedido in parameter.MovimentoPedidoWrapper)
                {
                    // Prices are stored on the product itself, because populaColunasPedido reads
                    // PrecosOnlyAtivo from there to set Custo1.
                    pedido.Produto.Precos = pvp.Where(i => i.Produto__Ide.Equals(pedido.Produto.Ide)).ToList();
                    pedido.Estoques = estoque.Where(i => i.Produto__Ide.Equals(pedido.Produto.Ide)).ToList();
                    pedido.Movimentos_Compra = movC.Where(i => i.Produto__Ide.Equals(pedido.Produto.Ide) && i.TipoOperacao.Equals(Operacao.TIPO.Compra.toStringDescription())).ToList();
                    pedido.Movimentos_Venda = movC.Where(i => i.Produto__Ide.Equals(pedido.Produto.Ide) && i.TipoOperacao.Equals(Operacao.TIPO.Venda.toStringDescription())).ToList();
                }
            }

            return populaColunasPedido(parameter);
        }
        /// <summary>
        /// For every wrapper and every configured PEDIDO field, writes a quantity into the property
        /// Pedido_N, where N is the field's 1-based position in the configuration. It then sets
        /// Custo1 and applies the two display filters. The wrapper type must define a Pedido_N
        /// property for every configured position, since GetProperty returns null for a missing
        /// name.
        /// </summary>
        private static List<MovimentoPedidoWrapper> populaColunasPedido(PedidoParameter parameter)
        {
            var padraoCusto = TabelaPrecoBLL.getTabela_Padrao_Custo();
            foreach (var item in parameter.MovimentoPedidoWrapper)
            {
                foreach (var field in parameter.ConfigTela.getFieldsPedido(Pedido_Config.TIPO_FIELD.PEDIDO))
                {
                    var type = typeof(MovimentoPedidoWrapper);
                    // FindIndex uses Equals, so a field listed twice resolves to its first
                    // position, and both iterations write the same Pedido_N property.
                    var prop = type.GetProperty($"Pedido_{parameter.ConfigTela.getFieldsPedido(Pedido_Config.TIPO_FIELD.PEDIDO).FindIndex(i => i.Equals(field)) + 1}");
                    // The branch number is the text after the first dot. For field "X.3" at
                    // position 0, Pedido_1 receives this product's quantity for branch 3. A field
                    // without a dot makes IndexOf return -1, so the whole field text is parsed.
                    var filial = field.Substring(field.IndexOf('.') + 1);
                    // The movement taken is the first one for that branch or the first grouped
                    // (Agrupador) movement, whichever appears earlier in parameter.Movimentos.
                    var mov = parameter.Movimentos
                        .FirstOrDefault(i => i.Pedido_Filial.Equals(filial.toInt()) || i.Pedido_Filial.Equals(Movimento.TIPO_PEDIDO.Agrupador.toInt()));
                    // The quantity comes from the first non-cancelled line with the same product
                    // Codigo and branch; a missing movement or line gives 0.
                    var qtde = mov?.ProdutosOnlyEntradaSaida
                        .FirstOrDefault(i => i.Produto.Codigo.Equals(item.Produto.Codigo) && i.Pedido_Filial.Equals(filial.toInt()) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado_.toStringDescription()))?.Qtde ?? 0;

                    prop.SetValue(item, qtde);
                }

                // The unit cost is the active price from the default cost table; with no such
                // price, Custo1 is 0.
                item.Produto.Custo1 = item.Produto.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(padraoCusto.Ide))?.Preco ?? 0;
            }

            // This filter replaces the list with a new one, and the next filter removes from that
            // new list in place. The second filter therefore only sees rows that passed the first.
            if (parameter.ExibirApenasPreenchidos)
                parameter.MovimentoPedidoWrapper = parameter.MovimentoPedidoWrapper.Where(i => i.Pedido_Total.isGreaterThanZero()).ToList();

            if (parameter.ExibirApenasSugestaoDeCompraPositiva)
                parameter.MovimentoPedidoWrapper.RemoveAll(i => i.Sugestao_Compra.isLessThanEqualToZero());

            return parameter.MovimentoPedidoWrapper;
        }
        /// <summary>
        /// Checks run in order and the first failure throws an ExceptionFP with a user message.
        /// Passing all checks returns normally. A grouped order accepts only a grouped movement, a
        /// Divisor order rejects grouped ones, and each Pedido_Filial and Sequencia may appear only
        /// once in the list.
        /// </summary>
        public static void isValidForPedido(Movimento obj, List<Movimento> Movimentos_Pedido, int tipoPedido, Operacao operacao, Cli_For fornecedor)
        {
            if (!Login.get.Filial.Codigo.Equals(obj.Filial.Codigo))
                throw new ExceptionFP($"Sequência não pertence a filial logada.");

            if (tipoPedido.Equals(Movimento.TIPO_PEDIDO.Agrupador.toInt()) && !obj.Pedido_Filial.Equals(Movimento.TIPO_PEDIDO.Agrupador.toInt()))
                throw new ExceptionFP($"Movimento criado Por Filial não pode ser adicionado num pedido Agrupado.");

            if (tipoPedido.Equals(Movimento.TIPO_PEDIDO.Divisor.toInt()) && obj.Pedido_Filial.Equals(Movimento.TIPO_PEDIDO.Agrupador.toInt()))
                throw new ExceptionFP($"Movimento criado como Agrupado não pode ser adicionado num pedido Por Filial.");
            
            if (Movimentos_Pedido.Any(i => i.Pedido_Filial.Equals(obj.Pedido_Filial)))
                throw new ExceptionFP($"Já foi adicionado um movimento para essa filial.");

            if (!obj.Operacao.Codigo.Equals(operacao.Codigo))
                throw new ExceptionFP($"Operação do movimento difere do pedido");

            if (!obj.Cli_For.Codigo.Equals(fornecedor.Codigo))
                throw new ExceptionFP($"Fornecedor do movimento difere do pedido");

            if (Movimentos_Pedido.Any(i => i.Sequencia.Equals(obj.Sequencia)))
                throw new ExceptionFP($"Sequência já foi adicionada na lista.");

            // This test comes after the branch, operation and supplier comparisons, so an empty
            // movement is reported by whichever earlier check fails first.
            if (obj.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Digite um número de sequência válido");

            if(!Operacao.getTipoOperacaoPedidoCotacao().Contains(obj.Operacao.Tipo))
                throw new ExceptionFP("O movimento selecionado não é um pedido de compra");
        }

        /// <summary>
        /// Validates first, so a movement that fails any check is never appended.
        /// </summary>
        public static void addMovimento_Pedido(List<Movimento> listMovimentos, Movimento movimento, int tipoPedido, Operacao operacao, Cli_For fornecedor)
        {
            isValidForPedido(movimento, listMovimentos, tipoPedido, operacao, fornecedor);

            listMovimentos.Add(movimento);
        }

        /// <summary>
        /// Rejects product lines whose product lacks a tax class, is manufactured without stock
        /// deduction through production orders, is blocked, or is a kit or combined product.
        /// </summary>
        public static void isValidItemForPedido(Movimento_Produto obj)
        {
            if (obj.Produto.ClasseImposto.Ide.isEmpty())
                throw new ExceptionFP($"Produto sem classe de imposto.");

            if (ProdutoComposicaoBLL.isFabricadoNotComBaixaEstoqueViaOrdemProducao(obj.Produto))
                throw new ExceptionFP($"Não é possível adicionar item fabricado caso não esteja marcado para baixar estoque via ordem de produção.");

            if (obj.Produto.Bloqueado)
                throw new ExceptionFP("Produto bloqueado para movimentação");

            if (obj.Produto.UtilizaKit)
                throw new ExceptionFP("Não é permitido lançamento de Kit.");

            if (obj.Produto.Combinado)
                throw new ExceptionFP("Não é permitido lançamento de Combinado.");
        }
        /// <summary>
        /// Dry run of addItemPedido. It finds or builds the movement and line, applies the same
        /// pricing and addItem steps, and then runs MovimentoBLL and Movimento_ProdutoBLL
        /// validation. It calls no save method and never appends a newly built movement to
        /// listMovimentos.
        /// </summary>
        public static void validAddItemPedido(List<Movimento> listMovimentos, MovimentoPedidoWrapper item, int filial, decimal qtde, Operacao operacao, Cli_For fornecedor, string descricao, DateTime dataprevisao, int tipoPedido,List<Entity.ClubCotacao> cotacaoList)
        {

            // New movements take the date of the first movement already in the list, so all branch
            // movements of one order share a date; isDefaultDate falls back to today.
            var Data = listMovimentos.Count > 0 ? listMovimentos.First().Data : DateTime.Now;

            // A grouped order files its movement under the Agrupador value itself; otherwise the
            // movement is filed under the branch number.
            int pedidoFilial = tipoPedido.Equals(Movimento.TIPO_PEDIDO.Agrupador.toInt()) ? tipoPedido : filial;

            // The lookup accepts a movement for this branch or one whose Pedido_Filial equals
            // tipoPedido, which for grouped orders is the single grouped movement.
            var mov = listMovimentos.FirstOrDefault(i => i.Pedido_Filial.Equals(filial) || i.Pedido_Filial.Equals(tipoPedido)) ?? new Movimento
            {
                Ide = Guid.NewGuid(),
                Tipo = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription(),
                Tipo_Operacao = operacao.Tipo,
                Filial = Login.get.Filial,
                Operacao = operacao,
                Cli_For = fornecedor,
                Vendedor = Login.get.copyUser,
                Data = Data.isDefaultDate() ? DateTime.Now.Date : Data,
                Observacao = descricao,
                Tabela_Preco = TabelaPrecoBLL.getTabela_Padrao_Custo().Nome,
                Pedido_Filial = pedidoFilial,
                Pedido_Previsao = dataprevisao,
            };

            if (qtde.isGreaterThanZero())
            {
                // An existing non-cancelled line for the same product code and branch is reused,
                // so the new qtde replaces its quantity instead of adding to it. A new line
                // numbers itself after the active lines: two active lines and one cancelled give
                // Linha 3.
                var itemMov = mov.Produtos.FirstOrDefault(i => i.Produto.Codigo.Equals(item.Produto.Codigo) && i.Pedido_Filial.Equals(filial) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado_.toStringDescription())) ?? new Movimento_Produto()
                {
                    Movimento__Ide = mov.Ide,
                    Tipo = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription(),
                    Filial = mov.Filial,
                    Sequencia = mov.Sequencia,
                    Vendedor = Login.get.copyUser,
                    Linha = mov.Produtos.Count(i => !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado_.toStringDescription())) + 1,
                    Produto = item.Produto,
                    Pedido_Filial = filial,
                };

                // Validation happens before Qtde and prices are written, so a rejected product
                // leaves an existing line unchanged.
                isValidItemForPedido(itemMov);

                itemMov.Qtde = qtde;
                itemMov.Valor_Unit = item.Produto.Custo1;

                // For scale-exported or sold-by-price products, the total is set explicitly before
                // calcularTotais; for example, Qtde 2.5 at 4.00 gives 10.00.
                if (itemMov.Produto.Exportar_Balanca || itemMov.Produto.Venda_Por_Preco)
                    itemMov.Valor_Total = itemMov.Qtde * itemMov.Valor_Unit;

                new Movimento_ProdutoBLL().calcularTotais(mov, itemMov);
                var tipoLancaItem = Saida_Config.TIPO_LANCA_ITEM.Adiciona.toStringDescription();

                // An empty Ide marks a line built above: it receives a new Guid and is added in
                // Novo_item mode, while reused lines go through Adiciona.
                if (itemMov.Ide.Equals(Guid.Empty))
                {
                    itemMov.Ide = Guid.NewGuid();
                    tipoLancaItem = Saida_Config.TIPO_LANCA_ITEM.Novo_item.toStringDescription();
                }

                MovimentoBLL.addItem(mov, itemMov, tipoLancaItem, true);

                MovimentoBLL.isValid(mov, false, false, true, true, false);
                Movimento_ProdutoBLL.isValid(itemMov, false, true, true, false);
            }
            else
            {
                // A zero or negative qtde means removal; if the product has no active line for
                // this branch there is nothing to cancel and the method returns quietly.
                var itemRemove = mov.Produtos.FirstOrDefault(i => i.Produto.Codigo.Equals(item.Produto.Codigo) && i.Pedido_Filial.Equals(filial) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado_.toStringDescription()));

                if (itemRemove == null)
                    return;

                MovimentoBLL.isValidCancelaItem(mov, itemRemove);
            }
        }
        /// <summary>
        /// Persisting counterpart of validAddItemPedido. It may create or reuse a quotation record
        /// and appends a new movement to listMovimentos. It then either saves the added or updated
        /// line, or cancels the existing line when qtde is not positive.
        /// </summary>
        public static void addItemPedido(List<Movimento> listMovimentos, MovimentoPedidoWrapper item, int filial, decimal qtde, Operacao operacao, Cli_For fornecedor, string descricao, DateTime dataprevisao, int tipoPedido, List<Entity.ClubCotacao> cotacaoList, Entity.ClubCotacao clubCotacao, string condicoesPagamento)
        {
            try
            {
                var Data = listMovimentos.Count > 0 ? listMovimentos.First().Data : DateTime.Now;
                int pedidoFilial = tipoPedido.Equals(Movimento.TIPO_PEDIDO.Agrupador.toInt()) ? tipoPedido : filial;
                Entity.ClubCotacao cotacao = null;
                var mov = listMovimentos.FirstOrDefault(i => i.Pedido_Filial.Equals(filial) || i.Pedido_Filial.Equals(tipoPedido)) ?? new Movimento
                {
                    Ide = Guid.NewGuid(),
                    Tipo = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription(),
                    Tipo_Operacao = operacao.Tipo,
                    Filial = Login.get.Filial,
                    Operacao = operacao,
                    Cli_For = fornecedor,
                    Vendedor = Login.get.copyUser,
                    Data = Data.isDefaultDate() ? DateTime.Now.Date : Data,
                    Observacao = descricao,
                    Tabela_Preco = TabelaPrecoBLL.getTabela_Padrao_Custo().Nome,
                    Pedido_Filial = pedidoFilial,
                    Pedido_Previsao = dataprevisao,
                    PedidoCondicoesPagamento = condicoesPagamento,
                };
                // When a quotation is supplied, the one already linked to this movement Ide is
                // reused, or a new one copies TermoPagamento and CotacaoPublica. Its
                // Filial__Codigo is Pedido_Filial, falling back to the movement's own branch when
                // that is zero. The Ide check keeps cotacaoList free of duplicates.
                if (clubCotacao != null)
                {
                    var cotacaoEdit = cotacaoList.FirstOrDefault(i => i.Movimento__Ide.Equals(mov.Ide)) ?? new Entity.ClubCotacao
                    {
                        Ide = Guid.NewGuid(),
                        Movimento__Ide = mov.Ide,
                        TermoPagamento = clubCotacao.TermoPagamento,
                        CotacaoPublica = clubCotacao.CotacaoPublica,
                        Filial__Codigo = mov.Pedido_Filial.isZero() ? mov.Filial__Codigo : mov.Pedido_Filial
                    }; 
                    cotacao = cotacaoEdit;

                    if (!cotacaoList.Exists(i => i.Ide.Equals(cotacao.Ide)))
                        cotacaoList.Add(cotacao);
                }

                // This runs before the quantity check, so a call with zero quantity and no
                // matching movement still appends the newly built, empty movement. For grouped
                // orders pedidoFilial is the Agrupador value, so only one grouped movement is
                // kept.
                if (!listMovimentos.Any(i => i.Pedido_Filial.Equals(pedidoFilial)))
                    listMovimentos.Add(mov);

                if (qtde.isGreaterThanZero())
                {
                    var itemMov = mov.Produtos.FirstOrDefault(i => i.Produto.Codigo.Equals(item.Produto.Codigo) && i.Pedido_Filial.Equals(filial) && i.isNotCancelado()) ?? new Movimento_Produto()
                    {
                        Movimento__Ide = mov.Ide,
                        Tipo = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription(),
                        Filial = mov.Filial,
                        Sequencia = mov.Sequencia,
                        Vendedor = Login.get.copyUser,
                        Linha = mov.Produtos.Count(i => i.isNotCancelado()) + 1,
                        Produto = item.Produto,
                        Pedido_Filial = filial,
                        Tabela_Preco__Ide = Login.get.TabelaPrecoCustoPadrao__Ide
                    };

                    isValidItemForPedido(itemMov);

                    itemMov.Qtde = qtde;
                    itemMov.Valor_Unit = item.Produto.Custo1;

                    if (itemMov.Produto.Exportar_Balanca || itemMov.Produto.Venda_Por_Preco)
                        itemMov.Valor_Total = itemMov.Qtde * itemMov.Valor_Unit;

                    new Movimento_ProdutoBLL().calcularTotais(mov, itemMov);
                    var tipoLancaItem = Saida_Config.TIPO_LANCA_ITEM.Adiciona.toStringDescription();

                    if (itemMov.Ide.Equals(Guid.Empty))
                    {
                        itemMov.Ide = Guid.NewGuid();
                        tipoLancaItem = Saida_Config.TIPO_LANCA_ITEM.Novo_item.toStringDescription();
                    }

                    MovimentoBLL.addItem(mov, itemMov, tipoLancaItem, true);
                    // Saves the movement and this line with release status Pendente, passing the
                    // quotation, which is null when clubCotacao was not given.
                    MovimentoBLL.saveLightTransaction(mov, itemMov, false, Movimento.LIBERAR_MOVIMENTO.Pendente, null, false, cotacao, null);
                }
                else
                {
                    var itemRemove = mov.Produtos.FirstOrDefault(i => i.Produto.Codigo.Equals(item.Produto.Codigo) && i.Pedido_Filial.Equals(filial) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado_.toStringDescription()));

                    if (itemRemove == null)
                        return;

                    // Cancellation runs in its own transaction, recorded for the logged-in user on
                    // the Entrada screen with type Cancelado_.
                    MovimentoBLL.cancelaItemTransaction(mov, itemRemove, Login.get.User, Tela.Entrada, true, Movimento_Produto.TIPO.Cancelado_);
                }
            }
            catch (Exception)
            {
                // throw; propagates the exception unchanged with its original stack trace.
                throw;
            }



        }

        /// <summary>
        /// In-memory search over already loaded wrappers. An empty list or empty search returns lo
        /// unchanged. The search text is upper-cased first, and every compared field is upper-cased
        /// before comparison.
        /// </summary>
        public static List<MovimentoPedidoWrapper> searchByCodigoNome(List<MovimentoPedidoWrapper> lo, string search)
        {
            search = search.ToUpper();
            if (lo.Any() && search.isNotEmpty())
            {
                if (search.Substring(0, 1).Equals("*"))
                {
                    // In * mode each field must contain every fragment: "*ca*15" gives
                    // ["CA","15"], and a row matches if its concatenated names contain both, or
                    // its code does, and so on for the other fields.
                    var filtros = search.Substring(1).Split('*').ToList();
                    lo = lo.Where(i =>
                    (filtros.All(j => (i.Produto.Nome + i.Classe.Nome + i.Subclasse.Nome + i.Grupo.Nome + i.Familia.Nome + i.Marca.Nome).ToUpper().Contains(j)) ||
                            filtros.All(j => i.Produto.Codigo.ToUpper().Contains(j)) ||
                            filtros.All(j => i.Produto.Codigo_Fabricante1.ToUpper().Contains(j)) ||
                            filtros.All(j => i.Produto.Codigo_Fabricante2.ToUpper().Contains(j)) ||
                            filtros.All(j => i.Produto.Codigo_EAN.ToUpper().Contains(j))) || filtros.All(j => i.Produto.Obs.ToUpper().Contains(j))).ToList();
                }
                else
                {
                    // In prefix mode the concatenated names are tested with StartsWith. A product
                    // "CAFE" in class "BEBIDAS" therefore matches both "CAF" and "CAFEBEB".
                    lo = lo.Where(i =>
                    ((i.Produto.Nome + i.Classe.Nome + i.Subclasse.Nome + i.Grupo.Nome + i.Familia.Nome + i.Marca.Nome).ToUpper().StartsWith(search) ||
                    i.Produto.Codigo.ToUpper().StartsWith(search) ||
                    i.Produto.Codigo_Fabricante1.ToUpper().StartsWith(search) ||
                    i.Produto.Codigo_Fabricante2.ToUpper().StartsWith(search) ||
                    i.Produto.Codigo_EAN.ToUpper().StartsWith(search)) || i.Produto.Obs.ToUpper().StartsWith(search)).ToList();
                }
            }

            return lo;
        }

        /// <summary>
        /// Only the direction of the first sort column is used, and the rows are always ordered by
        /// product name, whichever column was clicked. The list is replaced through ref; with no
        /// sort order it is left as is. The else belongs to the inner if.
        /// </summary>
        public static void orderByProdutosGrid(FetchRowsAsyncEventArgs fetchRowsAsyncEvent, ref List<MovimentoPedidoWrapper> pedidosWrappers)
        {
            if (fetchRowsAsyncEvent.SortOrder.Length.isGreaterThanZero())
                if (fetchRowsAsyncEvent.SortOrder[0].Direction.Equals(ListSortDirection.Ascending))
                    pedidosWrappers = pedidosWrappers.OrderBy(i => i.Produto.Nome).ToList();
                else
                    pedidosWrappers = pedidosWrappers.OrderByDescending(i => i.Produto.Nome).ToList();
        }
        /// <summary>
        /// Issues a single UPDATE on the line table for every line of the given movements that
        /// carries this product. Valor_Unit becomes Custo1, and Valor_Total and Valor_Final become
        /// Custo1 × Qtde, so cost 3.50 with Qtde 4 gives 14.00. Movement header totals are not
        /// touched here; ajustaTotalMovimentoPosAlteracaoCusto recomputes them.
        /// </summary>
        public static void updateCustoPedidosQuandoAlteraCustoGrid(List<Movimento> pedidos, Produto produtoAlterarCusto)
        {
            if (pedidos.isEmpty()) return;

            var db = new Movimento_ProdutoDAL();
            // The same Valor_Unit placeholder is used three times, so one decimal parameter feeds
            // the unit price and both products.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Valor_Unit) + ",\r\n                          " +
                       SqlField.onlyField(() => db.tbl.Valor_Total) + " = (" + SqlFilter.get(() => db.tbl.Valor_Unit) + " * " + SqlField.onlyField(() => db.tbl.Qtde) + "),\r\n                          " +
                       SqlField.onlyField(() => db.tbl.Valor_Final) + " = (" + SqlFilter.get(() => db.tbl.Valor_Unit) + " * " + SqlField.onlyField(() => db.tbl.Qtde) + ")";
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Movimento__Ide, pedidos.Select(i => i.Ide).ToList()) + " AND \r\n                          " +
                       SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Valor_Unit), SqlDbType.Decimal, produtoAlterarCusto.Custo1),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoAlterarCusto.Ide),
            };

            db.updateField();
        }
        /// <summary>
        /// Runs one UPDATE per movement, setting Total_Produtos and Total_Final to the SUM of its
        /// lines' Valor_Total and Valor_Final. The sums come from subqueries joining the line table
        /// to the movement by Ide.
        /// </summary>
        public static void ajustaTotalMovimentoPosAlteracaoCusto(List<Movimento> pedidos)
        {
            if (pedidos.isEmpty()) return;

            foreach (var pedido in pedidos)
            {
                var db = new MovimentoDAL();
                // The line record must be assigned before the join and SUM expressions below read
                // its alias and fields.
                db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
                var join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.Ide, db.tbl.TABLE_ALIAS) ?? "";
                var where = SqlFilter.inForGuid(() => db.tbl.Ide, new List<Guid> { pedido.Ide }) ?? "";

                db.field = SqlField.onlyField(() => db.tbl.Total_Produtos) + " = (SELECT SUM(" + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Total) + ") FROM " + join + " WHERE " + where + "),\r\n                          " +
                           SqlField.onlyField(() => db.tbl.Total_Final) + " = (SELECT SUM(" + SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + ")  FROM " + join + " WHERE " + where + ")";
                db.join = join;
                db.where = where;

                db.updateFieldFromJoin();
            }
        }
        /// <summary>
        /// Builds fresh wrappers for the given products with stock and purchase/sale history from
        /// two batched lookups. Unlike fillMovimentoPedido, it loads no prices and does not call
        /// populaColunasPedido, so Precos, Pedido_N and Custo1 stay as they arrive.
        /// </summary>
        public static List<MovimentoPedidoWrapper> addProdutoPedido(List<Produto> produtos, PedidoParameter parameter)
        {
            if (produtos.isEmpty()) return new List<MovimentoPedidoWrapper>();

            var listCodigoProduto = produtos.Select(i => i.Ide).ToList();
            var estoque = Estoque_AtualBLL.listEstoqueAtualForPedido(listCodigoProduto);
            var movC = Movimento_ProdutoBLL.listByCodigoProduto(listCodigoProduto, parameter.DateRange);
            var toReturn = new List<MovimentoPedidoWrapper>();
            foreach (var produto in produtos)
            {
                var itemPedido = new MovimentoPedidoWrapper();
                itemPedido.Produto = produto;
                itemPedido.Estoques = estoque.Where(i => i.Produto__Ide.Equals(itemPedido.Produto.Ide)).ToList();
                itemPedido.Movimentos_Compra = movC.Where(i => i.Produto__Ide.Equals(itemPedido.Produto.Ide) && i.isCompra()).ToList();
                itemPedido.Movimentos_Venda = movC.Where(i => i.Produto__Ide.Equals(itemPedido.Produto.Ide) && i.isVenda()).ToList();
                toReturn.Add(itemPedido);
            }

            return toReturn;
        }

        /// <summary>
        /// Appends wrappers only for products whose Ide is not yet in listPedidoWrappers.
        /// Duplicates within the incoming product list are not collapsed.
        /// </summary>
        public static void addProdutoPedidoInList(List<Produto> listProdutosQueSeraoAdicionados, List<MovimentoPedidoWrapper> listPedidoWrappers, PedidoParameter parameter)
        => listPedidoWrappers.AddRange(addProdutoPedido(listProdutosQueSeraoAdicionados.Where(i => !listPedidoWrappers.Select(j => j.Produto.Ide).Contains(i.Ide)).ToList(),parameter));
    }
}
