/*
 * Imports orders from the TelriBex API into local sales (Movimento). Each entry method first loads
 * the products, customers and payment forms an order refers to into static fields. It then builds
 * or reuses a sale, adds items, gifts, parts and add-ons, applies discount and payments, and saves
 * it. convertItemElneMexToMovimentoProduto and the payment helpers read and change the static
 * movimento, produto, produtos and formaPagamentos, so these must be set before they are called.
 * Other methods confirm, cancel or poll a payment with the API, or find a sale's id by order
 * number.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using OutroEnumerators = Entity.Enumerators.OutroEnumerators;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace BLL.TelriBex
{
    /// <summary>
    /// All members are static, so the fields below are shared by every call in the process and are
    /// overwritten by each entry method before use.
    /// </summary>
    public class MovimentoTelriBexBLL
    {
        /// <summary>
        /// Products for the order or orders being imported; items, gifts and parts are matched
        /// against it by Codigo equal to their PDV code.
        /// </summary>
        private static List<Entity.Produto> produtos = new List<Entity.Produto>();
        /// <summary>
        /// PDV codes gathered from items, gifts and parts; item and gift codes are not
        /// de-duplicated, and part codes only within one order.
        /// </summary>
        private static List<string> listCodigosProdutos = new List<string>();
        /// <summary>
        /// Payment forms matched by Codigo against CodPdvPagamento, and against "0" for the cash
        /// form.
        /// </summary>
        private static List<Entity.FormaPagamento> formaPagamentos = new List<Entity.FormaPagamento>();
        /// <summary>
        /// Product of the line being added; isValidProdutoElneMex checks this field, not a
        /// parameter, so it must be assigned first.
        /// </summary>
        private static Entity.Produto produto = new Entity.Produto();
        /// <summary>
        /// Sale currently being built; every helper below adds lines, discounts and payments to
        /// this instance.
        /// </summary>
        private static Entity.Movimento movimento = new Entity.Movimento();
        /// <summary>
        /// Table record created by saveMovimentoFromPedidoTransaction; its Ide is read again when
        /// the sale has no table record of its own.
        /// </summary>
        private static Entity.Movimento_Mesa movimentoMesa = new Entity.Movimento_Mesa();
        /// <summary>
        /// These defaults are read from configTelriBex on every access, so they reflect the
        /// configuration at the moment of use.
        /// </summary>
        private static Entity.Funcionario vendedor => TelriBexBLL.configTelriBex.VendedorTelriBex;
        private static Entity.Operacao operacao => TelriBexBLL.configTelriBex.OperacaoTelriBex;
        private static Entity.TabelaPreco tabela => TelriBexBLL.configTelriBex.TabelaTelriBex;
        private static Entity.Produto produtoParte => TelriBexBLL.configTelriBex.ProdutoParteTelriBex;

        /// <summary>
        /// Loads customers whose CodigoTelriBex is in the list and whose Status is not EXCLUIDO.
        /// </summary>
        private static List<Cli_For> listClientes(List<int> codigos)
        {
            // An empty list returns an empty result without querying the database.
            if (!codigos.Any())
                return new List<Cli_For>();

            var db = new Cli_ForDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.inForInt(() => db.tbl.CodigoTelriBex, codigos);
            // This parameter feeds the notEqual filter above, which is what drops deleted
            // customers.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            return db.list();
        }

        /// <summary>
        /// Same lookup pattern as listClients, but by string Codigo; the LEFT JOIN brings the card
        /// administrator while still returning forms that have none.
        /// </summary>
        private static List<FormaPagamento> listFormaPagmento(List<string> codigosCcm)
        {
            if (!codigosCcm.Any())
                return new List<FormaPagamento>();

            var db = new FormaPagamentoDAL();
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.AdministradoraCartaoDR.allFields();
            // A null join string becomes empty so the query is built without a join clause.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.inForString(() => db.tbl.Codigo, codigosCcm);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            return db.listJoinCcmPedido();
        }

        /// <summary>
        /// Processes each order of the response in sequence, after one batch lookup of products,
        /// customers and payment forms for all of them. An order that already has a sale is not
        /// rebuilt; either way the order is confirmed. The first failing order stops the loop with
        /// an exception naming it, after earlier orders were already handled.
        /// </summary>
        public static void saveMovimentoMibevio(ApiTelriBex.Response.PedidoResponse pedidoTelriBex)
        {
            var pedidos = pedidoTelriBex.pedidos.ToList();
            listCodigosProdutos = pedidos.SelectMany(i => i.itens.Select(j => j.CodPdv)).ToList();
            listCodigosProdutos.AddRange(pedidos.SelectMany(i => i.brindes.Select(j => j.CodPdv)).ToList());
            // Part codes are grouped per order, so a part used by several items of one order is
            // requested once.
            listCodigosProdutos.AddRange(pedidos.SelectMany(i => i.itens.SelectMany(j => j.partes).GroupBy(j => j.CodPdvItem).Select(j => j.FirstOrDefault().CodPdvItem).ToList()));
            produtos = ProdutoBLL.listProdutosByCodigos(listCodigosProdutos);

            var clientes = listClientes(pedidos.GroupBy(i => i.cliente.codigo.toInt()).Select(i => i.Key).ToList());
            var codigosFormaPagamento = pedidos.GroupBy(i => i.CodPdvPagamento).Select(i => i.Key).ToList();
            if (codigosFormaPagamento.Contains("0")) codigosFormaPagamento.Add("0");
            formaPagamentos = listFormaPagmento(codigosFormaPagamento);

            foreach (var pedido in pedidos)
            {
                try
                {
                    // A sale already stored for this order number is left untouched; only the
                    // confirmation at the end of the try runs again.
                    movimento = MovimentoBLL.getByNroPedidoTelriBex(pedido.nroPedido);

                    if (movimento.Ide.isEmpty())
                    {
                        // TabelaPreco comes from the order when it names one, otherwise the
                        // configured table. Filial is fetched only when the order gives a nonzero
                        // code different from the logged-in branch. RetiradaLoja is true when
                        // retira equals the string form of the Balcao value's integer.
                        movimento = new Entity.Movimento
                        {
                            Ide = Guid.NewGuid(),
                            Ref_Interna = pedido.nroPedido.ToString(),
                            Total_Final = pedido.getValorTotal(),
                            Total_Desconto = pedido.itens.Sum(i => i.DescontoValor),
                            Data = pedido.DataHoraPedido.toDateTime(),
                            Desefetivado = false,
                            Vendedor = vendedor,
                            Tipo = operacao.Entrada_Saida,
                            Tipo_Operacao = operacao.Tipo,
                            Operacao = operacao,
                            TabelaPreco = pedido.TabelaPreco.isNotEmpty() ? TabelaPrecoBLL.get(pedido.TabelaPreco) : tabela,
                            Filial = pedido.CodigoFilial.isNotZero() && pedido.CodigoFilial.isNotEquals(Login.get.Filial.Codigo) ? FilialBLL.getOnlyFilial(pedido.CodigoFilial.toInt()) : Login.get.Filial,
                            NroPedidoTelriBex = pedido.nroPedido.toInt(),
                            PendenteTelriBex = true,
                            Observacao = pedido.ObsGeraisPedido,
                            Caixa = Login.get.CaixaMov.CaixaObj,
                            Caixa_MovIde = Login.get.CaixaMov.Ide,
                            RetiradaLoja = pedido.retira.Equals(MovimentoEnumerators.RetiradaLojaEnumerator.Balcao.toInt().ToString())
                        };

                        if (pedido.Vendedor.isNotEmpty())
                            movimento.Vendedor = FuncionarioBLL.get(pedido.Vendedor);

                        if (pedido.Vendedor2.isNotEmpty())
                            movimento.Vendedor2 = FuncionarioBLL.getVendedorForComissao(pedido.Vendedor2);

                        // Appended with no separator: notes "sem cebola" and time "19:30" give
                        // "sem cebolaRetirada: 19:30".
                        if (pedido.HorarioRetirada.isNotEmpty())
                            movimento.Observacao += "Retirada: " + pedido.HorarioRetirada;

                        // The lock reason is appended the same way when TravaPedido matches the
                        // Travado description.
                        if (pedido.TravaPedido.Equals(OutroEnumerators.TravaPedidoCcm.Travado.toStringDescription()))
                            movimento.Observacao += "ATENÇÃO: " + pedido.TravaMotivo;

                        // The customer is resolved before items, and items are added before
                        // payments. convertPagamentoToMovimentoFinanceiro compares the order total
                        // with the sale's active financial lines, and gift handling may already
                        // have added some of them.
                        ClienteTelriBexBLL.convertClienteTelriBexToCliFor(movimento, pedido, clientes);
                        convertItemElneMexToMovimentoProduto(pedido);

                        // Payments are recorded here only when LancarPagamentoMibevio is false.
                        if (!pedido.LancarPagamentoMibevio)
                            convertPagamentoToMovimentoFinanceiro(pedido);
                        
                        // Taxes are recalculated after items and payments are in place, and only
                        // when the order asks for it.
                        if (pedido.RecalcularImpostos) MovimentoBLL.recalculoDeImposto(movimento);

                        // The sale is saved through the delivery routine together with the order's
                        // delivery fee and its NaoLancarDelivery flag.
                        DeliveryBLL.saveMovimentoForDeliveryTransaction(movimento, pedido.ValorTaxa, pedido.NaoLancarDelivery);
                    }

                    PedidosBLL.confirmIntegracao(pedido.nroPedido.toInt());
                }
                catch (Exception e)
                {
                    // Only the message is kept, prefixed with the order number; the original
                    // exception object is not attached.
                    throw new ExceptionFP("Erro ao importar pedido " + pedido.nroPedido + ": " + e.getCompleteExceptionMessage());
                }
            }
        }

        /// <summary>
        /// Opens or extends a table tab from one order. A null mov or one with an empty Ide starts
        /// a new sale, with the couvert product when configured. Otherwise the given sale is
        /// reused, and only its notes and pickup flag are replaced. Items are then appended,
        /// cashier links cleared, a table record created if missing, the sale saved, the table
        /// linked, a status row stored and the order confirmed.
        /// </summary>
        public static void saveMovimentoFromPedidoTransaction(ApiTelriBex.Entities.Pedido pedido, Entity.Movimento mov, int qtdePessoas, Entity.Funcionario garcom, Entity.Mesa mesaAssociada)
        {
            // These lookups run before the transaction starts and are not part of what Rollback
            // undoes.
            listCodigosProdutos = pedido.itens.Select(j => j.CodPdv).ToList();
            listCodigosProdutos.AddRange(pedido.brindes.Select(j => j.CodPdv).ToList());
            listCodigosProdutos.AddRange(pedido.itens.SelectMany(j => j.partes).GroupBy(j => j.CodPdvItem).Select(j => j.FirstOrDefault().CodPdvItem).ToList());
            produtos = ProdutoBLL.listProdutosByCodigos(listCodigosProdutos);

            var clientes = listClientes(new List<int>() { pedido.cliente.codigo.toInt() });
            var codigosFormaPagamento = new List<string>() { pedido.CodPdvPagamento };
            if (codigosFormaPagamento.Contains("0")) codigosFormaPagamento.Add("0");
            formaPagamentos = listFormaPagmento(codigosFormaPagamento);

            try
            {
                // Every step from here to Commit is undone by the Rollback in the catch block if
                // any of them throws.
                DbHelper.instance.BeginTransaction();

                if ((mov?.Ide ?? Guid.Empty).isEmpty())
                {
                    movimento = new Entity.Movimento
                    {
                        Ide = Guid.NewGuid(),
                        Ref_Interna = pedido.nroPedido.ToString(),
                        Total_Final = pedido.getValorTotal(),
                        Data = pedido.DataHoraPedido.toDateTime(),
                        Desefetivado = false,
                        Vendedor = vendedor,
                        Tipo = operacao.Entrada_Saida,
                        Tipo_Operacao = operacao.Tipo,
                        Operacao = operacao,
                        TabelaPreco = tabela,
                        Filial = Login.get.Filial,
                        NroPedidoTelriBex = pedido.nroPedido.toInt(),
                        PendenteTelriBex = true,
                        Observacao = pedido.ObsGeraisPedido,
                        Caixa = Login.get.CaixaMov.CaixaObj,
                        Caixa_MovIde = Login.get.CaixaMov.Ide,
                        RetiradaLoja = pedido.retira.Equals(MovimentoEnumerators.RetiradaLojaEnumerator.Balcao.toInt().ToString())
                    };

                    if (pedido.HorarioRetirada.isNotEmpty())
                        movimento.Observacao += "Retirada: " + pedido.HorarioRetirada;

                    if (pedido.TravaPedido.Equals(OutroEnumerators.TravaPedidoCcm.Travado.toStringDescription()))
                        movimento.Observacao += "ATENÇÃO: " + pedido.TravaMotivo;

                    ClienteTelriBexBLL.convertClienteTelriBexToCliFor(movimento, pedido, clientes);

                    // Couvert is added only to a new tab, with the guest count as quantity and the
                    // configured table, before the order's own items.
                    if (Login.get.Gourmet.Produto_Couvert_Ativo.isNotEmpty())
                    {
                        var qtde = qtdePessoas.atLeastOne();
                        MovimentoBLL.addOutgoingItem(movimento, ProdutoBLL.get(Login.get.Gourmet.Produto_Couvert_Ativo), movimento.Vendedor, qtde, tabela, Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), 0, true, false, true, 0, Movimento_Produto.TIPO.SAIDA, null, "", false, 0, null, true, true, false, false, false, true, 0, 0, 0, 0, default(Guid), null, 0, default(Guid), false);
                    }
                }
                else
                {
                    // A reused sale keeps its existing lines; the order's items are added to them
                    // below as new lines.
                    movimento = mov;
                    movimento.Observacao = pedido.ObsGeraisPedido;
                    movimento.RetiradaLoja = pedido.retira.Equals(MovimentoEnumerators.RetiradaLojaEnumerator.Balcao.toInt().ToString());
                }

                // Runs for both new and reused sales, so every order sent to a table adds its
                // items to the same tab.
                convertItemElneMexToMovimentoProduto(pedido);

                // Table sales always get the configured price table and are detached from the cash
                // register session. This also applies to a new sale whose initializer set Caixa
                // from the login.
                movimento.TabelaPreco__Ide = tabela.Ide;
                movimento.Caixa__Codigo = 0;
                movimento.Caixa_MovIde = Guid.Empty;
                movimento.Caixa__Ide = Guid.Empty;

                // A table record is created only when the sale has none. On an existing sale, the
                // table lookup below uses the sale's own table record.
                if (movimento.Movimento_Mesa__Ide.isEmpty())
                {
                    // The table is found by the order's table number. Data_Abertura is the current
                    // time, while Data_Abertura_Original keeps the sale's date.
                    movimentoMesa = new Entity.Movimento_Mesa
                    {
                        Ide = Guid.NewGuid(),
                        Mesa__Ide = MesaBLL.getByNumero(pedido.Mesa).Ide,
                        Data_Abertura = DateTime.Now,
                        Data_Abertura_Original = movimento.Data,
                        StatusMesa = Movimento_Mesa.STATUS_MESA.ABERTA.toInt(),
                        Qtde_Pessoas = qtdePessoas.atLeastOne(),
                        Garcom = garcom
                    };

                    // The table record is saved before the sale so that the lookup on the next
                    // line can load it.
                    Movimento_MesaBLL.save(movimentoMesa, false, false, true);
                }

                movimento.Movimento_Mesa = Movimento_MesaBLL.get(movimento.Movimento_Mesa__Ide.isEmpty() ? movimentoMesa.Ide : movimento.Movimento_Mesa__Ide); // A TELA DE MESAS PRECISA BUSCAR O MOVIMENTO MESA PARA PODER EXIBIR AS INFORMAÇÕES E OS BOTÕES

                // Negative stock is allowed exactly when the Gourmet ProdSemEstoque setting is
                // off. Renumbering is disabled, and bridge saving is allowed only when not in
                // bridge mode.
                MovimentoBLL.save(movimento, true, false, true, allowEstoqueNegativo: !Login.get.Gourmet.ProdSemEstoque, redefinirNumero: false, gerarOrcamento: true, permiteBridgeSalvar: Login.get.isNotModoBridge, visualizaTelaParcela: true, habilitaValidacaoMovimento: false);

                // The table the tab was asked to be linked to (PedidosBLL's second call).
                if (mesaAssociada.Ide.isNotEmpty() && movimento.Movimento_Mesa.Mesa_Associada__Ide.isEmpty())
                    Movimento_MesaBLL.associarMesa(movimento.Movimento_Mesa, movimento.Ide, mesaAssociada);

                // Records that this sale came from a TelriBex table order, keyed by the order
                // number.
                var status = new Entity.Movimento_Delivery_Status
                {
                    Ide = Guid.NewGuid(),
                    Movimento__Ide = movimento.Ide,
                    Status_Delivery = Movimento_Delivery_Status.DELIVERY_STATUS.ImportacaoPedidoMesaTelriBex.toInt(),
                    CodigoTelriBex = pedido.nroPedido.toInt()
                };

                Movimento_Delivery_StatusBLL.save(status);

                PedidosBLL.confirmIntegracao(pedido.nroPedido.toInt());

                DbHelper.instance.Commit();
            }
            catch (Exception e)
            {
                DbHelper.instance.Rollback();
                // Only the message is rethrown; a null message becomes an empty string.
                throw new ExceptionFP(e.getCompleteExceptionMessage() ?? "");
            }
        }

        /// <summary>
        /// Adds the order's items and then its gifts to the static movimento. It then raises any
        /// line whose final value is zero or less to one cent and requires a positive order total.
        /// Callers must set movimento and produtos first. Throws when the order has neither items
        /// nor gifts, and each failure is rethrown with the PDV codes involved, so nested messages
        /// accumulate.
        /// </summary>
        public static void convertItemElneMexToMovimentoProduto(ApiTelriBex.Entities.Pedido pedido)
        {
            if (pedido.itens.Any() || pedido.brindes.Any())
            {
                foreach (var item in pedido.itens)
                {
                    try
                    {
                        // Items with parts use the configured parts product instead of their own
                        // code. Other items are matched by Codigo, and an unmatched item gets an
                        // empty product that isValidProdutoElneMex rejects. For parts, this is the
                        // configuration's own object, so the next line sets Tipo_Promocao on it
                        // too.
                        produto = item.partes.Any() ? produtoParte : produtos.FirstOrDefault(i => i.Codigo.Equals(item.CodPdv)) ?? new Entity.Produto();
                        produto.Tipo_Promocao = Entity.ProdutoPromocao.TIPO.NONE.toInt();

                        // A manufactured product's composition is loaded when it is missing or has
                        // an empty Ide.
                        if (produto.Fabricado &&
                            (produto.ProdutosComposicao == null || produto.ProdutosComposicao.Ide.Equals(new Guid())))
                            produto.ProdutosComposicao = ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide);

                        isValidProdutoElneMex(pedido, item);

                        var estoque = Estoque_AtualBLL.get(movimento.Filial__Codigo, produto);

                        // The stock's effective branch is used when it is above zero; otherwise 0
                        // is passed.
                        var filialVenda = estoque.FilialEfetivaEstoque.isGreaterThanZero() ? estoque.FilialEfetivaEstoque : 0;
                        Movimento_Produto movProd = MovimentoBLL.addOutgoingItem(
                            movimento: movimento,
                            produto: produto,
                            vendedor: movimento.Vendedor,
                            quantidade: item.Quantidade,
                            tabelaPreco: movimento.TabelaPreco,
                            tipoProcesso: Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(),
                            desconto_percentual: 0,
                            valor_unitario: item.ValorUnit,
                            tipo: Movimento_Produto.TIPO.SAIDA,
                            filial__Codigo: filialVenda
                            );

                        movProd.Complemento = item.ObsItem;

                        // Non-border parts become combined or kit lines under the item line;
                        // border parts are handled in the next loop as add-ons.
                        foreach (var parte in item.partes.Where(i => !i.Borda))
                        {
                            try
                            {
                                if (parte.CodPdvItem.isEmpty()) throw new ExceptionFP("O produto não possui um código PDV");

                                // This local name hides the static produtoParte property; here it
                                // is the part's own product, found in produtos.
                                Entity.Produto produtoParte = produtos.FirstOrDefault(i => i.Codigo.Equals(parte.CodPdvItem));

                                if (produtoParte == null) throw new ExceptionFP("Produto não encontrado");

                                produto.Tipo_Promocao = Entity.ProdutoPromocao.TIPO.NONE.toInt();

                                Movimento_Produto combKit = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(produtoParte, movProd, movimento, movProd.Vendedor, movimento.TabelaPreco, parte.ObsParte);
                                Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, movProd, combKit, false, false, false);
                            }
                            catch (Exception e)
                            {
                                throw new ExceptionFP("Erro ao importar parte do item código PDV " + item.CodPdv + " e parte código PDV " + parte.CodPdvItem + ": " + e.getCompleteExceptionMessage());
                            }
                        }

                        foreach (var parte in item.partes.Where(i => i.Borda))
                        {
                            try
                            {
                                if (parte.CodPdvItem.isEmpty()) throw new ExceptionFP("O produto não possui um código PDV");

                                Entity.Produto produtoBorda = produtos.FirstOrDefault(i => i.Codigo.Equals(parte.CodPdvItem));

                                if (produtoBorda == null) throw new ExceptionFP("Produto não encontrado");

                                // Each border part becomes one add-on line of quantity 1 at the
                                // part's own unit price.
                                Movimento_Produto movProdBorda = Movimento_MesaBLL.criaMovimentoProdutoAdicional(produtoBorda, movProd.Ide, Entity.Adicional.TIPO_ADICIONAL.COM.toInt(), movProd.Vendedor, movimento, movimento.TabelaPreco, 1, parte.ValorUnit, "", false, true, null, 0);

                                Movimento_ProdutoBLL.incluirAdicional(movimento, movProd, movProdBorda, false, false);
                            }
                            catch (Exception e)
                            {
                                throw new ExceptionFP("Erro ao importar parte do item código PDV " + item.CodPdv + " e parte código PDV " + parte.CodPdvItem + ": " + e.getCompleteExceptionMessage());
                            }
                        }

                        // Identical add-ons are merged, with quantities summed: two "bacon"
                        // entries at 3.00 with quantity 1 each become one of quantity 2. A null
                        // list becomes an empty one.
                        var adicionais = item.adicionais?
                            .GroupBy(i => new { i.Codigo, i.Descricao, i.CodPdv, i.ValorUnit })
                            .Select(i => new ApiTelriBex.Entities.PedidoItemAdicional
                            {
                                Codigo = i.Key.Codigo,
                                Descricao = i.Key.Descricao,
                                CodPdv = i.Key.CodPdv,
                                ValorUnit = i.Key.ValorUnit,
                                Quantidade = i.Sum(j => j.Quantidade)
                            })
                            .ToList() ?? new List<ApiTelriBex.Entities.PedidoItemAdicional>();

                        foreach (var adicional in adicionais)
                        {
                            // Add-ons with a PDV code or a nonzero price become product lines; the
                            // rest are only appended to the item's note as "quantity -
                            // description" on a new line.
                            if (adicional.CodPdv.isNotEmpty() || adicional.ValorUnit.isNotZero())
                            {
                                var produtoAdicional = ProdutoBLL.get(adicional.CodPdv);

                                Movimento_Produto prodAdic = Movimento_MesaBLL.criaMovimentoProdutoAdicional(produtoAdicional, movProd.Ide, Entity.Adicional.TIPO_ADICIONAL.COM.toInt(), movProd.Vendedor, movimento, movimento.TabelaPreco, adicional.Quantidade, adicional.ValorUnit, "", false, true, null, 0);

                                Movimento_ProdutoBLL.incluirAdicional(movimento, movProd, prodAdic, false, false);
                            }
                            else
                            {
                                movProd.Complemento += $"{Environment.NewLine}{adicional.Quantidade} - {adicional.Descricao}";
                            }
                        }

                        // The unit price is rebuilt from the order: a pizza at 40.00 with two 3.00
                        // add-ons and a 5.00 border gives 51.00.
                        movProd.Valor_Unit = item.ValorUnit;
                        movProd.Valor_Unit += item.adicionais?.Sum(i => i.ValorUnit * i.Quantidade) ?? 0;
                        movProd.Valor_Unit += item.partes.Sum(i => i.getValorOnlyBorda());

                        movProd.Desc_Valor = item.DescontoValor;
                        // Valor_Total here uses the bare item price (2 × 40.00 = 80.00) and is set
                        // before calcularTotais runs.
                        movProd.Valor_Total = item.ValorUnit * item.Quantidade;

                        new Movimento_ProdutoBLL().calcularTotais(movimento, movProd, true, false, false);
                    }
                    catch (Exception e)
                    {
                        throw new ExceptionFP("Erro ao importar item código PDV " + item.CodPdv + ": " + e.getCompleteExceptionMessage());
                    }
                }

                // Each gift is forced to quantity 1 at 0.01. This changes the order object itself,
                // which the total check at the end reads.
                foreach (var brinde in pedido.brindes)
                {
                    try
                    {
                        produto = produtos.FirstOrDefault(i => i.Codigo.Equals(brinde.CodPdv)) ?? new Entity.Produto();

                        produto.Tipo_Promocao = Entity.ProdutoPromocao.TIPO.NONE.toInt();

                        brinde.ValorUnit = .01m;
                        brinde.Quantidade = 1;

                        isValidProdutoElneMex(pedido, brinde);

                        Movimento_Produto movProd = MovimentoBLL.addOutgoingItem(movimento, produto, movimento.Vendedor, brinde.Quantidade, movimento.TabelaPreco, Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valor_unitario: brinde.ValorUnit, tipo: Movimento_Produto.TIPO.SAIDA);
                        movProd.Complemento = brinde.Descricao;
                        movProd.Valor_Unit = brinde.ValorUnit;
                        movProd.Valor_Total = brinde.ValorUnit * brinde.Quantidade;

                        new Movimento_ProdutoBLL().calcularTotais(movimento, movProd, true, false, false);

                        // The comparison uses item unit prices without quantities. For example, no
                        // items and two gifts give 0 ≤ 0.02, so each gift line gets its own cash
                        // payment.
                        if (pedido.itens.Sum(i => i.ValorUnit) <= pedido.brindes.Count() * .01m)
                            MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO, false, false, false, getFormaPagamentoDinheiroElneMex(), movProd.Valor_Total, true, 0, false, true);
                    }
                    catch (Exception e)
                    {
                        throw new ExceptionFP("Erro ao importar brinde código PDV " + brinde.CodPdv + ": " + e.getCompleteExceptionMessage());
                    }
                }

                // Any line still at zero or less is raised to one cent, and the sum of those lines
                // is paid in cash. For example, two such lines give one 0.02 payment.
                if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.Valor_Final.isLessThanEqualToZero()))
                {
                    decimal valor_financeiro = 0;

                    foreach (var movProd in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Valor_Final.isLessThanEqualToZero()))
                    {
                        movProd.resetValorUnitarioParaUmCentavo();
                        valor_financeiro += movProd.Valor_Final;
                    }

                    MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO, false, false, false, getFormaPagamentoDinheiroElneMex(), valor_financeiro, true, 0, false, true);
                }

                // When the total is zero or less and there are gifts, ValorTotal becomes their sum
                // (one gift gives 0.01); the next check throws only if the total is still not
                // positive.
                if (pedido.getValorTotal().isLessThanEqualToZero() && pedido.brindes.Any())
                    pedido.ValorTotal = pedido.brindes.Sum(i => i.ValorUnit * i.Quantidade);

                if (pedido.getValorTotal().isLessThanEqualToZero())
                    throw new ExceptionFP("Valor final não pode ser menor ou igual a 0.. Pedido: " + pedido.nroPedido);
            }
            else throw new ExceptionFP("Não foi adicionado nenhum produto no pedido: " + pedido.nroPedido);
        }

        /// <summary>
        /// Checks run in this order: parts product not configured, then product not found (empty
        /// Ide on the static produto), then the item's final value being zero or less.
        /// </summary>
        private static void isValidProdutoElneMex(ApiTelriBex.Entities.Pedido pedido, ApiTelriBex.Entities.PedidoItem item)
        {
            if (item.partes.Any() && produto.Ide.isEmpty())
                throw new ExceptionFP("O produto partes não foi configurado.");
            if (produto.Ide.isEmpty())
                throw new ExceptionFP("Erro: produto não localizado." + Environment.NewLine +
                                      "Número do pedido " + pedido.nroPedido + "." + Environment.NewLine +
                                      "Cod id: " + item.Codigo + " Cod Item: " + item.CodPdv + " - Nome: " + item.NomeItem);
            if (item.ValorFinal.isLessThanEqualToZero())
                throw new ExceptionFP("O valor final do produto não pode ser igual a zero." + Environment.NewLine +
                                      "Número do pedido: " + pedido.nroPedido + Environment.NewLine +
                                      "Produto: " + item.CodPdv + " - " + item.NomeItem);
        }

        /// <summary>
        /// Cash form, code "0": taken from the loaded list when present, otherwise fetched by
        /// integration code "0". This matters when formaPagamentos was loaded for other codes only.
        /// </summary>
        private static Entity.FormaPagamento getFormaPagamentoDinheiroElneMex()
        {
            var fmp = formaPagamentos.FirstOrDefault(i => i.Codigo.Equals("0")) ?? new Entity.FormaPagamento();

            if (fmp.Ide.isEmpty())
                fmp = FormaPagamentoBLL.getCodigoIntegracao("0");

            return fmp;
        }

        /// <summary>
        /// Chooses the form from CodPdvPagamento when PagamentoOnline is 0, otherwise the
        /// configured online form, and throws when none is found. It then applies discount or
        /// surcharge, customer credit, and the main payment with change.
        /// </summary>
        private static void convertPagamentoToMovimentoFinanceiro(ApiTelriBex.Entities.Pedido pedido)
        {
            FormaPagamento formaPagamento = pedido.PagamentoOnline.toInt().isZero()
                ? formaPagamentos.FirstOrDefault(i => i.Codigo.Equals(pedido.CodPdvPagamento))
                : TelriBexBLL.configTelriBex.FormaPgtoOnlineTelriBex;

            if (formaPagamento == null)
                throw new ExceptionFP("A forma de pagamento solicitada não foi encontrada. " + Environment.NewLine +
                                      "Forma de pagamento: " + pedido.CodPdvPagamento + " - " + pedido.DescricaoPagamento);

            // Change is computed against the order total left after customer credit. For example,
            // paying with 100.00 on a 72.50 order gives 27.50 of change, and the payment is
            // recorded as 100.00 with that change.
            var troco = pedido.TrocoPara.toDecimalUs() - pedido.ValorTotal;

            // Discount or surcharge is worked out only when the order total exceeds the delivery
            // fee.
            if (pedido.ValorTotal > pedido.ValorTaxa)
                calculaDescontoAcrescimo(pedido);

            // Credit used is recorded first, with the configured credit form, and throws when that
            // form has no code.
            if (pedido.CreditoUtilizado.isGreaterThanZero())
            {
                if (TelriBexBLL.configTelriBex.FormaPagamentoCreditoClienteTelriBex.Codigo.isEmpty())
                    throw new ExceptionFP("Sem forma para recebimento em crédito de cliente configurada.");

                MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO, false, false, false, TelriBexBLL.configTelriBex.FormaPagamentoCreditoClienteTelriBex, pedido.CreditoUtilizado);
            }

            // The main payment is added only while the order total is above the sum of active
            // financial lines. When TrocoPara is below the total, troco is negative and the
            // payment is the order total.
            if (pedido.ValorTotal > movimento.FinanceiroOnlyAtivos.Sum(i => i.Valor))
                MovimentoBLL.efetuaPagamento(
                    movimento,
                    Movimento_Financeiro.TIPO.OUTRO,
                    false,
                    false,
                    false,
                    formaPagamento,
                    troco.isGreaterThanZero() ? pedido.TrocoPara.toDecimalUs() : pedido.ValorTotal, 
                    valorTroco: troco
                );
        }

        /// <summary>
        /// List price is items (unit + add-ons + border) × quantity, plus gifts, plus the fee. A
        /// list price of 100.00 against a total of 90.00 gives -10.00 and -10.00%, applied as a
        /// 10.00 discount with flag true. A total of 105.00 gives 5.00 applied with flag false, and
        /// an equal total applies nothing.
        /// </summary>
        private static void calculaDescontoAcrescimo(ApiTelriBex.Entities.Pedido pedido)
        {
            var valorItens = (pedido.itens.Sum(i => (i.ValorUnit + (i.adicionais?.Sum(j => j.ValorUnit * j.Quantidade) ?? 0) + i.partes.Sum(j => j.getValorOnlyBorda())) * i.Quantidade));
            var valorBrindes = pedido.brindes?.Sum(i => i.ValorUnit * i.Quantidade) ?? 0;
            var preco = valorItens + valorBrindes + pedido.ValorTaxa;
            // Rejects a list price of zero or less, which also keeps the percentage below from
            // dividing by zero.
            if (preco.isLessThanEqualToZero())
                throw new ExceptionFP("Total pedido não pode ser menor que 0,01. Num pedido: " + pedido.nroPedido);

            var desconto = pedido.getValorTotal() - preco;
            // The percentage is rounded to two decimals and only its absolute value is passed on.
            var percentualDesconto = Math.Round(desconto * 100 / preco, 2);

            if (desconto.isLessThanZero())
                MovimentoBLL.aplicaDescontoVenda(movimento, desconto.toPositiveValue(), percentualDesconto.toPositiveValue(), true);
            else if (desconto.isGreaterThanZero())
                MovimentoBLL.aplicaDescontoVenda(movimento, desconto.toPositiveValue(), percentualDesconto.toPositiveValue(), false);
        }

        /// <summary>
        /// Returns the stored sale for the order if one exists. Otherwise it fetches the order from
        /// the API and builds a sale with the given operation, which hides the static property of
        /// the same name, and adds its items. No save method is called here. formaPagamentos is not
        /// reloaded, so cash lookups may fall back to the database query.
        /// </summary>
        public static Entity.Movimento genMovimentoForTef(string orderId, Entity.Operacao operacao)
        {
            movimento = MovimentoBLL.getByNroPedidoTelriBex(orderId);

            if (movimento.Ide.isEmpty())
            {
                var pedido = new ApiTelriBex.Providers.PedidoProvider().getPedido(orderId);
                listCodigosProdutos = pedido.itens.Select(i => i.CodPdv).ToList();
                listCodigosProdutos.AddRange(pedido.brindes.Select(i => i.CodPdv).ToList());
                listCodigosProdutos.AddRange(pedido.itens.SelectMany(j => j.partes).GroupBy(j => j.CodPdvItem).Select(j => j.FirstOrDefault().CodPdvItem).ToList());

                var clientes = listClientes(new List<int>() { pedido.cliente.codigo.toInt() });
                produtos = ProdutoBLL.listProdutosByCodigos(listCodigosProdutos);

                movimento = new Entity.Movimento
                {
                    Ide = Guid.NewGuid(),
                    Ref_Interna = pedido.nroPedido.ToString(),
                    Total_Final = pedido.getValorTotal(),
                    Data = pedido.DataHoraPedido.toDateTime(),
                    Desefetivado = false,
                    Vendedor = vendedor,
                    Tipo = operacao.Entrada_Saida,
                    Tipo_Operacao = operacao.Tipo,
                    Operacao = operacao,
                    TabelaPreco = tabela,
                    Filial = Login.get.Filial,
                    NroPedidoTelriBex = pedido.nroPedido.toInt(),
                    PendenteTelriBex = true,
                    Observacao = pedido.ObsGeraisPedido,
                    Caixa = Login.get.CaixaMov.CaixaObj,
                    Caixa_MovIde = Login.get.CaixaMov.Ide,
                    RetiradaLoja = pedido.retira.Equals(MovimentoEnumerators.RetiradaLojaEnumerator.Balcao.toInt().ToString())
                };

                ClienteTelriBexBLL.convertClienteTelriBexToCliFor(movimento, pedido, clientes);
                convertItemElneMexToMovimentoProduto(pedido);
            }

            return movimento;
        }

        public static void sendConfirmacaoPagamento(string codigoPedido, Entity.Movimento_Financeiro financeiro)
        {
            // Only the order number, as an integer, is sent; the financial record parameter is not
            // read.
            new ApiTelriBex.Providers.PedidoProvider().paymentConfirm(new ApiTelriBex.Entities.PaymentConfirm()
            {
                OrderId = codigoPedido.toInt()
            });
        }

        public static void sendCancelamentoPagamento(string codigoPedido, Entity.Movimento_Financeiro financeiro)
        {
            // Same request shape as the confirmation, sent to the cancel endpoint.
            new ApiTelriBex.Providers.PedidoProvider().paymentCancel(new ApiTelriBex.Entities.PaymentConfirm()
            {
                OrderId = codigoPedido.toInt()
            });
        }

        /// <summary>
        /// Makes up to 10 attempts, 2 seconds apart. It returns true as soon as the order's payment
        /// form resolves (the online form when PagamentoOnline is nonzero), and false after the
        /// tenth failed attempt. An exception in an attempt counts as a failed attempt.
        /// </summary>
        public static bool isPagamentoConfirmado(string codigoPedido, string codigoFormaPagamento)
        {
            // Replaces the shared formaPagamentos with only this code, so an order whose
            // CodPdvPagamento differs from it never matches when paid offline.
            formaPagamentos = listFormaPagmento(new List<string>() { codigoFormaPagamento });
            ApiTelriBex.Entities.Pedido pedido;

            for (var i = 1; i <= 10; i++)
            {
                try
                {
                    CommonVr.setTefSplashScreenState("Consultando confirmação (" + i + ")");

                    pedido = new ApiTelriBex.Providers.PedidoProvider().getPedido(codigoPedido);
                    FormaPagamento fmp = pedido.PagamentoOnline.toInt().isZero()
                        ? formaPagamentos.FirstOrDefault(f => f.Codigo.Equals(pedido.CodPdvPagamento))
                        : TelriBexBLL.configTelriBex.FormaPgtoOnlineTelriBex;

                    if (fmp == null)
                    {
                        Thread.Sleep(2000);
                        continue;
                    }

                    return true;
                }
                catch
                {
                    Thread.Sleep(2000);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the Ide of the sale whose NroPedidoTelriBex equals the order number converted to
        /// an integer.
        /// </summary>
        public static Guid getMovimentoIdeFromPedido(string pedido)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlField.onlyField(() => db.tbl.Ide);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.NroPedidoTelriBex);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NroPedidoTelriBex), System.Data.SqlDbType.Int, pedido.toInt()));

            return db.execScalarGuid();
        }
    }
}
