/*
 * Prints ticket-width reports and messages through System.Drawing printing: summary and detailed
 * delivery reports, a TEF totals report per cash register, kitchen messages, a TEF QR code, and
 * helpers for logos, the header image, lottery (sorteio) fields and cancellation reasons. Each
 * public print routine creates a PrintDocument, picks a printer and subscribes a PrintPage
 * handler. That handler copies the page Graphics and margin bounds into static fields, resets the
 * vertical cursor height, then calls helpers that draw at height and advance it. All of this state
 * is static, so every call shares one cursor, one graphics object and one Mode. In ENUMERATOR mode
 * the image helpers append Linha entries to listLinhas instead of drawing. printNfsePdf and
 * prepareAndPrintSorteio hand work to other routines: a saved PDF opened externally, and one
 * ticket per lottery.
 */
using Entity;
using Entity.Reports;
using System.Collections.Generic;
using System;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System.Linq;
using Util.Extensions;
using Util.Exceptions;
using Properties = Entity.Properties;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        /// <summary>
        /// Vertical drawing cursor in page units; each helper draws at this value and then
        /// increases it, so call order decides layout.
        /// </summary>
        private static int height = 0;
        private static int width = 0;
        /// <summary>
        /// Top offset used when a routine restarts drawing at the top of the page, such as the
        /// header image or the QR code.
        /// </summary>
        private static int heightDefault = 10;
        /// <summary>
        /// marginLeft and marginWidth come from the page MarginBounds and are used for centering.
        /// Example: left 10, width 270 and an 80-wide image give x = 10 + 135 - 40 = 105.
        /// </summary>
        private static int marginLeft = 0;
        private static int marginWidth = 0;
        private static int fontSize = 8;

        private static int widthToFontSize6 = 54;
        private static string footerPromocional = "VR TECH - https://selvedor.app";
        private static Font fontPromocional = new Font("Courier New", 8, FontStyle.Regular);
        private static List<Movimento_Produto> insumosRestantes = new List<Movimento_Produto>();
        static float recuoEsquerda = 1;
        static int line = 0;
        static bool add = false;
        /// <summary>
        /// In ENUMERATOR mode the image helpers record entries here instead of drawing.
        /// </summary>
        static List<Linha> listLinhas = new List<Linha>();
        static int tipoTicket = 0;
        static int alturaPagina = 0;
        static int larguraPagina = 0;
        static int recuoDireita = 0;
        /// <summary>
        /// Chooses between drawing on g and recording entries in listLinhas.
        /// </summary>
        static MODO Mode = MODO.IMPRESSAO;
        static decimal limiteCreditoUtilizadoServidor = 0;
        /// <summary>
        /// currentLine and texto hold the line being assembled by printDadosSorteio between loop
        /// iterations.
        /// </summary>
        static int currentLine = 0;
        static string texto = string.Empty;

        /// <summary>
        /// Joins the texts of the fields that share a layout line and prints each line once, when
        /// its last field is reached.
        /// </summary>
        public static void printDadosSorteio(Sorteio sorteio)
        {
            // Only active fields of the Sorteio group are used, ordered by line and then position,
            // so fields sharing a line are joined left to right before that line is printed.
            var fields = layout.FieldsOnlyAtivo()
                                .Where(i => i.Grupo.Equals((int)Entity.LayoutImpressao.GRUPO.Sorteio))
                                .OrderBy(i => i.Linha)
                                .ThenBy(i => i.Posicao)
                                .ToList();

            // Resets the accumulator so the first field with a line number above zero starts fresh
            // text.
            currentLine = 0;
            texto = string.Empty;

            if (fields.isEmpty())
                return;

            foreach (var field in fields)
            {
                // A higher line number starts a new text, replacing whatever the previous line
                // held.
                if (field.Linha > currentLine)
                {
                    texto = field.getTexto(sorteio);
                    currentLine = field.Linha;
                }
                else
                    texto += field.getTexto(sorteio);

                if (!fields.Exists(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && field.Ide.isNotEquals(i.Ide)))
                    printDefault(texto, field);
            }
        }

        /// <summary>
        /// Draws the layout header image at the top of the page and moves the cursor below it.
        /// </summary>
        public static void printImgCabecalho()
        {
            // The image bytes are loaded on first use and kept on layout, so later calls skip the
            // lookup.
            if (layout.FotoCabecalho.Length.isZero())
                layout.FotoCabecalho = LayoutImpressaoBLL.getImgCabecalho(layout.Ide);

            Image img = layout.FotoCabecalho.toImage();

            // Images one pixel tall or less are treated as having no header, so nothing is drawn
            // or recorded.
            if (img != null && img.Size.Height > 1)
            {
                if (Mode.Equals(MODO.ENUMERATOR))
                {
                    listLinhas.Add(new Linha
                    {
                        Tipo = Linha.TIPO.Img_Cabecalho,
                    });
                    return;
                }

                // The pixels are copied into a new Bitmap so that the decoded source image can be
                // disposed at once.
                Image imgOriginal = img;
                img = new Bitmap(imgOriginal);
                imgOriginal.Dispose();

                // The cursor is set back to heightDefault, so the header is always drawn at the
                // top, whatever was drawn before.
                height = heightDefault;
                g.DrawImage(img, recuoEsquerda, height);
                // The cursor moves past the image plus a 15-unit gap.
                height += img.Height + 15;
            }
            img?.Dispose();
        }

        /// <summary>
        /// Draws the branch logo, or a built-in logo with a text line when the branch has none.
        /// Nothing is drawn when printLogoVrSystem is false.
        /// </summary>
        public static void printLogoDefault(bool printLogoVrSystem = true)
        {
            Image imgLogo = FilialBLL.getLogoForTicket(Login.get.Filial.Codigo);

            if (imgLogo == null && printLogoVrSystem)
            {
                if (Mode.Equals(MODO.ENUMERATOR)) { listLinhas.Add(new Linha { Tipo = Linha.TIPO.Img_Logo }); return; }
                Font bold = new Font("Courier New", 12, FontStyle.Bold);

                imgLogo = Properties.Resource1.logo_vr;

                // Built-in branch: the cursor moves down by heightDefault + 5, the image is
                // centered, then the cursor moves by image height + 25. The caption is centered in
                // 12 pt bold, followed by a 20-unit gap.
                height += heightDefault + 5;
                g.DrawImage(imgLogo, marginLeft + marginWidth / 2 - imgLogo.Width / 2, height);
                height += imgLogo.Height + 25;
                string txt = "vr tech";
                printCenter(txt, bold);
                bold.Dispose();
                height += 20;
            }
            else if (imgLogo != null && imgLogo.Size.Height > 1 && printLogoVrSystem)
            {
                if (Mode.Equals(MODO.ENUMERATOR)) { listLinhas.Add(new Linha { Tipo = Linha.TIPO.Img_Logo }); return; }
                Image imgOriginal = imgLogo;
                // The branch logo is stretched to 80x80 whatever its proportions, so the later
                // 85-unit advance is the image height plus a 5-unit gap.
                imgLogo = new Bitmap(imgOriginal, new Size(80, 80));
                imgOriginal.Dispose();
                height += heightDefault;
                g.DrawImage(imgLogo, marginLeft + marginWidth / 2 - imgLogo.Width / 2, height);
                imgLogo.Dispose();

                height += 85;
            }
        }

        /// <summary>
        /// Prints one page with the branch header, the period, one row per delivery person with
        /// value, and the totals. Throws ExceptionFP when no ticket printer is configured.
        /// </summary>
        public static void printRelatorioEntregasResumido(List<Rel_Entregas_Resumido> lo, DateTime dtIni, DateTime dtFin)
        {
            PrintDocument document = new PrintDocument();
            string printer = Impressoras.printTicket;

            if (string.IsNullOrEmpty(printer))
                throw new Util.Exceptions.ExceptionFP("Não existe impressora configurada para impressão de Ticket");


            document.PrinterSettings.PrinterName = printer;
            Font fontTitulo = new Font("Courier New", 8, FontStyle.Bold);

            // The handler runs once per printed page; HasMorePages = false at the end limits the
            // report to a single page.
            document.PrintPage += new PrintPageEventHandler((sender1, e) =>
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                height = 10;

                width = Entity.Impressoras.widthTicket;
                // width counts characters, as the dot rules built from it show. The name column
                // gets width - 9 characters and the value column 9. Example: width 48 gives 39 +
                // 9.
                int largura = width - 9;

                printLogoDefault();
                printDefault(Login.get.Filial.Razao, FontStyle.Bold);
                printDefault(Login.get.Filial.Fantasia, FontStyle.Bold);
                printCenter("Relatório de Entregas - Resumido", fontTitulo);
                printNewLine();
                printDefault("Período:  " + dtIni.toStringDataHora(), FontStyle.Bold);
                printDefault("    até   " + dtFin.toStringDataHora(), FontStyle.Bold);
                printDefault("Emissão:  " + DateTime.Now.toStringDataHoraSimplificada(), FontStyle.Bold);
                printDash(new string('.', width));
                printNewLine();
                printDefault(formatStringPrint("Entregador", largura) + formatStringPrint("Valor", width - largura, false), FontStyle.Bold);
                printDash(new string('.', width));
                printNewLine();
                foreach (var item in lo)
                {
                    printDefault(formatStringPrint(item.Entregador.Apelido, largura) + formatStringPrint(item.Valor.ToString("n"), width - largura, false), FontStyle.Bold);
                }
                printDash(new string('.', width));
                printNewLine();
                // Both totals are computed over the whole list, so an empty list prints only the
                // header and two zero totals.
                printDefault(formatStringPrint("Qtde de entregas", largura) + formatStringPrint(lo.Sum(i => i.QtdeEntrega).ToString(), width - largura, false), FontStyle.Bold);
                printDefault(formatStringPrint("Valor total", largura) + formatStringPrint(lo.Sum(i => i.Valor).ToString("n"), width - largura, false), FontStyle.Bold);

                e.HasMorePages = false;
            });
            // fontTitulo is disposed only after Print returns, because the handler uses it while
            // pages are rendered.
            document.Print();
            fontTitulo.Dispose();
        }

        /// <summary>
        /// Prints TEF amounts grouped by cash register and movement, with debit, credit, Pix and
        /// total per TEF model, then a grand total and the footer.
        /// </summary>
        public static void printRelatorioTotalizadorTef(List<RelatorioTotalizadorTefViewModel> lo)
        {
            PrintDocument document = new PrintDocument();
            string printer = Impressoras.printTicket;

            if (printer.isEmpty())
                throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

            document.PrinterSettings.PrinterName = printer;
            Font fontTitulo = new Font("Courier New", 8, FontStyle.Bold);

            document.PrintPage += new PrintPageEventHandler((sender1, e) =>
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                height = 10;

                width = Entity.Impressoras.widthTicket;
                int largura = width - 9;

                printLogoDefault();
                printDefault(Login.get.Filial.getHeaderForTicket(), FontStyle.Bold);
                printCenter("** RELATÓRIO DE TOTALIZADOR DO TEF **", fontTitulo);
                printNewLine();
                printDefault("Emissão:  " + DateTime.Now.toStringDataHora(), FontStyle.Bold);

                // Rows are grouped by the combination of register code, name and movement, so one
                // register with two movements yields two blocks.
                var gruposCaixa = lo.GroupBy(x => new { x.CaixaCodigo, x.CaixaNome, x.MovCaixa });

                gruposCaixa = gruposCaixa.OrderBy(g => g.Key.CaixaCodigo).ThenBy(g => g.Key.MovCaixa);

                foreach (var grupo in gruposCaixa)
                {
                    printDash(new string('.', width));
                    printNewLine();

                    printDefault($"- Caixa: {grupo.Key.CaixaCodigo} - {grupo.Key.CaixaNome}", FontStyle.Bold);
                    printDefault($"- Mov:. {grupo.Key.MovCaixa}", FontStyle.Bold);
                    foreach (var item in grupo)
                    {
                        printDefault("  - " + item.ModeloTefDescricao, FontStyle.Bold);
                        printDefault("    - Débito:    " + item.ValorDebito.toCurrencyString(), FontStyle.Bold);
                        printDefault("    - Crédito:   " + item.ValorCredito.toCurrencyString(), FontStyle.Bold);
                        printDefault("    - Pix:       " + item.ValorPix.toCurrencyString(), FontStyle.Bold);
                        printDefault("    - TOTAL:     " + item.ValorTotal.toCurrencyString(), FontStyle.Bold);
                    }
                    printNewLine();
                }

                // The grand total sums ValorTotal over every row of every group. Enumerating the
                // query here runs the grouping again.
                printDefault("- TOTAL GERAL:     " + gruposCaixa.Sum(i => i.Sum(j => j.ValorTotal)).toCurrencyString(), FontStyle.Bold);
                printDash(new string('.', width));
                printNewLine();
                printCenter(footerPromocional, fontPromocional);

                e.HasMorePages = false;
            });
            document.Print();
            fontTitulo.Dispose();
        }

        /// <summary>
        /// Prints each delivery in detail, grouped by delivery person, with a subtotal per person
        /// and a grand total.
        /// </summary>
        public static void printRelatorioEntregasDetalhado(List<Rel_Entregas_Detalhado> lo, DateTime dtIni, DateTime dtFin)
        {
            PrintDocument document = new PrintDocument();
            string printer = Impressoras.printTicket;

            if (string.IsNullOrEmpty(printer))
                throw new Util.Exceptions.ExceptionFP("Não existe impressora configurada para impressão de Ticket");

            // PaperSize is given in hundredths of an inch: 2.9 inches wide and very tall, so a
            // long list fits on the single page the handler emits.
            var padSize = new PaperSize { Width = 290, Height = 90000 };
            document.DefaultPageSettings.PaperSize = padSize;

            document.PrinterSettings.PrinterName = printer;
            Font fontTitulo = new Font("Courier New", 8, FontStyle.Bold);

            document.PrintPage += new PrintPageEventHandler((sender1, e) =>
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                height = 10;

                width = Entity.Impressoras.widthTicket;
                int larguraSeq = width - 9;

                printLogoDefault();
                printDefault(Login.get.Filial.Razao, FontStyle.Bold);
                printDefault(Login.get.Filial.Fantasia, FontStyle.Bold);
                printCenter("Relatório de Entregas - Detalhado", fontTitulo);
                printDash(new string(' ', width), true);
                printDefault("Período:  " + dtIni.toStringDataHora() + " a " + dtFin.toStringDataHora(), FontStyle.Bold);
                printDefault("Emissão:  " + DateTime.Now.toStringDataHora(), FontStyle.Bold);
                printDash(new string('*', width));
                printNewLine();

                // printNome makes sure the delivery person heading is printed once at the start of
                // each run of rows.
                bool printNome = false;

                if (lo.Any())
                {
                    // Tracks the person whose subtotal is still pending; it starts with the first
                    // row.
                    Funcionario entregadorAtual = lo[0].Entregador;


                    foreach (var item in lo)
                    {
                        // A change of person code closes the previous run. imprimirTotal prints
                        // its subtotal and switches entregadorAtual to this row's person.
                        if (item.Entregador.Codigo != entregadorAtual.Codigo)
                        {
                            imprimirTotal(lo, item, ref entregadorAtual);
                            printNome = false;
                        }

                        if (!printNome)
                        {
                            printDefault("Entregador: " + item.Entregador.Apelido + " ", FontStyle.Bold);
                            printDash(new string(' ', width), true);
                            printNome = true;
                        }

                        printDefault("Data: " + item.Delivery.Data.ToString("dd/MM/yyyy") + " ", FontStyle.Bold);
                        printDefault($"Sequência: {item.Movimento.Sequencia} ", FontStyle.Bold);
                        printDefault("Cliente: " + item.Cliente.Nome + " ", FontStyle.Bold);
                        printDefault("Bairro: " + item.Cliente.Bairro + " ", FontStyle.Bold);
                        printDefault($"Valor: R${item.Movimento.Valor_Frete:n2} ", FontStyle.Bold);
                        printDash(new string(' ', width), true);

                        // After the last row the pending subtotal is printed, since no later row
                        // will trigger the change above.
                        if (item.Equals(lo.Last()))
                            imprimirTotal(lo, item, ref entregadorAtual);
                    }
                }

                // Printed even for an empty list, where the total is zero and no person blocks
                // appear.
                printDefault(formatStringPrint("Total geral", larguraSeq) +
                    formatStringPrint(lo.Sum(i => i.Movimento.Valor_Frete).ToString("n"), width - larguraSeq, false), FontStyle.Bold);

                e.HasMorePages = false;
            });
            document.Print();
            fontTitulo.Dispose();
        }

        /// <summary>
        /// The subtotal adds every row in lo with the current person's code, not only the current
        /// run, so rows are expected to arrive grouped by person. Example: rows A, A, B: at B the
        /// total of both A rows prints; at the last row B's total prints.
        /// </summary>
        private static void imprimirTotal(List<Rel_Entregas_Detalhado> lo, Rel_Entregas_Detalhado item, ref Funcionario entregadorAtual)
        {
            int cod = entregadorAtual.Codigo;
            decimal total = lo.Where(i => i.Entregador.Codigo.Equals(cod)).Sum(i => i.Movimento.Valor_Frete);
            printDefault($"Valor Total: R${total:n2} ", FontStyle.Bold);
            entregadorAtual = item.Entregador;
            printDash(new string('*', width));
            printNewLine();
        }

        /// <summary>
        /// Shows a maximized preview at 100% zoom. The multi-page layout buttons are removed from
        /// the dialog's second control, which is cast to the toolbar.
        /// </summary>
        private static void openPrintPreview(PrintDocument document)
        {
            PrintPreviewDialog ppd = new PrintPreviewDialog();
            ppd.BringToFront();
            ppd.WindowState = FormWindowState.Maximized;
            ppd.MinimumSize = new Size(1200, 800);
            ppd.Icon = Properties.Resource1.MibeVio;
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("separatorToolStripSeparator");
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("onepageToolStripButton");
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("twopagesToolStripButton");
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("threepagesToolStripButton");
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("fourpagesToolStripButton");
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("sixpagesToolStripButton");
            ((ToolStrip)ppd.Controls[1]).Items.RemoveByKey("separatorToolStripSeparator1");

            ppd.PrintPreviewControl.Zoom = 1;

            // Paper widths of 750 or more are widened to 840 before the document is attached.
            if (document.DefaultPageSettings.PaperSize.Width >= 750)
                document.DefaultPageSettings.PaperSize.Width = 840;

            ppd.Document = document;
            ppd.ShowDialog();
        }

        /// <summary>
        /// Prints a free-text message to the given printer, not the configured ticket printer. The
        /// heading names the area, or the printer when no area is given.
        /// </summary>
        public static void enviarPrintCozinha(string mensagem, string impressora, int numeroMesa, string area, string usuarioEnvio)
        {
            Font fontBold = new Font("Courier New", 8, FontStyle.Bold);

            PrintDocument document = new PrintDocument();
            var padSize = new PaperSize { Width = 290, Height = 90000 };
            document.DefaultPageSettings.PaperSize = padSize;
            document.PrinterSettings.PrinterName = impressora;

            document.PrintPage += new PrintPageEventHandler((sender1, e) =>
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                height = 10;
                width = Entity.Impressoras.widthTicket;

                printLogoDefault();
                printDefault(Login.get.Filial.getHeaderForTicket(), FontStyle.Bold);

                if (area.isNotEmpty())
                    printCenter("*** MENSAGEM PARA " + area.ToUpper() + " ***", fontBold);
                else
                    printCenter("*** MENSAGEM PARA " + impressora.ToUpper() + " ***", fontBold);

                printDash(new string('.', width));
                printNewLine();

                printDefault("Data: " + DateTime.Now.toStringDateTimeOrEmpty(), FontStyle.Bold);
                // Without a sender name, the logged-in user's name is printed.
                printDefault("De: " + (usuarioEnvio.isEmpty() ? Entity.Login.get.User.Nome : usuarioEnvio), FontStyle.Bold);
                // The table line appears only for a non-zero table number.
                if (numeroMesa.isNotZero())
                    printDefault($"Mesa: {numeroMesa}", FontStyle.Bold);
                printDash(new string('.', width));
                printNewLine();

                // Wraps the message on spaces into lines of about width characters. Example: width
                // 10 and words "abc defgh ij" give " abc defgh", then "ij" on a new line: the
                // budget falls from 10 to 6 to 0, and "ij" then needs 3.
                string line = string.Empty;
                string[] slipValue = mensagem.Split(' ');
                int columnsLeft = width - line.Length;

                foreach (string value in slipValue)
                {
                    value.TrimStart();

                    // Counts the characters after the last line feed; when they exceed width, the
                    // budget is reset to a full width.
                    if (line.Length - line.LastIndexOf('\n') - 1 > width)
                        columnsLeft = width;

                    // A word containing a line break is appended after a space.
                    // The column budget is then reset to width - 4.
                    if (value.Contains("\n") || value.Contains("\r"))
                    {
                        line += " " + value;
                        columnsLeft = width - 4;
                    }
                    else if (columnsLeft < value.Length + 1)
                    {
                        // The word starts a new line without a leading space, so only its own
                        // length is taken from the budget.
                        line = line + Environment.NewLine + value;
                        columnsLeft = width - value.Length;
                    }
                    else
                    {
                        line = line + " " + value;
                        // The word length and the space joined before it are subtracted.
                        columnsLeft -= value.Length + 1;
                    }
                }

                // The whole wrapped text is printed with one call, so its embedded line breaks
                // decide the final lines.
                printDefault(line, FontStyle.Bold);
            });
            document.Print();
            fontBold.Dispose();
        }

        /// <summary>
        /// Prints nothing for items that are not cancelled. Otherwise it prints the reason name, or
        /// "Não informado" when no reason Ide is set, and then the free-text note if there is one.
        /// </summary>
        private static void printCancelamentoItemIfExists(Movimento_Produto item, int fontSize)
        {
            if (item.isNotCancelado()) return;

            printDefault("Motivo: " + (item.MotivoCancelamento__Ide.isEmpty() ? "Não informado" : MotivoCancelamentoBLL.get(item.MotivoCancelamento__Ide).Nome), fontSize);
            if (item.MotivoCancelamento.isNotEmpty())
                printDefault("Obs cancel.: " + item.MotivoCancelamento, fontSize);
        }

        /// <summary>
        /// Prints the reason name looked up by Ide, or "Não informado" when the movement has none.
        /// </summary>
        private static void printMotivoDesefetivacaoMovimento(Movimento movimento)
        {
            printDefault("Motivo:       " + (movimento.MotivoCancelamento__Ide.isEmpty() ?
               "Não informado" : MotivoCancelamentoBLL.get(movimento.MotivoCancelamento__Ide).Nome), FontStyle.Bold);
        }

        /// <summary>
        /// Lists the non-cancelled products only when the movement's Sequencia is zero. The second
        /// row pads width - 21 characters, then 6 for quantity and 14 for total. Example: width 48
        /// gives 27 + 6 + 14 = 47 characters.
        /// </summary>
        private static void printDesefetivacaoItensMovimentoIfSequenciaIsZero(Movimento selMov, Font font)
        {
            if (selMov.Sequencia.isNotZero()) return;


            printCenter("*** PRODUTOS ***", font);
            printDash(new string('.', width));
            printNewLine();
            printDefault(formatStringPrint("CÓDIGO", 13) + formatStringPrint("DESCRICAO", 10), FontStyle.Bold);
            printDefault(formatStringPrint(" ", width - 21) + formatStringPrint("QTDE", 6, false) + formatStringPrint("P.FINAL", 14, false), FontStyle.Bold);
            printNewLine();

            foreach (Entity.Movimento_Produto vendaItem in selMov.ProdutosNaoCancelados)
            {
                printDefault(formatStringPrint(vendaItem.Produto.getCodigo_PadraoFilial, 13) + vendaItem.Produto.getNome, FontStyle.Bold);
                printDefault(formatStringPrint(string.Empty, width - 21) + formatStringPrint(vendaItem.Qtde.ToString(vendaItem.Produto.getMaskQtde), 6, false) + formatStringPrint(vendaItem.getStrValor_Total, 14, false), FontStyle.Bold);
            }

            printDash(new string('.', width));
            printNewLine();
        }

        /// <summary>
        /// Prints the given image centered at 150x150 on the ticket printer, followed by a dotted
        /// line. fontSize is reset to 8 first, since the helpers share that static value.
        /// </summary>
        public static void printTefQrCode(Image conteudoQrCode)
        {
            string printer = Impressoras.printTicket;

            PrintDocument document = new PrintDocument();
            var padSize = new PaperSize { Width = 290, Height = 90000 };
            document.DefaultPageSettings.PaperSize = padSize;
            document.PrinterSettings.PrinterName = printer;
            fontSize = 8;

            document.PrintPage += new PrintPageEventHandler((sender1, e) =>
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;

                height = heightDefault;

                // x = marginLeft + marginWidth / 2 - 75 centers the 150-unit-wide image.
                g.DrawImage(conteudoQrCode, marginLeft + marginWidth / 2 - 75, height, 150, 150);
                height += 150;

                printNewLine();
                printDash(new string('.', width), true);
            });
            document.Print();
        }

        /// <summary>
        /// Writes the PDF stream from its current position to a temp file named after the NF-e
        /// access key, replacing any file of that name, and then opens it.
        /// </summary>
        public static void printNfsePdf(System.IO.Stream pdfStream, Movimento movimento)
        {
            try
            {
                var caminhoArquivo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), movimento.Dados_NFe.Chave_Acesso + ".pdf");

                using (var fileStream = System.IO.File.Create(caminhoArquivo))
                {
                    pdfStream.CopyTo(fileStream);
                }

                Util.CustomClasses.AbrirNavegador.padrao(caminhoArquivo);
            }
            finally
            {
                // The splash screen is hidden whether saving and opening succeed or throw.
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Prints one lottery ticket for each active sorteio in which the movement has coupons.
        /// When previewing, a single model sorteio is used instead.
        /// </summary>
        public static void prepareAndPrintSorteio(Movimento selObject, Guid layoutSorteioIde, bool visualizarImpressao = false)
        {
            List<Entity.Sorteio> listSorteio;

            if (!visualizarImpressao)
                listSorteio = SorteioBLL.listSorteioAtivo();
            else
            {
                listSorteio = new List<Sorteio>();
                listSorteio.Add(Entity.Sorteio.createModeloSorteio());
            }

            List<Sorteio> listOficialSorteioDoDia = listSorteio;

            if (listOficialSorteioDoDia.isEmpty())
                return;

            foreach (var oficialSorteioDoDia in listOficialSorteioDoDia)
            {
                int qtdeCupom = MovimentoSorteioBLL.getCuponsByMovimento(selObject.Ide, oficialSorteioDoDia.Ide);

                // Sorteios with zero coupons are skipped, except when previewing, so the model
                // ticket always prints.
                if (qtdeCupom.isZero() && !visualizarImpressao) continue;

                printTicketSorteio(selObject, oficialSorteioDoDia, layoutSorteioIde, qtdeCupom, visualizarImpressao);
            }
        }
    }
}
