/*
 * Builds and prints thermal receipts for sales movements, receivables and reversed accounts, and
 * sends kitchen order tickets. The paged methods first run the drawing helpers with Mode set to
 * ENUMERATOR to fill the shared listLinhas. They then switch Mode to IMPRESSAO and replay those
 * lines from the shared enuLinhas inside the PrintPage handler, starting a new page when the
 * shared height passes the page limit. The continuous and account receipts instead draw straight
 * onto a 290 by 90000 page in a single PrintPage call. All of them share static drawing state such
 * as g, height and the margins with the helpers, and each handler sets it again before drawing.
 */
using ConstantManager;
using DAL;
using DevExpress.Xpf.Printing;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Zen.Barcode;
using static Entity.LayoutImpressao;
using static Entity.LayoutImpressaoField;
using static Entity.Movimento;
using static Entity.Movimento_Produto;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        #region Nova forma de impressão paginada e continua etiqueta
        /// <summary>
        /// Prints a sales movement as a paged thermal ticket and returns the PDF path, or an empty
        /// string when not printing to PDF or when tipoTicket is ETIQUETA. The document is printed
        /// impressaoVia times by calling Print repeatedly, so a value of zero or less prints
        /// nothing. The finally block puts Mode back to IMPRESSAO on every exit, including the
        /// early ETIQUETA return and exceptions.
        /// </summary>
        public static string printTermica_Ticket_Paginado(Movimento selObj, string printName = "", bool bypassPrint = false, bool isCancelamento = false, bool visualizarImpressao = false, TIPO_IMPRESSAO_TICKET tipoImpressao = TIPO_IMPRESSAO_TICKET.NORMAL, int impressaoVia = 1)
        {
            try
            {
                PrintDocument pd = new PrintDocument();
                String pdfFile = string.Empty;

                if (bypassPrint)
                {
                    // With bypassPrint the output goes to a file: movement Ide 57 gives
                    // ticket57.pdf in the current directory. printName is also replaced, so
                    // preImpressaoTicketMovimento receives the PDF printer's name.
                    var pdfName = string.Format("ticket{0}", selObj.Ide);
                    pdfFile = Path.Combine(Environment.CurrentDirectory, pdfName + ".pdf");
                    // The POS terminal's ticket skips the check for the PDF printer.
                    if (!tipoTicket.Equals(EnumExtension.toInt(TIPO_PAGINACAO.ETIQUETA)) && !Tool.validImpressoraInstalled("Microsoft Print to PDF"))
                        throw new ExceptionFP("Impressora não encontrada.");

                    pd.PrinterSettings = new PrinterSettings()
                    {
                        PrinterName = "Microsoft Print to PDF",
                        PrintToFile = true,
                        PrintFileName = pdfFile
                    };

                    printName = "Microsoft Print to PDF";
                }
                else
                    pd.PrinterSettings.PrinterName = printName;

                // preImpressaoTicketMovimento gets the final printer name and runs before
                // larguraPagina and alturaPagina are read for the paper size.
                preImpressaoTicketMovimento(selObj, printName);
                pd.DefaultPageSettings.PaperSize = new PaperSize() { Width = larguraPagina, Height = alturaPagina };
                // In ENUMERATOR mode the header, exchange, product, service and footer helpers run
                // against a fresh listLinhas, which the PrintPage handler below replays.
                Mode = MODO.ENUMERATOR;
                listLinhas = new List<Linha>();
                printImgCabecalho();
                printLogoDefault(false);
                printCabecalho(selObj, null);
                printTroca(selObj);
                printProdutos(selObj.listProdutoAndServicoOrdenados(orderField, isCancelamento, tipoImpressao), selObj);
                printServicos(selObj.listServicoOrdenados(orderField, isCancelamento), selObj);
                printRodape(selObj, null);
                printImgRodape();
                
                // The POS terminal's ticket stops after building the lines and returns no file path;
                // only its lines are taken, nothing is sent to the printer here.
                if (tipoTicket.Equals(EnumExtension.toInt(TIPO_PAGINACAO.ETIQUETA)))
                    return string.Empty;
                
                // Switching to IMPRESSAO makes the helpers called from the handler draw. Reset
                // followed by MoveNext puts the enumerator on the first line, so Current is ready
                // when the first page starts.
                Mode = MODO.IMPRESSAO;
                enuLinhas = null;
                enuLinhas = listLinhas.GetEnumerator();
                enuLinhas.Reset();
                enuLinhas.MoveNext();

                // Used only to measure the base line height. It is disposed after printing
                // returns, because the handler needs it while Print runs.
                System.Drawing.Font printFontNormal = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Bold);

                // Runs once per page. height restarts at the height of one line in this font, and
                // lines are drawn until height passes the usable height. That limit is 40 units
                // above alturaPagina, or above the printer's page height when alturaPagina is zero
                // and output goes to PDF. Example: alturaPagina 600 gives a limit of 560.
                pd.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {
                    bool hasMorePages = true;
                    int bottomMargin = 40;
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = heightDefault = (int)Math.Ceiling(g.MeasureString("###", printFontNormal).Height);
                    int alturaPaginaAux = alturaPagina.isZero() && bypassPrint ? e.PageBounds.Size.Height - bottomMargin : alturaPagina - bottomMargin;
                    do
                    {
                        // Current is null once an earlier pass has run past the last line, for
                        // example when Print runs again for the next copy. Rewinding starts that
                        // pass from the first line again.
                        if (enuLinhas.Current == null)
                        {
                            enuLinhas.Reset();
                            enuLinhas.MoveNext();
                        }

                        Linha linha = enuLinhas.Current;

                        // The check comes before drawing and before MoveNext, so the line that
                        // would overflow stays current and opens the next page. hasMorePages is
                        // still true at this point, which requests that page. A line is checked
                        // only where it starts, so its drawing can run past the limit.
                        if (height > alturaPaginaAux)
                            break;

                        // The first matching kind wins, so a centred default line is handled
                        // before the plain default case. A line that matches no kind draws nothing
                        // but is still consumed.
                        if (linha.isDefault() && linha.isAlinhamentoToCenter())
                            printCenter(linha.Conteudo, linha.Font);
                        else if (linha.isDefault())
                            printDefault(linha.Conteudo, linha.Font, 1f);
                        else if (linha.isLogo())
                            printLogoDefault(true);
                        else if (linha.isLogoPartner())
                            printPartnerLogo();
                        else if (linha.isFilialLogo())
                            printFilialLogo(linha.Conteudo.toInt());
                        else if (linha.isLogoMelleTia())
                            printMelleTiaLogo();
                        else if (linha.isCodeBar())
                            printCodeBar(linha.Conteudo, true);
                        else if (linha.isImgHeader())
                            printImgCabecalho();
                        else if (linha.isImgRodape())
                            printImgRodape();
                        else if (linha.isQrCode())
                            printQrCode(linha.Conteudo, Entity.Login.@get.Filial.NFCe_Tam_QrCode);
                        else if (linha.isQRCodeNfceMaisInformacoes())
                            printQrCodeNfceMaisInfos(selObj);

                        // When MoveNext returns false the loop ends and HasMorePages becomes
                        // false, which makes this the last page.
                        hasMorePages = enuLinhas.MoveNext();
                    } while (hasMorePages);

                    e.HasMorePages = hasMorePages;
                };

                // With visualizarImpressao the document goes to openPrintPreview instead of the
                // copy loop.
                if (visualizarImpressao)
                    openPrintPreview(pd);
                else
                    for (int i = 1; i <= impressaoVia; i++)
                        pd.Print();
                printFontNormal.Dispose();

                // Empty unless bypassPrint set a PDF path.
                return pdfFile;
            }
            catch
            {
                throw;
            }
            finally
            {
                Mode = MODO.IMPRESSAO;
            }
        }

        /// <summary>
        /// Prints a cash receivable receipt with the same collect-then-replay paging as the
        /// movement ticket, and returns an empty string. Here the usable height is always
        /// alturaPagina minus 40, the handler does not rewind an exhausted enumerator, and only one
        /// copy is printed.
        /// </summary>
        public static string printTicketRecebivelPaginado(Financeiro_CaixaWrapper selObj,String printerName, bool visualizarImpressao = false)
        {
            try
            {
                PrintDocument pd = new PrintDocument();
                String pdfFile = string.Empty;

                // Montar o documento de impressao
                pd.DefaultPageSettings.PaperSize = new PaperSize() { Width = larguraPagina, Height = alturaPagina };
                // In ENUMERATOR mode the header, item and footer helpers fill a fresh listLinhas
                // before any page is printed.
                Mode = MODO.ENUMERATOR;
                listLinhas = new List<Linha>();
                printImgCabecalho();
                printLogoDefault(false);
                printCabecalhoRecebivel(selObj);
                printItensRecebiveis(selObj);
                printRodapeRecebivel(selObj);
                printImgRodape();

                Mode = MODO.IMPRESSAO;
                enuLinhas = null;
                enuLinhas = listLinhas.GetEnumerator();
                enuLinhas.Reset();
                enuLinhas.MoveNext();

                System.Drawing.Font printFontNormal = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Bold);

                pd.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {
                    bool hasMorePages = true;
                    int bottomMargin = 40;
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = heightDefault = (int)Math.Ceiling(g.MeasureString("###", printFontNormal).Height);
                    int alturaPaginaAux = alturaPagina - bottomMargin;
                    do
                    {
                        Linha linha = enuLinhas.Current;

                        // This uses the same page break rule as the movement ticket: the
                        // overflowing line stays current and starts the next page.
                        if (height > alturaPaginaAux)
                            break;

                        if (linha.isDefault() && linha.isAlinhamentoToCenter())
                            printCenter(linha.Conteudo, linha.Font);
                        else if (linha.isDefault())
                            printDefault(linha.Conteudo, linha.Font, 1f);
                        else if (linha.isLogo())
                            printLogoDefault(false);
                        else if (linha.isImgHeader())
                            printImgCabecalho();
                        else if (linha.isImgRodape())
                            printImgRodape();

                        hasMorePages = enuLinhas.MoveNext();
                    } while (hasMorePages);

                    e.HasMorePages = hasMorePages;
                };

                if (visualizarImpressao)
                    openPrintPreview(pd);
                else
                    pd.Print();
                printFontNormal.Dispose();

                return pdfFile;
            }
            catch
            {
                throw;
            }
            finally
            {
                Mode = MODO.IMPRESSAO;
            }
        }

        /// <summary>
        /// Prints the same receivable receipt in one pass on a page 290 wide and 90000 high. It
        /// draws directly from the PrintPage handler instead of collecting lines, so the receipt is
        /// not split into pages. Mode is left as it is, and the other methods' finally blocks leave
        /// it at IMPRESSAO.
        /// </summary>
        public static void printTicketRecebivelContinuo(Financeiro_CaixaWrapper selObj, String printerName, bool visualizarImpressao = false)
        {
            PrintDocument pd = new PrintDocument();
            PaperSize paperSize = new PaperSize() { Width = 290, Height = 90000 };
            pd.DefaultPageSettings.PaperSize = paperSize;
            pd.PrinterSettings.PrinterName = printerName;
            System.Drawing.Font printFontNormal = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Bold);

            pd.PrintPage += delegate (object sender1, PrintPageEventArgs e)
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;
                heightDefault = (int)Math.Ceiling(g.MeasureString("###", printFontNormal).Height);
                height = heightDefault;

                printImgCabecalho();
                printLogoDefault(false);
                printCabecalhoRecebivel(selObj);
                printItensRecebiveis(selObj);
                printRodapeRecebivel(selObj);
                printImgRodape();
                // One call draws everything, so no further page is requested.
                e.HasMorePages = false;
            };

            if (visualizarImpressao)
                openPrintPreview(pd);
            else
                pd.Print();
            printFontNormal.Dispose();
        }

        #endregion

        /// <summary>
        /// Prints a customer's accounts with dates, values and descriptions on the configured
        /// ticket printer, sorted by due date and followed by a count and a total. A missing
        /// printer throws ExceptionFP, which passes through unchanged. Any other exception is
        /// replaced with a generic Exception that does not carry the original.
        /// </summary>
        public static void printContas(List<Financeiro_Conta> lo)
        {
            try
            {
                Font fontBold = new System.Drawing.Font("Courier New", 8, FontStyle.Bold);
                Font printFontTitle = new System.Drawing.Font("Courier New", 18, System.Drawing.FontStyle.Bold);

                PrintDocument pd = new PrintDocument();
                PaperSize paperSize = new PaperSize() { Width = 290, Height = 90000 };
                pd.DefaultPageSettings.PaperSize = paperSize;

                String printerName = Entity.Impressoras.printTicket;
                if (string.IsNullOrEmpty(printerName))
                    throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
                pd.PrinterSettings.PrinterName = printerName;


                pd.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {

                    // Drawing starts at height 10. width is the configured ticket width in
                    // characters, and it sizes the rules and columns below.
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = 10;
                    width = Entity.Impressoras.widthTicket;

                    printLogoDefault(true);
                    printDefault(Login.@get.Filial.getHeaderForTicket(false), FontStyle.Bold, 1f);
                    printCenter("*** RECEBÍVEIS DE CLIENTE ***", fontBold);
                    printDash(new string('.', width), true);
                    printDefault("\n", FontStyle.Bold, 1f);
                    // Subtracting from height before a print pulls the next line up under the
                    // previous one. The same pattern repeats around the rules below.
                    height -= 15;
                    // The customer line shows only the first account's customer. An empty list
                    // falls back to a new Financeiro_Conta.
                    Financeiro_Conta conta = lo.FirstOrDefault() ?? new Financeiro_Conta();
                    printDefault($"CLIENTE: {conta.Cliente.getCodigoNome} ", FontStyle.Bold, 1f);
                    height -= 15;
                    printDash(new string('.', width), true);
                    height += 15;
                    // Column widths follow width: with width 48 the value column gets 25
                    // characters and the description gets 93.
                    int spaceDescription = width - 23;
                    int spaceTitleDescription = width * 2 - 3;
                    printDefault($"Emissão     Vencimento{formatStringPrint("Valor", spaceDescription, false)}   Descrição", FontStyle.Bold, 1f);
                    height -= 15;
                    printDash(new string('-', width), true);
                    height += 6;
                    // Entries are drawn in due date order. The entry equal to lo.Last() gets a '-'
                    // rule and every other entry a dotted one, each pulled up 20 and followed by
                    // 10 units of space.
                    foreach (Financeiro_Conta c in lo.OrderBy(i => i.Vencimento).ToList())
                    {
                        printDefault($"{formatStringPrint(c.Emissao.toStringFormat(), 12, true)} {formatStringPrint(c.Vencimento.toStringFormat(), 10, true)} {formatStringPrint(c.getValor_Final_Calculado.ToString("n2"), spaceDescription- 2, false)}   {formatStringPrint(c.Descricao, spaceTitleDescription, true)}", FontStyle.Bold, 1f);
                        if (c.Equals(lo.Last()))
                        {
                            height -= 20;
                            printDash(new string('-', width), true);
                            height += 10;
                        }
                        else
                        {
                            height -= 20;
                            printDash(new string('.', width), true);
                            height += 10;
                        }
                    }

                    // The pad widths account for the label lengths: with width 48 the count after
                    // the 17-character label is padded to 30, and the total after the 23-character
                    // label is padded to 24.
                    int printTotalConta = width - 18;
                    printDefault("Qtde. de contas: " + formatStringPrint(lo.Count.ToString(), printTotalConta, false), FontStyle.Bold, 1f);
                    int printValorTotalContas = width - 24;
                    printDefault("Valor total de contas: " + formatStringPrint(lo.Sum(i => i.getValor_Final_Calculado).ToString("n2"), printValorTotalContas, false), FontStyle.Bold, 1f);
                    printNewLine();
                };
                pd.Print();
                fontBold.Dispose();
                printFontTitle.Dispose();
            }
            catch (ExceptionFP)
            {
                throw;
            }
            catch (Exception)
            {
                throw new Exception("Não foi possível imprimir o comprovante de credito");
            }
        }

        /// <summary>
        /// Prints a reversal receipt for a financial account. It shows the customer, cashier,
        /// seller and reversal details, then the original account, then any accounts derived from
        /// it with their count and total. Every exception, including the missing-printer
        /// ExceptionFP, is replaced by one ExceptionFP with a fixed message.
        /// </summary>
        public static void printFinanceiroContaEstornado(Financeiro_Conta financeiroConta)
        {
            try
            {
                // The derived accounts are loaded once, from Ide_Destino, before the handler is
                // attached, so drawing a page does no lookup.
                List<Financeiro_Conta> FinanceiroContaFilhos = Financeiro_ContaBLL.listFinanceiroContabyIdeOrigem(financeiroConta.Ide_Destino);

                Font fontBold = new System.Drawing.Font("Courier New", 8, FontStyle.Bold);
                Font printFontTitle = new System.Drawing.Font("Courier New", 18, System.Drawing.FontStyle.Bold);

                PrintDocument pd = new PrintDocument();
                PaperSize paperSize = new PaperSize() { Width = 290, Height = 90000 };
                pd.DefaultPageSettings.PaperSize = paperSize;

                String printerName = Entity.Impressoras.printTicket;
                if (string.IsNullOrEmpty(printerName))
                    throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
                pd.PrinterSettings.PrinterName = printerName;

                pd.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {

                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = 10;
                    width = Entity.Impressoras.widthTicket;

                    printLogoDefault(true);
                    printDefault(financeiroConta.Filial.getHeaderForTicket(true), FontStyle.Bold, 1f);
                    printDash(new string('.', width), false);
                    printNewLine();
                    printDefault($"Nome: {financeiroConta.Cliente.Nome}", FontStyle.Bold, 1f);
                    printDefault($"CPF/CNPJ: {financeiroConta.Cliente.CNPJ}", FontStyle.Bold, 1f);
                    printDefault($"{financeiroConta.Cliente.Endereco} , {financeiroConta.Cliente.Numero} {financeiroConta.Cliente.Complemento} - {financeiroConta.Cliente.Bairro}", FontStyle.Bold, 1f);
                    printDefault($"{financeiroConta.Cliente.Cidade}/{financeiroConta.Cliente.UF}", FontStyle.Bold, 1f);
                    printDash(new string('.', width), false);
                    printNewLine();
                    printDefault($"Caixa: {financeiroConta.Caixa__Codigo} - Nome: {financeiroConta.Caixa.Nome}", FontStyle.Bold, 1f);
                    printDefault($"Vendedor: {financeiroConta.Vendedor__Nome}", FontStyle.Bold, 1f);
                    printDefault($"Data Estorno: {formatStringPrint(financeiroConta.DataEstorno.toStringFormat(), 10, true)}", FontStyle.Bold, 1f);
                    printDefault($"Estornado Por: {financeiroConta.FuncionarioEstorno.Nome}", FontStyle.Bold, 1f);
                    printDash(new string('.', width), false);

                    printCenter("***DETALHES DA CONTA ESTORNADO***", fontBold);
                    printCenter("Conta Original", fontBold);

                    height += 6;
                    printDefault($"Vencimento: {formatStringPrint(financeiroConta.Vencimento.toStringFormat(), 10, true)}", FontStyle.Bold, 1f);
                    // For receivable accounts the label is the installment type; otherwise it is
                    // the fixed word "Parcelamento".
                    printDefault($"{(financeiroConta.isReceber() ? financeiroConta.getTipo_Parcelamento : "Parcelamento")}: {financeiroConta.Valor}", FontStyle.Bold, 1f);
                    printDefault($"{financeiroConta.Descricao}", FontStyle.Bold, 1f);
                    printDash(new string('.', width), false);

                    int spaceDescription = width - 23;
                    int spaceTitleDescription = width * 2 - 3;

                    // With no derived accounts the receipt ends after the original account's
                    // details.
                    if(FinanceiroContaFilhos.Any())
                    {
                        printCenter("***CONTAS ESTORNADAS***", fontBold);
                        printNewLine();
                        printDefault("Vencimento", FontStyle.Bold, 1f);
                        printDefault($"Forma de Pagamento    Valor    Parcela", FontStyle.Bold, 1f);                        
                        height -= 9;
                        printDash(new string('-', width), true);
                        height += 8;

                        // Each derived account shows its due date, then one layout chosen by the
                        // first matching kind in this order: cash instalment, cheque with bank
                        // data, card with its administrator, Pix, bank account, other instalments,
                        // and a generic fallback.
                        foreach (Financeiro_Conta c in FinanceiroContaFilhos)
                        {
                            printDefault($"{formatStringPrint(c.Vencimento.toStringFormat(), 10, true)}", FontStyle.Bold, 1f);
                            if (c.isDinheiroParcelado())
                                printDefault($"Dinheiro: {c.Valor}", FontStyle.Bold, 1f);
                            else if (c.isCheque())
                            {
                                printDefault($"{c.getTipo}: {c.Valor} - Parcela: {c.Parcela_Descricao}", FontStyle.Bold, 1f);
                                printDefault($"Agência: {c.Cheque_Agencia} - Banco: {c.Cheque_Banco__Codigo}", FontStyle.Bold, 1f);
                                printDefault($"Conta: {c.Cheque_Conta} -  Número {c.Cheque_Numero}", FontStyle.Bold, 1f);
                            }
                            else if (c.isCartao())
                            {
                                printDefault($"{c.getTipo}: {c.Valor}", FontStyle.Bold, 1f);
                                printDefault($"Administradora: {c.getAdmCartaoNomeWithCodigo}", FontStyle.Bold, 1f);
                            }
                            else if (c.isPix())
                                printDefault($"Pix: {c.Valor}", FontStyle.Bold, 1f);
                            else if (c.isContaBancariaParcelado())
                                printDefault($"Conta bancária: {c.Valor}", FontStyle.Bold, 1f);
                            else if (c.isParcelado())
                                printDefault($"{c.getTipo_Parcelamento}: {c.Valor} - Parcela: {c.Parcela_Descricao}", FontStyle.Bold, 1f);
                            else
                                printDefault($"Parcelamento: {c.Valor} - Parcela: {c.Parcela_Descricao}", FontStyle.Bold, 1f);
                            // The last account gets a solid rule. The others get a blank line
                            // pulled up 9 and followed by 8 units of space.
                            if (c.Equals(FinanceiroContaFilhos.Last()))
                            {
                                height -= 9;
                                printDash(new string('-', width), true);
                                height += 8;
                            }
                            else
                            {
                                height -= 9;
                                printDefault("\n", FontStyle.Bold, 1f);
                                height += 8;
                            }
                        }

                        int printTotalConta = width - 18;
                        printDefault($"Qtde. de contas: {formatStringPrint(FinanceiroContaFilhos.Count.ToString(), printTotalConta, false)}", FontStyle.Bold, 1f);
                        int printValorTotalContas = width - 24;
                        // The total sums Valor over the derived accounts, formatted with two
                        // decimals and padded to width minus 24.
                        printDefault($"Valor total de contas: {formatStringPrint(FinanceiroContaFilhos.Sum(i => i.Valor).ToString("n2"), printValorTotalContas, false)}", FontStyle.Bold, 1f);
                    }
                };
                pd.Print();
                fontBold.Dispose();
                printFontTitle.Dispose();
            }
            catch
            {
                throw new ExceptionFP("Não foi possível imprimir o comprovante de estorno de financeiro conta");
            }
        }

        /// <summary>
        /// Sends kitchen tickets for an order. Items marked ImpressaoIndividual get one ticket per
        /// unit, and the remaining items of this printer's area go together on one ticket. On
        /// cancellation only the grouped items are printed.
        /// </summary>
        public static void printItensPedido(Movimento movimento, List<Movimento_Produto> produtos, AreaImpressaoSaidaConfig printer, bool cancelamento, List<Movimento_Produto> insumos = null)
        {
            List<Movimento_Produto> produtosImpressaoIndividual = produtos.Where(i => i.Produto.ImpressaoIndividual).ToList();
            // When the operation groups kitchen printing, the list is first passed through
            // ProdutosAgrupadosToPrintAgruparVendedor. Either way, only non-individual items of
            // this printer's area are kept.
            List<Movimento_Produto> produtosImpressaoAgrupado   = (movimento.Operacao.ImprimeAgrupadoCozinha ? ProdutosAgrupadosToPrintAgruparVendedor(produtos) : produtos).Where(i => !i.Produto.ImpressaoIndividual && i.Produto.Area_Impressao__Ide.Equals(printer.AreaImpressao__Ide)).ToList();

            if (produtosImpressaoIndividual.Any() && !cancelamento)
            {
                foreach (Movimento_Produto p in produtosImpressaoIndividual)
                {
                    // Each individual item is cloned with quantity 1 and its totals recalculated,
                    // so every ticket shows a single unit.
                    Movimento_Produto copiaProduto = p.deepCloneByExpressionTree();
                    copiaProduto.Qtde = decimal.One;
                    new Movimento_ProdutoBLL().calcularTotais(movimento, copiaProduto, true, false, false);
                    
                    // The loop runs once per started unit. Qtde 3 prints three tickets, and a
                    // fractional Qtde of 2.5 also prints three, because index 2 is still below
                    // 2.5.
                    for (int index = 0; index < p.Qtde; index++)
                        printTicketCozinha(movimento, new List<Movimento_Produto>() { copiaProduto }, printer, cancelamento, insumos);
                }
            }

            if (produtosImpressaoAgrupado.Any())
                printTicketCozinha(movimento, produtosImpressaoAgrupado, printer, cancelamento, insumos);
        }

        /// <summary>
        /// Prints a kitchen or cancellation ticket for the given items. If the operation has a
        /// layout for the case, a trimmed clone of the movement goes through printTicket once per
        /// configured copy. Otherwise the items go to printTermica_ItemParaAreaDeImpressao with the
        /// original movement.
        /// </summary>
        public static void printTicketCozinha(Movimento movimento, List<Movimento_Produto> produtos, AreaImpressaoSaidaConfig printer, bool cancelamento, List<Movimento_Produto> insumos = null)
        {
            if ((movimento.Operacao.LayoutTicketCozinha__Ide.isNotEmpty() && !cancelamento) || (movimento.Operacao.LayoutTicketCozinhaCancelamento__Ide.isNotEmpty() && cancelamento))
            {
                // Quantities and types below are changed on objeto, the value
                // deepCloneByExpressionTree returns, not on movimento.
                Movimento objeto = movimento.deepCloneByExpressionTree();
                var listProduto = objeto.Produtos.Where(i => produtos.Select(j => j.Ide).Contains(i.Ide)).ToList();
                // Individual items keep quantity 1. Other items take the quantity from the
                // matching entry in produtos, which can differ from the movement's own quantity.
                listProduto.ForEach(i => i.Qtde = i.Produto.ImpressaoIndividual ? decimal.One : produtos.Where(j => j.Ide.Equals(i.Ide)).FirstOrDefault().Qtde);
                // Items whose Relacionado__Ide points at a requested item are added first. The
                // next step adds children of any KIT or Combinado item already in the list, and
                // Distinct drops repeated entries.
                listProduto.AddRange(objeto.Produtos.Where(i => produtos.Select(j => j.Ide).Contains(i.Relacionado__Ide)).ToList());

                // caso algum dos produtos seja filho de kit/combinado, adicionar tambem no objeto para impressao
                List<string> listKitCombinado = new List<string>() { Movimento_Produto.TIPO.KIT.toStringDescription(), Movimento_Produto.TIPO.Combinado.toStringDescription() };
                listProduto.AddRange(objeto.Produtos.Where(i => listProduto.Where(j => listKitCombinado.Contains(j.Tipo)).Select(j => j.Ide).Contains(i.Relacionado__Ide)).ToList());
                objeto.Produtos = listProduto.Distinct().ToList();

                // Classifications are filled only for kit or combo components that lack one.
                Movimento_ProdutoBLL.fillClassificacoesItens(objeto.Produtos.Where(i => i.isInsumoCombinadoOrKitAndClassificacaoNaoPreenchida()).ToList());

                // On cancellation, additional items are printed as normal items.
                if (cancelamento)
                {
                    foreach (Movimento_Produto i in objeto.Produtos.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.ItemAdicional.toStringDescription())))
                        i.Tipo = Movimento_Produto.TIPO.Normal.toStringDescription();
                }

                // Copies come from the first non-null of the PDV setting, the Gourmet setting and
                // 1. A zero or negative count still prints once, so a PDV value of 0 gives one
                // ticket.
                int qtdeVia = Login.@get.PDV?.QtdCopiasImpressaoCozinha ?? Login.@get.Gourmet?.QtdCopiasImpressaoCozinha ?? 1;

                for (int i = 0; i < (qtdeVia.isLessThanEqualToZero() ? 1 : qtdeVia); i++)
                    printTicket(objeto, printer.PrinterName, cancelamento ? TIPO_IMPRESSAO_TICKET.CANCELAMENTO : TIPO_IMPRESSAO_TICKET.PEDIDO_COZINHA, null, cancelamento, true, false, false);
            }
            else
            {
                // Without a matching layout, the original items and insumos are passed on as
                // given.
                printTermica_ItemParaAreaDeImpressao(movimento, produtos, printer, cancelamento, insumos);
            }
        }
    }
}
