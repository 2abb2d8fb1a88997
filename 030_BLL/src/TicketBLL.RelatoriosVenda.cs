/*
 * Prints thermal-printer receipts and reports for cancelled items, desefetivação, products sold,
 * TEF receipts and an issued-notes summary, using System.Drawing.Printing. Each public method
 * builds a PrintDocument, sets the printer name and attaches a PrintPage lambda, then calls Print,
 * which raises that lambda. Each lambda first sets the static fields g, marginWidth, marginLeft,
 * height and width, then draws through helpers such as printDefault, printCenter and printDash,
 * raising or lowering height between calls to set spacing. printDocument1_PrintPage instead pages
 * through listLinhas, keeping its position in the static add, enuLinhas and line fields between
 * calls.
 */
using Entity;
using Entity.Parameters;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL {
	public partial class TicketBLL : PrintDocument {

		/// <summary>
		/// Draws listLinhas one line at a time, continuing across pages. The static line counter is
		/// not reset here, so it must start at 0 for the first page.
		/// </summary>
		private static void printDocument1_PrintPage(System.Object sender, PrintPageEventArgs e) {
			Font printFont = new Font("Courier New", fontSize, FontStyle.Regular);

			float yPos = 0.0f;

			// Despite the name, this is the vertical step per line: font height plus 4. For a font
			// 12 units high, each line moves down 16.
			float linesPerPage = printFont.GetHeight(e.Graphics) + 4;
			//the margin that we left on the top
			yPos = e.MarginBounds.Top;

			// On the first page a fresh enumerator is taken. On later pages add is true, so the
			// enumerator left by the previous page keeps its position.
			if(!add)
				enuLinhas = listLinhas.GetEnumerator();

			// A fresh List enumerator sits before the first element, where Current is null. Reset
			// followed by MoveNext moves it onto the first line.
			if(enuLinhas.Current == null) {
				enuLinhas.Reset();
				enuLinhas.MoveNext();
			}

			for(; line < listLinhas.Count(); line++) {
				// Stops before drawing a line that would cross the bottom margin. HasMorePages
				// makes the framework call this handler again, and line and enuLinhas are left
				// pointing at the undrawn line.
				if((yPos + linesPerPage) > e.MarginBounds.Bottom) {
					e.HasMorePages = true;
					yPos = 100;
					add = true;
					printFont.Dispose();
					return;
				}

				//Straight to print
				e.Graphics.DrawString(enuLinhas.Current.Conteudo, printFont, Brushes.Black, new PointF(e.MarginBounds.Left, yPos));

				// The enumerator and the line index advance together, so Current always matches
				// the line counter.
				enuLinhas.MoveNext();
				yPos += linesPerPage;
			}

			// Every line has been drawn, so printing ends here.
			e.HasMorePages = false;
			printFont.Dispose();
		}

		/// <summary>
		/// Gathers the cancelled-note list, the totals summary and the discounts for this single
		/// caixa movement before printing.
		/// </summary>
		public static void printTermica_ItensCancelados(Entity.Financeiro_Caixa_Mov caixaMov) {
			String impressora = Entity.Impressoras.printTicket;
			List<Guid> idesCaixaMov = new List<Guid> { caixaMov.Ide };
			List<Movimento> lMovs = MovimentoBLL.listNotasCanceladasByCaixaMovIde(idesCaixaMov);

			Financeiro_Caixa_Mov resumo = Financeiro_Caixa_MovBLL.getItensCancelados(idesCaixaMov);
			int quantItensCancelados = resumo.QtdeItensCancelados;
			decimal totItensCancelados = resumo.TotalItensCancelados;
			decimal valorItensCancelados = resumo.ValorItensCancelados;

			Dictionary<string, decimal> dicDesconto = MovimentoBLL.getDescontoByCaixaMov(idesCaixaMov);
			// If the dictionary has no "Desconto" key, FirstOrDefault returns a default
			// KeyValuePair, so this value is 0.
			decimal totDescontoFinanceiro = dicDesconto.Where(i => i.Key.Equals("Desconto")).FirstOrDefault().Value;

			PrintDocument printDocument1 = new PrintDocument();
			// PaperSize is in hundredths of an inch: 2.9 inches wide and very tall. The whole
			// receipt fits on one page, which is why the handler never sets HasMorePages.
			PaperSize pSize = new PaperSize() {
				Width = 290,
				Height = 90000,
			};
			printDocument1.DefaultPageSettings.PaperSize = pSize;

			printDocument1.PrinterSettings.PrinterName = impressora;

			// The lambda captures caixaMov, idesCaixaMov and the totals, and runs only when Print
			// raises PrintPage.
			printDocument1.PrintPage += new PrintPageEventHandler((sender1, e) => {
				g = e.Graphics;
				marginWidth = e.MarginBounds.Width;
				marginLeft = e.MarginBounds.Left;

				height = 5;
				width = Entity.Impressoras.widthTicket;

				Font fontNormal = new Font("Courier New", fontSize, FontStyle.Regular);
				Font fontBold = new Font("Courier New", fontSize, FontStyle.Bold);

				printLogoDefault(true);

				height += 10;
				printCenter("*** RELATÓRIO ITENS CANCELADOS ***", fontBold);
				printNewLine();

				printDefault("Filial:     " + caixaMov.FilialObj.getCodigoNome, FontStyle.Bold);
				printDefault(String.Format("Caixa:      {0} - {1}", caixaMov.CaixaObj.Codigo, caixaMov.CaixaObj.Nome), FontStyle.Bold);
				printDefault(String.Format("Mov:        {0}", caixaMov.Mov_Caixa), FontStyle.Bold);
				printDefault("Abertura:   " + caixaMov.Abertura.toStringDataHora(), FontStyle.Bold);
				printDefault(String.Format("Operador:   {0} - {1}", caixaMov.Abertura_UsuarioObj.Codigo, caixaMov.Abertura_UsuarioObj.Apelido), FontStyle.Bold);
				// Closing time and the closing operator are printed only for a closed movement.
				if(caixaMov.isFechado()) {
					printDefault("Fechamento: " + caixaMov.Fechamento.toStringDataHora(), FontStyle.Bold);
					printDefault(String.Format("Operador:   {0} - {1}", caixaMov.Fechamento_UsuarioObj.Codigo, caixaMov.Fechamento_UsuarioObj.Apelido), FontStyle.Bold);
				}
				printDash(new string('.', width), false);

				printNewLine();

				// These three header rows line up with the three rows printed per cancelled item.
				// With width 48, row two is SEQ 18 + 6 + 9 + 14 = 47 characters.
				printDefault(formatStringPrint("CÓDIGO", 13, true) + formatStringPrint("DESCRICAO", 10, true), FontStyle.Bold);
				printDefault(formatStringPrint("SEQ", width - 30, true) + formatStringPrint("QTDE", 6, false) + formatStringPrint("P.UNIT", 9, false) + formatStringPrint("P.FINAL", 14, false), FontStyle.Bold);
				printDefault(formatStringPrint("USUARIO", 10, true) + formatStringPrint("MOTIVO", 12, true), FontStyle.Bold);
				height -= 5;
				printDash(new string('.', width), true);

				// The item details are queried inside the handler, so they are fetched at print
				// time.
				List<Movimento> lo = MovimentoBLL.listResumoItensCanceladosByCaixaMov(idesCaixaMov);
				foreach(Movimento i in lo) {
					foreach(Movimento_Produto iProd in i.Produtos) {
						// Before each item, height is pulled back 5 and a dotted separator is
						// drawn, then a blank line.
						height -= 5;
						printDash(new string('.', width), true);
						printNewLine();

						printDefault(formatStringPrint(iProd.Produto.getCodigo_PadraoFilial, 13, true) + iProd.Produto.getNome, FontStyle.Bold);
						printDefault(formatStringPrint(i.Sequencia.ToString(), width - 30, true) + formatStringPrint(iProd.Qtde.ToString(iProd.Produto.getMaskQtde), 6, false) + formatStringPrint(iProd.Valor_Unit.ToString(iProd.Produto.getMaskValor), 9, false) + formatStringPrint(iProd.Valor_Final.ToString("n"), 14, false), FontStyle.Bold);
						printDefault(formatStringPrint(iProd.Cancelado_FuncionarioObj.Apelido, 10, true) + iProd.MotivoCancelamento, FontStyle.Bold);
					}
				}
				printDash(new string('.', width), true);
				height += 5;
				height += 5;
				// A 24-character label plus a right-aligned field of width - 24 fills the ticket
				// width.
				printDefault("Quant itens cancelados: " + formatStringPrint(quantItensCancelados.ToString(), width - 24, false), FontStyle.Bold);
				height += 5;
				// A total that is zero or negative prints the literal "0,00" instead of a
				// formatted number.
				printDefault("Total itens cancelados: " + formatStringPrint(totItensCancelados.isGreaterThanZero() ? totItensCancelados.ToString("n") : "0,00", width - 24, false), FontStyle.Bold);
				height += 5;
				printDefault("Valor itens cancelados: " + formatStringPrint(valorItensCancelados.isGreaterThanZero() ? valorItensCancelados.ToString("n") : "0,00", width - 24, false), FontStyle.Bold);
				height += 5;

				printDash(new string('.', width), true);

				height += 10;
				printCenter(footerPromocional, fontPromocional);
				fontNormal.Dispose();
				fontBold.Dispose();
			});
			printDocument1.Print();
		}

		public static void printTermica_Desefetivacao(Entity.Movimento selMov) {
			String impressora = Entity.Impressoras.printTicket;

			PrintDocument printDocument1 = new PrintDocument();
			PaperSize pSize = new PaperSize() {
				Width = 290,
				Height = 90000,
			};
			printDocument1.DefaultPageSettings.PaperSize = pSize;
			printDocument1.PrinterSettings.PrinterName = impressora;

			// fontSize is static, so 8 stays in effect for reports printed later that do not set
			// it.
			fontSize = 8;

			printDocument1.PrintPage += new PrintPageEventHandler((sender1, e) => {
				g = e.Graphics;
				marginWidth = e.MarginBounds.Width;
				marginLeft = e.MarginBounds.Left;

				height = 5;
				width = Entity.Impressoras.widthTicket;

				Font fontNormal = new Font("Courier New", fontSize, FontStyle.Regular);
				Font fontBold = new Font("Courier New", fontSize, FontStyle.Bold);

				printLogoDefault(true);

				height += 10;
				printCenter("*** DESEFETIVAÇÃO ***", fontBold);
				printNewLine();

				printDefault("Filial:       " + selMov.Filial.getCodigoNome, FontStyle.Bold);
				printDefault(String.Format("Caixa:        {0} - {1}", selMov.Caixa.Codigo, selMov.Caixa.Nome), FontStyle.Bold);
				printDefault(String.Format("Seq:          {0}", selMov.Sequencia), FontStyle.Bold);
				printDefault("Efetivado:    " + selMov.Efetivado_Data.toStringDataHora(), FontStyle.Bold);
				printDefault("Desefetivado: " + selMov.Desefetivado_Data.toStringDataHora(), FontStyle.Bold);
				printDefault("Desefet. por: " + selMov.Funcionario_Desefetivacao.Nome, FontStyle.Bold);
				printDefault(String.Format("Total:        {0}", selMov.Total_Final.ToString()), FontStyle.Bold);

				// The reason, the items (printed when the sequence is zero, going by the helper's
				// name) and the payment summary come from shared helpers that receive selMov.
				printMotivoDesefetivacaoMovimento(selMov);

				height += 5;
				printDesefetivacaoItensMovimentoIfSequenciaIsZero(selMov, fontBold);

				// A fresh, empty LayoutImpressaoField is passed to printResumoPagamento.
				LayoutImpressaoField layout = new LayoutImpressaoField();
				printResumoPagamento(layout, selMov);

				height -= 10;
				printDash(new string('.', width), false);

				height += 10;
				printCenter(footerPromocional, fontPromocional);
				fontNormal.Dispose();
				fontBold.Dispose();
			});
			printDocument1.Print();
		}

		public static void printTermica_ProdutosVendidos(RelVendaParameter parameter, List<RelVendas> Vendas) {
			String impressora = Entity.Impressoras.printTicket;

			PrintDocument printDocument1 = new PrintDocument();
			PaperSize pSize = new PaperSize() {
				Width = 290,
				Height = 90000,
			};
			printDocument1.DefaultPageSettings.PaperSize = pSize;
			printDocument1.PrinterSettings.PrinterName = impressora;

			printDocument1.PrintPage += new PrintPageEventHandler((sender1, e) => {
				g = e.Graphics;
				marginWidth = e.MarginBounds.Width;
				marginLeft = e.MarginBounds.Left;

				height = 5;
				width = Entity.Impressoras.widthTicket;

				Font fontNormal = new Font("Courier New", fontSize, FontStyle.Regular);
				Font fontBold = new Font("Courier New", fontSize, FontStyle.Bold);

				printLogoDefault(true);

				height += 10;
				printCenter("*** RELATÓRIO PRODUTOS VENDIDOS ***", fontBold);
				printNewLine();

				printDefault("Filial:     " + parameter.ReportBase.Filial.getCodigoNome, FontStyle.Bold);
				printDefault("Período inicio:" + parameter.ReportBase.DateRange.StartDate.toStringDataHora(), FontStyle.Bold);
				printDefault("        fim:   " + parameter.ReportBase.DateRange.EndDate.toStringDataHora(), FontStyle.Bold);
				// The operator line is printed only when an operator code was chosen, that is,
				// when it is not zero.
				if(parameter.OperadorCaixa.Codigo.isNotZero())
					printDefault(String.Format("Operador:   {0} - {1}", parameter.OperadorCaixa.Codigo, parameter.OperadorCaixa.Apelido), FontStyle.Bold);
				printDash(new string('_', width), false);

				printNewLine();

				printDefault(formatStringPrint("CÓDIGO", 13, true) + formatStringPrint("DESCRICAO", 10, true), FontStyle.Bold);
				printDefault(formatStringPrint(" ", width - 21, true) + formatStringPrint("QTDE", 6, false) + formatStringPrint("P.FINAL", 14, false), FontStyle.Bold);
				// Pulls height back up so the underline sits close to the two header rows.
				height -= 19;
				printDash(new string('_', width), true);

				// Each product prints as two rows: code and name, then quantity and total. These
				// line up with the header: width - 21 + 6 + 14 = width - 1 characters.
				foreach(RelVendas i in Vendas) {
					height += 10;
					printDefault(formatStringPrint(i.Produto.getCodigo_PadraoFilial, 13, true) + i.Produto.getNome, FontStyle.Bold);
					printDefault(formatStringPrint("", width - 21, true) + formatStringPrint(i.Qtde.ToString(i.Produto.getMaskQtde), 6, false) + formatStringPrint(i.Total.ToString("n"), 14, false), FontStyle.Bold);
					// Draws a dotted separator between products but not after the last one. Last()
					// is evaluated on every pass.
					if(!ReferenceEquals(i, Vendas.Last())) {
						height -= 6;
						printDash(new string('.', width), false);
					}

				}
				height -= 10;
				printDash(new string('_', width), false);
				height += 5;
				height += 5;
				// Quantities are summed across all products and shown with two decimals, since
				// they may be fractional.
				printDefault("Total itens:" + formatStringPrint(Vendas.Sum(i => i.Qtde).ToString("n2"), width - 13, false), FontStyle.Bold);
				height += 5;
				printDefault("Valor itens:" + formatStringPrint(Vendas.Sum(i => i.Total).ToString("n"), width - 13, false), FontStyle.Bold);

				height -= heightDefault;
				printDash(new string('_', width), false);

				height += 10;
				printCenter(footerPromocional, fontPromocional);
				fontNormal.Dispose();
				fontBold.Dispose();
			});
			printDocument1.Print();
		}

		/// <summary>
		/// Prints the given TEF receipt lines as-is, one copy per Print call. No paper size is set,
		/// so the printer's default page is used.
		/// </summary>
		public static void printTermica_ComprovanteTEF(List<string> comprovante, int vias = 1, string overridePrinterName = "") {
			try {
				// Sets the static fontSize to 6, which also affects later reports that do not set
				// it.
				fontSize = 6;

				PrintDocument printDocument1 = new PrintDocument();
				// Uses overridePrinterName, or falls back to the NFC-e printer setting through
				// whenDefaultReturn. An empty result stops before printing.
				String impressora = overridePrinterName.whenDefaultReturn(Entity.Impressoras.printNFCe);
				if(impressora.isEmpty())
					throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

				printDocument1.PrinterSettings.PrinterName = impressora;

				printDocument1.PrintPage += new PrintPageEventHandler((sender1, e) => {
					g = e.Graphics;
					marginWidth = e.MarginBounds.Width;
					marginLeft = e.MarginBounds.Left;

					height = 5;
					width = Entity.Impressoras.widthTicket;

					foreach(String i in comprovante) {
						printDefault(i, FontStyle.Bold);
					}
				});
				// Each Print call raises the handler again and redraws from height 5. If vias is 0
				// or less, nothing is printed and no error is raised.
				for(int i = 1; i <= vias; i++)
					printDocument1.Print();
			} catch(Exception ex) {
				// Every failure, including the missing-printer error above, is rethrown with this
				// generic message, and the cause is kept as the inner exception.
				throw new ExceptionFP("Erro ao imprimir este ticket. Verifique a impressora.", ex);
			}
		}

		/// <summary>
		/// Prints one row per movement with its note number, status, issue date and total, followed
		/// by the grand total for the selected DF-e model and period.
		/// </summary>
		public static void printRelResumoNota(List<Movimento> lo, DateTime dtInicial, DateTime dtFinal, Movimento_NFe.MODELO modeloDfe, String tipoData) {
			try {
				// These fonts are created outside the handler and disposed after Print returns.
				// Print runs the page events synchronously, so the handler has finished by then.
				Font fontBold = new Font("Courier New", 8, FontStyle.Bold);
				Font fontNormal = new Font("Courier New", 8, FontStyle.Regular);

				PrintDocument printDocument1 = new PrintDocument();
				String impressora = Entity.Impressoras.printTicket;
				if(String.IsNullOrEmpty(impressora)) {
					throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
				}
				printDocument1.PrinterSettings.PrinterName = impressora;
				printDocument1.PrintPage += new PrintPageEventHandler((sender1, e) => {
					g = e.Graphics;
					marginWidth = e.MarginBounds.Width;
					marginLeft = e.MarginBounds.Left;

					height = 10;
					width = Entity.Impressoras.widthTicket;

					printLogoDefault(true);
					// Prints the branch header of the logged-in user, not a branch taken from lo.
					printDefault(Entity.Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

					printCenter(modeloDfe.toStringDescription() + " Emitidas - Resumido", fontBold);
					printCenter("Período de " + dtInicial.toStringFormat() + " a " + dtFinal.toStringFormat(), fontNormal);
					printCenter("Tipo data: " + tipoData, fontNormal);
					printDefault("\n", FontStyle.Bold);
					printDefault(formatStringPrint(modeloDfe.toStringDescription() ?? "", 9, true) + "Status      Data      Total(R$)", FontStyle.Bold);
					height -= 5;
					printDash(new string('.', width), false);
					lo.ForEach(i => {
						// Each row is 11 + 1 + 16 + 8 + 17 = 53 characters, drawn at font size 6
						// with widthToFontSize6 so the wider row fits.
						printDefault(formatStringPrint(i.Dados_NFe.Numero_Nota.ToString(), 11, true)
							+ " " + formatStringPrint(i.Dados_NFe.getNFe_Situacao, 16, true)
							+ formatStringPrint(i.Dados_NFe.Data_Emissao.ToString("dd/MM/yy"), 8, true)
							+ formatStringPrint(i.Total_Final.ToString("n2"), 17, false), 6, widthToFontSize6);
					});
					printDash(new string('.', width), true);

					printNewLine();
					// The total is the sum of Total_Final over every movement in lo, whatever its
					// status.
					String total = lo.Sum(i => i.Total_Final).ToString("n2");
					printDefault(formatStringPrint("Total das " + modeloDfe.toStringDescription() + "'s:", 17, true) + formatStringPrint(total, 23, false), FontStyle.Bold);

					printDash(new string('.', width), false);

					height += 10;
					printCenter(footerPromocional, fontPromocional);
				});
				printDocument1.Print();
				fontBold.Dispose();
				fontNormal.Dispose();
			} catch {
				throw;
			}
		}
	}
}
