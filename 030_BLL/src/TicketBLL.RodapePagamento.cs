/*
 * Prints the closing sections of a ticket from shared static print state: the cash-register
 * takings footer, the order footer, the customer's prescriptions, payment summaries and
 * conditions, and the fiscal-coupon key, barcodes, QR codes and consultation URL. Each method
 * reads layout fields or the Movimento and draws through printDefault, printCenter, printQrCode
 * and printCodeBar, or directly on g. They also move the shared vertical cursor height to add gaps
 * between blocks. Fonts created here are disposed right after use only when Mode is
 * MODO.IMPRESSAO, while barcode bitmaps are always disposed after drawing.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using Util;
using Util.Extensions;

namespace BLL {
    public partial class TicketBLL : PrintDocument {
        #region methods
        /// <summary>
        /// Imprimir rodapé complementar do fluxo de caixa
        /// </summary>
        /// <param name="selObj"></param>
        private static void printRodapeRecebivel(Financeiro_CaixaWrapper selObj) {
            // Footer for the cash-register takings. Only active fields of the RECEBIVEIS_RODAPE
            // group are used, sorted by line and then position, so a line's text builds up left to
            // right before it is printed.
            var printField = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.RECEBIVEIS_RODAPE)).OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

            var linhaAtual = 0;
            var textoLinha = string.Empty;
            // Each field either goes to printValorIfGreaterThanZero with a label and the matching
            // amount from selObj.Financeiro_Caixa, or adds its getTexto output to the current
            // line. The first name that matches wins. The credit and debit labels carry three
            // leading spaces, setting them off under Cartão.
            foreach (var field in printField) {
                if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_DINHEIRO.ToString()))        printValorIfGreaterThanZero(field, "Dinheiro", selObj.Financeiro_Caixa.Dinheiro);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CHEQUE.ToString()))     printValorIfGreaterThanZero(field, "Cheque", selObj.Financeiro_Caixa.Cheque);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO.ToString()))     printValorIfGreaterThanZero(field, "Cartão", selObj.Financeiro_Caixa.Cartao);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO_CREDITO.ToString())) printValorIfGreaterThanZero(field, "   Crédito", selObj.Financeiro_Caixa.Cartao_Credito);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO_DEBITO.ToString())) printValorIfGreaterThanZero(field, "   Débito", selObj.Financeiro_Caixa.Cartao_Debito);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_BOLETO.ToString()))      printValorIfGreaterThanZero(field, "Boleto", selObj.Financeiro_Caixa.Parcelamento_Boleto);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARNE.ToString()))       printValorIfGreaterThanZero(field, "Carnê", selObj.Financeiro_Caixa.Parcelamento_Carne);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTEIRA.ToString()))    printValorIfGreaterThanZero(field, "Carteira", selObj.Financeiro_Caixa.Parcelamento_Carteira);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RecebivelPix.ToString()))         printValorIfGreaterThanZero(field, "Pix", selObj.Financeiro_Caixa.Pix);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RecebivelContaBancaria.ToString()))       printValorIfGreaterThanZero(field, "Conta Banc.", selObj.Financeiro_Caixa.ContaBancaria);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_OUTROS.ToString()))      printValorIfGreaterThanZero(field, "Outros", selObj.Financeiro_Caixa.Outros);
                else if (field.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_TROCO.ToString()))       printValorIfGreaterThanZero(field, "Troco", selObj.Financeiro_Caixa.Troco);
                else if (field.Linha > linhaAtual) {
                    textoLinha = field.getTexto(selObj);
                    linhaAtual = field.Linha;
                } else
                    textoLinha += field.getTexto(selObj);
                
                // Holds the same twelve takings names as the dispatch chain above, so the print
                // check below can tell takings fields from plain ones; keep both in step when
                // adding a takings type.
                List<string> fieldCustoms = new List<string>() {
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_DINHEIRO.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CHEQUE.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO_CREDITO.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO_DEBITO.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_BOLETO.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARNE.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTEIRA.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RecebivelPix.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RecebivelContaBancaria.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_OUTROS.ToString(),
                    LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_TROCO.ToString(),
                };

                // A line is printed only at its last plain field, when no other one on the same line
                // has a greater position. Takings fields are skipped here because
                // printValorIfGreaterThanZero has already handled them.
                if (!printField.Any(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide) && !fieldCustoms.Contains(i.Nome))
                    && !fieldCustoms.Any(i => i.Equals(field.Nome)))
                    printDefault(textoLinha, field, 1F);
            }
        }

        /// <summary>
        /// Imprimir rodapé
        /// </summary>
        /// <param name="selObj"></param>
        /// <param name="e"></param>
        private static void printRodape(Movimento selObj, PrintPageEventArgs e = null) {
            // Only active fields of the RODAPE group are used, ordered by line and then position,
            // so per-line text builds up left to right.
            var printField = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.RODAPE)).OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

            currentLine = 0;
            texto = string.Empty;

            // Every field is handed to printCabecalhoOrRodapeFields together with the full list,
            // so it can look at the other fields on the same line.
            foreach (var field in printField)
                printCabecalhoOrRodapeFields(selObj, field, printField);
        }

        /// <summary>
        /// Imprimir os receituários do cliente do pedido
        /// </summary>
        /// <param name="selObj"></param>
        private static void printReceituario(Movimento selObj) {
            // Reloads the customer's prescriptions by the customer Ide and stores them on
            // selObj.Cli_For, replacing any list already there.
            selObj.Cli_For.pessoaReceituarios = PessoaReceituarioBLL.list(selObj.Cli_For.Ide);
            // With no prescriptions the whole section, title included, is skipped.
            if (selObj.Cli_For.pessoaReceituarios.Any()) {
                // fontSize is the shared base size, so the title matches the other centred section
                // headings.
                var fontReceituario = new Font("Courier New", fontSize);

                printCenter("*** RECEITUÁRIO ***", fontReceituario);
                if (Mode.Equals(MODO.IMPRESSAO)) fontReceituario.Dispose();

                foreach (var item in selObj.Cli_For.pessoaReceituarios) {
                    // Only prescriptions flagged Imprimir are printed; each becomes one bold block
                    // of header, dependent, refraction table, addition and notes, frame
                    // measurements and frame and lens, with blank lines between the parts.
                    if (item.Imprimir) {
                        printDefault("DATA       | ENTREGA    | NÚMERO DA ORDEM | MÉDICO", FontStyle.Bold, 1f);
                        // The widths 10, 10, 15 and 20 given to formatStringPrint set the date,
                        // delivery, order-number and doctor columns printed under the header line
                        // above.
                        printDefault(formatStringPrint(item.Data.toStringDateTimeOrEmpty(), 10, true) + " | " + formatStringPrint(item.DataEntrega.toStringDateTimeOrEmpty(), 10, true) + " | " + 
                            formatStringPrint(item.Num.ToString(), 15, true) + " | " + formatStringPrint(item.MedicoNome, 20, true), FontStyle.Bold, 1f);
                        printDefault("", FontStyle.Bold, 1f);

                        printDefault("DEPENDENTE | NOME", FontStyle.Bold, 1f);
                        // getStringTipoDependente fills a 10-wide column and DependenteNome a
                        // 30-wide one, under the DEPENDENTE | NOME header.
                        printDefault(formatStringPrint(item.getStringTipoDependente, 10, true) + " | " + formatStringPrint(item.DependenteNome, 30, true), FontStyle.Bold, 1f);
                        printDefault("", FontStyle.Bold, 1f);

                        // The header's five columns match the five 7-wide values on each LONGE and
                        // PERTO row below.
                        printDefault("           ESF    |   CIL   |   EIXO  |   DNP   |   ALT", FontStyle.Bold, 1f);
                        // Only details whose Olho is OD or OE print; any other value is passed
                        // over, and each printed eye gets a far (LONGE) row and a near (PERTO)
                        // row.
                        foreach (var itemDet in item.Detalhes) {
                            if (itemDet.Olho.Equals((int)PessoaReceituarioDetalhes.OLHO.OD)) {
                                printDefault("OD:", FontStyle.Bold, 1f);
                                printDefault(" - LONGE: " + formatStringPrint(itemDet.EsfLonge, 7, true) + " | " + formatStringPrint(itemDet.CilLonge, 7, true) + " | " + formatStringPrint(itemDet.EixoLonge, 7, true) + " | " + formatStringPrint(itemDet.DnpLonge, 7, true) + " | " + formatStringPrint(itemDet.AltLonge, 7, true), FontStyle.Bold, 1f);
                                printDefault(" - PERTO: " + formatStringPrint(itemDet.EsfPerto, 7, true) + " | " + formatStringPrint(itemDet.CilPerto, 7, true) + " | " + formatStringPrint(itemDet.EixoPerto, 7, true) + " | " + formatStringPrint(itemDet.DnpPerto, 7, true) + " | " + formatStringPrint(itemDet.AltPerto, 7, true), FontStyle.Bold, 1f);
                            } else if (itemDet.Olho.Equals((int)PessoaReceituarioDetalhes.OLHO.OE)) {
                                printDefault("OE:", FontStyle.Bold, 1f);
                                printDefault(" - LONGE: " + formatStringPrint(itemDet.EsfLonge, 7, true) + " | " + formatStringPrint(itemDet.CilLonge, 7, true) + " | " + formatStringPrint(itemDet.EixoLonge, 7, true) + " | " + formatStringPrint(itemDet.DnpLonge, 7, true) + " | " + formatStringPrint(itemDet.AltLonge, 7, true), FontStyle.Bold, 1f);
                                printDefault(" - PERTO: " + formatStringPrint(itemDet.EsfPerto, 7, true) + " | " + formatStringPrint(itemDet.CilPerto, 7, true) + " | " + formatStringPrint(itemDet.EixoPerto, 7, true) + " | " + formatStringPrint(itemDet.DnpPerto, 7, true) + " | " + formatStringPrint(itemDet.AltPerto, 7, true), FontStyle.Bold, 1f);
                            }
                        }
                        printDefault("", FontStyle.Bold, 1f);

                        // Adicao and Obs are appended as they are, with no width limit, unlike the
                        // table values.
                        printDefault("ADIÇÃO: " + item.Adicao, FontStyle.Bold, 1f);
                        printDefault("OBSERVAÇÃO: " + item.Obs, FontStyle.Bold, 1f);
                        printDefault("", FontStyle.Bold, 1f);

                        // Columns A, B, P and ED take AroHorizontal, AroVertical, Ponte and
                        // MaiorDiagonalEd in that order, each padded to width 5.
                        printDefault("      A   |   B   |   P   |   ED", FontStyle.Bold, 1f);
                        printDefault("    " + formatStringPrint(item.AroHorizontal, 5, true) + " | " + formatStringPrint(item.AroVertical, 5, true) + " | " + formatStringPrint(item.Ponte, 5, true) + " | " + formatStringPrint(item.MaiorDiagonalEd, 5, true), FontStyle.Bold, 1f);
                        printDefault("", FontStyle.Bold, 1f);

                        printDefault("ARMAÇÃO: " + item.ArmacaoDetalhe, FontStyle.Bold, 1f);
                        printDefault("LENTE: " + item.LenteDetalhe, FontStyle.Bold, 1f);
                        printDefault("", FontStyle.Bold, 1f);
                    }
                }
            }
        }

        /// <summary>
        /// Each row is a label padded to width - 15 and an amount padded to 14, one column short of
        /// the full width; with width 48 that is 33 + 14 = 47. Pix rows use a space plus 13, which
        /// gives the same total.
        /// </summary>
        private static void printResumoPagamento(LayoutImpressaoField field, Movimento selObj) {
            // Records the payment methods whose DUPLICATA installments have already been printed
            // as one grouped row.
            List<Guid> formaPagamentoIdes = new List<Guid>();

            // The heading prints whenever there is any active entry, whether or not the first
            // entry has a payment method.
            if (selObj.FinanceiroOnlyAtivos.Any()) {
                if (selObj.FinanceiroOnlyAtivos.FirstOrDefault().Forma_Pagamento__Ide.isNotEmpty())
                    printDefault(formatStringPrint("FORMA DE PAGAMENTO", width - 15, true) + formatStringPrint("R$", 14, false), field, 1F);
                else
                    printDefault(formatStringPrint("FORMA DE PAGAMENTO", width - 15, true) + formatStringPrint("R$", 14, false), field, 1F);

                // Entries with a payment method are labelled with its Descricao, through an
                // else-if chain, so each entry yields at most one row. Entries whose type matches
                // no branch print nothing.
                foreach (var financeiro in selObj.FinanceiroOnlyAtivos) {
                    if (financeiro.Forma_Pagamento__Ide.isNotEmpty()) {
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CHEQUE.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.DUPLICATA.toStringDescription()) && !formaPagamentoIdes.Contains(financeiro.Forma_Pagamento__Ide)) {
                            // All active entries with the same payment method are counted and
                            // summed into a single row. Example: three installments of 100.00 give
                            // "Descricao - 3x" and 300.00 once, and later installments are skipped
                            // through formaPagamentoIdes.
                            printDefault(formatStringPrint(string.Format("{0} - {1}x", financeiro.Forma_Pagamento.Descricao, selObj.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento__Ide.Equals(financeiro.Forma_Pagamento__Ide)).Count()), width - 15, true)
                                + formatStringPrint(selObj.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento__Ide.Equals(financeiro.Forma_Pagamento__Ide)).Sum(i => i.Valor).ToString("n"), 14, false), field, 1F);
                            // Recording the method here is what keeps its later installments from
                            // printing another grouped row.
                            formaPagamentoIdes.Add(financeiro.Forma_Pagamento__Ide);
                        } else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CARTAO.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao + " " + (financeiro.Forma_Pagamento.isComportamentoVariavel() ? string.Format(" - {0}x", financeiro.Cartao_Qtde) : string.Empty), width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.isPix()) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + " " + formatStringPrint(financeiro.Valor.ToString("n"), 13, false), field, 1F);
                        else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.OUTROS.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CREDITO_USAR.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.isGerarCredito()) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.TROCO.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        else if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CONTA_BANCARIA.toStringDescription())) printDefault(formatStringPrint(financeiro.Forma_Pagamento.Descricao, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                    } else {
                        // Without a payment method a fixed label is used, and these checks are
                        // separate ifs, so an entry prints one row for each check it passes.
                        // DUPLICATA entries here print one row each, not grouped.
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription())) printDefault(formatStringPrint("Dinheiro", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CHEQUE.toStringDescription())) printDefault(formatStringPrint("Cheque", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        // The crediário label adds getTipo_Parcelamento so installment kinds can
                        // be told apart without a payment method description.
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.DUPLICATA.toStringDescription())) printDefault(formatStringPrint("Crediário " + financeiro.getTipo_Parcelamento, width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CARTAO.toStringDescription())) printDefault(formatStringPrint("Cartão", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.isPix()) printDefault(formatStringPrint("Pix", width - 15, true) + " " + formatStringPrint(financeiro.Valor.ToString("n"), 13, false), field, 1F);
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.OUTROS.toStringDescription())) printDefault(formatStringPrint("Outros", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CREDITO_USAR.toStringDescription())) printDefault(formatStringPrint("Usado crédito", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.isGerarCredito()) printDefault(formatStringPrint("Gerado crédito", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.TROCO.toStringDescription())) printDefault(formatStringPrint("Troco", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                        if (financeiro.Tipo.Equals(Movimento_Financeiro.TIPO.CONTA_BANCARIA.toStringDescription())) printDefault(formatStringPrint("Conta bancária", width - 15, true) + formatStringPrint(financeiro.Valor.ToString("n"), 14, false), field, 1F);
                    }
                }
            }
        }

        /// <summary>
        /// Imprimir os detalhes da parcela do financeira do pedido
        /// </summary>
        /// <param name="field"></param>
        /// <param name="selObj"></param>
        private static void printDetalharPagamento(LayoutImpressaoField field, Movimento selObj) {
            // Entries for which isDevolveDinheiroDeTrocaMaior is true are left out; if none
            // remain, no section is printed.
            if (selObj.FinanceiroOnlyAtivos.Where(i => !i.isDevolveDinheiroDeTrocaMaior()).Any()) {
                Font fontDetalharPagamento = new Font("Courier New", fontSize);
                printCenter("*** DETALHAR PAGAMENTO ***", fontDetalharPagamento);
                if (Mode.Equals(MODO.IMPRESSAO)) fontDetalharPagamento.Dispose();
                // Adds a 5-unit gap below the centred title before the rows start.
                height += 5;

                // Non-cheque entries print as one row each of type, due date and amount, ordered
                // by the Tipo string.
                if (selObj.FinanceiroOnlyAtivos.Where(i => !i.isCheque()).Any()) {
                    printDefault("TIPO - VENCIMENTO - VALOR R$", field, 1F);
                    foreach (var financeiro in selObj.FinanceiroOnlyAtivos.Where(i => !i.isCheque() && !i.isDevolveDinheiroDeTrocaMaior()).OrderBy(i => i.Tipo))
                        printDefault(string.Format("{0} - {1} - {2:n}", financeiro.getTipo, financeiro.Vencimento.ToShortDateString(), financeiro.Valor), field, 1F);
                }
                // Cheques get their own header and rows with bank name, branch, account, number
                // and third party, in list order and without the refund filter.
                if (selObj.FinanceiroOnlyAtivos.Where(i => i.isCheque()).Any()) {
                    printDefault("TIPO - VENCIMENTO - VALOR R$ - BANCO - AGÊNCIA - CONTA - NÚMERO - TERCEIRO", field, 1F);
                    foreach (var financeiro in selObj.FinanceiroOnlyAtivos.Where(i => i.isCheque()))
                        printDefault(financeiro.getTipo + " - " + financeiro.Vencimento.ToShortDateString() + " - " + financeiro.Valor.ToString("n") + " - " + financeiro.Banco.Nome + " - " + financeiro.Cheque_Agencia + " - " + financeiro.Cheque_Conta + " - " + financeiro.Cheque_Numero + " - " + financeiro.Cheque_Terceiro, field, 1F);
                }
            }
        }

        /// <summary>
        /// Imprimir as formas de pagamentos selecionadas na parcela no caixa
        /// </summary>
        /// <param name="field"></param>
        /// <param name="obj"></param>
        private static void printFormaPagamentoMarcadaImpressao(LayoutImpressaoField field, Movimento obj) {
            // Asks FormaPagamentoBLL for the payment methods to print for the order's Total_Final;
            // the section appears only if some active installment option is flagged
            // ImprimirResumoTicket.
            List<FormaPagamento> formaPagamentos = FormaPagamentoBLL.listFormaPagamentoParaImpressao(obj.Total_Final);

            if (formaPagamentos.Any(i => i.ParcelaOnlyAtivo.Any(j => j.ImprimirResumoTicket))) {
                Font fontDetalharPagamento = new Font("Courier New", fontSize);
                printCenter("*** CONDIÇÕES PAGAMENTO ***", fontDetalharPagamento);
                if (Mode.Equals(MODO.IMPRESSAO)) fontDetalharPagamento.Dispose();
                height += 5;

                foreach (var itemFormaPg in formaPagamentos.Where(i => i.ParcelaOnlyAtivo.Any(j => j.ImprimirResumoTicket))) {
                    // For each flagged option, the row holds description (width - 29), entry count
                    // with "x" (6), the value of the other installments (9) and "= total" (13).
                    // With width 48: 19 + 6 + 9 + 13 = 47.
                    foreach (var itemParcela in itemFormaPg.ParcelaOnlyAtivo.Where(i => i.ImprimirResumoTicket)) {
                        printDefault(formatStringPrint(itemFormaPg.getDescricaoAndTipoParcelamento(), width - 29, true)
                            + formatStringPrint(itemFormaPg.getFormatEntradaParaImpressao(itemParcela.getParcelaNotZero) + "x", 6, false)
                            + formatStringPrint(itemFormaPg.getDemaisParcelas(itemParcela.getParcelaNotZero).ToString("n"), 9, false)
                            + formatStringPrint("= " + itemFormaPg.getValorTotal(itemParcela.getParcelaNotZero).ToString("n"), 13, false), field, 1F);
                    }
                }
            }
        }

        // ****************************** CFE
        /// <summary>
        /// Imprimir o QR Code do cancelamento do CF-e
        /// </summary>
        /// <param name="selObj"></param>
        private static void printQrCodeCancelamentoCfe(Movimento selObj) {
            // The QR code is printed only when a cancellation access key exists. It uses the same
            // URL call and branch QR size as printInfoCancelamentoCfe.
            if (selObj.Dados_NFe.ChaveAcessoCancelamento.isNotEmpty())
                printQrCode(CFeBLL.getURL_QRCode(selObj, true), Login.get.Filial.CFeTamQrCode);
        }

        /// <summary>
        /// Prints the NFC-e access key as two stacked barcodes and then as text. Other document
        /// models, a record without Ide, or an empty key print nothing.
        /// </summary>
        private static void printChaveAcessoCodebar(Movimento selObj) {
            if (selObj.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFCe) && selObj.Dados_NFe.Ide.isNotEmpty() && selObj.Dados_NFe.Chave_Acesso.isNotEmpty()) {
                // The key is split after 22 characters, so a 44-character key gives two
                // 22-character halves. A key shorter than 22 characters would make Substring
                // throw.
                printCodeBar(selObj.Dados_NFe.Chave_Acesso.Substring(0, 22), true);
                printCodeBar(selObj.Dados_NFe.Chave_Acesso.Substring(22), true);

                Font font = new Font("Courier New", 6);
                printCenter(selObj.Dados_NFe.getChave_Acesso_Formatada, font);
                if (Mode.Equals(MODO.IMPRESSAO)) font.Dispose();
                // Leaves a 10-unit gap after the small formatted key.
                height += 10;
            }
        }

        /// <summary>
        /// Imprimir os dados de cancelamento do CF-e
        /// </summary>
        /// <param name="selObj"></param>
        private static void printInfoCancelamentoCfe(Movimento selObj) {
            // Runs only for a cancelled document and when g, the drawing surface, is set, since
            // the barcode step below draws on g directly.
            if (selObj.Dados_NFe.Cancelado && g != null) {
                string texto = string.Empty;
                Font fontImpressao = new Font("Arial", 9, FontStyle.Bold);
                Font fontBarCodeImpressao = new Font("Courier New", 6, FontStyle.Bold);

                // A line of 56 underscores separates the cancellation block from what came before.
                printDash("".PadRight(56, '_'), true);
                height += 10;

                texto = "DADOS DO CUPOM FISCAL ELETRÔNICO";
                printCenter(texto, fontImpressao);
                height += 5;

                texto = "DE CANCELAMENTO";
                printCenter(texto, fontImpressao);
                height += 10;

                // The SAT serial is formatted with "N0" and then left-padded with zeros to 9
                // characters. Example: 12345 under a culture that groups with dots becomes
                // "12.345" and then "00012.345".
                texto = "SAT No: " + selObj.Dados_NFe.NumeroSerieSatCancelamento.ToString("N0").PadLeft(9, '0');
                printCenter(texto, fontBarCodeImpressao);

                // The date is always dd/MM/yyyy; Hora_Cancelamento is appended as stored.
                texto = selObj.Dados_NFe.Data_Cancelamento.ToString("dd/MM/yyyy") + " - " + selObj.Dados_NFe.Hora_Cancelamento;
                printCenter(texto, fontBarCodeImpressao);
                if (Mode.Equals(MODO.IMPRESSAO)) { fontImpressao.Dispose(); fontBarCodeImpressao.Dispose(); }
                height += 10;

                // Key text, barcodes and QR code all use the cancellation data, as each call
                // passes the cancellation flag.
                printChaveAcessoFormatada(selObj, true);
                printBarCodeCfe(selObj, true);
                printQrCode(CFeBLL.getURL_QRCode(selObj, true), Login.get.Filial.CFeTamQrCode);
            }
        }

        /// <summary>
        /// Método feito para ser chamando no CF-e, pois o print do código de barras para o Danfe, deve ser no final do cupom
        /// </summary>
        /// <param name="mov"></param>
        /// <param name="isCancelamento"></param>
        public static void printBarCodeCfe(Movimento mov, bool isCancelamento = false) {
            // Chooses the cancellation key or the normal access key, and both branches then draw
            // the same two-part barcode.
            string chaveAcesso = isCancelamento ? mov.Dados_NFe.ChaveAcessoCancelamento : mov.Dados_NFe.Chave_Acesso;
            if (g != null && chaveAcesso.isNotEmpty()) {
                // The first 22 characters are drawn as a Code 128 barcode with checksum, with the
                // Zen.Barcode height argument of 30.
                Image bitmapCodeBar = Zen.Barcode.BarcodeDrawFactory.Code128WithChecksum.Draw(chaveAcesso.Substring(0, 22), 30);
                // Centres the image across the printable width. Example: marginLeft 10,
                // marginWidth 280 and an image 200 wide give x = 10 + 140 - 100 = 50, drawn at the
                // current height.
                g.DrawImage(bitmapCodeBar, marginLeft + marginWidth / 2 - bitmapCodeBar.Width / 2, height);
                bitmapCodeBar.Dispose();
                // Moves the cursor 40 units down so the second barcode sits below the first.
                height += 40;

                // The rest of the key, from character 22 on, becomes the second barcode.
                Image bitmapCodeBar2 = Zen.Barcode.BarcodeDrawFactory.Code128WithChecksum.Draw(chaveAcesso.Substring(22), 30);
                g.DrawImage(bitmapCodeBar2, marginLeft + marginWidth / 2 - bitmapCodeBar2.Width / 2, height);
                bitmapCodeBar2.Dispose();
                // The larger 55-unit step leaves space after both barcodes before the next block.
                height += 55;
            }
        }

        /// <summary>
        /// Prints centred, in 6-point bold, the URL that NfeWebServiceBLL returns for the branch's
        /// UF and NFC-e environment under the ChaveURL service. height is not changed here.
        /// </summary>
        private static void printUrlConsultaNfce(Movimento selObj) {
            Font fontMensagem = new Font("Courier New", 6, FontStyle.Bold);
            printCenter(NfeWebServiceBLL.get(Login.get.Filial.UF, Login.get.Filial.NFCe_Ambiente, NFe_WebService.Servico_ID.ChaveURL).URL, fontMensagem);
            if (Mode.Equals(MODO.IMPRESSAO)) fontMensagem.Dispose();
        }
        #endregion methods
    }
}
