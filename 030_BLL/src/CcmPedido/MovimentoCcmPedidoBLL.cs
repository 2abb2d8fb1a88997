/*
 * Turns the orders in a CCM order response into sales movements for the logged-in branch.
 * saveMovimentoMibevio first loads the products, clients and payment forms that the branch's
 * orders refer to, one lookup each, and keeps the products and payment forms in static fields. For
 * each order not yet recorded, it builds a Movimento, fills it through the item and payment
 * conversion helpers, and saves it as a delivery. Integration is confirmed for every order either
 * way. The helpers read the static movimento and produto fields instead of taking them as
 * arguments, so the lookups must run first and items must be converted before payments.
 */
using ApiCcmPedido.Entities;
using ApiCcmPedido.Response;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using OutroEnumerators = Entity.Enumerators.OutroEnumerators;

namespace BLL.CcmPedido
{
    /// <summary>
    /// All state is static and class-wide, so each call to saveMovimentoMibevio overwrites what the
    /// previous call left in these fields.
    /// </summary>
    public class MovimentoCcmPedidoBLL
    {
        /// <summary>
        /// Products for every item, gift and part code of the current run, filled once before the
        /// order loop and searched by Codigo in the conversion helpers.
        /// </summary>
        static List<Produto> produtos = new List<Produto>();
        /// <summary>
        /// Codes collected from items, gifts and parts, used only to fill produtos in one query.
        /// </summary>
        static List<String> listCodigosProdutos = new List<string>();
        /// <summary>
        /// Payment forms for the order payment codes of the run; getFormaPagamentoDinheiroCcm and
        /// convertPagamentoToMovimentoFinanceiro search it by Codigo.
        /// </summary>
        static List<FormaPagamento> formaPagamentos = new List<FormaPagamento>();
        /// <summary>
        /// Product of the line being converted. isValidProdutoCcm reads this field, so it must be
        /// assigned before each validation call.
        /// </summary>
        static Produto produto = new Produto();
        /// <summary>
        /// Movement being built for the current order; every conversion helper adds its products,
        /// discounts and payments to it.
        /// </summary>
        static Movimento movimento = new Movimento();
        /// <summary>
        /// Seller, operation, price table and the parts product of CcmPedidoBLL.configCcm, the
        /// settings of the run in progress.
        /// </summary>
        static Funcionario vendedor => CcmPedidoBLL.configCcm.VendedorCcm;
        static Operacao operacao => CcmPedidoBLL.configCcm.OperacaoCcm;
        static TabelaPreco tabela => CcmPedidoBLL.configCcm.TabelaCcm;
        static Produto produtoParte => CcmPedidoBLL.configCcm.ProdutoParteCcm;

        /// <summary>
        /// Returns no rows without querying when the list is empty; otherwise selects clients whose
        /// CodigoCcmPedido is in the list, leaving out those with status Apagado.
        /// </summary>
        private static List<Cli_For> listClientes(List<Int32> codigos)
        {
            if (!codigos.Any())
                return new List<Cli_For>();

            // The status filter is bound as a SQL parameter named after the Status column, while
            // the code list is written into the filter text by inForInt.
            var db = new Cli_ForDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + $@" AND
                          {SqlFilter.inForInt(() => db.tbl.CodigoCcmPedido, codigos)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list();
        }
        /// <summary>
        /// Same pattern as listClientes, but it matches the payment form Codigo as a string and
        /// also selects the fields of the linked card administrator.
        /// </summary>
        private static List<FormaPagamento> listFormaPagmento(List<String> codigosCcm)
        {
            if (!codigosCcm.Any())
                return new List<FormaPagamento>();

            var db = new FormaPagamentoDAL();
            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.AdministradoraCartaoDR.allFields()}";
            // Joins the card administrator on AdministradoraCartao__Ide, falling back to an empty
            // join clause when SqlJoin.join returns null.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.SIMPLES, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS,
                        () => db.tbl.AdministradoraCartao__Ide,
                        () => db.tbl.AdministradoraCartaoDR.Ide,
                        db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + $@" AND
                          {SqlFilter.inForString(() => db.tbl.Codigo, codigosCcm)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.listJoinCcmPedido();
        }

        public static void saveMovimentoMibevio(PedidoResponse pedidosCcm)
        {
            // Only orders whose CodigoFilial text equals the logged-in branch code are imported;
            // orders for other branches are neither saved nor confirmed.
            var pedidos = pedidosCcm.pedidos
                .Where(i => i.CodigoFilial.Equals(Login.get.Filial.Codigo.ToString()))
                .ToList();

            // Item and gift codes are kept with repeats; part codes are grouped by CodPdvItem
            // within each order, so each part code appears once per order.
            listCodigosProdutos = pedidos.SelectMany(
                                        i => i.itens.Select(
                                            j => j.CodPdv)).ToList();
            listCodigosProdutos.AddRange(pedidos.SelectMany(
                                            i => i.brindes.Select(
                                            j => j.CodPdv)).ToList());
            listCodigosProdutos.AddRange(pedidos.SelectMany(
                                            i => i.itens
                                            .SelectMany(
                                                j => j.partes).GroupBy(
                                                    j => j.CodPdvItem)
                                            .Select(
                                                j => j.FirstOrDefault().CodPdvItem)
                                            ).ToList());
            produtos = ProdutoBLL.listProdutosByCodigos(listCodigosProdutos);

            // Client codes are parsed to int and de-duplicated before the query, so one lookup
            // serves all orders of the run.
            List<Cli_For> clientes = listClientes(
                                        pedidos.GroupBy(
                                            i => i.cliente.codigo.toInt())
                                        .Select(
                                            i => i.Key).ToList());

            // Distinct payment codes of the orders; the cash form looked up by
            // getFormaPagamentoDinheiroCcm has code "0".
            List<String> listCodigosFormaPgto = pedidos
                                                    .GroupBy(
                                                        i => i.CodPdvPagamento)
                                                    .Select(
                                                        i => i.Key).ToList();
            if (listCodigosFormaPgto.Contains("0"))
                listCodigosFormaPgto.Add("0");
            formaPagamentos = listFormaPagmento(listCodigosFormaPgto);

            foreach (var pedido in pedidos)
            {
                // An order already linked to a movement is skipped, so running the same response
                // twice does not duplicate movements.
                if (!MovimentoBLL.existsByNroPedidoCCM(Guid.Empty, pedido.nroPedido.toInt()))
                {
                    #region Movimento
                    // PendenteCcmPedido marks the movement as coming from this import;
                    // NroPedidoCcm is what existsByNroPedidoCCM checks on later runs.
                    movimento = new Movimento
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
                        NroPedidoCcm = pedido.nroPedido.toInt(),
                        PendenteCcmPedido = true,
                        Observacao = pedido.ObsGeraisPedido,
                        Caixa = Login.get.CaixaMov.CaixaObj,
                        Caixa_MovIde = Login.get.CaixaMov.Ide,
                        RetiradaLoja = pedido.retira.Equals(Pedido.RETIRAR_TIPO.RETIRAR.toInt().ToString()),
                        Data_Alteracao = DateTime.Now,
                        Save_Machine_Name = Login.get.Machine_Name,
                        Save_Machine_Mac = Login.get.Machine_Mac,
                        TokenBridge = Login.get.TokenBridge,
                        Machine_Name_Alteracao = Login.get.Machine_Name,
                        Machine_Mac_Alteracao = Login.get.Machine_Mac,
                        Save_Versao = Login.get.AppVersion
                    };
                    // The pickup time and the lock reason are appended straight after the order's
                    // general notes.
                    if (pedido.HorarioRetirada.isNotEmpty())
                        movimento.Observacao += "Retirada: " + pedido.HorarioRetirada;
                    if (pedido.travaPedido.Equals(OutroEnumerators.TravaPedidoCcm.Travado.toStringDescription()))
                        movimento.Observacao += "ATENÇÃO: " + pedido.travaMotivo;
                    // Order matters: the client is attached first; items come next, adding gift
                    // and one-cent payments; then payments, which apply the discount and top up
                    // only what is still uncovered.
                    ClienteCcmBLL.convertClienteCcmToCliForTransaction(movimento, pedido, clientes);
                    convertItemCcmToMovimentoProduto(pedido);
                    convertPagamentoToMovimentoFinanceiro(pedido);
                    movimento.Data_Alteracao = DateTime.Now;
                    // Saved together with the order's delivery fee ValorTaxa.
                    DeliveryBLL.saveMovimentoForDeliveryTransaction(movimento, pedido.ValorTaxa, false);
                    #endregion

                }

                // Runs for every order of the branch, including ones skipped because they already
                // exist.
                PedidosBLL.confirmIntegracao(pedido.nroPedido.toInt(), Login.get.Bridge.FilialPadrao, pedido.cliente.codigo.toInt());
            }

        }

        /// <summary>
        /// Throws when the order has neither items nor gifts. Regular items, gifts and the final
        /// total checks each add to or validate the shared movimento.
        /// </summary>
        private static void convertItemCcmToMovimentoProduto(Pedido pedido)
        {
            if (pedido.itens.Any() || pedido.brindes.Any())
            {
                // Only items for which isNotBrinde holds are sold here; gifts come from
                // pedido.brindes below.
                foreach (var item in pedido.itens.Where(i => i.isNotBrinde()))
                {
                    #region Produto
                    // An item with parts is sold as the configured parts product, and its parts
                    // are then attached as combined lines.
                    produto = produtos.FirstOrDefault(i => i.Codigo.Equals(item.CodPdv)) ?? new Produto();
                    if (item.partes.Any())
                        produto = produtoParte;
                    isValidProdutoCcm(pedido, item);

                    Movimento_Produto prod = MovimentoBLL.addOutgoingItem(movimento,
                                                produto,
                                                movimento.Vendedor,
                                                item.Quantidade,
                                                tabela,
                                                Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(),
                                                0, true, false, false,
                                                item.ValorUnit,
                                                Movimento_Produto.TIPO.SAIDA);
                    prod.Complemento = item.ObsItem;

                    #region Parte
                    foreach (var parte in item.partes)
                    {
                        // This local shadows the static produtoParte property inside the loop; it
                        // holds the product found for the part code in the preloaded list.
                        Produto produtoParte = produtos.FirstOrDefault(i => i.Codigo.Equals(parte.CodPdvItem));
                        Movimento_Produto prodCombinado = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(
                                                            produtoParte,
                                                            prod,
                                                            movimento,
                                                            prod.Vendedor,
                                                            tabela,
                                                            parte.ObsParte);
                        Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, prod, prodCombinado, false, false, false);
                    }
                    #endregion

                    #region Adicionais
                    // Add-ons with the same code, description, PDV code and unit price merge into
                    // one line with summed quantity. For example, two entries of 1 × 2.50 become
                    // one entry of 2 × 2.50. A null list gives no add-ons.
                    List<PedidoItemAdicional> itemAdicionais = item.adicionais
                                            ?.GroupBy(
                                                i => new
                                                {
                                                    i.Codigo,
                                                    i.Descricao,
                                                    i.CodPdv,
                                                    i.ValorUnit
                                                })
                                                ?.Select(
                                                    i => new PedidoItemAdicional
                                                    {
                                                        Codigo = i.Key.Codigo,
                                                        Descricao = i.Key.Descricao,
                                                        CodPdv = i.Key.CodPdv,
                                                        ValorUnit = i.Key.ValorUnit,
                                                        Quantidade = i.Sum(
                                                                        j => j.Quantidade)
                                                    }
                                                )?.ToList() ?? new List<PedidoItemAdicional>();
                    foreach (var adicional in itemAdicionais)
                    {
                        // Each add-on product is fetched one at a time by ProdutoBLL.get rather
                        // than from the preloaded list, and is linked to the item through
                        // prod.Ide.
                        Movimento_Produto prodAdc = Movimento_MesaBLL.criaMovimentoProdutoAdicional(
                                                        ProdutoBLL.get(
                                                            adicional.CodPdv),
                                                        prod.Ide,
                                                        Adicional.TIPO_ADICIONAL.COM.toInt(),
                                                        prod.Vendedor,
                                                        movimento,
                                                        tabela,
                                                        adicional.Quantidade,
                                                        adicional.ValorUnit);
                        Movimento_ProdutoBLL.incluirAdicional(movimento, prod, prodAdc, false, false);
                    }
                    #endregion

                    // The unit price becomes the item price plus the unmerged add-on total, while
                    // Valor_Total uses the item price alone. For example, 20.00 × 2 with one 3.00
                    // add-on gives Valor_Unit 23.00 and Valor_Total 40.00 before calcularTotais
                    // runs.
                    prod.Valor_Unit = item.ValorUnit;
                    prod.Valor_Unit = prod.Valor_Unit + (item.adicionais?.Sum(i => i.ValorUnit * i.Quantidade) ?? 0);
                    prod.Valor_Total = item.ValorUnit * item.Quantidade;
                    new Movimento_ProdutoBLL().calcularTotais(movimento, prod, true, false, false);

                    #endregion
                }

                foreach (var brinde in pedido.brindes)
                {
                    #region Brinde
                    produto = produtos.FirstOrDefault(i => i.Codigo.Equals(brinde.CodPdv)) ?? new Produto();

                    // Gifts are forced to 1 × 0.01 on the order object itself, so validation
                    // passes and later totals (calculaDescontoAcrescimo, ValorTotal below) see the
                    // cent.
                    brinde.ValorUnit = 0.01M;
                    brinde.Quantidade = 1;
                    isValidProdutoCcm(pedido, brinde);

                    Movimento_Produto prodBrinde = MovimentoBLL.addOutgoingItem(movimento,
                                                produto,
                                                movimento.Vendedor,
                                                brinde.Quantidade,
                                                tabela,
                                                Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(),
                                                0, true, false, false,
                                                brinde.ValorUnit,
                                                Movimento_Produto.TIPO.SAIDA);
                    prodBrinde.Complemento = brinde.Descricao;
                    prodBrinde.Valor_Unit = brinde.ValorUnit;
                    prodBrinde.Valor_Total = brinde.ValorUnit * brinde.Quantidade;

                    new Movimento_ProdutoBLL().calcularTotais(movimento, prodBrinde, true, false, false);

                    // When the summed unit prices of regular items do not exceed one cent per
                    // gift, each gift's cent is paid in cash. For example, with two gifts and no
                    // paid items, 0 <= 0.02, so each gift gets its own 0.01 cash payment.
                    if (pedido.itens.Where(i => i.isNotBrinde()).Sum(i => i.ValorUnit) <= pedido.brindes.Count * 0.01M)
                        MovimentoBLL.efetuaPagamento(movimento,
                                                     Movimento_Financeiro.TIPO.OUTRO,
                                                     false, false, false,
                                                     getFormaPagamentoDinheiroCcm(),
                                                     prodBrinde.Valor_Total,
                                                     true, 0, false, true);

                    #endregion
                }

                #region Atualiza 0 e 0.01 para 0.01
                // Any sold line whose final value ended at or below zero is raised to one cent,
                // and the sum of these cents is recorded as one cash payment so that the movement
                // stays balanced.
                if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.Valor_Final.isLessThanEqualToZero()))
                {
                    Decimal valor = 0;
                    foreach (var prod in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Valor_Final.isLessThanEqualToZero()))
                    {
                        prod.resetValorUnitarioParaUmCentavo();
                        valor += prod.Valor_Final;
                    }
                    MovimentoBLL.efetuaPagamento(movimento,
                                                    Movimento_Financeiro.TIPO.OUTRO,
                                                    false, false, false,
                                                    getFormaPagamentoDinheiroCcm(),
                                                    valor,
                                                    true, 0, false, true);
                }
                #endregion

                // A zero-valued order made only of gifts takes the gift sum as its total. For
                // example, three gifts give 0.03.
                if (pedido.getValorTotal().isLessThanEqualToZero()
                    && pedido.brindes.Any()
                    )
                    pedido.ValorTotal = pedido.brindes.Sum(i => i.ValorUnit * i.Quantidade);
                // A total still at or below zero is rejected unless every entry of pedido.itens is
                // a gift.
                if (pedido.getValorTotal().isLessThanEqualToZero() &&
                    !pedido.itens.All(
                        i => i.isBrinde()))
                    throw new ExceptionFP("Valor final não pode ser menor ou igual a 0.. Pedido: " + pedido.nroPedido);
            }
            else
                throw new ExceptionFP("Não foi adicionado nenhum produto no pedido: " + pedido.nroPedido);
        }

        /// <summary>
        /// Three checks in order. First, an item with parts whose configured parts product has an
        /// empty Ide. Second, a product with an empty Ide, which is the case for the new Produto
        /// used when a code is missing from produtos. Third, a price plus add-ons at or below zero.
        /// </summary>
        private static void isValidProdutoCcm(Pedido pedido, PedidoItem item)
        {
            if (item.partes.Any() && produto.Ide.isEmpty())
                throw new ExceptionFP("O produto partes não foi configurado.");
            if (produto.Ide.isEmpty())
                throw new ExceptionFP("Erro: produto não localizado." + Environment.NewLine
                                    + "Número do pedido " + pedido.nroPedido + "." + Environment.NewLine
                                    + "Cod id: " + item.Codigo + " Cod Item: " + item.CodPdv + " - Nome: " + item.NomeItem);
            if (item.ValorUnitarioMaisAdicionais.isLessThanEqualToZero())
                throw new ExceptionFP("O valor final do produto não pode ser igual a zero." + Environment.NewLine
                                    + "Número do pedido: " + pedido.nroPedido + Environment.NewLine
                                    + "Produto: " + item.CodPdv + " - " + item.NomeItem);
        }

        /// <summary>
        /// Cash form used for gift and one-cent payments: code "0" from the preloaded list, or else
        /// fetched by integration code "0".
        /// </summary>
        private static FormaPagamento getFormaPagamentoDinheiroCcm()
        {
            FormaPagamento formaPagamento = formaPagamentos.FirstOrDefault(i => i.Codigo.Equals("0"))
                                             ?? new FormaPagamento();
            if (formaPagamento.Ide.isEmpty())
                formaPagamento = FormaPagamentoBLL.getCodigoIntegracao("0");
            return formaPagamento;
        }

        /// <summary>
        /// When PagamentoOnline parses to zero, the form is the preloaded one matching
        /// CodPdvPagamento; otherwise it is the configured online form. Either one missing throws.
        /// </summary>
        private static void convertPagamentoToMovimentoFinanceiro(Pedido pedido)
        {
            FormaPagamento formaPagamento = pedido.PagamentoOnline.toInt().isZero()
                                              ? formaPagamentos.FirstOrDefault(i => i.Codigo.Equals(pedido.CodPdvPagamento)) : CcmPedidoBLL.configCcm.FormaPgtoOnlineCcm;
            if (formaPagamento == null)
                throw new ExceptionFP("A forma de pagamento solicitada não foi encontrada. " + Environment.NewLine
                                        + "Forma de pagamento: " + pedido.CodPdvPagamento + " - " + pedido.DescricaoPagamento);
            // Change is the amount given minus the order total left after customer credit. For
            // example, TrocoPara "50.00" with a total of 42.30 and no credit gives 7.70. The
            // amount is parsed in the US decimal format.
            var valorRestante = pedido.getValorTotal()
                                - (pedido.CreditoUtilizado.isGreaterThanZero() ? pedido.CreditoUtilizado : 0);
            var troco = pedido.TrocoPara.toDecimalUs()
                        - valorRestante;
            // The discount or surcharge is applied only when the order total is above the delivery
            // fee.
            if (pedido.getValorTotal() > pedido.ValorTaxa)
                calculaDescontoAcrescimo(pedido);
            // Customer credit is recorded as its own payment first, and it needs a configured form
            // with a non-empty code.
            if (pedido.CreditoUtilizado.isGreaterThanZero())
            {
                if (CcmPedidoBLL.configCcm.FormaPagamentoCreditoClienteCcmPedido.Codigo.isEmpty())
                    throw new ExceptionFP("Sem forma para recebimento em crédito de cliente configurada.");
                MovimentoBLL.efetuaPagamento(movimento,
                                Movimento_Financeiro.TIPO.OUTRO,
                                false, false, false,
                                CcmPedidoBLL.configCcm.FormaPagamentoCreditoClienteCcmPedido,
                                pedido.CreditoUtilizado,
                                true, 0, false, false);

            }
            // The remaining payment is added only when active payments do not yet cover the total.
            // With change due, the amount handed over is recorded along with the change. Otherwise
            // the total left after customer credit is recorded.
            if (pedido.getValorTotal() > movimento.FinanceiroOnlyAtivos.Sum(i => i.Valor))
                MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.OUTRO,
                                false, false, false,
                                formaPagamento,
                                troco.isGreaterThanZero() ? pedido.TrocoPara.toDecimalUs() : valorRestante, true, troco, false, false);
        }

        /// <summary>
        /// Compares the order total with the gross total of its parts: items with add-ons times
        /// quantity, plus delivery fee, plus gifts. A gross total at or below zero throws before
        /// the division.
        /// </summary>
        private static void calculaDescontoAcrescimo(Pedido pedido)
        {
            var valorTotalSemDescontos = pedido.itens.Sum(i => (i.ValorUnit + (i.adicionais?.Sum(j => (j.ValorUnit * j.Quantidade)) ?? 0)) * i.Quantidade)
                                                + pedido.ValorTaxa
                                                + (pedido.brindes?.Sum(i => i.ValorUnit * i.Quantidade) ?? 0);

            if (valorTotalSemDescontos.isLessThanEqualToZero())
                throw new ExceptionFP("Total pedido não pode ser menor que 0,01. Num pedido: " + pedido.nroPedido);

            // The difference and its percentage of the gross total are passed as positive values,
            // and the last argument tells the two cases apart. For example, gross 50.00 with total
            // 45.00 gives -5.00 and -10.00%, so 5.00 and 10.00 are applied with true. A total of
            // 52.50 gives 2.50 and 5.00 with false. Equal totals apply nothing.
            var valor = pedido.getValorTotal() - valorTotalSemDescontos;
            var percentualDesconto = Math.Round((valor * 100) / valorTotalSemDescontos, 2);
            if (valor.isLessThanZero())
                MovimentoBLL.aplicaDescontoVenda(movimento, valor.toPositiveValue(), percentualDesconto.toPositiveValue(), true);
            else if (valor.isGreaterThanZero())
                MovimentoBLL.aplicaDescontoVenda(movimento, valor.toPositiveValue(), percentualDesconto.toPositiveValue(), false);
        }
    }
}
