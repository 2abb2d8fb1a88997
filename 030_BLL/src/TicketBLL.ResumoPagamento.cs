/*
 * Lays out and prints cash and payment summaries on the configured ticket printer by calling the
 * class's drawing helpers (printDefault, printCenter, printDash, printNewLine). Those helpers
 * share the static fields g, marginWidth, marginLeft, height, width and fontSize. Each public
 * report sets these fields at the start of its PrintPage handler and then advances height as lines
 * are drawn. The two report methods turn a list of RelVendasPorRecebimento into a single-page
 * ticket, either as totals per payment type or as a daily table. The printValoresFinanceiroCaixa
 * overloads print the non-zero payment fields of one cash record or of the sums over several
 * records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Entity.Reports;
using Util;
using Util.Extensions;
using Util.Exceptions;
using Entity;
using DAL;
using Entity.Models.View;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        #region Ticket de Fechamento de CX

        /// <summary>
        /// Método utilizado para imprimir o relatório de vendas no formato de ticket de resumo de pagamentoss.
        /// </summary>
        /// <returns>Nenhum valor (<see cref="void"/>).</returns>
        public static void printRelResumoNotaPorPagamento(List<RelVendasPorRecebimento> lo, DateTime dtInicial, DateTime dtFinal, Movimento_NFe.MODELO modeloDfe, String tipoData)
        {

            // The catch block only rethrows, so any exception, including the missing-printer one,
            // reaches the caller unchanged.
            try
            {
                // The fonts and the PrintDocument are used inside the PrintPage lambda. They stay
                // alive because Print() is called inside these using blocks and renders the page
                // before they are disposed.
                using (Font fontBold = new Font("Courier New", 8, FontStyle.Bold))
                using (Font fontNormal = new Font("Courier New", 8, FontStyle.Regular))
                using (PrintDocument pd = new PrintDocument())
                {
                var impressoraTicket = Impressoras.printTicket;

                // Checking before anything is queued means a null or empty printer name aborts
                // with ExceptionFP and nothing is printed.
                if (string.IsNullOrEmpty(impressoraTicket)) throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

                pd.PrinterSettings.PrinterName = impressoraTicket;

                // The handler draws the whole ticket in one PrintPage call and never sets
                // HasMorePages, so the document is a single page.
                pd.PrintPage += (sender1, e) =>
                {
                    // The helpers draw through these static fields, so they must be assigned
                    // before any print call in the handler.
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;

                    // Resetting height to 10 starts the vertical cursor at the top on every print,
                    // whatever a previous ticket left in the shared field.
                    height = 10;
                    width = Entity.Impressoras.widthTicket;

                    //Imprimi a lógo
                    printLogoDefault(true);
                    // The branch header comes from the logged-in user's Filial, so Login.get must
                    // already be populated.
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);
                    printCenter("Resumo de " + modeloDfe.toStringDescription() + " emitidas", fontBold);
                    printCenter("Período de " + dtInicial.toStringFormat() + " a " + dtFinal.toStringFormat(), fontNormal);
                    printCenter("Tipo data: " + tipoData, fontNormal);
                    printDefault("\n", FontStyle.Bold);

                    //Imprimi pagamentos
                    if (lo.Sum(i => i.Total_Diario.Sum(k => k.getDinheiro)) > 0)
                        printDefault("DINHEIRO" + formatStringPrint((lo.Sum(i => i.Total_Diario.Sum(k => k.getDinheiro))).ToString("n"), width - 8, false), FontStyle.Bold);

                    // Each payment line totals one field over every day of every item in lo and
                    // prints only when that total is positive. Zero or negative totals produce no
                    // line. The field width is width minus the label's length: with width 40,
                    // "CHEQUE" (6 characters) gets a 34-character value field.
                    if (lo.Sum(i => i.Total_Diario.Sum(k => k.Cheque)) > 0)
                        printDefault("CHEQUE" + formatStringPrint((lo.Sum(i => i.Total_Diario.Sum(k => k.Cheque))).ToString("n"), width - 6, false), FontStyle.Bold);

                    // Credit (Cartao) and debit (CartaoDebito) are merged into one CARTÃO line
                    // here, unlike the cash-closing printout, which lists them separately.
                    if (lo.Sum(i => i.Total_Diario.Sum(k => (k.Cartao + k.CartaoDebito))) > 0)
                        printDefault("CARTÃO" + formatStringPrint((lo.Sum(i => i.Total_Diario.Sum(k => (k.Cartao + k.CartaoDebito)))).ToString("n"), width - 6, false), FontStyle.Bold);

                    if (lo.Sum(i => i.Total_Diario.Sum(k => (k.Parcelado))) > 0)
                        printDefault("PARCELADO" + formatStringPrint((lo.Sum(i => i.Total_Diario.Sum(k => k.Parcelado))).ToString("n"), width - 9, false), FontStyle.Bold);

                    // The label "PIX " includes a trailing space, so its field width subtracts 4.
                    if (lo.Sum(i => i.Total_Diario.Sum(k => k.Pix)).isGreaterThanZero())
                        printDefault("PIX " + formatStringPrint((lo.Sum(i => i.Total_Diario.Sum(k => k.Pix))).ToString("n"), width - 4, false), FontStyle.Bold);

                    if (lo.Sum(i => i.Total_Diario.Sum(k => k.Outro)) > 0)
                        printDefault("OUTRO" + formatStringPrint((lo.Sum(i => i.Total_Diario.Sum(k => k.Outro))).ToString("n"), width - 5, false), FontStyle.Bold);

                    // The dotted rule is exactly width characters long, matching the ticket width
                    // used for the value fields above.
                    printDash(new string('.', width));
                    printNewLine();

                    // TOTAL uses each day's Total_Dia rather than adding the payment lines above,
                    // so it can differ from their visible sum.
                    if (lo.Sum(i => i.Total_Diario.Sum(k => k.Total_Dia)) > 0)
                        printDefault("TOTAL" + formatStringPrint(lo.Sum(i => i.Total_Diario.Sum(k => k.Total_Dia)).ToString("n"), width - 5, false), FontStyle.Bold);

                    printDash(new string('.', width));

                    // Adds a 10-unit gap after the rule before the promotional footer.
                    height += 10;

                    printCenter(footerPromocional, fontPromocional);
                };

                pd.Print();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Método utilizado para imprimir o relatório de vendas no formato de ticket de resumo de pagamentoss.
        /// </summary>
        /// <returns>Nenhum valor (<see cref="void"/>).</returns>
        public static void printRelResumoNotaPorPagamentoDiario(List<RelVendasPorRecebimento> lo, DateTime dtInicial, DateTime dtFinal, Movimento_NFe.MODELO modeloDfe, String tipoData)
        {

            // Same printer setup and rethrow behaviour as the summary report; only the body of the
            // page differs.
            try
            {
                using (Font fontBold = new Font("Courier New", 8, FontStyle.Bold))
                using (Font fontNormal = new Font("Courier New", 8, FontStyle.Regular))
                using (PrintDocument pd = new PrintDocument())
                {
                var impressoraTicket = Impressoras.printTicket;

                if (string.IsNullOrEmpty(impressoraTicket)) throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

                pd.PrinterSettings.PrinterName = impressoraTicket;

                pd.PrintPage += (sender1, e) =>
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;

                    // Every print starts at height 10 and the standard ticket width, because the
                    // loop below changes width and fontSize.
                    height = 10;
                    width = Entity.Impressoras.widthTicket;

                    //Imprimi a lógo
                    printLogoDefault(true);
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);
                    printCenter(modeloDfe.toStringDescription() + " diário por pagamento", fontBold);
                    printCenter("Período de " + dtInicial.toStringFormat() + " a " + dtFinal.toStringFormat(), fontNormal);
                    printCenter("Tipo data: " + tipoData, fontNormal);
                    printDefault("\n", FontStyle.Bold);

                    // Each item in lo prints its own block: a column header, one row per day and a
                    // subtotal row. An empty list prints only the header and footer.
                    foreach (var item in lo)
                    {
                        // The six-column table uses a smaller font, so the line is widened by
                        // 1.325 to fit more characters. With widthTicket 40, width becomes 53. The
                        // columns are 6+11+9+8+7+11 = 52 characters, just inside that.
                        fontSize = 6;
                        width = (int)(decimal.Parse(Entity.Impressoras.widthTicket.ToString()) * 1.325m);

                        //Cabeçalho
                        printDefault("DATA  " + formatStringPrint("DINHEIRO", 11, false) + formatStringPrint("CARTÃO", 9, false) + formatStringPrint("PIX", 8, false) + formatStringPrint("OUTROS", 7, false) + formatStringPrint("TOTAL", 11, false), FontStyle.Bold);
                        printDash(new string('.', width));
                        printNewLine();

                        foreach (var dia in item.Total_Diario)
                        {
                            // Each day row shows the date as dd/MM and merges credit and debit
                            // into CARTÃO. The OUTROS column is Cheque + Parcelado + Outro, so a
                            // day with cheque 10, parcelado 5 and outro 0 shows 15,00.
                            printDefault(
                                formatStringPrint(dia.Data.ToString("dd/MM"), 6, true) +
                                formatStringPrint(dia.getDinheiro.ToString("n"), 11, false) +
                                formatStringPrint((dia.Cartao + dia.CartaoDebito).ToString("n"), 9, false) +
                                formatStringPrint(dia.Pix.ToString("n"), 8, false) +
                                formatStringPrint((dia.Cheque + dia.Parcelado + dia.Outro).ToString("n"), 7, false) +
                                formatStringPrint(dia.Total_Dia.ToString("n"), 11, false), FontStyle.Bold);
                        }

                        printDash(new string('.', width));
                        printNewLine();

                        // The subtotal row leaves the 6-character date cell blank and sums each
                        // column over the item's days with the same groupings as the day rows.
                        printDefault(
                            formatStringPrint(string.Empty, 6, true) +
                            formatStringPrint(item.Total_Diario.Sum(i => i.getDinheiro).ToString("n"), 11, false) +
                            formatStringPrint(item.Total_Diario.Sum(i => i.Cartao + i.CartaoDebito).ToString("n"), 9, false) +
                            formatStringPrint(item.Total_Diario.Sum(i => i.Pix).ToString("n"), 8, false) +
                            formatStringPrint((item.Total_Diario.Sum(i => i.Cheque) + item.Total_Diario.Sum(i => i.Parcelado) + item.Total_Diario.Sum(i => i.Outro)).ToString("n"), 7, false) +
                            formatStringPrint(item.Total_Diario.Sum(i => i.Total_Dia).ToString("n"), 11, false), FontStyle.Bold);

                    }

                    // Restores the normal font size and ticket width so the closing rule and
                    // footer are laid out at standard size, and the shared fields are left at
                    // their defaults.
                    fontSize = 8;
                    width = Entity.Impressoras.widthTicket;
                    // Pulls the cursor up 5 before the final rule, then moves down 10 to leave a
                    // gap above the footer.
                    height -= 5;
                    printDash(new string('.', width));
                    height += 10;
                    printCenter(footerPromocional, fontPromocional);
                };

                pd.Print();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Método utilizado para imprimir os valores de fechamento de caixa.
        /// </summary>
        /// <param name="caixa">Entidade de Entity.Financeiro_Caixa;</param>
        private static void printValoresFinanceiroCaixa(Financeiro_Caixa caixa)
        {
            // Adds 5 units of spacing before and after the block of values.
            height += 5;
            // Each field is printed only when it is not zero, so negative amounts also appear.
            // Field widths are width minus the label length, e.g. " - Dinheiro: " is 13 characters
            // and gets width - 14.
            if (caixa.Dinheiro != 0) printDefault(" - Dinheiro: " + formatStringPrint(caixa.Dinheiro.ToString("n"), width - 14, false), FontStyle.Bold);
            if (caixa.Cheque != 0) printDefault(" - Cheque: " + formatStringPrint(caixa.Cheque.ToString("n"), width - 12, false), FontStyle.Bold);
            if (caixa.Cartao != 0) printDefault(" - Cartão: " + formatStringPrint(caixa.Cartao.ToString("n"), width - 12, false), FontStyle.Bold);
            // Crédito, Débito and Voucher are indented as sub-lines under Cartão and print
            // independently of whether Cartão itself is zero.
            if (caixa.Cartao_Credito != 0) printDefault("    - Crédito: " + formatStringPrint(caixa.Cartao_Credito.ToString("n"), width - 16, false), FontStyle.Bold);
            if (caixa.Cartao_Debito != 0) printDefault("    - Débito: " + formatStringPrint(caixa.Cartao_Debito.ToString("n"), width - 15, false), FontStyle.Bold);
            if (caixa.CartaoVoucher != 0) printDefault("    - Voucher: " + formatStringPrint(caixa.CartaoVoucher.ToString("n"), width - 16, false), FontStyle.Bold);
            if (caixa.Parcelamento_Boleto != 0) printDefault(" - Parcelamento Boleto: " + formatStringPrint(caixa.Parcelamento_Boleto.ToString("n"), width - 25, false), FontStyle.Bold);
            if (caixa.Parcelamento_Carne != 0) printDefault(" - Parcelamento Carne: " + formatStringPrint(caixa.Parcelamento_Carne.ToString("n"), width - 24, false), FontStyle.Bold);
            if (caixa.Parcelamento_Carteira != 0) printDefault(" - Parcelamento Carteira: " + formatStringPrint(caixa.Parcelamento_Carteira.ToString("n"), width - 27, false), FontStyle.Bold);
            if (caixa.Pix.isNotZero()) printDefault(" - Pix: " + formatStringPrint(caixa.Pix.ToString("n"), width - 9, false), FontStyle.Bold);
            if (caixa.Outros != 0) printDefault(" - Outros: " + formatStringPrint(caixa.Outros.ToString("n"), width - 12, false), FontStyle.Bold);

            // The bank-account line appears only for a record where isRecebimento() is true and
            // ContaBancaria is non-zero.
            if (caixa.isRecebimento() && caixa.ContaBancaria.isNotZero()) printDefault(" - Conta Bancária: " + formatStringPrint(caixa.ContaBancaria.ToString("n"), width - 20, false), FontStyle.Bold);
            if (caixa.Troco != 0) printDefault(" - Troco: " + formatStringPrint(caixa.Troco.ToString("n"), width - 11, false), FontStyle.Bold);
            height += 5;
        }

        /// <summary>
        /// Método utilizado para imprimir os valores de fechamento de caixa.
        /// </summary>
        /// <param name="caixa">Entidade de Entity.Financeiro_Caixa;</param>
        private static void printValoresFinanceiroCaixa(IEnumerable<Financeiro_Caixa> caixa, IEnumerable<DetalhamentoCampoOutrosViewModel> detalhamentoCampoOutros = null)
        {
            // Aggregated version of the single-record overload. Every field is summed across all
            // records, and an empty sequence sums to zero, so only the spacing is applied.
            height += 5;
            if (caixa.Sum(i => i.Dinheiro) != 0) printDefault(" - Dinheiro: " + formatStringPrint(caixa.Sum(i => i.Dinheiro).ToString("n"), width - 14, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Cheque) != 0) printDefault(" - Cheque: " + formatStringPrint(caixa.Sum(i => i.Cheque).ToString("n"), width - 12, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Cartao) != 0) printDefault(" - Cartão: " + formatStringPrint(caixa.Sum(i => i.Cartao).ToString("n"), width - 12, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Cartao_Credito) != 0) printDefault("    - Crédito: " + formatStringPrint(caixa.Sum(i => i.Cartao_Credito).ToString("n"), width - 16, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Cartao_Debito) != 0) printDefault("    - Débito: " + formatStringPrint(caixa.Sum(i => i.Cartao_Debito).ToString("n"), width - 15, false), FontStyle.Bold);
            if (caixa.Sum(i => i.CartaoVoucher) != 0) printDefault("    - Voucher: " + formatStringPrint(caixa.Sum(i => i.CartaoVoucher).ToString("n"), width - 16, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Parcelamento_Boleto) != 0) printDefault(" - Parcelamento Boleto: " + formatStringPrint(caixa.Sum(i => i.Parcelamento_Boleto).ToString("n"), width - 25, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Parcelamento_Carne) != 0) printDefault(" - Parcelamento Carne: " + formatStringPrint(caixa.Sum(i => i.Parcelamento_Carne).ToString("n"), width - 24, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Parcelamento_Carteira) != 0) printDefault(" - Parcelamento Carteira: " + formatStringPrint(caixa.Sum(i => i.Parcelamento_Carteira).ToString("n"), width - 27, false), FontStyle.Bold);
            if (caixa.Sum(i => i.Pix).isNotZero()) printDefault(" - Pix: " + formatStringPrint(caixa.Sum(i => i.Pix).ToString("n"), width - 9, false), FontStyle.Bold);

            // Unlike the single-record overload, the summed bank-account line has no isRecebimento
            // check.
            if (caixa.Sum(i => i.ContaBancaria).isNotZero()) printDefault(" - Conta Bancária: " + formatStringPrint(caixa.Sum(i => i.ContaBancaria).ToString("n"), width - 20, false), FontStyle.Bold);

            // Outros is printed after Pix and the bank account here. When its sum is non-zero, the
            // breakdown from detalhamentoCampoOutros is printed directly beneath it.
            if (caixa.Sum(i => i.Outros).isNotZero())
            {
                printDefault(" - Outros: " + formatStringPrint(caixa.Sum(i => i.Outros).ToString("n"), width - 12, false), FontStyle.Bold);
                printDetalhamentoOutros(detalhamentoCampoOutros);
            }
            // Troco is printed last, after Outros and its breakdown.
            if (caixa.Sum(i => i.Troco) != 0) printDefault(" - Troco: " + formatStringPrint(caixa.Sum(i => i.Troco).ToString("n"), width - 11, false), FontStyle.Bold);
            height += 5;
        }
        #endregion
    }
}
