/*
 * Prints kitchen or area tickets for order items and cash entry and withdrawal receipts on a
 * thermal printer. Each public printing method builds a PrintDocument, attaches a PrintPage
 * handler that writes g, marginWidth, marginLeft, height and width on the class and then calls the
 * shared print helpers, and calls Print once per configured copy. The copy count comes from the
 * PDV config, then the Gourmet config, then 1, and a count of zero or less becomes 1. For item
 * tickets, the handler prints a header and then sends each product to
 * setupPrintItensNasAreaImpressao. That method fans out to the helpers for insumos, kit items,
 * combinations and adicionais. In cancellation mode those helpers pick sub-rows by Cancelado_Data
 * instead of the non-cancelled lists.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using Util;
using Util.Exceptions;
using static Entity.Adicional;
using static Entity.Movimento_Produto;
using Util.Extensions;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        #region Ticket Unico

        /// <summary>
        /// function criada para imprimir impressões de movimento | não é criado assincrono pois executará por ultimo
        /// </summary>
        public static void printTermica_ItemParaAreaDeImpressao(Movimento movimento, List<Movimento_Produto> produtos, AreaImpressaoSaidaConfig printer, bool cancelamento, List<Movimento_Produto> insumos = null)
        {
            // An ExceptionFP, including the printer-name check below, reaches the caller
            // unchanged. Any other failure, including one raised by Print, is replaced by a
            // generic message that depends on cancelamento, so its original details do not reach
            // the caller.
            try
            {
                // The printer name comes from the area's own output config, not from the general
                // ticket printer used by the receipts further down.
                if (printer.PrinterName.isEmpty())
                    throw new ExceptionFP("Não foi possível determinar o nome da impressora");

                PrintDocument pd = new PrintDocument();
                PaperSize ps = new PaperSize();

                // PaperSize units are hundredths of an inch, so the paper is 2.9 inches wide.
                ps.Width = 290;

                // The page is 900 inches tall and the handler never sets HasMorePages, so the
                // whole ticket, however many products it has, is drawn as a single page.
                ps.Height = 90000;

                pd.DefaultPageSettings.PaperSize = ps;

                pd.PrinterSettings.PrinterName = printer.PrinterName;

                // The handler runs again on every pd.Print() call, so each copy is drawn from
                // scratch, and the shared fields are reset at its start.
                pd.PrintPage += new PrintPageEventHandler((object sender1, PrintPageEventArgs e) =>
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = 10;
                    width = Impressoras.widthTicket;

                    var _fontSize = 14;

                    // Overrides the width just assigned, and width is the dot count of each
                    // separator row, so the rows are narrower at this font size. For example, a
                    // widthTicket of 48 gives (int)(48 * 0.58) = (int)27.84 = 27 dots.
                    width = (int)(Impressoras.widthTicket * 0.58);

                    if (cancelamento)
                    {
                        printCenter("*** CANCELAMENTO DE ITEM ***", _fontSize);
                        printNewLine();
                    }

                    // The reprint banner appears when any one product already carries a print
                    // date, even if the others are printed for the first time.
                    if (produtos.Any(i => i.Impressao_Data.isNotDefaultDate()))
                    {
                        printCenter("*** REIMPRESSÃO ***", _fontSize);
                        printNewLine();
                    }

                    printDash(new string('.', width), _fontSize);
                    printDefault("Data: " + DateTime.Now.ToString("dd/MM/yy HH:mm"), _fontSize);

                    // A comanda prints its number plus the linked table when an association with a
                    // non-empty Ide exists. A table with an empty Ide means there is no table, so
                    // the client name is printed. Otherwise the table number is printed.
                    if (movimento.Movimento_Mesa.Mesa.Tipo.Equals((int)Mesa.TIPO_MESA.COMANDA))
                    {
                        printDefault("Comanda: " + movimento.Movimento_Mesa.Mesa.Numero, _fontSize);

                        if (movimento.Movimento_Mesa.Mesa_Associada != null
                            && !movimento.Movimento_Mesa.Mesa_Associada.Ide.Equals(Guid.Empty))
                            printDefault("Mesa: " + movimento.Movimento_Mesa.Mesa_Associada.Mesa.Numero, _fontSize);
                    }
                    else if (movimento.Movimento_Mesa.Mesa.Ide.isEmpty())
                        printDefault("Cliente: " + movimento.Cli_For.Nome, _fontSize);
                    else
                        printDefault("Mesa: " + movimento.Movimento_Mesa.Mesa.Numero, _fontSize);

                    // The sequence number is printed only when it is positive, so 0 prints
                    // nothing.
                    if (movimento.Sequencia > 0)
                        printDefault("Seq.: " + movimento.Sequencia, _fontSize);

                    printDash(new string('.', width), _fontSize);

                    foreach (var item in produtos)
                    {
                        // This item's insumos are the rows whose Relacionado__Ide points at it.
                        // When no insumo list was passed, the result stays null and
                        // setupPrintItensNasAreaImpressao skips the insumo block.
                        var insumosItem = insumos == null ? null : insumos.Where(i => i.Relacionado__Ide.Equals(item.Ide)).ToList();

                        // A product whose parent is also in produtos gets no block of its own
                        // here. A child whose parent is absent is printed alone, under its
                        // parent's header, by the else branch of setupPrintItensNasAreaImpressao.
                        bool naoImprimeSomenteInsumo = produtos.Any(i => i.Ide.Equals(item.Relacionado__Ide));

                        if (!naoImprimeSomenteInsumo)
                        {
                            setupPrintItensNasAreaImpressao(movimento, item, _fontSize, cancelamento, printer, insumosItem);
                            printDash(new string('.', width), _fontSize);
                        }
                    }
                });

                // The PDV config takes precedence. The Gourmet config is used only when there is
                // no PDV config.
                var vendaRapidaPDV_Config = Login.get.PDV;

                // For example, with no PDV config and a Gourmet config of 3, three copies are
                // printed. With neither config, one copy is printed.
                int qtdeCopias = vendaRapidaPDV_Config == null
                    ? (Login.get.Gourmet == null ? 1 : Login.get.Gourmet.QtdCopiasImpressaoCozinha)
                    : vendaRapidaPDV_Config.QtdCopiasImpressaoCozinha;

                // A configured value of 0 or less still prints one copy.
                for (int i = 0; i < (qtdeCopias.isLessThanEqualToZero() ? 1 : qtdeCopias); i++)
                    pd.Print();

            }
            catch (ExceptionFP)
            {
                // Validation messages keep their own text so they reach the user as written.
                throw;
            }
            catch (Exception)
            {
                // This message tells the user to check the default printer, although the document
                // was sent to the area printer set above.
                if (cancelamento)
                    throw new Exception("Não foi possível imprimir o cancelamento do item. Verifique a impressora padrão");
                else
                    throw new Exception("Não foi possível imprimir o item. Verifique a impressora padrão");
            }
        }

        /// <summary>
        /// A top-level item prints its own Qtde. A child prints its parent's Qtde times its own, so
        /// a parent of 2 and a child of 0.5 prints 1. The parent must be in
        /// mov.ProdutosNaoCancelados, or Find returns null and reading Qtde throws.
        /// </summary>
        private static void printItemAreaImpressao(Movimento mov, Movimento_Produto item, int fontSize)
        {
            var qtde_str = item.Relacionado__Ide.isEmpty()
                ? item.Qtde
                : mov.ProdutosNaoCancelados.Find(i => i.Ide.Equals(item.Relacionado__Ide)).Qtde * item.Qtde;

            // Prints the name, then the quantity in the product's mask, any cancellation line, the
            // observation when present, and the attendant's nickname.
            printDefault("Prod.: " + item.getFullNomeComplementoCombinado(), fontSize);
            printDefault("Qtde: " + qtde_str.ToString(item.Produto.getMaskQtde), fontSize);

            printCancelamentoItemIfExists(item, fontSize);

            if (item.Complemento.isNotEmpty())
                printDefault("Obs: " + item.Complemento, fontSize);

            printDefault("Atend.: " + item.Vendedor.Apelido, fontSize);
        }

        private static void printInsumosAreaImpressao(Movimento mov, Movimento_Produto insumo, int fontSize, bool cancelamento)
        {
            // The quantity is multiplied by the parent's Qtde as in printItemAreaImpressao. In
            // cancellation mode the parent is searched in all of mov.Produtos, so a parent that is
            // itself cancelled is still found. Otherwise it is searched only among the
            // non-cancelled products.
            var qtde_str = cancelamento
                ? (insumo.Relacionado__Ide.Equals(Guid.Empty) ? insumo.Qtde : mov.Produtos.Find(i => i.Ide.Equals(insumo.Relacionado__Ide)).Qtde * insumo.Qtde)
                : (insumo.Relacionado__Ide.Equals(Guid.Empty) ? insumo.Qtde : mov.ProdutosNaoCancelados.Find(i => i.Ide.Equals(insumo.Relacionado__Ide)).Qtde * insumo.Qtde);

            // Each insumo is one line formatted as "- <qty> <name>".
            printDefault("- " + qtde_str.ToString(insumo.Produto.getMaskQtde) + " " + insumo.getFullNomeComplementoCombinado(), fontSize);

            // The insumo's own adicionais follow it, filtered by the same cancellation rule.
            printAdicionalAreaImpressao(insumo, fontSize, cancelamento);
        }

        private static void printAdicionalAreaImpressao(Movimento_Produto item, int fontSize, bool cancelamento = false)
        {
            // In cancellation mode the adicionais are those cancelled at or after the item's
            // Cancelado_Data, that is, cancelled together with the item or later.
            var adicionais = item.AdicionaisNaoCancelados;

            if (cancelamento)
                adicionais = item.Adicionais.Where(i => i.Cancelado_Data >= item.Cancelado_Data).ToList();

            if (adicionais.Any())
            {
                // A bold newline separates the section from the lines above it.
                printDefault("\n", FontStyle.Bold, 1.0F);
                printDefault("Adicionais:", fontSize);

                // Adicionais with the same product code, grid code, type and complement are merged
                // into one line with their Qtde summed. For example, two rows of the same add-on
                // with quantity 1 each print as a single row with quantity 2.
                var adicionaisAgrupados = adicionais.GroupBy(i => new
                {
                    i.Produto__Codigo,
                    i.Produto__Codigo_Grade,
                    i.Adicional__Tipo,
                    i.Complemento
                })
                .Select(i => new
                {
                    adicionalFirst = i.FirstOrDefault(),
                    qtdeTotal = i.Sum(j => j.Qtde),
                })
                .ToList();

                foreach (var adicional in adicionaisAgrupados)
                {
                    // Each line starts with "* " and the upper-cased description of the adicional
                    // type.
                    var txt = "* " + ((TIPO_ADICIONAL)adicional.adicionalFirst.Adicional__Tipo).toStringDescription().ToUpper() + " ";

                    // The total quantity is always shown for the QTDE type. For SELECAO it is
                    // shown only when the total exceeds 1, so a single selection shows just the
                    // name.
                    if (adicional.adicionalFirst.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.QTDE) || (adicional.adicionalFirst.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.SELECAO) && adicional.qtdeTotal > 1))
                        txt = txt + adicional.qtdeTotal.ToString(adicional.adicionalFirst.Produto.getMaskQtde) + " ";

                    txt += adicional.adicionalFirst.getFullNomeComplementoCombinado();

                    printDefault(txt, fontSize);

                    // Complemento is part of the grouping key, so the first row's observation is
                    // the same for every row in the group.
                    if (adicional.adicionalFirst.Complemento.isNotEmpty())
                        printDefault(" Obs: " + adicional.adicionalFirst.Complemento, fontSize);
                }
            }
        }

        private static void setupPrintItensNasAreaImpressao(Movimento mov, Movimento_Produto item, int fontSize, bool cancelamento, AreaImpressaoSaidaConfig printer, List<Movimento_Produto> insumos = null)
        {
            // An empty Relacionado__Ide marks a top-level item. It prints the item lines, then
            // insumos, kit items, combinations and adicionais, in that order.
            if (item.Relacionado__Ide.Equals(Guid.Empty))
            {
                printItemAreaImpressao(mov, item, fontSize);

                if (insumos != null && insumos.Any())
                {
                    printDefault("\n", FontStyle.Bold, 1.0F);
                    printDefault("Insumos:", fontSize);

                    insumos.ForEach(i => { printInsumosAreaImpressao(mov, i, fontSize, cancelamento); });
                }

                printItensKitAreaImpressao(item, fontSize, cancelamento);

                printCombinacoesAreaImpressao(item, fontSize, cancelamento);

                printAdicionalAreaImpressao(item, fontSize, cancelamento);
            }
            else
            {
                // A child printed alone gets its parent's header. When the parent is not in
                // mov.Produtos, a blank Movimento_Produto is printed in its place instead of
                // failing on null.
                var itemPai = mov.Produtos.FirstOrDefault(i => i.Ide.Equals(item.Relacionado__Ide)) ?? new Movimento_Produto();
                printItemAreaImpressao(mov, itemPai, fontSize);

                printDefault("\n", FontStyle.Bold, 1.0F);
                printDefault("Insumos:", fontSize);

                // The child row itself is printed under the "Insumos:" heading.
                printInsumosAreaImpressao(mov, item, fontSize, cancelamento);
            }
        }

        private static void printCombinacoesAreaImpressao(Movimento_Produto item, int fontSize, bool cancelamento = false)
        {
            // Uses the same selection as the adicionais: in cancellation mode, combinations
            // cancelled at or after the item's Cancelado_Data.
            var combinacoesArea = item.CombinacoesNaoCanceladas;

            if (cancelamento)
                combinacoesArea = item.Combinacoes.Where(i => i.Cancelado_Data >= item.Cancelado_Data).ToList();

            if (combinacoesArea.Any())
            {
                printDefault("\n", FontStyle.Bold, 1.0F);
                printDefault("Combinações:", fontSize);

                foreach (var combinacoes in combinacoesArea)
                {
                    // In cancellation mode each combination is prefixed with 1/N, where N is the
                    // number of selected combinations. With 2 combinations, each prints as "- 1/2
                    // <name>".
                    if (!cancelamento)
                        printDefault("- " + combinacoes.getFullNomeComplementoCombinado(), fontSize);
                    else
                        printDefault($"- 1/{combinacoesArea.Count} {combinacoes.getFullNomeComplementoCombinado()}", fontSize);

                    // A combination's adicionais use the combination's own Cancelado_Data as the
                    // cutoff, not the item's.
                    var adicionaisCombinacoes = combinacoes.AdicionaisNaoCancelados;

                    if (cancelamento)
                        adicionaisCombinacoes = combinacoes.Adicionais.Where(i => i.Cancelado_Data >= combinacoes.Cancelado_Data).ToList();

                    if (adicionaisCombinacoes.Any())
                    {
                        foreach (var adicional in adicionaisCombinacoes)
                        {
                            // These adicionais are not grouped, so each row prints separately. The
                            // leading space indents them under their combination, and the quantity
                            // rule is the same as for the item adicionais.
                            string txt = " * " + ((TIPO_ADICIONAL)adicional.Adicional__Tipo).toStringDescription().ToUpper() + " ";

                            if (adicional.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.QTDE) || (adicional.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.SELECAO) && adicional.Qtde > 1))
                                txt = txt + adicional.getQtde_str + " ";

                            txt += adicional.Produto.getNome;

                            printDefault(txt, fontSize);

                            if (!string.IsNullOrWhiteSpace(adicional.Complemento))
                                printDefault("  Obs: " + adicional.Complemento, fontSize - 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each kit item it prints the name and observation, then its combinations with their
        /// adicionais, then the kit item's own adicionais. Each nested level is indented by one
        /// more space.
        /// </summary>
        private static void printItensKitAreaImpressao(Movimento_Produto item, int fontSize, bool cancelamento = false)
        {
            var itensKitArea = item.ItensKitNaoCancelados;

            if (cancelamento)
                itensKitArea = item.ItensKit.Where(i => i.Cancelado_Data >= item.Cancelado_Data).ToList();

            if (itensKitArea.Any())
            {
                printDefault("\n", FontStyle.Bold, 1.0F);
                printDefault("Itens do Kit:", fontSize);

                foreach (var itemKit in itensKitArea)
                {
                    printDefault("- " + itemKit.getFullNomeComplementoCombinado(), fontSize);

                    if (!string.IsNullOrWhiteSpace(itemKit.Complemento))
                        printDefault("  Obs: " + itemKit.Complemento, fontSize - 2);

                    var adicionaisItemKit = itemKit.AdicionaisNaoCancelados;
                    var combinacoesItmKit = itemKit.CombinacoesNaoCanceladas;

                    if (cancelamento)
                    {
                        // In cancellation mode, both sub-lists are cut off at the kit item's
                        // Cancelado_Data.
                        adicionaisItemKit = itemKit.Adicionais.Where(i => i.Cancelado_Data >= itemKit.Cancelado_Data).ToList();
                        combinacoesItmKit = itemKit.Combinacoes.Where(i => i.Cancelado_Data >= itemKit.Cancelado_Data).ToList();
                    }

                    if (combinacoesItmKit.Any())
                    {
                        printDefault(" Combinações:", fontSize);

                        foreach (var combinacoes in combinacoesItmKit)
                        {
                            if (!cancelamento)
                                printDefault(" - " + combinacoes.getFullNomeComplementoCombinado(), fontSize);
                            else
                                printDefault($" - 1/{combinacoesItmKit.Count} {combinacoes.getFullNomeComplementoCombinado()}", fontSize);

                            var adicionaisCombinacoes = combinacoes.AdicionaisNaoCancelados;

                            if (cancelamento)
                                adicionaisCombinacoes = combinacoes.Adicionais.Where(i => i.Cancelado_Data >= combinacoes.Cancelado_Data).ToList();

                            if (adicionaisCombinacoes.Any())
                            {
                                foreach (var adicional in adicionaisCombinacoes)
                                {
                                    string txt = "  * " + ((TIPO_ADICIONAL)adicional.Adicional__Tipo).toStringDescription().ToUpper() + " ";

                                    if (adicional.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.QTDE) || (adicional.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.SELECAO) && adicional.Qtde > 1))
                                        txt = txt + adicional.getQtde_str + " ";

                                    txt += adicional.Produto.getNome;

                                    printDefault(txt, fontSize);

                                    if (!string.IsNullOrWhiteSpace(adicional.Complemento))
                                        printDefault("   Obs: " + adicional.Complemento, fontSize - 2);
                                }
                            }
                        }
                    }

                    if (adicionaisItemKit.Any())
                    {
                        foreach (var adicional in adicionaisItemKit)
                        {
                            string txt = " * " + ((TIPO_ADICIONAL)adicional.Adicional__Tipo).toStringDescription().ToUpper() + " ";

                            if (adicional.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.QTDE) || (adicional.Adicional__Tipo.Equals((int)TIPO_ADICIONAL.SELECAO) && adicional.Qtde > 1))
                                txt = txt + adicional.getQtde_str + " ";

                            txt += adicional.Produto.getNome;

                            printDefault(txt, fontSize);

                            if (!string.IsNullOrWhiteSpace(adicional.Complemento))
                                printDefault("  Obs: " + adicional.Complemento, fontSize - 2);
                        }
                    }
                }
            }
        }

        #endregion

        #region Comprovantes

        /// <summary>
        /// Prints a cash-withdrawal receipt on the general ticket printer. The optional plan of
        /// accounts, supplier and description lines appear only when they are supplied.
        /// </summary>
        public static void printTermica_ComprovanteRetiradaCaixa(Financeiro_Caixa_Mov obj, Funcionario func, decimal dinheiro, string descricao = "", PlanoConta1 planoConta = null, Cli_For fornecedor = null)
        {
            try
            {
                // The fonts are created once and used by the handler on every copy, so they are
                // disposed only after the copy loop ends.
                System.Drawing.Font fontBold = new System.Drawing.Font("Courier New", 8, FontStyle.Bold);
                System.Drawing.Font fontTitulo = new System.Drawing.Font("Courier New", 14, FontStyle.Bold);
                PrintDocument pd = new PrintDocument();
                PrinterSettings printerSettings = new PrinterSettings();

                // An empty printer name stops the method with an ExceptionFP before any printing
                // starts.
                string printerName = Impressoras.printTicket;
                if (string.IsNullOrEmpty(printerName))
                    throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

                pd.PrinterSettings.PrinterName = printerName;

                pd.PrintPage += new PrintPageEventHandler((object sender1, PrintPageEventArgs e) =>
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;

                    // height and width are reset here because the handler runs once per copy, and
                    // each copy must start at the same layout.
                    height = 10;
                    width = Impressoras.widthTicket;

                    // Configurações de Impressão
                    printLogoDefault(true);
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

                    printCenter("*** RETIRADA CAIXA ***", fontBold);
                    printDash(new string('.', width), false);
                    // Adds space below the separator before the large amount line.
                    height += 6;

                    // The amount passes through toPositiveValue and is formatted with "n", which
                    // uses group separators and two decimals in the current culture.
                    printCenter($"Valor: R$ {dinheiro.toPositiveValue().ToString("n")}", fontTitulo);

                    printDash(new string('.', width), false);
                    printNewLine();

                    printDefault($"Filial:   {Login.get.Filial.getCodigoNome}", FontStyle.Bold);
                    printDefault($"Caixa:    {obj.CaixaObj.Codigo} - {obj.CaixaObj.Nome}", FontStyle.Bold);
                    printDefault($"Mov:      {obj.Mov_Caixa}", FontStyle.Bold);
                    printDefault($"Resp.:    {func.Codigo} - {func.Apelido}", FontStyle.Bold);
                    printDefault($"Operador: {obj.Abertura_UsuarioObj.getStrCodigoWithNome()}", FontStyle.Bold);
                    // The supplier line needs a non-null supplier with a non-empty Ide.
                    if (fornecedor != null && fornecedor.Ide.isNotEmpty())
                        printDefault($"Fornecedor: {fornecedor.getCodigoNomeFantasia}", FontStyle.Bold);
                    // The date is the moment of printing, unlike the entry receipt, which prints
                    // the record's Data_Alteracao.
                    printDefault($"Data:     {DateTimeExtension.toStringDataHora(DateTime.Now)}", FontStyle.Bold);
                    // The plan of accounts line needs a code greater than zero.
                    if (planoConta != null && planoConta.Codigo.isGreaterThanZero())
                        printDefault($"P. Conta: {planoConta.Codigo} - {planoConta.Nome}", FontStyle.Bold);
                    if (descricao.isNotEmpty())
                        printDefault($"Descrição: {descricao}", FontStyle.Bold);
                    printDash(new string('.', width), false);

                    height += 10;
                    printCenter(footerPromocional, fontPromocional);
                });

                // The copy count uses the entry and withdrawal setting, following the same PDV,
                // then Gourmet, then 1 order as item tickets.
                Venda_Rapida_PDV_Config vendaRapidaPDV_Config = Login.get.PDV;
                int qtdeCopias = vendaRapidaPDV_Config == null
                    ? (Login.get.Gourmet == null ? 1 : Login.get.Gourmet.QtdViasEntradaRetiradaCaixa)
                    : vendaRapidaPDV_Config.QtdViasEntradaRetiradaCaixa;

                // Imprime o documento
                for (int i = 0; i < (qtdeCopias.isLessThanEqualToZero() ? 1 : qtdeCopias); i++)
                    pd.Print();
                fontBold.Dispose();
                fontTitulo.Dispose();

            }
            catch (ExceptionFP)
            {
                throw;
            }
            catch (Exception)
            {
                // Any failure other than ExceptionFP, including a failure while drawing, is
                // reported with this single message.
                throw new Exception("Não foi possível imprimir o comprovante de retirada");
            }
        }

        /// <summary>
        /// Prints a cash-entry receipt with the same flow and copy rules as the withdrawal receipt.
        /// The amount prints as given, and the description line is always printed, even when it is
        /// empty.
        /// </summary>
        public static void printTermica_ComprovanteEntradaCaixa(Financeiro_Caixa_Mov obj, Funcionario func, decimal dinheiro, string descricao)
        {

            try
            {
                System.Drawing.Font fontBold = new System.Drawing.Font("Courier New", 8, FontStyle.Bold);
                System.Drawing.Font fontTitulo = new System.Drawing.Font("Courier New", 14, FontStyle.Bold);
                PrintDocument pd = new PrintDocument();
                PrinterSettings printerSettings = new PrinterSettings();

                string printerName = Impressoras.printTicket;
                if (string.IsNullOrEmpty(printerName))
                    throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

                pd.PrinterSettings.PrinterName = printerName;

                pd.PrintPage += new PrintPageEventHandler((object sender1, PrintPageEventArgs e) =>
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;

                    height = 10;
                    width = Impressoras.widthTicket;

                    // Configurações de Impressão
                    printLogoDefault(true);
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

                    printCenter("*** ENTRADA DE CAIXA ***", fontBold);
                    printDash(new string('.', width), false);
                    height += 6;

                    printCenter($"Valor: R$ {dinheiro.ToString("n")}", fontTitulo);

                    printDash(new string('.', width), false);
                    printNewLine();

                    printDefault($"Filial:      {Login.get.Filial.getCodigoNome}", FontStyle.Bold);
                    printDefault($"Caixa:       {obj.CaixaObj.Codigo} - {obj.CaixaObj.Nome}", FontStyle.Bold);
                    printDefault($"Mov:         {obj.Mov_Caixa}", FontStyle.Bold);
                    printDefault($"Resp.:       {func.Codigo} - {func.Apelido}", FontStyle.Bold);
                    printDefault($"Operador:    {obj.Abertura_UsuarioObj.getStrCodigoWithNome()}", FontStyle.Bold);

                    // The date comes from the cash movement record rather than from the clock.
                    printDefault($"Data:        {obj.Data_Alteracao.toStringDateTimeOrEmpty()}", FontStyle.Bold);

                    printDefault($"Descrição:   {descricao}", FontStyle.Bold);

                    printDash(new string('.', width), false);

                    height += 10;
                    printCenter(footerPromocional, fontPromocional);
                });

                Venda_Rapida_PDV_Config vendaRapidaPDV_Config = Login.get.PDV;
                int qtdeCopias = vendaRapidaPDV_Config == null
                    ? (Login.get.Gourmet == null ? 1 : Login.get.Gourmet.QtdViasEntradaRetiradaCaixa)
                    : vendaRapidaPDV_Config.QtdViasEntradaRetiradaCaixa;

                // Imprime o documento
                for (int i = 0; i < (qtdeCopias.isLessThanEqualToZero() ? 1 : qtdeCopias); i++)
                    pd.Print();
                fontBold.Dispose();
                fontTitulo.Dispose();

            }
            catch (ExceptionFP)
            {
                throw;
            }
            catch (Exception)
            {
                // ExceptionFP validation messages pass through unchanged. Every other failure
                // becomes this message.
                throw new Exception("Não foi possível imprimir o comprovante de credito");
            }
        }

        /// <summary>
        /// Checks the preconditions for a customer credit receipt without printing anything. In
        /// order, it rejects an empty Ide, a value of zero or less, and a missing ticket printer,
        /// each with an ExceptionFP, so the first failure wins.
        /// </summary>
        public static void validPrintComprovanteCreditoCliente(Financeiro_Conta conta)
        {
            if (conta.Ide.isEmpty()) throw new ExceptionFP("Selecione ao menos um registro.");
            if (conta.Valor.isLessThanEqualToZero()) throw new ExceptionFP("Impressão de ticket disponível apenas para créditos positivos");
            if (Impressoras.printTicket.isEmpty()) throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
        }

        #endregion
    }
}
