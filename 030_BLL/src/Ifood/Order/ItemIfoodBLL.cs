/*
 * Turns iFood order items into sale lines on a Movimento, and turns those lines back into shipping
 * items. On the way in, parseItemsToMovimentoProduto fetches every product matching an item or
 * option code in one lookup. It adds each item as an outgoing line, then attaches options as combo
 * parts, kit parts or add-ons depending on the main product's flags. Options not placed by those
 * branches end up as plain add-ons. The fallback iFood product, employee and price table come from
 * the shared Login.get.Bridge, and notes carry the iFood name only when that fallback product was
 * used.
 */
using ApiIfood.Requests.Shipping;
using ApiIfood.Responses.Order;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using static Entity.Configs.Saida_Config;

namespace BLL.Ifood.Order
{
    public class ItemIfoodBLL
    {
        /// <summary>
        /// Adds one outgoing line per iFood item to the movement, attaches its options, and fixes
        /// the price of combo or kit lines to the iFood total.
        /// </summary>
        public static void parseItemsToMovimentoProduto(Movimento movimento, List<OrderItem> items) {
            var codigos = items.Select(i => i.externalCode).ToList();
            // Option codes are deduplicated but item codes are not, and both go into one list so a
            // single ProdutoBLL query serves every lookup below.
            codigos.AddRange(items.SelectMany(i => i.options).GroupBy(i => i.externalCode).Select(i => i.FirstOrDefault().externalCode).ToList());
            var listProduto = ProdutoBLL.listProdutosByCodigos(codigos);

            foreach (var item in items) {
                //pega o produto principal do Ifood
                var produtoPrincipal = listProduto.FirstOrDefault(i => i.Codigo.Equals(item.externalCode)) ?? ProdutoBLL.getAllCodigoForMovimento(item.ean);
                // A product with an empty Ide is replaced by the generic iFood product. That
                // product is found neither by code nor by EAN, so criaObservacao then writes the
                // iFood item name into the note so the line stays identifiable.
                if (produtoPrincipal.Ide.isEmpty()) produtoPrincipal = Login.get.Bridge.ProdutoIfood;
                string observacao = criaObservacao(produtoPrincipal,item.name,item.observations);

                // The branches enumerate item.options but remove placed options only from this
                // copy, so the collection being enumerated is never changed. Whatever is left is
                // added as plain add-ons below.
                List<OrderSubItem> optionsCopy = new List<OrderSubItem>(item.options);

                var movimentoProduto = MovimentoBLL.addOutgoingItem(
                    movimento, 
                    produtoPrincipal, 
                    Login.get.Bridge.FuncionarioIfood, 
                    item.quantity, 
                    Login.get.Bridge.TabelaPrecoIfood, 
                    TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), 
                    valor_unit : item.unitPrice, 
                    observacao : observacao,
                    valor_tot : item.totalPrice
                );
                // Stamps the line with the movement's date rather than the current time.
                movimentoProduto.Data_Lancamento = movimento.Data;

                if (produtoPrincipal.Combinado) {
                    // For a combo, an option becomes a combo part when its code belongs to a
                    // loaded product whose classification equals the main product's
                    // Combinado_Classificacao__Ide. If that field is empty, no option qualifies.
                    foreach (var subItem in item.options.Where(i => listProduto.Where(j => produtoPrincipal.Combinado_Classificacao__Ide.isNotEmpty() && produtoPrincipal.Combinado_Classificacao__Ide.Equals(j.Classificacao_Mercadologica__Ide)).Select(prod => prod.Codigo).ToList().Contains(i.externalCode))) {
                        var produto = listProduto.FirstOrDefault(i => i.Codigo.Equals(subItem.externalCode)) ?? Login.get.Bridge.ProdutoIfood;
                        string observacaoCombinado = criaObservacao(produto,subItem);

                        var movimentoProdutoCombinado = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(produto, movimentoProduto, movimento, movimentoProduto.Vendedor, Login.get.Bridge.TabelaPrecoIfood, observacaoCombinado);
                        Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, movimentoProduto, movimentoProdutoCombinado, false, false, true);
                        optionsCopy.Remove(subItem);
                    }
                    // Runs only when no combo part was attached. Options with an empty code become
                    // parts priced under the generic iFood product, and their note carries the
                    // option name.
                    if (movimentoProduto.Combinacoes.isEmpty()) {
                        foreach (var subItem in item.options.Where(i => i.externalCode.isEmpty() && !listProduto.Where(produto => produto.Adicional).Select(prod => prod.Codigo).ToList().Contains(i.externalCode))) {
                            var produto = Login.get.Bridge.ProdutoIfood;
                            string observacaoCombinado = criaObservacao(produto, subItem);

                            var movimentoProdutoCombinado = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(produto, movimentoProduto, movimento, movimentoProduto.Vendedor, Login.get.Bridge.TabelaPrecoIfood, observacaoCombinado);
                            Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, movimentoProduto, movimentoProdutoCombinado, false, false, true);
                            optionsCopy.Remove(subItem);
                        }
                    }
                    // Options whose product has a different classification, or none, are added as
                    // add-ons only when that product has the Adicional flag. The rest stay in
                    // optionsCopy and reach the last loop.
                    foreach (var subItem in item.options.Where(i => listProduto.Where(j => (j.Classificacao_Mercadologica__Ide.isNotEmpty() && !produtoPrincipal.Combinado_Classificacao__Ide.Equals(j.Classificacao_Mercadologica__Ide)) || j.Classificacao_Mercadologica__Ide.isEmpty()).Select(prod => prod.Codigo).ToList().Contains(i.externalCode))) {
                        var produto = listProduto.FirstOrDefault(i => i.Codigo.Equals(subItem.externalCode)) ?? Login.get.Bridge.ProdutoIfood;
                        if (produto.Adicional) {
                            string observacaoAdicional = criaObservacao(produto,subItem);
                            // The unit price is the option total divided by its quantity, for
                            // example 6.00 for 2 units gives 3.00 each. An empty note on a real
                            // product falls back to the option name, cut to 60 characters.
                            if (produtoPrincipal.isCombinadoOuKit() && produto.Ide.isNotEmpty() && observacaoAdicional.isEmpty()) observacaoAdicional = subItem.name.formatMaxLenght(60);

                            var adicionalMovimentoProduto = Movimento_MesaBLL.criaMovimentoProdutoAdicional(produto, movimentoProduto.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), movimentoProduto.Vendedor, movimento, Login.get.Bridge.TabelaPrecoIfood, subItem.quantity, subItem.price / subItem.quantity, observacaoAdicional);
                            Movimento_ProdutoBLL.incluirAdicional(movimento, movimentoProduto, adicionalMovimentoProduto);
                            optionsCopy.Remove(subItem);
                        }
                    }
                } else if (produtoPrincipal.UtilizaKit) {
                    //Verifica se possui os adicionais como produtos do kit
                    var teste = AdicionalBLL.getByProdutoForKit(produtoPrincipal.Codigo);
                    // For a kit, options whose code AdicionalBLL links to this main product become
                    // kit parts. Unlike combo parts, they are included with the second flag set to
                    // true.
                    foreach (var subItem in item.options.Where(i => teste.Where(j => produtoPrincipal.Codigo.Equals(j.Produto__Codigo)).Select(j => j.Adicional__Codigo).ToList().Contains(i.externalCode))) {
                        var produto = listProduto.FirstOrDefault(i => i.Codigo.Equals(subItem.externalCode)) ?? Login.get.Bridge.ProdutoIfood;
                        string observacaoCombinado = criaObservacao(produto, subItem);

                        var movimentoProdutoCombinado = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(produto, movimentoProduto, movimento, movimentoProduto.Vendedor, Login.get.Bridge.TabelaPrecoIfood, observacaoCombinado);
                        Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, movimentoProduto, movimentoProdutoCombinado, false,true, true);
                        optionsCopy.Remove(subItem);
                    }
                    foreach (var subItem in item.options.Where(i => listProduto.Where(j => (j.Classificacao_Mercadologica__Ide.isNotEmpty() && !produtoPrincipal.Combinado_Classificacao__Ide.Equals(j.Classificacao_Mercadologica__Ide)) || j.Classificacao_Mercadologica__Ide.isEmpty()).Select(prod => prod.Codigo).ToList().Contains(i.externalCode))) {
                        var produto = listProduto.FirstOrDefault(i => i.Codigo.Equals(subItem.externalCode)) ?? Login.get.Bridge.ProdutoIfood;
                        if (produto.Adicional) {
                            string observacaoAdicional = criaObservacao(produto,subItem);
                            // Same add-on rule as the combo branch, except the fallback note uses
                            // the option name at full length.
                            if (produtoPrincipal.isCombinadoOuKit() && produto.Ide.isNotEmpty() && observacaoAdicional.isEmpty()) observacaoAdicional = subItem.name;

                            var adicionalMovimentoProduto = Movimento_MesaBLL.criaMovimentoProdutoAdicional(produto, movimentoProduto.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), movimentoProduto.Vendedor, movimento, Login.get.Bridge.TabelaPrecoIfood, subItem.quantity, subItem.price / subItem.quantity, observacaoAdicional);
                            Movimento_ProdutoBLL.incluirAdicional(movimento, movimentoProduto, adicionalMovimentoProduto);
                            optionsCopy.Remove(subItem);
                        }
                    }
                }

                // Remaining options are added as add-ons whatever their Adicional flag. Unknown
                // codes are priced under the generic iFood product.
                foreach (var subItem in optionsCopy) {
                    var produto = listProduto.FirstOrDefault(i => i.Codigo.Equals(subItem.externalCode)) ?? Login.get.Bridge.ProdutoIfood;
                    string observacaoAdicional = criaObservacao(produto,subItem);

                    var adicionalMovimentoProduto = Movimento_MesaBLL.criaMovimentoProdutoAdicional(produto, movimentoProduto.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), movimentoProduto.Vendedor, movimento, Login.get.Bridge.TabelaPrecoIfood, subItem.quantity, subItem.price / subItem.quantity, observacaoAdicional);

                    Movimento_ProdutoBLL.incluirAdicional(movimento, movimentoProduto, adicionalMovimentoProduto);
                }

                // Combo and kit lines take iFood's total for the whole item as their price, for
                // example totalPrice 50 with quantity 2 gives 25 per unit. Totals are then
                // recalculated so the parts do not change the charged amount.
                if (produtoPrincipal.isCombinadoOuKit()) {
                    movimentoProduto.Valor_Unit = item.totalPrice / item.quantity;
                    new Movimento_ProdutoBLL().calcularTotais(movimento, movimentoProduto);
                }

                // Runs once the item's add-ons and price are in, adjusting a zero-valued sale
                // through BenefitIfoodBLL.
                BenefitIfoodBLL.verificaMovimentoZeradoInseriUmCentavo(movimento);
            }
        }
        /// <summary>
        /// Builds shipping items from the movement's lines and their add-ons, recomputing every
        /// price from quantity times unit price.
        /// </summary>
        public static List<ShippingItem> parseMovimentoProdutoToItems(Movimento movimento) {
            var items = new List<ShippingItem>();

            // Only lines returned by ProdutosOnlyEntradaSaida are sent.
            foreach (var movimentoProduto in movimento.ProdutosOnlyEntradaSaida) {
                var itemIfood = new ShippingItem() {
                    externalCode = movimentoProduto.Produto.Codigo,
                    name = movimentoProduto.Produto.Nome,
                    quantity = movimentoProduto.Qtde.toInt(),
                    unitPrice = movimentoProduto.Valor_Unit,
                };
                // Quantity goes through toInt before multiplying, so a Qtde of 2 at 10.00 gives
                // price 20.00.
                itemIfood.price = itemIfood.quantity * itemIfood.unitPrice;
                itemIfood.options = new List<ShippingSubItem>();

                foreach (var adicionalMovimentoProduto in movimentoProduto.Adicionais) {
                    var options = new ShippingSubItem() {
                        externalCode = adicionalMovimentoProduto.Produto.Codigo,
                        name = adicionalMovimentoProduto.Produto.Nome,
                        quantity = adicionalMovimentoProduto.Qtde.toInt(),
                        unitPrice = adicionalMovimentoProduto.Valor_Unit,
                    };
                    options.price = options.quantity * options.unitPrice;
                    itemIfood.options.Add(options);
                    // Accumulates the option prices on the item. For example, add-ons of 1×3.00
                    // and 2×1.50 give optionsPrice 6.00.
                    itemIfood.optionsPrice += options.price;
                }

                // Item total is its own price plus its options, so 20.00 plus 6.00 gives 26.00.
                itemIfood.totalPrice = itemIfood.price + itemIfood.optionsPrice;

                items.Add(itemIfood);
            }

            return items;
        }

        private static string criaObservacao(Produto produto , string nomeProdutoIfood, string complementoIfood) {
            // The iFood name is used only when the product is the generic iFood product. The
            // complement is appended after " - " when both parts are non-empty, so "A" and "B"
            // give "A - B". For a real product the result is just the complement.
            string nomeProduto = produto.Codigo.Equals(Login.get.Bridge.ProdutoIfood.Codigo) ? nomeProdutoIfood ?? "" : string.Empty;
            nomeProduto += nomeProduto.isEmpty() ? complementoIfood : complementoIfood.isEmpty() ? string.Empty : " - "+complementoIfood;

            return nomeProduto;
        }
        private static string criaObservacao(Produto produto,OrderSubItem item) {
            string nomeProduto = produto.Codigo.Equals(Login.get.Bridge.ProdutoIfood.Codigo) ? item.name ?? "" : string.Empty;
            // For options, the sub-item's observation goes on a new line after the name. For a
            // real product the result starts with that line break.
            nomeProduto += item.getObs().isNotEmpty() ? Environment.NewLine + item.getObs() : string.Empty;

            return nomeProduto;
        }
    }
}
