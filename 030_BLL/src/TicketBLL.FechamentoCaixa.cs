/*
 * Builds and prints a cash-register closing report (or a partial report while any register is
 * still open) for one or more cash-movement ids, then returns a PDF file path. All database reads
 * and most totals are computed up front and captured by a PrintPage lambda. That lambda draws the
 * ticket section by section, and a section appears when any selected register has the matching
 * CaixaObj flag set. Drawing goes through static class state (height, width, fontSize, g, Mode,
 * add, line, listLinhas) that the lambda changes as it runs. The finally block resets Mode, add
 * and line so the next call starts from a known state.
 */
using DevExpress.Drawing;
using DevExpress.Pdf;
using Entity;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.Data;
using Util.Extensions;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using Zen.Barcode;
using System.Data;
using System.IO;
using Util;
using System.Windows.Forms;
using Entity.Models;
using System.Web.UI.WebControls;
using DevExpress.XtraPrinting.Native;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Exceptions = Util.Exceptions;


namespace BLL{
    public partial class TicketBLL : PrintDocument {
        //FECHAMENTO DE CAIXA
        public static string printTermica_FechamentoCaixa(List<Guid> idesCaixaMov, bool isImpressaoPaginada = false, bool printAsArquivo = true, string customPrinterName = "") {

            // The catch only rethrows. The try exists so that the finally block resets the shared
            // print state on both success and failure.
            try {

                // Loads every selected cash movement together with its Movimentacao lines. All
                // later sums and flag checks run over this list, so an empty id list yields an
                // empty report body.
                List<Financeiro_Caixa_Mov> caixasMov = Financeiro_Caixa_MovBLL.listAndFillMovimentos(idesCaixaMov);

                // The printer is chosen in this order: the caller's custom name, then the
                // configured closing-report printer, then the general ticket printer. The
                // paginated branch further down replaces this choice completely.
                string printerName = customPrinterName.isEmpty() ? Impressoras.printFechamentoCaixa : customPrinterName;
                if (printerName.isEmpty()) printerName = Impressoras.printTicket;

                // These queries all run before printing starts. The PrintPage handler then only
                // reads the captured values and makes no further calls for these figures.
                int qtdVenda = Financeiro_CaixaBLL.getTotalVendasByCaixaMov(idesCaixaMov);
                List<Movimento> movsCancelados = MovimentoBLL.listNotasCanceladasByCaixaMovIde(idesCaixaMov);
                Financeiro_Caixa_Mov itensCancelados = Financeiro_Caixa_MovBLL.getItensCancelados(idesCaixaMov);
                Dictionary<string, decimal> descontosAndPromocoes = MovimentoBLL.getDescontoByCaixaMov(idesCaixaMov);
                // The dictionary is searched as a sequence of pairs. When the "Desconto" key is
                // missing, FirstOrDefault returns a default KeyValuePair whose Value is 0, so the
                // discount becomes 0.00 and no exception is thrown.
                decimal totalDesconto = descontosAndPromocoes.Where(i => i.Key.Equals("Desconto")).FirstOrDefault().Value;
                // The promotion total works the same way. A missing "Promocao" key gives 0.00.
                decimal totalPromocao = descontosAndPromocoes.Where(i => i.Key.Equals("Promocao")).FirstOrDefault().Value;
                int qtdPessoasAtendidas = Financeiro_CaixaBLL.getTotalPessoasAtendidas(idesCaixaMov);
                decimal totalComissao = MovimentoBLL.getComissaoByCaixaMov(idesCaixaMov);
                // These accumulators start at zero. They only change when there is something to
                // sum, so the RESUMO DE CAIXA section can always print them.
                decimal valorTotalCancelados = 0.00m,
                        valorTotalVendas = 0.00m,
                        totalDevolucao = 0.00m,
                        valorItensCancelados = 0.00m;
                // The counts decide whether the matching values are read. When a count is zero,
                // its value stays 0.00.
                int qtdeMovsCancelados = movsCancelados.Count(),
                    qtdeItensCancelados = itensCancelados.QtdeItensCancelados;
                if (!qtdeMovsCancelados.Equals(0)) {
                    // The cancelled-notes value is the sum of Total_Final over all cancelled
                    // movements. For example, two notes of 12.50 and 7.50 give 20.00.
                    valorTotalCancelados = movsCancelados.Sum(i => i.Total_Final);
                }
                if (!qtdeItensCancelados.Equals(0)) {
                    // The item-level cancelled value is taken as given by the query. This code
                    // does not sum it.
                    valorItensCancelados = itensCancelados.ValorItensCancelados;
                }
                // Return lines are summed and the sign is flipped with decimal.MinusOne. A summed
                // total of -30.00 therefore becomes 30.00, and that positive figure is printed as
                // "Total troca".
                totalDevolucao = caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isDevolucao())).Sum(i => i.getTotalLinha) * decimal.MinusOne;
                // Only lines where isVenda is true count as sales. The same filter is used again
                // for the per-person average ticket near the end.
                valorTotalVendas = caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isVenda())).Sum(i => i.getTotalLinha);


                // Worked example: sales 1000.00, discount 50.00, promotion 20.00, returns 30.00
                // and commission 40.00. That gives totalBruto 1070.00, totalVendasLiquido 1070 -
                // 50 - 20 - 30 = 970.00, and totalLucro 970 - 40 = 930.00. Discount and promotion
                // cancel out between the first two lines, so the net figure equals sales minus
                // returns.
                decimal totalBruto = valorTotalVendas + totalDesconto + totalPromocao,
                        totalVendasLiquido = totalBruto - totalDesconto - totalPromocao - totalDevolucao,
                        totalLucro = (totalVendasLiquido - totalComissao);


                // The sales/returns breakdown of the "Outros" payment type is kept on its own for
                // the VENDAS section. It is also merged with the receipts breakdown below for the
                // COMPUTADO section.
                List<DetalhamentoCampoOutrosViewModel> detailOutrosVendasAndDevolucao = Financeiro_CaixaBLL.listDetalhamentoCampoOutrosVendaByCaixaMov(idesCaixaMov).ToList();
                List<DetalhamentoCampoOutrosViewModel> detailOutrosRecebimentos = Financeiro_CaixaBLL.listDetalhamentoCampoOutrosRecebimentos(idesCaixaMov);
                // The merged list is only consumed by printValoresFinanceiroCaixa in the COMPUTADO
                // section.
                List<DetalhamentoCampoOutrosViewModel> detalhamentoCampoOutrosComputado = juntaListasDeVendaAndRecebimento(detailOutrosVendasAndDevolucao, detailOutrosRecebimentos);

                // Only one PrintDocument instance is used per call. Both the layout lambda and,
                // for some printers, a second handler are attached to it.
                PrintDocument pd = new PrintDocument();
                // Mode is shared static state. It is set here before printing and always put back
                // to IMPRESSAO in the finally block.
                if (isImpressaoPaginada) Mode = MODO.ENUMERATOR;
                else Mode = MODO.IMPRESSAO;
                // This printer name holds unless the paginated branch later replaces the whole
                // PrinterSettings object.
                pd.PrinterSettings.PrinterName = printerName;

                // An enumerator left over from an earlier print is disposed before listLinhas is
                // replaced, so it does not keep walking a discarded list.
                if (enuLinhas != null)
                    enuLinhas.Dispose();


                // The lambda is subscribed before Print is called. Every PrintPage event re-runs
                // the whole layout from the captured data and resets height and width at the
                // start.
                listLinhas = new List<Linha>();
                pd.PrintPage += new PrintPageEventHandler((sender1, e) => {
                    g = e.Graphics;
                    // Margins come from the page settings of the current event. The printed column
                    // width, however, always comes from Impressoras.widthTicket.
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    width = Impressoras.widthTicket;

                    // The fonts use a fixed-pitch face, so the formatStringPrint character counts
                    // line up as columns. Both fonts use the current fontSize, which sections
                    // below change between 6 and 8.
                    Font fontNormal = new Font("Courier New", fontSize, FontStyle.Regular),
                            fontBold = new Font("Courier New", fontSize, FontStyle.Bold);
                    // The starting vertical offset is the measured height of one line of normal
                    // text. Each page therefore begins one text line below the top before any
                    // drawing.
                    height = (int)Math.Ceiling(g.MeasureString("###", fontNormal).Height);
                    fontNormal.Dispose();

                    // When add is true, the bold font is released and nothing is drawn for this
                    // page. All layout happens only while add is false, and the finally block sets
                    // add back to false.
                    if (add) fontBold.Dispose();
                    if (!add) {

                        #region LOGO
                        // The logo is drawn first. height then gets a 5-unit gap before the title.
                        printLogoDefault(true);
                        height += 5;
                        #endregion


                        #region Inicio
                        //CAIXA   
                        if(caixasMov.All(i => i.isFechado()))
                            printCenter("*** FECHAMENTO DE CAIXA ***", fontBold);
                        else
                            printCenter("*** RELATÓRIO DE CAIXA ***", fontBold);

                        // Branch, register, operator and timestamp details are printed only when
                        // exactly one movement is selected. Combined reports skip straight to the
                        // separator.
                        if (caixasMov.Count.Equals(1)) {
                            height += 5;
                            Financeiro_Caixa_Mov movCaixa = caixasMov.FirstOrDefault();
                            printDefault("Filial:      " + movCaixa.FilialObj.getCodigoNome, FontStyle.Bold, 1f);
                            printDefault(string.Format("Caixa:       {0} - {1}", movCaixa.CaixaObj.Codigo, movCaixa.CaixaObj.Nome), FontStyle.Bold, 1f);
                            printDefault("Mov:         " + movCaixa.Mov_Caixa.ToString(), FontStyle.Bold, 1f);
                            printDefault("Abertura:    " + movCaixa.Abertura.toStringDateTimeOrEmpty(), FontStyle.Bold, 1f);
                            printDefault(string.Format("Operador:    {0} - {1}", movCaixa.Abertura_UsuarioObj.Codigo, movCaixa.Abertura_UsuarioObj.Apelido), FontStyle.Bold, 1f);
                            printDefault(string.Format("Série fiscal:{0}", movCaixa.FilialObj.NFCe_Serie), FontStyle.Bold, 1f);
                            // Closing time, closing operator and machine name exist only after the
                            // movement is closed, so they are printed only in that case.
                            if (movCaixa.isFechado()) {
                                printDefault("Fechamento: " + movCaixa.Fechamento.toStringDateTimeOrEmpty(), FontStyle.Bold, 1f);
                                printDefault(string.Format("Operador:   {0} - {1}", movCaixa.Fechamento_UsuarioObj.Codigo, movCaixa.Fechamento_UsuarioObj.Apelido), FontStyle.Bold, 1f);
                                printDefault("Computador: " + movCaixa.MachineNameFechamento, FontStyle.Bold, 1f);
                            }
                        }

                        // The dotted separator is as many characters as the current width, so it
                        // always spans the ticket's character width.
                        printDash(new string('.', width));
                        height += 10;

						// A Financeiro_Caixa object is used only as a container to total each
						// payment type across every line of every selected movement. Lines flagged
						// as cash closing are excluded so closing entries do not inflate the
						// available amounts. Its getTotalLinha then gives the overall available
						// total.
						Financeiro_Caixa resumoTEF = new Financeiro_Caixa();
                        resumoTEF.Dinheiro = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Dinheiro));
                        resumoTEF.Cheque = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Cheque));
                        resumoTEF.Cartao = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Cartao));
                        resumoTEF.Cartao_Credito = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Cartao_Credito));
                        resumoTEF.Cartao_Debito = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Cartao_Debito));
                        resumoTEF.CartaoVoucher = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.CartaoVoucher));
                        resumoTEF.Parcelamento_Boleto = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Parcelamento_Boleto));
                        resumoTEF.Parcelamento_Carne = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Parcelamento_Carne));
                        resumoTEF.Parcelamento_Carteira = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Parcelamento_Carteira));
                        resumoTEF.Pix = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Pix));
                        resumoTEF.ContaBancaria = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.ContaBancaria));
                        resumoTEF.Outros = caixasMov.Sum(i => i.Movimentacao.Where(j => j.isNotFechamentoCaixa()).Sum(j => j.Outros));

                        // The smaller font fits more characters per line, so width is scaled up by
                        // 1.325 and truncated to int. For example, a base width of 48 becomes 63
                        // (48 × 1.325 = 63.6). The base width is restored after the
                        // form-of-payment summary.
                        fontSize = 6;
                        width = (int)(decimal.Parse(width.ToString()) * 1.325m);



                   
                        // Closed movements get four columns: label (width - 38), available (12),
                        // counted (12) and consolidated (13). Open movements only show the
                        // available column.
                        if (caixasMov.All(i => i.isFechado())) {
							printDefault(formatStringPrint("Tipo pagamento", width - 38, true) + formatStringPrint("Disponível", 12, false) + formatStringPrint("Contagem", 12, false) + formatStringPrint("Consolidado", 13, false), FontStyle.Bold);
							//Dinheiro
							if (resumoTEF.Dinheiro.isNotZero() || caixasMov.Any(i => i.Confere_Dinheiro.isNotZero())) {
								// Consolidated is counted minus available, summed over all
								// movements. For example, 100.00 available and 95.00 counted
								// prints -5.00.
								printDefault(formatStringPrint("- Dinheiro: ", width - 38, true) + formatStringPrint(resumoTEF.Dinheiro.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Dinheiro).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Dinheiro) - resumoTEF.Dinheiro).ToString("n"), 13, false), FontStyle.Bold);
							}
							//Cheque
							if (resumoTEF.Cheque.isNotZero() || caixasMov.Any(i => i.Confere_Cheque.isNotZero())) {
								printDefault(formatStringPrint("- Cheque: ", width - 38, true) + formatStringPrint(resumoTEF.Cheque.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Cheque).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Cheque) - resumoTEF.Cheque).ToString("n"), 13, false), FontStyle.Bold);
							}
							//Cartão
							if (resumoTEF.Cartao.isNotZero() || caixasMov.Any(i => i.Confere_Cartao.isNotZero())) {
								printDefault(formatStringPrint("- Cartão: ", width - 38, true) + formatStringPrint(resumoTEF.Cartao.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Cartao).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Cartao) - resumoTEF.Cartao).ToString("n"), 13, false), FontStyle.Bold);
							}
							//Cartão crédito
							if (resumoTEF.Cartao_Credito.isNotZero() || caixasMov.Any(i => i.Confere_Cartao_Credito.isNotZero())) {
								// Credit, debit and voucher rows are indented under the card row.
								// They are separate fields on the line and are printed as their
								// own rows.
								printDefault(formatStringPrint("   - Crédito: ", width - 38, true) + formatStringPrint(resumoTEF.Cartao_Credito.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Cartao_Credito).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Cartao_Credito) - resumoTEF.Cartao_Credito).ToString("n"), 13, false), FontStyle.Bold);
							}
							//Cartão débito
							if (resumoTEF.Cartao_Debito.isNotZero() || caixasMov.Any(i => i.Confere_Cartao_Debito.isNotZero())) {
								printDefault(formatStringPrint("   - Débito: ", width - 38, true) + formatStringPrint(resumoTEF.Cartao_Debito.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Cartao_Debito).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Cartao_Debito) - resumoTEF.Cartao_Debito).ToString("n"), 13, false), FontStyle.Bold);
							}
							//Cartão voucher
							if (resumoTEF.CartaoVoucher.isNotZero() || caixasMov.Any(i => i.ConfereCartaoVoucher.isNotZero())) {
								// Voucher and bank-account amounts use toStringFormat(2) instead
								// of the "n" format used for the other rows.
								printDefault(formatStringPrint("   - Voucher: ", width - 38, true) + formatStringPrint(resumoTEF.CartaoVoucher.toStringFormat(2), 12, false) + formatStringPrint(caixasMov.Sum(i => i.ConfereCartaoVoucher).toStringFormat(2), 12, false) + formatStringPrint((caixasMov.Sum(i => i.ConfereCartaoVoucher) - resumoTEF.CartaoVoucher).toStringFormat(2), 13, false), FontStyle.Bold);
							}
							//- Boleto:
							if (resumoTEF.Parcelamento_Boleto.isNotZero() || caixasMov.Any(i => i.Confere_Parcelamento_Boleto.isNotZero())) {
								printDefault(formatStringPrint("- Boleto: ", width - 38, true) + formatStringPrint(resumoTEF.Parcelamento_Boleto.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Parcelamento_Boleto).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Parcelamento_Boleto) - resumoTEF.Parcelamento_Boleto).ToString("n"), 13, false), FontStyle.Bold);
							}
							//- Carnê:
							if (resumoTEF.Parcelamento_Carne.isNotZero() || caixasMov.Any(i => i.Confere_Parcelamento_Carne.isNotZero())) {
								printDefault(formatStringPrint("- Carnê: ", width - 38, true) + formatStringPrint(resumoTEF.Parcelamento_Carne.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Parcelamento_Carne).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Parcelamento_Carne) - resumoTEF.Parcelamento_Carne).ToString("n"), 13, false), FontStyle.Bold);
							}
							//- Carteira:
							if (resumoTEF.Parcelamento_Carteira.isNotZero() || caixasMov.Any(i => i.Confere_Parcelamento_Carteira.isNotZero())) {
								printDefault(formatStringPrint("- Carteira: ", width - 38, true) + formatStringPrint(resumoTEF.Parcelamento_Carteira.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Parcelamento_Carteira).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Parcelamento_Carteira) - resumoTEF.Parcelamento_Carteira).ToString("n"), 13, false), FontStyle.Bold);
							}
							//- Pix:
							if (resumoTEF.Pix.isNotZero() || caixasMov.Any(i => i.ConferePix.isNotZero())) {
								printDefault(formatStringPrint("- Pix: ", width - 38, true) + formatStringPrint(resumoTEF.Pix.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.ConferePix).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.ConferePix) - resumoTEF.Pix).ToString("n"), 13, false), FontStyle.Bold);
							}
							//- Cta banc:
							if (resumoTEF.ContaBancaria.isNotZero() || caixasMov.Any(i => i.ConfereContaBancaria.isNotZero())) {
								printDefault(formatStringPrint("- Cta Banc: ", width - 38, true) + formatStringPrint(resumoTEF.ContaBancaria.toStringFormat(2), 12, false) + formatStringPrint(caixasMov.Sum(i => i.ConfereContaBancaria).toStringFormat(2), 12, false) + formatStringPrint((caixasMov.Sum(i => i.ConfereContaBancaria) - resumoTEF.ContaBancaria).toStringFormat(2), 13, false), FontStyle.Bold);
							}
							//- Outros:
							if (resumoTEF.Outros.isNotZero() || caixasMov.Any(i => i.Confere_Outros.isNotZero())) {
								printDefault(formatStringPrint("- Outros: ", width - 38, true) + formatStringPrint(resumoTEF.Outros.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.Confere_Outros).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.Confere_Outros) - resumoTEF.Outros).ToString("n"), 13, false), FontStyle.Bold);
							}
							//TOTAL
							printDefault(formatStringPrint("Total: ", width - 38, true) + formatStringPrint(resumoTEF.getTotalLinha.ToString("n"), 12, false) + formatStringPrint(caixasMov.Sum(i => i.getTotalLinha).ToString("n"), 12, false) + formatStringPrint((caixasMov.Sum(i => i.getTotalLinha) - resumoTEF.getTotalLinha).ToString("n"), 13, false), FontStyle.Bold);


						}
                        else {
							// For open movements the label takes width - 12 and the single value
							// column takes 12, so each line fills exactly width characters. Rows
							// are skipped when the available amount is zero.
							printDefault(formatStringPrint("Tipo pagamento", width - 12, true) + formatStringPrint("Disponível", 12, false), FontStyle.Bold);
							//Dinheiro
							if (resumoTEF.Dinheiro != 0.00m)
                                printDefault(formatStringPrint("- Dinheiro: ", width - 12, true) + formatStringPrint(resumoTEF.Dinheiro.ToString("n"), 12, false), FontStyle.Bold);
                            //Cheque
                            if (resumoTEF.Cheque != 0.00m)
                                printDefault(formatStringPrint("- Cheque: ", width - 12, true) + formatStringPrint(resumoTEF.Cheque.ToString("n"), 12, false), FontStyle.Bold);
                            //Cartão
                            if (resumoTEF.Cartao != 0.00m)
                                printDefault(formatStringPrint("- Cartão: ", width - 12, true) + formatStringPrint(resumoTEF.Cartao.ToString("n"), 12, false), FontStyle.Bold);
                            //Cartão crédito
                            if (resumoTEF.Cartao_Credito != 0.00m)
                                printDefault(formatStringPrint("   - Crédito: ", width - 12, true) + formatStringPrint(resumoTEF.Cartao_Credito.ToString("n"), 12, false), FontStyle.Bold);
                            //Cartão débito
                            if (resumoTEF.Cartao_Debito != 0.00m)
                                printDefault(formatStringPrint("   - Débito: ", width - 12, true) + formatStringPrint(resumoTEF.Cartao_Debito.ToString("n"), 12, false), FontStyle.Bold);
                            //Cartão voucher
                            if (resumoTEF.CartaoVoucher.isNotZero())
                                printDefault(formatStringPrint("   - Voucher: ", width - 12, true) + formatStringPrint(resumoTEF.CartaoVoucher.toStringFormat(2), 12, false), FontStyle.Bold);
                            //- Boleto:
                            if (resumoTEF.Parcelamento_Boleto != 0.00m)
                                printDefault(formatStringPrint("- Boleto: ", width - 12, true) + formatStringPrint(resumoTEF.Parcelamento_Boleto.ToString("n"), 12, false), FontStyle.Bold);
                            //- Carnê:
                            if (resumoTEF.Parcelamento_Carne != 0.00m)
                                printDefault(formatStringPrint("- Carnê: ", width - 12, true) + formatStringPrint(resumoTEF.Parcelamento_Carne.ToString("n"), 12, false), FontStyle.Bold);
                            //- Carteira:
                            if (resumoTEF.Parcelamento_Carteira != 0.00m)
                                printDefault(formatStringPrint("- Carteira: ", width - 12, true) + formatStringPrint(resumoTEF.Parcelamento_Carteira.ToString("n"), 12, false), FontStyle.Bold);
                            //- Pix:
                            if (resumoTEF.Pix.isNotZero())
                                printDefault(formatStringPrint("- Pix: ", width - 12, true) + formatStringPrint(resumoTEF.Pix.toStringFormat(2), 12, false), FontStyle.Bold);
                            //- Cta banc:
                            if (resumoTEF.ContaBancaria.isNotZero())
                                printDefault(formatStringPrint("- Cta Banc: ", width - 12, true) + formatStringPrint(resumoTEF.ContaBancaria.toStringFormat(2), 12, false), FontStyle.Bold);
                            //- Outros:
                            if (resumoTEF.Outros != 0.00m)
                                printDefault(formatStringPrint("- Outros: ", width - 12, true) + formatStringPrint(resumoTEF.Outros.ToString("n"), 12, false), FontStyle.Bold);
                            //- TOTAL:
                            printDefault(formatStringPrint("Total: ", width - 12, true) + formatStringPrint(resumoTEF.getTotalLinha.ToString("n"), 12, false), FontStyle.Bold);

                        }
                        // This gap closes the payment-type table before the optional summary by
                        // form of payment.
                        height += 5;
						#endregion end

						//Resumo forma de pagamento
						#region RESUMO POR FORMA DE PAGAMENTO
						if (caixasMov.Any(i => i.CaixaObj.ResumoFormaPagamento)) {
                            // The second argument is false here and true in the DELIVERY section.
                            // This is the only difference between the two queries as called from
                            // this method.
                            List<Movimento_Financeiro> resumoFormasPagamento = Movimento_FinanceiroBLL.listResumoFormasPagamentoByCaixaMov(idesCaixaMov, false);
                            // The summary is only printed if the query returned entries. A flagged
                            // register with no financial lines produces nothing here.
                            if (resumoFormasPagamento.Any()) {
                                printDefault(formatStringPrint("Forma pagamento", width - 13, true) + formatStringPrint("Disponível", 12, false), FontStyle.Bold);
                                // If any flagged register does not deduct change from cash, a note
                                // is printed and the values stay as returned. Otherwise the total
                                // change is subtracted from the cash entry in place. For example,
                                // cash 500.00 with 20.00 change prints 480.00.
                                if (!caixasMov.All(i => i.CaixaObj.ResumoFormaPagamentoTrocoAbateDinheiro))
                                    printDefault("*Não considera troco e outros recebimentos sem Forma.", FontStyle.Bold);
                                else if (resumoFormasPagamento.Any(i => i.Forma_Pagamento.isDinheiro()))
                                    resumoFormasPagamento.FirstOrDefault(i => i.Forma_Pagamento.isDinheiro()).Valor -= Movimento_FinanceiroBLL.getTotalTrocoByCaixaMov(idesCaixaMov);

                                height += 5;

                                // Forms of payment whose value is zero are not listed. The total
                                // below sums all entries, including the cash entry after change
                                // was deducted.
                                foreach (Movimento_Financeiro movFinanceiro in resumoFormasPagamento.Where(i => i.Valor.isNotZero())) {
                                    printDefault(formatStringPrint("- " + movFinanceiro.Forma_Pagamento.Descricao + ": ", width - 13, true) + formatStringPrint(movFinanceiro.Valor.ToString("n"), 12, false), FontStyle.Bold);
                                }
                                printDefault(formatStringPrint("Total: ", width - 13, true) + formatStringPrint(resumoFormasPagamento.Sum(i => i.Valor).ToString("n"), 12, false), FontStyle.Bold);
                            }
                        }
                        #endregion

                        // The 8-point font and base width are restored here, after the small-font
                        // payment tables.
                        fontSize = 8;
                        width = Impressoras.widthTicket;


                        height += 10;
                        #region RESUMO COMPUTADO
                        // COMPUTADO includes every non-manual line, plus manual lines whose total
                        // is not negative, and excludes cash-closing lines. For example, a manual
                        // withdrawal of -50.00 is left out, while a manual entry of 50.00 and a
                        // 0.00 manual line are kept.
                        if (caixasMov.Any(i => i.CaixaObj.Computado)) {
                            printCenter("COMPUTADO (FT+VND+ENT+RCBT)", fontBold);
                            height += 10;
                            String totalComputado = caixasMov.SelectMany(i => i.Movimentacao.Where(j => (!j.isMovimentacaoManual() || !j.getTotalLinha.isLessThanZero()) && j.isNotFechamentoCaixa())).Sum(i => i.getTotalLinha).ToString("n");
                            printDefault("Total:" + formatStringPrint(totalComputado, width - 7, false), FontStyle.Bold);
                            height += 5;
                            // The same filter as the total above is passed to
                            // printValoresFinanceiroCaixa with the merged "Outros" breakdown, so
                            // the per-type detail matches the printed total.
                            printValoresFinanceiroCaixa(caixasMov.SelectMany(i => i.Movimentacao.Where(j => (!j.isMovimentacaoManual() || !j.getTotalLinha.isLessThanZero()) && j.isNotFechamentoCaixa())) ?? new List<Financeiro_Caixa>(), detalhamentoCampoOutrosComputado);
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion


                        #region FUNDO TROCO
                        if (caixasMov.Any(i => i.CaixaObj.Fundo_Troco)) {
                            printCenter("FUNDO DE TROCO", fontBold);
                            height += 5;
                            // The change fund is the sum of the cash-opening lines. The same lines
                            // are passed without an "Outros" breakdown for the per-type detail.
                            printDefault("Fundo total:" + formatStringPrint(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isAberturaCaixa())).Sum(i => i.getTotalLinha).ToString("n"), width - 13, false), FontStyle.Bold);
                            printValoresFinanceiroCaixa(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isAberturaCaixa())), null);
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion


                        
                        #region DIFERENÇA FUNDO TROCO
                        if (caixasMov.Any(i => i.CaixaObj.DiferencaUltimoFechamento)) {
                            printCenter("DIFERENÇA FUNDO DE TROCO", fontBold);
                            height += 5;

                            // The expected opening balance is summed across movements.
                            printDefault("Saldo esperado:" + formatStringPrint(caixasMov.Select(i => i.FundoAberturaEsperada).Sum().ToString("n"), width - 16, false), FontStyle.Bold);
                            height += 5;
                            // The difference is the actual opening fund minus the expected one,
                            // both summed over all movements. For example, actual 200.00 and
                            // expected 180.00 prints 20.00.
                            printDefault("Diferença:" + formatStringPrint(((caixasMov.Select(i => i.FundoAberturaAtual).Sum()) - caixasMov.Select(i => i.FundoAberturaEsperada).Sum()).ToString("n"), width - 11, false), FontStyle.Bold);
                            height += 5;
                            printDefault("(FT - Saldo esperado)", FontStyle.Bold);
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion


                        #region SALDO PARA PROXIMA ABERTURA
                        if (caixasMov.Any(i => i.CaixaObj.ResumoSaldoProximaAbertura)) {
                            printCenter("SALDO PARA PROXIMA ABERTURA", fontBold);
                            height += 5;
                            // The next-opening balance is summed once. The same string is printed
                            // both as the total and as the cash line.
                            String saldoProximaAbertura = caixasMov.Select(i => i.FundoProximaAbertura).Sum().ToString();
                            printDefault("Saldo total:" + formatStringPrint(saldoProximaAbertura, width - 13, false), FontStyle.Bold);
                            height += 5;
                            printDefault(" - Dinheiro: " + formatStringPrint(saldoProximaAbertura, width - 14, false), FontStyle.Bold);
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion


                        #region RESUMO DE VENDAS
                        if (caixasMov.Any(i => i.CaixaObj.Resumo_Vendas)) {
                            printCenter("VENDAS", fontBold);
                            // VENDAS uses the IsVendaAndDevolucao filter, so returns reduce the
                            // printed sales total. The "Outros" detail passed along is filtered
                            // the same way.
                            printDefault("Vendas total:" + formatStringPrint(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.IsVendaAndDevolucao())).Sum(i => i.getTotalLinha).ToString("n"), width - 14, false), FontStyle.Bold);
                            printValoresFinanceiroCaixa(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.IsVendaAndDevolucao())), detailOutrosVendasAndDevolucao.Where(i => i.isVendaAndDevolucao()));
                            printDash(new string('.', width));
                            height += 5;

                            // This flag is computed once and decides whether both ENTRADA and
                            // RETIRADA are printed. Both appear together or neither does.
                            Boolean isMovimentacaoManual = caixasMov.Any(i => i.Movimentacao.Any(j => j.isMovimentacaoManual()));
                            #region ENTRADA
                            if (isMovimentacaoManual) {
                                printCenter("ENTRADA", fontBold);
                                height += 5;
                                // Entries are manual lines with a total greater than zero. A
                                // manual line of exactly 0.00 is counted neither here nor under
                                // withdrawals.
                                string computado = caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isMovimentacaoManual() && j.getTotalLinha.isGreaterThanZero())).Sum(i => i.getTotalLinha).ToString("n");
                                printDefault("Total:" + formatStringPrint(computado, width - 7, false), FontStyle.Bold);
                                height += 5;
                                printValoresFinanceiroCaixa(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isMovimentacaoManual() && j.getTotalLinha.isGreaterThanZero())), null);
                                printDash(new string('.', width));
                                height += 5;
                            }
                            #endregion

                            // The receipts section appears only when at least one receipt line
                            // exists, and it is nested inside the sales-summary flag.
                            if (caixasMov.Any(i => i.Movimentacao.Any(j => j.isRecebimento()))) {
                                printCenter("RECEBIMENTOS", fontBold);
                                height += 5;
                                printDefault("Total recebimentos:" + formatStringPrint(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isRecebimento())).Sum(i => i.getTotalLinha).ToString("n"), width - 20, false), FontStyle.Bold);
                                printValoresFinanceiroCaixa(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isRecebimento())), detailOutrosRecebimentos.Where(i => i.isRecebimento()));
                                printDash(new string('.', width));
                                height += 5;
                            }


                            #region RETIRADA
                            if (isMovimentacaoManual) {
                                printCenter("RETIRADA", fontBold);
                                height += 5;
                                // Withdrawals are manual lines with a negative total, so the
                                // printed total is negative. For example, two withdrawals of
                                // -30.00 and -20.00 print -50.00.
                                printDefault("Total:" + formatStringPrint(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isMovimentacaoManual() && j.getTotalLinha.isLessThanZero())).Sum(i => i.getTotalLinha).ToString("n"), width - 7, false), FontStyle.Bold);
                                height += 5;
                                printValoresFinanceiroCaixa(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isMovimentacaoManual() && j.getTotalLinha.isLessThanZero())), null);
                                printDash(new string('.', width));
                                height += 5;
                            }
                            #endregion
                        }
                        #endregion


                        #region DETALHAMENTO RETIRADA MANUAL
                        if (caixasMov.Any(i => i.CaixaObj.DetalhamentoRetiradas)) {
                            printCenter("DETALHAMENTO DE RETIRADA", fontBold);
                            height += 5;
                            // The line-by-line withdrawal detail uses the same negative-manual
                            // filter as the RETIRADA total. The two sections therefore always
                            // agree on the total.
                            printDefault("Total:" + formatStringPrint(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isMovimentacaoManual() && j.getTotalLinha.isLessThanZero())).Sum(i => i.getTotalLinha).ToString("n"), width - 7, false), FontStyle.Bold);
                            height += 5;
                            printDetalhamentoRetiradas(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isMovimentacaoManual() && j.getTotalLinha.isLessThanZero())).ToList());
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion


                        #region DETALHAMENTO RECEBIMENTO PENDENTE
                        if (caixasMov.Any(i => i.CaixaObj.DetalhamentoRecebimento)) {
                            printCenter("DETALHAMENTO DE RECEBIMENTO", fontBold);
                            height += 5;
                            // The receipt detail lists every line where isRecebimento is true. The
                            // total printed above comes from the same filter.
                            printDefault("Total:" + formatStringPrint(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isRecebimento())).Sum(i => i.getTotalLinha).ToString("n"), width - 7, false), FontStyle.Bold);
                            height += 5;
                            printDetalhamentoRecebimento(caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isRecebimento())).ToList());
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion


                        #region RESUMO POR FUNCIONARIO
                        if (caixasMov.Any(i => i.CaixaObj.Resumo_Vendedor)) {
                            List<Movimento> resumoVendedor = MovimentoBLL.listResumoVendedorByCaixaMov(idesCaixaMov);
                            if (resumoVendedor.Any()) {
                                printCenter("RESUMO POR VENDEDOR", fontBold);
                                height += 5;
                                // Each small-font table switches to size 6, scales the current
                                // width by 1.325, and restores size 8 and the base width
                                // afterwards. Because width is restored every time, each scaling
                                // starts from the base width and never compounds.
                                fontSize = 6;
                                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                // The three columns take width - 29, 14 and 14 characters.
                                // Salesperson nicknames longer than the first column are handled
                                // by formatStringPrint.
                                printDefault(formatStringPrint("Funcionários", width - 29, true) + formatStringPrint("Total Venda", 14, false) + formatStringPrint("Comissão", 14, false), FontStyle.Bold);
                                height += 5;
                                resumoVendedor.ForEach(i => {
                                    printDefault(formatStringPrint(i.Vendedor.Apelido, width - 29, true) + formatStringPrint(i.ValorTotalVenda.ToString("n"), 14, false) + formatStringPrint(i.ValorTotalComissao.ToString("n"), 14, false), FontStyle.Bold);
                                    height += 5;
                                });
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion


                        #region RESUMO POR MODO CONSUMO
                        if (caixasMov.Any(i => i.CaixaObj.Resumo_Modo_Consumo)) {
                            List<Movimento> resumoModoConsumo = MovimentoBLL.listResumoModoConsumoByCaixaMov(idesCaixaMov);
                            if (resumoModoConsumo.Any()) {
                                printCenter("RESUMO POR MODO DE CONSUMO", fontBold);
                                height += 5;
                                fontSize = 6;
                                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                printDefault(formatStringPrint("Modo Consumo", width - 29, true) + formatStringPrint("Total Venda", 14, false) + formatStringPrint("Comissão", 14, false), FontStyle.Bold);
                                height += 5;
                                resumoModoConsumo.ForEach(i => {
                                    // Consumption modes with zero sales and zero commission are
                                    // left out of the table.
                                    if (!i.ValorTotalVenda.Equals(0.00m) || !i.ValorTotalComissao.Equals(0.00m)) {
                                        printDefault(formatStringPrint(i.Modo_Consumo, width - 29, true) + formatStringPrint(i.ValorTotalVenda.ToString("n"), 14, false) + formatStringPrint(i.ValorTotalComissao.ToString("n"), 14, false), FontStyle.Bold);
                                        height += 5;
                                    }
                                });
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion


                        #region RESUMO DE MOVIMENTOS EM ABERTO
                        if (caixasMov.Any(i => i.CaixaObj.Resumo_Movimento_Aberto)) {
                            // This query takes the loaded movement objects instead of the id list
                            // used by the other summaries.
                            List<Movimento> resumoMovAberto = MovimentoBLL.listResumoMovAbertoByCaixaMov(caixasMov);
                            if (resumoMovAberto.Any()) {
                                printCenter("RESUMO DE MOVIMENTO EM ABERTO", fontBold);
                                height += 5;
                                fontSize = 6;
                                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                printDefault(formatStringPrint("Modo Consumo", width - 29, true) + formatStringPrint("Total Venda", 14, false) + formatStringPrint("Comissão", 14, false), FontStyle.Bold);
                                height += 5;
                                resumoMovAberto.ForEach(i => {
                                    // A row is skipped only when both ValorTotalVenda and
                                    // Total_Comissao are zero. The printed commission column shows
                                    // ValorTotalComissao.
                                    if (!i.ValorTotalVenda.isZero() || !i.Total_Comissao.isZero()) {
                                        printDefault(formatStringPrint(i.Modo_Consumo, width - 29, true) + formatStringPrint(i.ValorTotalVenda.ToString("n"), 14, false) + formatStringPrint(i.ValorTotalComissao.ToString("n"), 14, false), FontStyle.Bold);
                                        height += 5;
                                    }
                                });
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion



                        #region MOV CANCELADOS
                        if (caixasMov.Any(i => i.CaixaObj.Detalhamento_Cancelamento_Mov)) {
                            // This running total is kept separately from valorTotalCancelados. It
                            // is accumulated inside the ForEach closure and printed after the last
                            // row.
                            decimal valorTotalCancelado = 0;
                            List<Movimento> movsCanceladosDetails = MovimentoBLL.listResumoMovCanceladosByCaixaMov(idesCaixaMov);
                            if (movsCanceladosDetails.Any()) {
                                printCenter("DETALHAMENTO CANCELAMENTO DE MOVIMENTO", fontBold);
                                height += 5;
                                fontSize = 6;
                                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                printDefault(formatStringPrint("Mesa/Seq.", width - 40, true) + formatStringPrint("Data", 13, true) + formatStringPrint("Funcionário", 13, true) + formatStringPrint("Valor", 13, false), FontStyle.Bold);
                                height += 5;
                                movsCanceladosDetails.ForEach(i => {
                                    // The first column shows the table number when the movement
                                    // has a table with a non-empty id, and otherwise its sequence
                                    // number. This line reads Movimento_Mesa and Mesa without null
                                    // checks, unlike the item section below.
                                    printDefault(formatStringPrint((i.Movimento_Mesa.Mesa.Ide.isEmpty() ? i.Sequencia : i.Movimento_Mesa.Mesa.Numero).ToString(), width - 40, true) + formatStringPrint(i.Desefetivado_Data.ToString("dd/MM HH:mm"), 13, true) + formatStringPrint(i.Funcionario_Desefetivacao.Apelido, 13, true) + formatStringPrint(i.Total_Final.ToString("n"), 13, false), FontStyle.Bold);
                                    height += 5;

                                    valorTotalCancelado += i.Total_Final;
                                });
                                // The total is right-aligned across width - 1 characters, which
                                // matches the four columns above: (width - 40) + 13 + 13 + 13.
                                printDefault(formatStringPrint("Total: " + valorTotalCancelado.toStringOrZeroToEmpty(2), width - 1, false), FontStyle.Bold);
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion


                        #region ITENS CANCELADOS
                        if (caixasMov.Any(i => i.CaixaObj.Detalhamento_Cancelamento_Item)) {
                            List<Movimento> itensCanceladosDetails = MovimentoBLL.listResumoItensCanceladosByCaixaMov(idesCaixaMov);
                            if (itensCanceladosDetails.Any()) {
                                printCenter("DETALHAMENTO CANCELAMENTO DE ITENS", fontBold);
                                height += 5;
                                fontSize = 6;
                                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                printDefault(formatStringPrint("Mesa/Seq.", width - 40, true) + formatStringPrint("Data", 13, true) + formatStringPrint("Funcionário", 13, true) + formatStringPrint("Valor", 13, false), FontStyle.Bold);
                                // The header has three lines because each cancelled item is
                                // printed over three lines: table/date/employee/value, then code
                                // and name, then the cancellation reason.
                                printDefault(formatStringPrint("Código", width - 40, true) + formatStringPrint("Nome", 13, true), FontStyle.Bold);
                                printDefault(formatStringPrint("Motivo", width - 40, true), FontStyle.Bold);
                                height += 5;
                                itensCanceladosDetails.ForEach(i => {
                                    // The table number is used only when the movement, its table
                                    // and the table id are all present. Otherwise the movement's
                                    // sequence number is shown, so movements without a table do
                                    // not fail.
                                    int numMesaOrSeq = i.Movimento_Mesa != null && i.Movimento_Mesa.Mesa != null && i.Movimento_Mesa.Mesa.Ide.isNotEmpty() ? i.Movimento_Mesa.Mesa.Numero : i.Sequencia;
                                    // Each movement may have several cancelled products. Every
                                    // product repeats the same table or sequence number.
                                    foreach (Movimento_Produto produto in i.Produtos) {
                                        printDefault(formatStringPrint((numMesaOrSeq).ToString(), width - 40, true) + formatStringPrint(produto.Cancelado_Data.ToString("dd/MM HH:mm"), 13, true)
                                                                                                                    + formatStringPrint(produto.Cancelado_FuncionarioObj.Apelido, 13, true)
                                                                                                                    + formatStringPrint(produto.Valor_Final.ToString("n"), 13, false), FontStyle.Bold);
                                        printDefault(formatStringPrint(produto.Produto.Codigo, width - 40, true) + formatStringPrint(produto.Produto.Nome, 39, true), FontStyle.Bold);
                                        printDefault(formatStringPrint(produto.MotivoCancelamento, 30, true), FontStyle.Bold);
                                        height += 5;
                                    }
                                });
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion


                        #region ISENÇÃO TAXA DE SERVIÇO
                        if (caixasMov.Any(i => i.CaixaObj.Isencao_Taxa_Servico)) {
                            List<Movimento> isencaoTaxaServico = MovimentoBLL.listResumoIsencaoTaxaServicoByCaixaMov(idesCaixaMov);
                            if (isencaoTaxaServico.Any()) {
                                printCenter("ISENÇÃO TAXA DE SERVIÇO", fontBold);
                                height += 5;
                                fontSize = 6;
                                width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                printDefault(formatStringPrint("Mesa", width - 29, true) + formatStringPrint("Total Venda", 28, false), FontStyle.Bold);
                                height += 5;
                                isencaoTaxaServico.ForEach(i => {
                                    // Each movement is identified here by table number only, so
                                    // this section reads Movimento_Mesa and Mesa directly.
                                    printDefault(formatStringPrint(i.Movimento_Mesa.Mesa.Numero.ToString(), width - 29, true) + formatStringPrint(i.Total_Final.ToString("n"), 28, false), FontStyle.Bold);
                                    height += 5;
                                });
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion


                        #region RESUMO DE PRODUTOS VENDIDOS
                        if (caixasMov.Any(i => i.CaixaObj.Resumo_Produtos_Vendidos)) {
                            int index = 0;
                            var resumoProdutosVendidos = MovimentoBLL.listResumoProdutosVendidosByCaixaMov(idesCaixaMov);
                            if (resumoProdutosVendidos.Any()) {
                                // Classes are made unique by Codigo and sorted by it, so each
                                // class is printed once, in code order, with all its products
                                // grouped under it.
                                List<Classe> classes = resumoProdutosVendidos.Select(i => i.Produto.objClasse).distinctBy(i => i.Codigo).OrderBy(i => i.Codigo).ToList();
                                int qtdeClasse = classes.Count;
                                printCenter("RESUMO DE PRODUTOS VENDIDOS", fontBold);
                                height += 5;
                                classes.ForEach(i => {
                                    // index counts the classes printed so far. The dashed
                                    // separator goes before every class except the first.
                                    index++;
                                    // A class code of zero is shown as "SEM CLASSE", and any other
                                    // code shows its name in upper case.
                                    string nomeClasse = i.Codigo.isZero() ? "SEM CLASSE" : i.Nome.ToUpper();
                                    // Products are matched to their class by Codigo, the same key
                                    // used for the distinct list above. Each product therefore
                                    // lands in exactly one class.
                                    List<Movimento_Produto> produtosDaClasse = resumoProdutosVendidos.Where(j => j.Produto.objClasse.Codigo.Equals(i.Codigo)).ToList();

                                    decimal somaQtdeClasse = produtosDaClasse.Sum(j => j.Qtde),
                                            somaTotalClasse = produtosDaClasse.Sum(j => j.Valor_Final);

                                    if (!index.Equals(1)) printDash(new string('-', width));
                                    printDefault(string.Format("{0}", nomeClasse), FontStyle.Bold);
                                    height += 10;

                                    fontSize = 6;
                                    // The scaling happens inside the loop but is undone at the end
                                    // of each iteration. Every class starts from the base width,
                                    // and the separator uses the base width.
                                    width = (int)(decimal.Parse(width.ToString()) * 1.325m);
                                    printDefault("  " + formatStringPrint("Produto", width - 32, true) + formatStringPrint("Qtde", 14, false) + formatStringPrint("Valor", 14, false), FontStyle.Bold);
                                    height += 5;

                                    produtosDaClasse.ForEach(j => {
                                        printDefault("  " + formatStringPrint(j.Produto.Nome, width - 32, true) + formatStringPrint(j.Qtde.ToString("n"), 14, false) + formatStringPrint(j.Valor_Final.ToString("n"), 14, false), FontStyle.Bold);
                                        height += 5;
                                    });
                                    fontSize = 8;
                                    width = Impressoras.widthTicket;

                                    height += 5;
                                    // The class average ticket is total value divided by total
                                    // quantity. For example, 150.00 over 6 units prints 25.00, and
                                    // a zero quantity prints "0,00" instead of dividing.
                                    printDefault("Ticket médio da classe: " + formatStringPrint(somaQtdeClasse.isNotZero() ? (somaTotalClasse / somaQtdeClasse).ToString("n") : "0,00", width - 24, false), FontStyle.Bold);
                                    height += 5;
                                    printDefault("Total da classe: " + formatStringPrint(somaTotalClasse.ToString("n"), width - 17, false), FontStyle.Bold);
                                });
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion

                        #region RESUMO DELIVERY
                        if (caixasMov.Any(i => i.CaixaObj.ResumoDelivery)) {
                            List<Movimento_Financeiro> resumoFormasPagamentoDelivery = Movimento_FinanceiroBLL.listResumoFormasPagamentoByCaixaMov(idesCaixaMov, true);
                            if (resumoFormasPagamentoDelivery.Any()) {
                                printCenter("DELIVERY", fontBold);
                                height += 5;
                                // The delivery total is the sum of every returned entry.
                                // Zero-valued forms of payment are still skipped in the list
                                // below, and each row is labelled with getNomeTipo rather than
                                // Descricao.
                                printDefault(formatStringPrint("Delivery total:", width - 13, true) + formatStringPrint(resumoFormasPagamentoDelivery.Sum(i => i.Valor).ToString(), 12, false), FontStyle.Bold);
                                height += 5;
                                foreach (Movimento_Financeiro movFinanceiro in resumoFormasPagamentoDelivery) {
                                    if (movFinanceiro.Valor.isNotZero())
                                        printDefault(formatStringPrint(" - " + movFinanceiro.Forma_Pagamento.getNomeTipo() + ": ", width - 13, true) + formatStringPrint(movFinanceiro.Valor.ToString("n"), 12, false), FontStyle.Bold);
                                }
                                fontSize = 8;
                                width = Impressoras.widthTicket;
                                printDash(new string('.', width));
                                height += 5;
                            }
                        }
                        #endregion


                        #region RESUMO TOTAL TAXA ENTREGA
                        if (caixasMov.Any(i => i.CaixaObj.ResumoTotalTaxaEntrega)) {
                            // The delivery fee total comes from its own query and is printed even
                            // when it is zero. Its header is also "DELIVERY", so both delivery
                            // sections look alike when both flags are on.
                            decimal totalDelivery = MovimentoBLL.getTotalDeliveryByCaixaMov(idesCaixaMov);
                            printCenter("DELIVERY", fontBold);
                            height += 5;
                            printDefault(formatStringPrint("Total taxa entrega:", width - 13, true) + " " + formatStringPrint(totalDelivery.ToString(), 12, false), FontStyle.Bold);
                            height += 5;

                            fontSize = 8;
                            width = Impressoras.widthTicket;
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion



                        #region IFOOD
                        if (caixasMov.Any(i => i.CaixaObj.VendasIfood)) {
                            // The iFood total is printed as a single line whenever the flag is
                            // set, even if the total is zero.
                            decimal totalVendasIfood = MovimentoBLL.getTotalVendasIfood(idesCaixaMov);
                            printCenter("IFOOD", fontBold);
                            height += 5;
                            printDefault(formatStringPrint("Total:", width - 13, true) + " " + formatStringPrint(totalVendasIfood.ToString(), 12, false), FontStyle.Bold);
                            height += 5;

                            fontSize = 8;
                            width = Impressoras.widthTicket;
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion



                        #region RESUMO DE CAIXA   
                        if (caixasMov.Any(i => i.CaixaObj.Resumo_Caixa)) {
                            printCenter("RESUMO DE CAIXA", fontBold);
                            height += 10;

                            // Every figure in this section was computed before printing began.
                            // Nothing here changes them, so each re-run of the handler prints the
                            // same numbers.
                            printDefault("Total notas canceladas: " + formatStringPrint(qtdeMovsCancelados.ToString("n0"), width - 24, false), FontStyle.Bold);
                            height += 5;
                            // The value falls back to "0,00" when there are no cancelled notes.
                            // Otherwise it is the sum taken from Total_Final.
                            printDefault("Valor notas canceladas: " + formatStringPrint(qtdeMovsCancelados.isNotZero() ? valorTotalCancelados.ToString("n") : "0,00", width - 24, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total itens cancelados: " + formatStringPrint(qtdeItensCancelados.ToString("n0"), width - 24, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Valor itens cancelados: " + formatStringPrint(qtdeItensCancelados != 0 ? valorItensCancelados.ToString("n") : "0,00", width - 24, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total bruto: " + formatStringPrint(totalBruto.ToString("n"), width - 13, false), FontStyle.Bold);
                            height += 5;
                            printDefault("(VND + Troca + Desc + Promo + Comissão)", FontStyle.Bold);
                            height += 5;
                            printDefault("Total troca: " + formatStringPrint(totalDevolucao.ToString("n"), width - 13, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total desconto: " + formatStringPrint(totalDesconto.ToString("n2"), width - 16, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total promoção: " + formatStringPrint(totalPromocao.ToString("n2"), width - 16, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total desc+promo: " + formatStringPrint((totalDesconto + totalPromocao).ToString("n2"), width - 18, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total vendas: " + formatStringPrint(totalVendasLiquido.ToString("n"), width - 14, false), FontStyle.Bold);
                            height += 5;
                            printDefault("(VND + Comissão - Troca - Desc - Promo)", FontStyle.Bold);
                            height += 5;
                            printDefault("Total de comissões: " + formatStringPrint(totalComissao.ToString("n"), width - 20, false), FontStyle.Bold);
                            height += 5;
                            printDefault("Total liquido: " + formatStringPrint(totalLucro.ToString("n"), width - 15, false), FontStyle.Bold);
                            height += 5;
                            printDefault("(Total vendas - Comissão)", FontStyle.Bold);
                            height += 5;
                            if (caixasMov.Any(i => i.CaixaObj.Informacao_Sobre_Pessoas)) {
                                printDefault("Total de pessoas atendidas: " + formatStringPrint(qtdPessoasAtendidas.ToString("n0"), width - 28, false), FontStyle.Bold);
                                height += 5;
                                // The per-person average divides gross sales-line totals by people
                                // served. For example, 900.00 over 30 people prints 30.00, and
                                // zero people prints "0,00".
                                printDefault("Ticket médio por pessoas: " + formatStringPrint(qtdPessoasAtendidas.isNotZero() ? (caixasMov.SelectMany(i => i.Movimentacao.Where(j => j.isVenda())).Sum(i => i.getTotalLinha) / qtdPessoasAtendidas).ToString("n") : "0,00", width - 26, false), FontStyle.Bold);
                                height += 5;
                            }
                            printDefault("Atendimentos: " + formatStringPrint(qtdVenda.ToString("n0"), width - 14, false), FontStyle.Bold);
                            height += 5;
                            // The average ticket divides the net figure after commission by the
                            // number of sales. For example, 930.00 over 31 sales prints 30.00, and
                            // zero sales prints "0,00".
                            printDefault("Ticket médio: " + formatStringPrint(qtdVenda != 0 ? (totalLucro / qtdVenda).ToString("n") : "0,00", width - 14, false), FontStyle.Bold);
                            printDash(new string('.', width));
                            height += 5;
                        }
                        // An extra dotted line is added unless at least one selected register has
                        // all ten listed summary flags set together.
                        if (!caixasMov.Any(i => i.CaixaObj.Computado && i.CaixaObj.Fundo_Troco && i.CaixaObj.Resumo_Vendas && i.CaixaObj.Resumo_Vendedor && i.CaixaObj.Resumo_Modo_Consumo && i.CaixaObj.Resumo_Caixa && i.CaixaObj.Resumo_Movimento_Aberto && i.CaixaObj.Detalhamento_Cancelamento_Mov && i.CaixaObj.Detalhamento_Cancelamento_Item && i.CaixaObj.Resumo_Produtos_Vendidos)) {
                            printDash(new string('.', width));
                            height += 5;
                        }
                        #endregion



                        #region Finalizando rodapé
                        // The footer is the promotional text in its own font, using class members
                        // shared with other ticket layouts.
                        printDash(new string('.', width));
                        height += 10;
                        printCenter(footerPromocional, fontPromocional);
                        #endregion
                    }
                });


				// The file name combines the document name, "Paginado" and the current tick count,
				// so repeated calls get distinct names in the working directory. The path is
				// returned even when printing is not paginated.
				string tempFilePDFPath = Path.Combine(Environment.CurrentDirectory, pd.DocumentName + "Paginado" + DateTime.Now.Ticks.ToString() + ".pdf");
				if (isImpressaoPaginada) {
                    // Paginated output goes to the custom printer or to "Microsoft Print to PDF".
                    // A missing printer raises ExceptionFP before anything is printed.
                    if (!Tool.validImpressoraInstalled(customPrinterName.isEmpty() ? "Microsoft Print to PDF" : customPrinterName))
                        throw new Exceptions.ExceptionFP("Impressora não encontrada.");
                    // A new PrinterSettings object replaces the printer chosen earlier. It sends
                    // the output to the temporary PDF path when printAsArquivo is true.
                    pd.PrinterSettings = new PrinterSettings() {
                        PrinterName = customPrinterName.isEmpty() ? "Microsoft Print to PDF" : customPrinterName,
                        PrintToFile = printAsArquivo,
                        PrintFileName = tempFilePDFPath
                    };
                }
                // Without a custom printer, and when the printer is not the PDF printer, the page
                // is 290 wide and 90000 tall in hundredths of an inch, so the whole ticket fits on
                // one page. Otherwise the current page height is kept and a second PrintPage
                // handler is added.
                if (customPrinterName.isEmpty() && pd.PrinterSettings.PrinterName.isNotEquals("Microsoft Print to PDF")) {
                    pd.DefaultPageSettings.PaperSize = new PaperSize {
                        Width = 290,
                        Height = 90000
                    };
                } else {

                    pd.DefaultPageSettings.PaperSize = new PaperSize {
                        Width = 290,
                        Height = pd.DefaultPageSettings.PaperSize.Height
                    };
                    // Event handlers run in subscription order, so printDocument1_PrintPage runs
                    // after the layout lambda on every page.
                    pd.PrintPage += new PrintPageEventHandler(printDocument1_PrintPage);
                }
                // Print raises the PrintPage events, which run the layout lambda, before this
                // method returns the path.
                pd.Print();

                return tempFilePDFPath;


            } catch {
                throw;
            } finally {
                // These resets run after success and after an exception alike, so a failed print
                // does not leave paginated mode, the add flag or the line counter set for the next
                // ticket.
                Mode = MODO.IMPRESSAO;
                add = false;
                line = 0;
            }

        }





    }
}
