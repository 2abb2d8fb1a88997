/*
 * Prints a continuous cash-register summary ticket on the configured ticket printer. It does this
 * by attaching a PrintPage handler that draws every section from the register's movements, and
 * then calling Print. Inside the handler it resets and mutates class-level layout state (g,
 * marginWidth, marginLeft, height, width, fontSize) before calling the shared print helpers, so
 * the order of assignments matters. Each section filters caixa.Movimentacao by the description
 * string of a TIPO_MOVIMENTACAO value. A second method forwards a single movement id to the
 * list-based closing-ticket overload.
 */
using System;
using DAL;
using Entity;
using System.Windows.Forms;
using Util;
using Util.Exceptions;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Linq;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using static Entity.Financeiro_Caixa;
using Util.Extensions;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        /// <summary>
        /// Builds and prints the summary for one register. The handler closes over filial, caixa
        /// and totalDesconto, so they are read at print time, not when the handler is attached.
        /// totalDesconto is printed as given and is not derived from the movements.
        /// </summary>
        public static void printTermica_ResumoCaixaContinuo(Filial filial, Caixa caixa, decimal totalDesconto)
        {
            // Counts only VENDA movements, which gives the number of sales. It is used for both
            // "Atendimentos" and the divisor of "Ticket médio".
            var qtdVenda = caixa.Movimentacao
                .Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.VENDA)))
                .Count();

            decimal totDesc = totalDesconto;

            PrintDocument printDocCaixa = new PrintDocument();

            var printerName = Entity.Impressoras.printTicket;
            // Throws before any PrintDocument event fires, so nothing is printed when no ticket
            // printer is configured.
            if (String.IsNullOrEmpty(printerName))
                throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
            printDocCaixa.PrinterSettings.PrinterName = printerName;

            // The handler never sets e.HasMorePages, so it defaults to false and all content goes
            // on a single page.
            printDocCaixa.PrintPage += (sender1, e) =>
            {
                // Resets the shared layout state at the start of the page: graphics, margins, a
                // vertical cursor starting at 5, and the column width taken from the printer
                // configuration.
                g = e.Graphics;

                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                height = 5;

                width = Entity.Impressoras.widthTicket;

                printLogoDefault(true);

                // These two fonts are created per page from the current fontSize and are disposed
                // at the end of the handler.
                Font fonteCenter = new Font("Courier New", fontSize, FontStyle.Regular);
                Font fonteCenterBold = new Font("Courier New", fontSize, FontStyle.Bold);

                printCenter("*** RESUMO CAIXA CONTINUO ***", fonteCenter);
                printDefault("Filial: " + filial.getCodigoNome, FontStyle.Bold, 1);
                printDefault(string.Format("Caixa:  {0} - {1}", caixa.Codigo, caixa.Nome), FontStyle.Bold, 1);

                printDefault("Data: " + DateTime.Now.ToShortDateString(), FontStyle.Bold, 1);

                printDash(new string('.', width));

                // Sums each payment-form column over every movement except ENTREGA, so deliveries
                // never count toward the "Disponível" amounts. Nine fields are set here.
                // CartaoVoucher and ContaBancaria are not among them.
                var totais = new Financeiro_Caixa()
                {
                    Dinheiro = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Dinheiro),
                    Cheque = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Cheque),
                    Cartao = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Cartao),
                    Cartao_Credito = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Cartao_Credito),
                    Cartao_Debito = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Cartao_Debito),
                    Parcelamento_Boleto = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Parcelamento_Boleto),
                    Parcelamento_Carne = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Parcelamento_Carne),
                    Parcelamento_Carteira = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Parcelamento_Carteira),
                    Outros = caixa.Movimentacao.Where(i => !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.Outros),
                };
                printCenter("RESUMO DE CAIXA", fonteCenterBold);

                height += 10;

                // The payment table uses a smaller font and a column width scaled by 1.325. For
                // example, a ticket width of 40 becomes (int)53.000 = 53, giving a 41-character
                // label column and a 12-character value column.
                fontSize = 6;
                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                printDefault(formatStringPrint("Forma pagamento", width - 12, true) + formatStringPrint("Disponível", 12, false));
                // This note is printed only when the register's setting does not make change and
                // form-less receipts reduce the cash amount.
                if (!caixa.ResumoFormaPagamentoTrocoAbateDinheiro) printDefault("*Não considera troco e outros recebimentos sem Forma.", FontStyle.Bold, 1);
                height += 5;
                // A payment form gets a row only when its total is non-zero. A register that took
                // only cash therefore prints just the Dinheiro row and Total.
                if (totais.Dinheiro != 0) printDefault(formatStringPrint("- Dinheiro: ", width - 12, true) + formatStringPrint(totais.Dinheiro.ToString("n"), 12, false));
                if (totais.Cheque != 0) printDefault(formatStringPrint("- Cheque: ", width - 12, true) + formatStringPrint(totais.Cheque.ToString("n"), 12, false));
                if (totais.Cartao != 0) printDefault(formatStringPrint("- Cartão: ", width - 12, true) + formatStringPrint(totais.Cartao.ToString("n"), 12, false));
                if (totais.Cartao_Credito != 0) printDefault(formatStringPrint("   - Crédito: ", width - 12, true) + formatStringPrint(totais.Cartao_Credito.ToString("n"), 12, false));
                if (totais.Cartao_Debito != 0) printDefault(formatStringPrint("   - Débito: ", width - 12, true) + formatStringPrint(totais.Cartao_Debito.ToString("n"), 12, false));
                if (totais.CartaoVoucher.isNotZero()) printDefault(formatStringPrint("   - Voucher: ", width - 12, true) + formatStringPrint(totais.CartaoVoucher.toStringFormat(2), 12, false));
                if (totais.Parcelamento_Boleto != 0) printDefault(formatStringPrint("- Boleto: ", width - 12, true) + formatStringPrint(totais.Parcelamento_Boleto.ToString("n"), 12, false));
                if (totais.Parcelamento_Carne != 0) printDefault(formatStringPrint("- Carnê: ", width - 12, true) + formatStringPrint(totais.Parcelamento_Carne.ToString("n"), 12, false));
                if (totais.Parcelamento_Carteira != 0) printDefault(formatStringPrint("- Carteira: ", width - 12, true) + formatStringPrint(totais.Parcelamento_Carteira.ToString("n"), 12, false));
                if (totais.ContaBancaria.isNotZero()) printDefault(formatStringPrint("- Cta Banc: ", width - 12, true) + formatStringPrint(totais.ContaBancaria.toStringFormat(2), 12, false));

                printDefault(formatStringPrint("Total: ", width - 12, true) + formatStringPrint(totais.getTotalLinha.ToString("n"), 12, false));

                // Restores the normal font size and ticket width after the scaled payment table.
                // Every later padding width is computed from the restored width.
                fontSize = 8;
                width = Entity.Impressoras.widthTicket;
                height += 5;
                printDash(new string('.', width));

                height += 5;
                printCenter("COMPUTADO (VND+FT+ENT)", fonteCenterBold);

                height += 10;
                // Excludes ENTREGA, and among ENTRADA keeps only rows with a non-negative total,
                // so withdrawals are left out. For example, ENTRADA +50, ENTRADA -20 and VENDA 100
                // give 150. The pad width is width minus the label length plus one ("Total:" is 6
                // characters, so width - 7).
                printDefault("Total:" + formatStringPrint(caixa.Movimentacao.Where(i => (!i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA)) || i.getTotalLinha >= 0) && !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))).Sum(i => i.getTotalLinha).ToString("n"), width - 7, false));
                height += 5;
                printValoresFinanceiroCaixa(caixa.Movimentacao.Where(i => (!i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA)) || i.getTotalLinha >= 0) && !i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTREGA))) ?? new List<Financeiro_Caixa>());

                printDash(new string('.', width));

                height += 5;
                printCenter("FUNDO DE TROCO", fonteCenterBold);

                height += 10;
                // Only the first FUNDO_TROCO movement is used. When there is none, an empty
                // Financeiro_Caixa is printed in its place, so this section always appears.
                printDefault("Fundo total:" + formatStringPrint((caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.FUNDO_TROCO))).FirstOrDefault() ?? new Financeiro_Caixa()).getTotalLinha.ToString("n"), width - 13, false));
                printValoresFinanceiroCaixa(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.FUNDO_TROCO))).FirstOrDefault() ?? new Financeiro_Caixa());

                printDash(new string('.', width));

                height += 5;

                // The ENTRADA and RETIRADA sections are both printed only when at least one
                // ENTRADA movement exists. Rows are split by the sign of their total: positive
                // rows go to ENTRADA, negative rows to RETIRADA, and zero-total rows appear in
                // neither.
                if (caixa.Movimentacao.Any(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA))))
                {
                    printCenter("ENTRADA", fonteCenterBold);

                    height += 5;
                    printDefault("Total:" + formatStringPrint(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA)) && i.getTotalLinha > 0).Sum(i => i.getTotalLinha).ToString("n"), width - 7, false));
                    height += 5;
                    printValoresFinanceiroCaixa(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA)) && i.getTotalLinha > 0));

                    printDash(new string('.', width));

                    height += 5;
                    printCenter("RETIRADA", fonteCenterBold);

                    height += 5;
                    // The sum covers negative rows only, so the RETIRADA total prints as a
                    // negative number. For example, withdrawals of -20 and -30 print -50.
                    printDefault("Total:" + formatStringPrint(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA)) && i.getTotalLinha < 0).Sum(i => i.getTotalLinha).ToString("n"), width - 7,
                        false));
                    height += 5;
                    printValoresFinanceiroCaixa(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.ENTRADA)) && i.getTotalLinha < 0));

                    printDash(new string('.', width));

                    height += 5;
                }

                // The RECEBIMENTO section appears only when at least one receipt movement exists.
                // Its pad width is width - 20, matching the 19-character label.
                if (caixa.Movimentacao.Any(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.RECEBIMENTO))))
                {
                    printCenter("RECEBIMENTOS", fonteCenterBold);

                    height += 5;
                    printDefault("Total recebimentos:" + formatStringPrint(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.RECEBIMENTO))).Sum(i => i.getTotalLinha).ToString("n"), width - 20, false));
                    printValoresFinanceiroCaixa(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.RECEBIMENTO))));

                    printDash(new string('.', width));

                    height += 5;
                }

                #region VENDAS

                // Unlike ENTRADA and RECEBIMENTO, the VENDAS section is printed unconditionally,
                // even with no sales.
                printCenter("VENDAS", fonteCenterBold);
                printDefault("Vendas total:" + formatStringPrint(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.VENDA))).Sum(i => i.getTotalLinha).ToString("n"), width - 14, false));
                printValoresFinanceiroCaixa(caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.VENDA))));
                printDash(new string('.', width));

                height += 5;

                height += 5;

                // Divides total sales by the sale count, for example 300,00 over 4 sales gives
                // 75,00. With zero sales it prints the literal "0,00" instead of dividing, which
                // avoids a decimal division-by-zero exception.
                printDefault("Ticket médio:" + formatStringPrint(qtdVenda != 0 ? (caixa.Movimentacao.Where(i => i.Tipo_Movimentacao.Equals(EnumExtension.toStringDescription(TIPO_MOVIMENTACAO.VENDA))).Sum(i => i.getTotalLinha) / qtdVenda).ToString("n") : "0,00", width - 14, false));
                height += 5;

                printDefault("Atendimentos:" + formatStringPrint(qtdVenda.ToString("n0"), width - 14, false));
                height += 5;

                // Desconto
                printDefault("Desconto total:" + formatStringPrint(totDesc.ToString("n"), width - 16, false));
                printDash(new string('.', width));

                #endregion

                height += 5;
                printDash(new string('.', width));

                height += 10;
                // Fonts are disposed only after the last text that uses them has been drawn.
                printCenter(footerPromocional, fontPromocional);
                fonteCenter.Dispose();
                fonteCenterBold.Dispose();
            };
            // Triggers the PrintPage handler above. Layout fields left modified by it (height,
            // fontSize, width) stay in their final values after the call returns.
            printDocCaixa.Print();
        }

        /// <summary>
        /// Wraps one movement id in a single-element list and calls the list overload with fixed
        /// arguments false, true and an empty string.
        /// </summary>
        public static void printTermica_FechamentoCaixa(Guid ideCaixaMov)
        {
            printTermica_FechamentoCaixa(new List<Guid>() { ideCaixaMov }, false, true, "");
        }
    }
}
