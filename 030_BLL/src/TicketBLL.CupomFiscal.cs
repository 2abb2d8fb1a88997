/*
 * Lays out cash-register detail lines and the NFC-e auxiliary receipt on a thermal ticket, using
 * static state shared across the class. That state includes the graphics target `g`, the vertical
 * cursor `height`, the characters-per-line count `width`, the row step `heightDefault`, `Mode` and
 * `listLinhas`. Most helpers either draw on `g` when Mode is IMPRESSAO or append a Linha to
 * listLinhas otherwise. printNfce and printCfe pick a layout from the logged-in branch settings,
 * print through it, then record the print date. printTermicaNfce builds a PrintDocument whose page
 * handler resets the cursor and draws the header, items, totals, payments, fiscal texts, QR code
 * and optional access-key barcodes. Helpers move `height` downward, so the order of calls decides
 * the order of rows on paper.
 */
using BLL.NFe.XML;
using DevExpress.BarCodes;
using DevExpress.Drawing.Extensions;
using Entity;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        #region Métodos desmembrados de impressão CAIXA

        /// <summary>
        /// Prints one indented row per "other" payment type, with its value right-aligned. A null
        /// sequence prints nothing. The pad width subtracts the description length plus 8 to cover
        /// the 6-character prefix and the colon. With width 40 and "Pix", the value is padded to 29
        /// characters, so the row is 39 characters long.
        /// </summary>
        static void printDetalhamentoOutros(IEnumerable<DetalhamentoCampoOutrosViewModel> detalhamentoCampoOutros)
        {
            if (detalhamentoCampoOutros == null)
                return;

            foreach (var d in detalhamentoCampoOutros)
                printDefault($"    - {d.getTipoRecebimentoAsDescription}:" + formatStringPrint(d.Valor.ToString("n"), width - (d.getTipoRecebimentoAsDescription.Length + 8), false));
        }

        /// <summary>
        /// Merges the sale/return totals with the receipt totals into one row per TipoRecebimento,
        /// summing Valor and ordering by the sum, largest first. Example: {Pix 10, Vale 5} plus
        /// {Pix 3} gives [Pix 13, Vale 5]. The new items carry only TipoRecebimento and Valor. A
        /// null argument makes Concat throw.
        /// </summary>
        static List<DetalhamentoCampoOutrosViewModel> juntaListasDeVendaAndRecebimento(IEnumerable<DetalhamentoCampoOutrosViewModel> listaVendaAndDevolucao, IEnumerable<DetalhamentoCampoOutrosViewModel> listaRecebimento) => listaVendaAndDevolucao.Concat(listaRecebimento).GroupBy(i => i.TipoRecebimento)
                .Select(i => new DetalhamentoCampoOutrosViewModel { TipoRecebimento = i.Key, Valor = i.Sum(j => j.Valor) }).OrderByDescending(i => i.Valor).ToList();

        /// <summary>
        /// Prints each withdrawal entry as date, description and value. A 5-unit gap is added
        /// before and after the block.
        /// </summary>
        static void printDetalhamentoRetiradas(List<Financeiro_Caixa> caixa)
        {
            height += 5;
            foreach (Financeiro_Caixa c in caixa)
            {
                string text = c.Data.ToString("dd/MM HH:mm") + " " + c.Descricao;
                // Ceiling of (text length + 14) / width: the number of wrapped rows the entry
                // needs, reserving 14 characters for the separators and the value. With width 40
                // and text length 30, this is (30+14+39)/40 = 2. The value is then padded to
                // 2*40-36 = 44 characters, so it lands at the end of the second row when
                // printDefault wraps the line at width.
                int num = (text.Length + 14 + width - 1) / width;

                // Loads the account that originated from this cash entry and overwrites its plan
                // name with the name looked up by plan code.
                Entity.Financeiro_Conta Financeiro_Conta = Financeiro_ContaBLL.getFinanceiroContaByIdeOrigem(c.Ide);
                Financeiro_Conta.Plano_Conta.Nome = PlanoConta1BLL.getNomeByCodigo(Financeiro_Conta.Plano_Conta__Codigo);
                // An account with an empty Ide adds nothing. Otherwise, the plan name follows a
                // newline, and printDefault prints it as its own row.
                string planoConta = Financeiro_Conta.Ide.isEmpty() ? "" : $"\nPlano de conta - {Financeiro_Conta.Plano_Conta.Nome}";

                printDefault(" - " + text + ": " + formatStringPrint(c.getTotalLinha.ToString("n"), num * width - (text.Length + 6), false) + planoConta);

            }
            height += 5;
        }

        /// <summary>
        /// Prints each receipt entry with word wrapping, the value right-aligned on the last row,
        /// and the plan-of-accounts row when the originating account exists.
        /// </summary>
        static void printDetalhamentoRecebimento(List<Financeiro_Caixa> caixa)
        {
            height += 5;
            foreach (Financeiro_Caixa c in caixa)
            {
                // Moves the "Cliente:" part onto its own line. The embedded newline is later split
                // into a separate row by printDefault.
                string str = c.Descricao.Replace("Cliente:", "\nCliente:");
                string text = $"* {c.Data:dd/MM HH:mm} {str}";
                string value = c.getTotalLinha.ToString("n");

                Entity.Financeiro_Conta Financeiro_Conta = Financeiro_ContaBLL.getFinanceiroContaByIdeOrigem(c.Ide);
                Financeiro_Conta.Plano_Conta.Nome = PlanoConta1BLL.getNomeByCodigo(Financeiro_Conta.Plano_Conta__Codigo);
                string planoConta = Financeiro_Conta.Ide.isEmpty() ? "" : $"\nPlano de conta - {Financeiro_Conta.Plano_Conta.Nome}";

                int num;
                // Word wrap: while the text is longer than width, the loop cuts at the last space
                // at or before index width. It cuts hard at width when there is no usable space,
                // and trims leading spaces from the rest. Example: width 20 and "* 05/03 14:20
                // Pagamento" (23 characters) cut at index 13. This prints "* 05/03 14:20" and
                // leaves "Pagamento".
                for (; text.Length > width; text = text.Substring(num).TrimStart(Array.Empty<char>()))
                {
                    num = text.LastIndexOf(' ', width);
                    if (num <= 0)
                        num = width;
                    printDefault(text.Substring(0, num));
                }

                // Gap between the last text fragment and the value, kept at least 1 space. A value
                // that does not fit therefore runs past the width instead of overlapping the text.
                int num2 = width - text.Length - value.Length;
                if (num2 < 1)
                    num2 = 1;
                printDefault(text + new string(' ', num2) + value + planoConta);
                printValoresFinanceiroCaixa(c);
            }
            height += 5;
        }

        #endregion

        #region Impressão NFCe/Cupom Fiscal

        /// <summary>
        /// Dispatches on the branch's NFCe_ModeloImpressao. MODELO1 uses the dedicated thermal
        /// layout below, and MODELO2 uses the generic ticket layout with the NFC model. Any other
        /// value throws before anything is printed, so the print date is not recorded in that case.
        /// </summary>
        public static void printNfce(Entity.Movimento selObj, bool printChaveAcesso = false)
        {
            #region Valida tela a ser chamadda

            if (Login.get.Filial.NFCe_ModeloImpressao.Equals(Filial.MODELO_IMPRESSAO_NFCE.MODELO1.toInt()))
                TicketBLL.printTermicaNfce(selObj, printChaveAcesso);
            else if (Login.get.Filial.NFCe_ModeloImpressao.Equals(Filial.MODELO_IMPRESSAO_NFCE.MODELO2.toInt()))
                TicketBLL.printTermica_Ticket(selObj, Impressoras.printNFCe, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_MODELO_NFC, true);
            else
                throw new Exception("É necessário informar o modelo de layout para impressão de NFCe.");

            #endregion

            Movimento_NFeBLL.setImpressaoData(selObj.Dados_NFe);
        }

        /// <summary>
        /// Dispatches on the branch's CFeModeloImpressao. TICKET uses the generic ticket layout,
        /// and every other value goes to CFeBLL.printTermicaCFe. The print date is recorded after
        /// either path returns.
        /// </summary>
        public static void printCfe(Entity.Movimento selObj, bool printChaveAcesso = false)
        {
            #region Valida tela a ser chamadda

            if (Login.get.Filial.CFeModeloImpressao.Equals(Filial.MODELO_IMPRESSAO_CFE.TICKET.toInt()))
                TicketBLL.printTermica_Ticket(selObj, Impressoras.printCfe, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_MODELO_CFE);
            else
                CFeBLL.printTermicaCFe(selObj);

            #endregion

            Movimento_NFeBLL.setImpressaoData(selObj.Dados_NFe);
        }

        /// <summary>
        /// Prints the NFC-e auxiliary document, either to the configured NFC-e printer or, with
        /// bypassPrint, to a PDF file. Returns the PDF path, or an empty string when printing to
        /// paper.
        /// </summary>
        public static string printTermicaNfce(Entity.Movimento selObj, bool printChaveAcesso = false, bool bypassPrint = false, string caminhoPdf = "")
        {
            PrintDocument pd = new PrintDocument();
            string caminho = string.Empty;
            // Resets the shared cursor, width and font size before the handler is attached. The
            // handler sets its own height and width again for each copy.
            height = 0;
            width = Entity.Impressoras.widthTicket;
            fontSize = 6;

            // PDF mode uses caminhoPdf when given, otherwise "nfce<Ide>.pdf" in the current
            // directory. It throws ExceptionFP if the PDF printer is not installed.
            if (bypassPrint)
            {
                var nomeArquivoPdf = "nfce" + selObj.Ide.ToString();
                if (caminhoPdf.isNotEmpty())
                    caminho = caminhoPdf;
                else
                    caminho = System.IO.Path.Combine(Environment.CurrentDirectory, nomeArquivoPdf + ".pdf");

                if (!Tool.validImpressoraInstalled("Microsoft Print to PDF"))
                    throw new ExceptionFP("Impressora não encontrada.");

                pd.PrinterSettings = new PrinterSettings()
                {
                    PrinterName = "Microsoft Print to PDF",
                    PrintToFile = true,
                    PrintFileName = caminho
                };
            }
            else
                pd.PrinterSettings.PrinterName = Impressoras.printNFCe;

            // Paper width is 290 hundredths of an inch. The PDF printer keeps its default page
            // height; a real printer gets a 90000 height so the whole receipt fits on the single
            // page the handler produces.
            pd.DefaultPageSettings.PaperSize = new PaperSize { Width = 290, Height = pd.PrinterSettings.PrinterName.Equals("Microsoft Print to PDF") ? pd.DefaultPageSettings.PaperSize.Height : 90000 };

            string fontName = "Courier New";
            #region Fonts
            // These fonts are shared by every copy and disposed only after the last Print call.
            System.Drawing.Font printFontTitulo1 = new System.Drawing.Font("Courier New", 6);
            System.Drawing.Font printFontTitulo2 = new System.Drawing.Font("Arial", 9, FontStyle.Bold);
            System.Drawing.Font printFontNormal = new System.Drawing.Font("Courier New", 6, System.Drawing.FontStyle.Bold);
            #endregion

            // Runs once per pd.Print() call. It repoints g and the margin fields at this page, so
            // the static helpers draw on it.
            pd.PrintPage += new PrintPageEventHandler
            (delegate (object sender1, PrintPageEventArgs e)
            {
                string text4 = string.Empty;

                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                #region Cabeçalho Nfe

                height = 10;
                // The line width in characters grows by 1.4 for the 6-point font. For example,
                // widthTicket 40 gives 56 characters.
                width = (int)(Entity.Impressoras.widthTicket * 1.4);

                printLogoDefault(true);
                int heightImagemLogo = 40;
                int pageBoundsHeight = alturaPagina == 0 & bypassPrint ? e.PageBounds.Size.Height - heightImagemLogo : alturaPagina - heightImagemLogo;

                #region Configuração das fontes

                height += 10;
                using (System.Drawing.Font fontNFCe = new System.Drawing.Font(fontName, 10))
                    printCenter("NFC-e", fontNFCe);
                printDefault("\n", FontStyle.Bold);
                printDefault(selObj.Filial.Razao, FontStyle.Bold);
                printDefault("CNPJ: " + selObj.Filial.CNPJ + "   IE: " + selObj.Filial.Inscricao_Estadual, FontStyle.Bold);
                printDefault(selObj.Filial.Endereco + ", " + selObj.Filial.Num + " - " + selObj.Filial.Cidade + " - " + selObj.Filial.UF, FontStyle.Bold);
                printDefault("Doc. Auxiliar da Nota Fiscal de Consumidor Eletrônica", FontStyle.Bold);

                #endregion
                #endregion
                // Stepping back 9 before printDash (which adds 2, draws, then adds 2) puts the
                // underscore row just under the previous text. With the following +8, the net
                // cursor move is +3.
                height -= 9;
                printDash(new string('_', width), false);
                height += 8;
                printDefault("Cod.          Descrição", FontStyle.Bold);
                printDefault("Qtd.Un.           V.Uni.        Desc.          V.Final", System.Drawing.FontStyle.Bold);
                height -= 9;
                printDash(new string('_', width), false);
                height += 8;

                #region Produtos

                // Uses the per-item NF-e list when the operation does not print grouped or when
                // any product is a kit that must be ungrouped. Otherwise it uses the grouped list.
                List<Entity.Movimento_Produto> lstMovProduto = (!selObj.Operacao.Imprime_Agrupado || selObj.ProdutosOnlyEntradaSaida.Any(i => i.Produto.DesagruparKitVenda)) ? selObj.ProdutosForNFe : selObj.ProdutosAgrupadosToPrint();

                foreach (Entity.Movimento_Produto ff in lstMovProduto)
                {
                    // Each item takes two rows. The first is the code (13 characters) and the name
                    // (40). The second holds quantity, unit, unit value, discount and final value
                    // in fixed columns. formatStringPrint cuts longer values, so a unit value
                    // formatted longer than 5 characters shows only its first 5.
                    printDefault(formatStringPrint(ff.Produto.getCodigo_PadraoFilial, 13, true) + " " + formatStringPrint(ff.Produto.getNomeNota, 40, true), System.Drawing.FontStyle.Bold);
                    printDefault(formatStringPrint(ff.getQtde_str, 7, false) + formatStringPrint(ff.Produto.Unidade.Codigo, 2, true) + "          " + formatStringPrint(ff.getValor_UnitToNFCe.ToString(ff.Produto.getMaskValor), 5, true) + "       " + formatStringPrint(ff.getValorDescontoTotal.ToString("n"), 5, false) + "   " + formatStringPrint(ff.Valor_Final.ToString("n"), 15, false), System.Drawing.FontStyle.Bold);
                }

                height -= 9;
                printDash(new string('_', width), false);
                height += 8;
                // Counts the rows printed, so a grouped list reports the grouped count. This and
                // the following totals and payment rows pad their values so that label plus value
                // fill 54 characters.
                printDefault("QTD. TOTAL DE ITENS " + formatStringPrint(lstMovProduto.Count.ToString(), 34, false), System.Drawing.FontStyle.Bold);
                printDefault("VALOR TOTAL R$ " + formatStringPrint(selObj.Total_Produtos.ToString("n"), 39, false), System.Drawing.FontStyle.Bold);

                if (selObj.getTotalDescontoAndPromocao > 0)
                    printDefault("VALOR DESCONTO R$ " + formatStringPrint(selObj.getTotalDescontoAndPromocao.ToString("n"), 36, false), System.Drawing.FontStyle.Bold);

                if (selObj.getValorFreteNfe.isGreaterThanZero())
                    printDefault("VALOR FRETE R$ " + formatStringPrint(selObj.getValorFreteNfe.ToString("n"), 39, false), System.Drawing.FontStyle.Bold);

                printDefault("VALOR FINAL R$ " + formatStringPrint(selObj.Total_Final.ToString("n"), 39, false), System.Drawing.FontStyle.Bold);
                printDefault("FORMA DE PAGAMENTO" + formatStringPrint("Valor pago R$", 36, false), System.Drawing.FontStyle.Bold);

                // Only payment types with a positive amount get a row.
                if (selObj.Recebido_Dinheiro > 0)
                    printDefault("Dinheiro" + formatStringPrint(selObj.Recebido_Dinheiro.ToString("n"), 46, false), System.Drawing.FontStyle.Bold);

                if (selObj.Recebido_Cheques > 0)
                    printDefault("Cheque" + formatStringPrint(selObj.Recebido_Cheques.ToString("n"), 48, false), System.Drawing.FontStyle.Bold);

                if (selObj.Recebido_Parcelamento > 0)
                    printDefault("Crediário" + formatStringPrint(selObj.Recebido_Parcelamento.ToString("n"), 42, false), System.Drawing.FontStyle.Bold);

                if (selObj.Recebido_CartaoCredito > 0)
                    printDefault("Cartão Crédito" + formatStringPrint(selObj.Recebido_CartaoCredito.ToString("n"), 40, false), System.Drawing.FontStyle.Bold);

                if (selObj.Recebido_CartaoDebito > 0)
                    printDefault("Cartão Débito" + formatStringPrint(selObj.Recebido_CartaoDebito.ToString("n"), 41, false), System.Drawing.FontStyle.Bold);

                if (selObj.RecebidoPix.isGreaterThanZero())
                    printDefault("Pix" + formatStringPrint(selObj.RecebidoPix.ToString("n"), 51, false), System.Drawing.FontStyle.Bold);

                if (selObj.Recebido_OutroPrintNFe > 0)
                    printDefault("Outros" + formatStringPrint(selObj.Recebido_OutroPrintNFe.ToString("n"), 48, false), System.Drawing.FontStyle.Bold);

                if (selObj.Recebido_Troco > 0)
                    printDefault("Troco" + formatStringPrint(selObj.Recebido_Troco.ToString("n"), 49, false), System.Drawing.FontStyle.Bold);


                // Without an approximate tax value, a fixed zero row is printed so the line always
                // appears.
                if (selObj.Valor_Aprox_Trib > 0)
                    printDefault("Trib Totais Incid. (Lei Fed. 12.741/2012): R$ " + formatStringPrint(selObj.Valor_Aprox_Trib.ToString("n"), 8, false), System.Drawing.FontStyle.Bold);
                else
                    printDefault("Trib Totais Incid. (Lei Fed. 12.741/2012): R$     0,00" , System.Drawing.FontStyle.Bold);

                height -= 9;
                printDash(new string('_', width), false);
                height += 8;
                #endregion
                #region Textos Fiscais


                // The observations block, with its title and closing rule, appears only when there
                // is text to show.
                if (selObj.Observacoes_Nota_Print.isNotEmpty())
                {
                    height += 10;
                    text4 = "OBSERVAÇÕES";
                    printCenter(text4, printFontTitulo2);
                    height += 5;
                    printDefault(selObj.Observacoes_Nota_Print);
                    height -= 9;
                    printDash(new string('_', width), false);
                    height += 10;
                }

                if (selObj.InformacoesFisco.isNotEmpty())
                    printDefault(selObj.InformacoesDoFiscoTicketNfc);

                printCenter("Consulte pela Chave de Acesso em: ", printFontNormal);
                // The query URL comes from the web-service table for the logged-in branch's UF and
                // NFC-e environment, not from selObj.Filial.
                printDefault(NfeWebServiceBLL.get(Login.get.Filial.UF, Login.get.Filial.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.ConsultaNFCe).URL, printFontNormal);
                printCenter(selObj.Dados_NFe.getChave_Acesso_Formatada, printFontNormal);

                if (selObj.Dados_NFe.xMsg.isNotEmpty())
                {
                    height += 10;
                    // xMsg holds several messages separated by '|', and each one is printed
                    // centered on its own row.
                    foreach (var msg in selObj.Dados_NFe.xMsg.Split('|'))
                    {
                        printCenter(msg, printFontNormal);
                    }
                }

                #endregion
                #region QrCode

                height += 15;

                #region QrCode com DevExpress

                // The QR text is encoded to bytes with Encoding.Default in byte compaction mode at
                // error level L. It is drawn as a square whose side is the branch's
                // NFCe_Tam_QrCode.
                string url_Qrcode = NfBLL.getURL_QRCode(selObj);

                BarCode qrCode = new BarCode();
                qrCode.Symbology = DevExpress.BarCodes.Symbology.QRCode;
                qrCode.CodeText = url_Qrcode;
                qrCode.BackColor = Color.White;
                qrCode.ForeColor = Color.Black;
                qrCode.RotationAngle = 0;
                qrCode.CodeBinaryData = System.Text.Encoding.Default.GetBytes(qrCode.CodeText);
                qrCode.Options.QRCode.CompactionMode = DevExpress.BarCodes.QRCodeCompactionMode.Byte;
                qrCode.Options.QRCode.ErrorLevel = QRCodeErrorLevel.L;
                qrCode.Options.QRCode.ShowCodeText = false;
                qrCode.DpiX = 72;
                qrCode.DpiY = 72;
                qrCode.Module = 2;
                qrCode.ImageWidth = selObj.Filial.NFCe_Tam_QrCode;
                qrCode.ImageHeight = selObj.Filial.NFCe_Tam_QrCode;
                System.Drawing.Image im = qrCode.BarCodeImage.ConvertToGdiPlusImage();

                // The QR width becomes the left column. Every printOnRightSide call below starts
                // its text to the right of it.
                int widthLeftItem = (int)qrCode.ImageWidth;
                e.Graphics.DrawImage(im, 10, height, qrCode.ImageWidth, qrCode.ImageHeight);
                im.Dispose();

                // Bottom edge of the QR image. It is used at the end of this block so that later
                // rows start below both the QR code and the side text.
                int heightImage = height + widthLeftItem;

                #endregion

                // Identified buyers get name and CPF or CNPJ (CPF when FisicaJuridica is "F"),
                // plus the address when the note requires it. Otherwise, a fixed
                // anonymous-consumer line is printed.
                if (selObj.nfeExigeDestinatario())
                {
                    string tipoClienteFornecedor = selObj.Cli_For.FisicaJuridica.Equals("F") ? "CPF:" : "CNPJ:";
                    printOnRightSide(selObj.Cli_For.Nome, printFontNormal, widthLeftItem);
                    printOnRightSide(tipoClienteFornecedor + " " + selObj.Cli_For.CNPJ, printFontNormal, widthLeftItem);

                    if (selObj.nfeExigeEndereco())
                        printOnRightSide(selObj.Cli_For.Endereco + ", " + selObj.Cli_For.Numero + " - " + selObj.Cli_For.Bairro + " - " + selObj.Cli_For.Cidade + " - " + selObj.Cli_For.UF, printFontNormal, widthLeftItem);

                }
                else
                    printOnRightSide("Consumidor não identificado", printFontNormal, widthLeftItem);

                height += 5;

                if(selObj.Sequencia > 0)
                    text4 = "Seq: " + selObj.Sequencia.ToString();
                else
                    text4 = string.Empty;

                // When there is no Sequencia, text4 is empty and only the date is printed.
                text4 = text4 + (selObj.Sequencia > 0 ? " - " : string.Empty) + selObj.Dados_NFe.getDataAutorizacaoForPrintNfce.ToString("dd/MM/yyyy HH:mm");

                printOnRightSide(text4, printFontNormal, widthLeftItem);
                printOnRightSide("Número: " + selObj.Dados_NFe.Numero_Nota.ToString() + " Série: " + selObj.Dados_NFe.Serie.ToString(), printFontNormal, widthLeftItem);

                if (selObj.Dados_NFe.Protocolo_Autorizacao.isNotEmpty())
                    printOnRightSide("P.Aut.: " + selObj.Dados_NFe.Protocolo_Autorizacao, printFontNormal, widthLeftItem);

                // Continues 10 units below whichever is lower, the side text or the QR code.
                // Example: height 250 and heightImage 280 give 290.
                height = (height > heightImage ? height : heightImage) + 10;

                #endregion

                // Status line: denied when the note is denied, contingency when there is no
                // authorization protocol, and normal emission otherwise.
                if (selObj.Dados_NFe.isDenegada())
                    printCenter("NOTA DENEGADA", printFontTitulo1);
                else if (selObj.Dados_NFe.Protocolo_Autorizacao.isEmpty())
                    printCenter("EMITIDA EM CONTINGÊNCIA", printFontTitulo1);
                else
                    printCenter("EMISSÃO NORMAL", printFontTitulo1);

                #region Código Barra
                // Optional barcodes of the access key, drawn only when requested and when the key
                // has at least 44 characters. The key is split into the first 22 characters and
                // the rest, and each half is drawn as a centered Code 128 image 30 high, followed
                // by 45 units of space.
                if (printChaveAcesso)
                    if (selObj.Dados_NFe.Chave_Acesso.Length > 43)
                    {
                        height += 10;
                        printDash(new String('=', width), false);

                        height += 20;
                        System.Drawing.Image img = Zen.Barcode.BarcodeDrawFactory.Code128WithChecksum.Draw(selObj.Dados_NFe.Chave_Acesso.Substring(0, 22), 30);
                        e.Graphics.DrawImage(img, e.MarginBounds.Left + e.MarginBounds.Width / 2 - img.Width / 2, height, img.Width, img.Height);
                        img.Dispose();
                        height += 45;

                        System.Drawing.Image img2 = Zen.Barcode.BarcodeDrawFactory.Code128WithChecksum.Draw(selObj.Dados_NFe.Chave_Acesso.Substring(22), 30);
                        e.Graphics.DrawImage(img2, e.MarginBounds.Left + e.MarginBounds.Width / 2 - img2.Width / 2, height, img2.Width, img2.Height);
                        img2.Dispose();
                        height += 45;

                        printCenter(selObj.Dados_NFe.getChave_Acesso_Formatada, printFontTitulo1);
                    }
                #endregion

                // The whole receipt is one page, which is why the paper height above is made so
                // large.
                e.HasMorePages = false;
            } );

            // The copy count comes from the PDV setting, or 1 when there is no PDV. Zero or
            // negative also means 1. Each Print call re-runs the handler from a fresh cursor.
            int qtdCopiasJaRetirados = Login.get.PDV?.QtdCopiasImpressaoNFCe ?? 1;
            for (int i = 0; i < (qtdCopiasJaRetirados.isLessThanEqualToZero() ? 1 : qtdCopiasJaRetirados); i++)
                pd.Print();
            printFontTitulo1.Dispose();
            printFontTitulo2.Dispose();
            printFontNormal.Dispose();

            return caminho;
        }

        /// <summary>
        /// Draws text beside the left item, starting 20 units to the right of it, in fixed-size
        /// chunks advancing 10 units per row. The chunk length is 55 - x/5: a 120-wide QR gives x =
        /// 140 and 27 characters per row. Because the loop runs while i &lt;= length, a value whose
        /// length is an exact multiple of the chunk size also draws a final empty chunk and
        /// advances height. This helper always draws on g, whatever Mode is.
        /// </summary>
        static void printOnRightSide(string value, Font printFont, int widthLeftItem)
        {
            int x = widthLeftItem + 20;
            int num = 55 - x / 5;
            for (int i = 0; i <= value.Length; i += num)
            {
                string text;
                if (value.Length < num)
                    text = value;
                else if (i + num < value.Length)
                    text = value.Substring(i, num);
                else if (i + num >= value.Length)
                    text = value.Substring(i, value.Length - i);
                else
                    text = value;

                g.DrawString(text, printFont, System.Drawing.Brushes.Black, x, height);
                height += 10;
            }
        }

        /// <summary>
        /// Draws a rule row. topMargin advances a full heightDefault first; otherwise the advance
        /// is only 2. In both cases 2 more are added after drawing. Outside IMPRESSAO mode, the row
        /// is queued in listLinhas instead of drawn.
        /// </summary>
        static void printDash(string value, bool topMargin = true)
        {
            if (topMargin)
                height += heightDefault;
            else
                height += 2;

            System.Drawing.Font printFontBold = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Bold);

            if (Mode.Equals(MODO.IMPRESSAO))
                g.DrawString(value, printFontBold, System.Drawing.Brushes.Black, recuoEsquerda, height);
            else
                listLinhas.Add(new Linha { Conteudo = value, Tipo = Linha.TIPO.TEXTO });
            printFontBold.Dispose();

            height += 2;
        }

        /// <summary>
        /// Prints two words on one row with a run of dashChar between them. Each word's space is
        /// capped at widthTicket/2 - 9 characters: with widthTicket 40 the cap is 11, so "Total"
        /// and "12,00" at width 40 give 5 spaces, 30 dashes and 5 spaces. The words are then
        /// printed 2 units below the dash row, with the first left-aligned in the cap and the
        /// second right-aligned in the rest of the width.
        /// </summary>
        static void printWordDashWord(string word1Value, char dashValue, string word2Value, bool topMargin = true)
        {
            if (topMargin)
                height += heightDefault;
            else
                height += 2;

            int widthLeftItem = Entity.Impressoras.widthTicket / 2 - 9;

            printDash(
                new string(' ', word1Value.Length > widthLeftItem ? widthLeftItem : word1Value.Length) +
                new string(dashValue, width - (word1Value.Length > widthLeftItem ? widthLeftItem : word1Value.Length) - (word2Value.Length > widthLeftItem ? widthLeftItem : word2Value.Length)) +
                new string(' ', word2Value.Length > widthLeftItem ? widthLeftItem : word2Value.Length));

            printDefault(formatStringPrint(word1Value, widthLeftItem, true) + formatStringPrint(word2Value, width - widthLeftItem, false), FontStyle.Bold);


            height += 2;
        }

        /// <summary>
        /// Overload that always draws on g, ignoring Mode. It advances fontSize + 2 before drawing
        /// and fontSize/4 after, using integer division, so size 6 adds 1.
        /// </summary>
        static void printDash(string value, int fontSize)
        {
            height += fontSize + 2;

            System.Drawing.Font printFontBold = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Bold);

            g.DrawString(value, printFontBold, System.Drawing.Brushes.Black, recuoEsquerda, height);
            printFontBold.Dispose();
            height += fontSize / 4;
        }

        /// <summary>
        /// Builds the font from a layout field's family description, size and style, then delegates
        /// to the main printDefault.
        /// </summary>
        static void printDefault(string value, LayoutImpressaoField field, float recuo = 1f) => printDefault(value, new System.Drawing.Font(((Entity.LayoutImpressaoField.FONT_FAMILY)field.FontFamily).toStringDescription(), field.FontSize, (System.Drawing.FontStyle)field.FontStyle), recuo);

        static void printDefault(string value, FontStyle fontStyle = FontStyle.Bold, float recuo = 1f) => printDefault(value, new System.Drawing.Font("Courier New", fontSize, fontStyle), recuo);

        /// <summary>
        /// Main text writer. Unless Mode is ENUMERATOR, the row step heightDefault is re-measured
        /// from this font. Later helpers that use heightDefault therefore follow the last font
        /// printed here.
        /// </summary>
        static void printDefault(string value, System.Drawing.Font printFont, float recuo = 1f)
        {
            if (!Mode.Equals(MODO.ENUMERATOR))
                heightDefault = (int)Math.Ceiling(g.MeasureString("###", printFont).Height);

            // Splits on CRLF, CR or LF, so embedded newlines in callers' strings become separate
            // rows.
            var lines = value.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();

            foreach (var line in lines)
            {
                var x = (float)width;
                // Cuts each line into width-character chunks. With width 56 and a 120-character
                // line, the chunks are 0-56, 56-112 and 112-120, and a 112-character line gives
                // exactly two. An empty line still emits one blank row because the loop condition
                // lets it in and the break ends it.
                for (int i = 0; i + 1 <= line.Length || line.isEmpty(); i += (int)x)
                {
                    string text = string.Empty;
                    if (line.Length < x)
                        text = line;
                    else if ((i + x) <= line.Length)
                        text = line.Substring(i, (int)x);
                    else if ((i + x) >= line.Length)
                        text = line.Substring(i, line.Length - i);
                    else
                        text = line;

                    if (Mode.Equals(MODO.IMPRESSAO))
                        g.DrawString(text, printFont, System.Drawing.Brushes.Black, recuoEsquerda, height);
                    else
                        listLinhas.Add(new Linha { Conteudo = text, Tipo = Linha.TIPO.TEXTO, Font = printFont });

                    height += heightDefault;

                    if (line.isEmpty())
                        break;
                }
            }
        }

        /// <summary>
        /// Regular Courier New chunked every max characters, advancing heightDefault before each
        /// row and always drawing on g. The loop runs while i &lt;= length, so an empty value or a
        /// length that is a multiple of max also draws an empty final chunk.
        /// </summary>
        static void printDefault(string value, int fontSize, int max)
        {
            int x = max;
            for (int i = 0; i <= value.Length; i += x)
            {
                height += heightDefault;
                System.Drawing.Font printFont = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Regular);

                string text = string.Empty;
                if (value.Length < x)
                    text = value;
                else if ((i + x) <= value.Length)
                    text = value.Substring(i, x);
                else if ((i + x) > value.Length)
                    text = value.Substring(i, value.Length - i);
                else
                    text = value;

                g.DrawString(text, printFont, System.Drawing.Brushes.Black, recuoEsquerda, height);
                printFont.Dispose();
            }
        }

        /// <summary>
        /// Same chunking as the overload above, but at width characters, advancing fontSize + 2 per
        /// row.
        /// </summary>
        static void printDefault(string value, int fontSize)
        {
            int x = width;
            for (int i = 0; i <= value.Length; i += x)
            {
                height += fontSize + 2;
                System.Drawing.Font printFont = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Regular);

                string text = string.Empty;
                if (value.Length < x)
                    text = value;
                else if ((i + x) <= value.Length)
                    text = value.Substring(i, x);
                else if ((i + x) > value.Length)
                    text = value.Substring(i, value.Length - i);
                else
                    text = value;

                g.DrawString(text, printFont, System.Drawing.Brushes.Black, recuoEsquerda, height);
                printFont.Dispose();
            }
        }

        static void printNewLine()
            => height += heightDefault;

        /// <summary>
        /// Returns exactly max characters, truncating or padding as needed: left-aligned pads on
        /// the right, otherwise on the left. ("12,50", 8, false) gives "   12,50", and "ABCDEFG"
        /// with 3 gives "ABC". A negative max becomes 1, and a max of 0 returns an empty string.
        /// </summary>
        static string formatStringPrint(string value, int max, bool alignLeft = true)
        {
            if (max < 0)
                max = 1;

            if (value.Length > max)
                return value.Substring(0, max);
            else
            {
                if (alignLeft)
                    return value.PadRight(max);
                else
                    return value.PadLeft(max);
            }
        }

        /// <summary>
        /// Centers text on the page margin midpoint, vertically centered on the cursor. It advances
        /// heightDefault once before the loop and once per chunk, so a one-chunk string moves
        /// height by 2 * heightDefault. The loop runs while i &lt;= length, so a length that is a
        /// multiple of width adds an empty chunk.
        /// </summary>
        static void printCenter(string value, System.Drawing.Font font)
        {
            height += heightDefault;

            var x = (float)width;
            for (int i = 0; i <= value.Length; i += (int)x)
            {
                height += heightDefault;

                string text = string.Empty;
                if (value.Length < x)
                    text = value;
                else if ((i + x) <= value.Length)
                    text = value.Substring(i, (int)x);
                else if ((i + x) > value.Length)
                    text = value.Substring(i, value.Length - i);
                else
                    text = value;

                using (StringFormat sf = new StringFormat())
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;

                    if (Mode.Equals(MODO.IMPRESSAO))
                        g.DrawString(text, font, System.Drawing.Brushes.Black, marginLeft + marginWidth / 2, height, sf);
                    else
                        listLinhas.Add(new Linha { Conteudo = text, Tipo = Linha.TIPO.TEXTO, Alinhamento = LayoutImpressaoField.ALINHAMENTO.CENTRAL, Font = font });
                }
            }
        }

        /// <summary>
        /// Centers the whole value without chunking and advances heightDefault only once.
        /// </summary>
        static void printCenter(string value, int fontSize)
        {
            height += heightDefault;

            System.Drawing.Font printFont = new System.Drawing.Font("Courier New", fontSize, System.Drawing.FontStyle.Regular);

            using (StringFormat sf = new StringFormat())
            {
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;

                if (Mode.Equals(MODO.IMPRESSAO))
                    g.DrawString(value, printFont, System.Drawing.Brushes.Black, marginLeft + marginWidth / 2, height, sf);
                else
                    listLinhas.Add(new Linha { Conteudo = value, Tipo = Linha.TIPO.TEXTO, Alinhamento = LayoutImpressaoField.ALINHAMENTO.CENTRAL, Font = printFont });

            }

        }

        /// <summary>
        /// Loads the layout's footer image from the store the first time it is needed and keeps it
        /// on the layout, so later calls skip the load.
        /// </summary>
        public static void printImgRodape()
        {
            if (layout.FotoRodape.Length == 0)
                layout.FotoRodape = LayoutImpressaoBLL.getImgRodape(layout.Ide);

            Image imgRodappe = layout.FotoRodape.toImage();

            // Images 1 pixel high or less are skipped. In ENUMERATOR mode, only a placeholder IMG
            // Linha is queued.
            if (imgRodappe != null && imgRodappe.Size.Height > 1)
            {
                if (Mode.Equals(MODO.ENUMERATOR))
                {
                    listLinhas.Add(new Linha { Tipo = Linha.TIPO.IMG });
                }
                else
                {
                    Image imgOriginal = imgRodappe;
                    // Draws a Bitmap copy and disposes the decoded original. The image is placed
                    // at x = 5, 15 units below the cursor, and height advances by the image height
                    // only.
                    imgRodappe = new Bitmap(imgOriginal);
                    imgOriginal.Dispose();
                    int recuo = 5;
                    g.DrawImage(imgRodappe, recuo, height + 15);
                    height += imgRodappe.Height;
                }
            }
            imgRodappe?.Dispose();
        }
        #endregion
    }
}
