/*
 * Prints tickets on printers through System.Drawing printing. printTicket and printTicketSorteio
 * pick a LayoutImpressao and copy the sizes of its active fields into shared static fields: width,
 * tipoTicket, margins, page size, sort order and font size. They then hand off to a paged or a
 * continuous print method that reads those fields. printTermicaSorteioContinuo draws everything on
 * one tall page inside its PrintPage handler. printTermicaSorteioPaginado first runs the section
 * printers in ENUMERATOR mode with a fresh listLinhas, then replays that list page by page, and
 * printCabecalhoRecebivel writes a receivable header from the layout's RECEBIVEIS_CABECALHO
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Util.Extensions;
using Entity;
using static Entity.LayoutImpressao;
using Util.Exceptions;
using Entity.Properties;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        /// <summary>
        /// Picks the layout for tipoImpressao, loads its sizes into the shared static fields,
        /// validates, stamps print data and prints paged or continuous. Outside the Droid branch, a
        /// layout with no active fields is reloaded by its Ide and written back to its owner, so
        /// later calls reuse it. An unknown type gets an empty LayoutImpressao. A layout with an
        /// empty Ide then throws ExceptionFP, except for FormaPagemento, where the call returns
        /// without printing. formaPagamento must be set for the FormaPagemento type.
        /// </summary>
        private static void printTicket(Movimento selObj, string printName, TIPO_IMPRESSAO_TICKET tipoImpressao,
            FormaPagamento formaPagamento = null, bool cancelamento = false, bool skipValidation = false,
            bool visualizarImpressao = false, bool impressaoDroid = false)
        {
            if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.Venda))
            {
                if (!selObj.Operacao.Layout_Ticket.FieldsOnlyAtivo().Any())
                    selObj.Operacao.Layout_Ticket = LayoutImpressaoBLL.get(selObj.Operacao.Layout_Ticket.Ide);
                layout = selObj.Operacao.Layout_Ticket;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.Nfce))
            {
                if (!Login.get.Filial.LayoutImpressaoNfce.FieldsOnlyAtivo().Any())
                    Login.get.Filial.LayoutImpressaoNfce = LayoutImpressaoBLL.get(Login.get.Filial.LayoutImpressaoNfce.Ide);
                layout = Login.get.Filial.LayoutImpressaoNfce;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.CFe))
            {
                if (!Login.get.Filial.LayoutImpressaoCfe.FieldsOnlyAtivo().Any())
                    Login.get.Filial.LayoutImpressaoCfe = LayoutImpressaoBLL.get(Login.get.Filial.LayoutImpressaoCfe.Ide);
                layout = Login.get.Filial.LayoutImpressaoCfe;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.OS))
            {
                if (!selObj.Operacao.Layout_Ticket_OS.FieldsOnlyAtivo().Any())
                    selObj.Operacao.Layout_Ticket_OS = LayoutImpressaoBLL.get(selObj.Operacao.Layout_Ticket_OS.Ide);
                layout = selObj.Operacao.Layout_Ticket_OS;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.FormaPagemento))
            {
                if (!formaPagamento.LayoutTicket.FieldsOnlyAtivo().Any())
                    formaPagamento.LayoutTicket = LayoutImpressaoBLL.get(formaPagamento.LayoutTicket.Ide);
                layout = formaPagamento.LayoutTicket;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.Cozinha))
            {
                // This branch and the kitchen cancellation branch reload by the operation's __Ide
                // key rather than by the Ide of the layout object, unlike the other branches.
                if (selObj.Operacao.LayoutTicketCozinha.FieldsOnlyAtivo().isEmpty())
                    selObj.Operacao.LayoutTicketCozinha = LayoutImpressaoBLL.get(selObj.Operacao.LayoutTicketCozinha__Ide);
                layout = selObj.Operacao.LayoutTicketCozinha;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.CozinhaCancelamento))
            {
                if (selObj.Operacao.LayoutTicketCozinhaCancelamento.FieldsOnlyAtivo().isEmpty())
                    selObj.Operacao.LayoutTicketCozinhaCancelamento = LayoutImpressaoBLL.get(selObj.Operacao.LayoutTicketCozinhaCancelamento__Ide);
                layout = selObj.Operacao.LayoutTicketCozinhaCancelamento;
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.Droid))
            {
                // With no POS layout set on the operation, the payment-method layout is used
                // first, then the sale layout. Each is reloaded only when its Fields list is
                // empty.
                if (selObj.Operacao.LayoutTicketPosDroid__Ide.isEmpty())
                {
                    if (formaPagamento != null)
                    {
                        if (formaPagamento.LayoutTicket.Fields.isEmpty())
                            formaPagamento.LayoutTicket = LayoutImpressaoBLL.get(formaPagamento.LayoutTicket.Ide);
                        layout = formaPagamento.LayoutTicket;
                    }
                    else
                    {
                        if (selObj.Operacao.Layout_Ticket.Fields.isEmpty())
                            selObj.Operacao.Layout_Ticket = LayoutImpressaoBLL.get(selObj.Operacao.Layout_Ticket.Ide);
                        layout = selObj.Operacao.Layout_Ticket;
                    }
                }
                else
                {
                    if (selObj.Operacao.LayoutTicketPosDroid.FieldsOnlyAtivo().isEmpty())
                        selObj.Operacao.LayoutTicketPosDroid = LayoutImpressaoBLL.get(selObj.Operacao.LayoutTicketPosDroid.Ide);
                    layout = selObj.Operacao.LayoutTicketPosDroid;
                }

            }
            else
                layout = new LayoutImpressao();


            // An empty Ide means no layout was chosen or found, so nothing below runs.
            if (!layout.Ide.isEmpty())
            {
                // Printer choice order: the layout's own Impressora wins over printName, and
                // Impressoras.printTicket is the last fallback when both are empty.
                if (layout.Impressora.isNotEmpty()) printName = layout.Impressora;
                if (string.IsNullOrEmpty(printName))
                    printName = Impressoras.printTicket;

                // Each size comes from the Tamanho of the first active field in the matching
                // GRUPO; a missing group falls back to whatever a new LayoutImpressaoField holds.
                // width is the characters per line.
                width = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(Entity.LayoutImpressao.GRUPO.CHARACTERES_LINHA.toInt())) 
                            ?? new LayoutImpressaoField()).Tamanho;
                // A print for the POS device always runs paged, whatever paging the layout
                // sets.
                tipoTicket = impressaoDroid ? TIPO_PAGINACAO.Paginado_Droid.toInt() : (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.TIPO.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                recuoEsquerda = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.MARGEM_ESQUERDA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                alturaPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.ALTURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                larguraPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.LARGURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                recuoDireita = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.MARGEM_DIREITA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                // OrdenacaoItens is stored as an int and cast straight to CAMPO_ORDENACAO.
                orderField = (CAMPO_ORDENACAO) layout.OrdenacaoItens;
                fontSize = 8;
                // Runs after every size and the printer name are set and before the print data is
                // stamped, so validation sees the final printer name.
                isValidForPrint(selObj, printName, skipValidation);

                // An NFC-e stamps its own NFCe record; every other type stamps the movement
                // itself.
                if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.Nfce))
                    Movimento_NFeBLL.setImpressaoData(selObj.NFCe);
                else
                    MovimentoBLL.setImpressaoData(selObj);

                // Only the two paged values go to the paged printer; any other tipoTicket,
                // including a missing TIPO field, prints continuous. The layout's Vias sets the
                // copy count.
                if (tipoTicket.Equals(TIPO_PAGINACAO.Paginado.toInt()) || tipoTicket.Equals(TIPO_PAGINACAO.Paginado_Droid.toInt()))
                    printTermica_Ticket_Paginado(selObj, printName, false, cancelamento, visualizarImpressao, tipoImpressao, layout.Vias);
                else
                    printTermica_Ticket_Continuo(selObj, printName, cancelamento, tipoImpressao, visualizarImpressao, layout.Vias);
            }
            else if (!tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.FormaPagemento))
                throw new ExceptionFP("Não foi possível identificar o layout de impressão.");
        }

        /// <summary>
        /// Same setup as printTicket for a raffle ticket, but the layout is always loaded fresh by
        /// layoutSorteioIde and the printer name starts empty. No validation or print-data stamping
        /// happens, and an empty layout is silently ignored.
        /// </summary>
        private static void printTicketSorteio(Movimento movimento, Sorteio sorteio, Guid layoutSorteioIde, int vias, bool visualizarImpressao = false)
        {
            var printName = string.Empty;
            layout = LayoutImpressaoBLL.get(layoutSorteioIde);
            if (!layout.Ide.isEmpty())
            {
                if (layout.Impressora.isNotEmpty()) printName = layout.Impressora;
                if (string.IsNullOrEmpty(printName))
                    printName = Impressoras.printTicket;

                width = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.CHARACTERES_LINHA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                tipoTicket = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.TIPO.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                recuoEsquerda = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.MARGEM_ESQUERDA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                alturaPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.ALTURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                larguraPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.LARGURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                recuoDireita = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.MARGEM_DIREITA.toInt())) ?? new LayoutImpressaoField()).Tamanho;
                orderField = (CAMPO_ORDENACAO)layout.OrdenacaoItens;
                fontSize = 8;

                // The paged path takes its copy count from layout.Vias, while the continuous path
                // uses the vias argument.
                if (tipoTicket.Equals(TIPO_PAGINACAO.Paginado.toInt()) || tipoTicket.Equals(TIPO_PAGINACAO.Paginado_Droid.toInt()))
                    printTermicaSorteioPaginado(movimento, sorteio, printName, visualizarImpressao, layout.Vias);
                else
                    printTermicaSorteioContinuo(movimento, sorteio, printName, visualizarImpressao, vias);
            }

        }

        /// <summary>
        /// Prints the raffle ticket as one tall page. The handler reads the shared static fields,
        /// so layout and fontSize must be set first, as printTicketSorteio does.
        /// </summary>
        public static void printTermicaSorteioContinuo(Movimento movimento, Sorteio sorteio, string printName, bool visualizarImpressao = false, int impressaoVia = 1)
        {
            #region Impressão Ticket 

            PrintDocument pd = new PrintDocument();
            // PaperSize is in hundredths of an inch: 290 is 2.9 in wide and 90000 is 900 in tall,
            // so a whole ticket fits on one page and HasMorePages can stay false.
            var custompaperSize = new PaperSize {Width = 290, Height = 90000};
            pd.DefaultPageSettings.PaperSize = custompaperSize;
            pd.PrinterSettings.PrinterName = printName;

            Font printFontNormal = new Font("Courier New", fontSize, FontStyle.Bold);
            pd.PrintPage += (sender1, e) =>
            {
                // g, marginWidth, marginLeft and height are shared static fields the section
                // printers draw with, so they are set before any section prints.
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;
                // Here a missing margin field gives 1, not the new-field default used in
                // printTicketSorteio.
                recuoEsquerda = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.MARGEM_ESQUERDA.toInt()))?.Tamanho ?? 1);
                recuoDireita = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(GRUPO.MARGEM_DIREITA.toInt()))?.Tamanho ?? 1);
                // One line's height is a measured "###" in the ticket font; height starts one line
                // down and the section printers advance it.
                heightDefault = (int)Math.Ceiling(g.MeasureString("###", printFontNormal).Height);
                height = heightDefault;

                printImgCabecalho();
                printLogoDefault();
                printCabecalho(movimento, e);
                printDadosSorteio(sorteio);
                printRodape(movimento, e);
                printImgRodape();
                e.HasMorePages = false;
            };

            // Preview shows the document once; otherwise Print runs once per copy, and each call
            // fires the handler again from the top.
            if (visualizarImpressao)
                openPrintPreview(pd);
            else
                for (var i = 1; i <= impressaoVia; i++)
                    pd.Print();
            // The font is disposed only after all copies, since every Print call uses it inside
            // the handler.
            printFontNormal.Dispose();

            #endregion
        }

        /// <summary>
        /// Prints the raffle ticket across pages of larguraPagina by alturaPagina. Returns the PDF
        /// path when bypassPrint is set, else an empty string.
        /// </summary>
        public static string printTermicaSorteioPaginado(Movimento selObj, Sorteio sorteio, string printName, bool visualizarImpressao = false, int impressaoVia = 1, bool bypassPrint = false)
        {
            try
            {
                #region Impressão Ticket 

                PrintDocument pd = new PrintDocument();
                string path = string.Empty;
                // With bypassPrint the output goes to ticket{Ide}.pdf in the current directory
                // through the PDF printer named here, and that path is returned.
                if (bypassPrint)
                {
                    string filename = $"ticket{selObj.Ide}";
                    path = Path.Combine(Environment.CurrentDirectory, filename + ".pdf");
                    pd.PrinterSettings = new PrinterSettings
                    {
                        PrinterName = "Microsoft Print to PDF",
                        PrintToFile = true,
                        PrintFileName = path,
                    };
                    printName = "Microsoft Print to PDF";
                }
                else pd.PrinterSettings.PrinterName = printName;
                pd.DefaultPageSettings.PaperSize = new PaperSize { Width = larguraPagina, Height = alturaPagina };

                // First pass: with Mode set to ENUMERATOR and a fresh listLinhas, the section
                // printers run with null in place of PrintPageEventArgs, since no page exists yet.
                Mode = MODO.ENUMERATOR;
                listLinhas = new List<Linha>();
                printImgCabecalho();
                printLogoDefault();
                printCabecalho(selObj, null);
                printDadosSorteio(sorteio);
                printRodape(selObj, null);
                printImgRodape();

                // A POS device print stops after the first pass and returns an empty string; the
                // finally block still resets Mode to IMPRESSAO, and listLinhas is left as built.
                if (tipoTicket.Equals(TIPO_PAGINACAO.Paginado_Droid.toInt()))
                    return string.Empty;

                Mode = MODO.IMPRESSAO;
                enuLinhas = null;
                // The enumerator is moved onto the first line before printing, because the handler
                // reads Current before it calls MoveNext.
                enuLinhas = listLinhas.GetEnumerator();
                enuLinhas.Reset();
                enuLinhas.MoveNext();
                Font printFontNormal = new Font("Courier New", fontSize, FontStyle.Bold);
                pd.PrintPage += (sender1, e) =>
                {
                    // hasMorePages starts true, so a page that stops at the height limit asks for
                    // another page with the current line still unprinted.
                    bool hasMorePages = true;
                    int heightQRCode = 40;
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    // Each page starts one line down from the top, with height reset to a measured
                    // line height.
                    height = heightDefault = (int)Math.Ceiling(g.MeasureString("###", printFontNormal).Height);


                    // 40 units are kept free at the bottom of each page. With no page height set,
                    // the page's own height is used. For example, a page height of 1100 leaves
                    // 1060 for lines.
                    var _heightPagina = alturaPagina.isZero() ? (e.PageBounds.Size.Height - heightQRCode) : (alturaPagina - heightQRCode);

                    do
                    {
                        // After the last line Current becomes null, so the next Print call for
                        // another copy starts again at the first line.
                        if (enuLinhas.Current == null)
                        {
                            enuLinhas.Reset();
                            enuLinhas.MoveNext();
                        }
                        var linha = enuLinhas.Current;
                        if (height > _heightPagina)
                            break;

                        // Each Linha.TIPO goes to its own drawing method: a native line is
                        // centered or not by Alinhamento, and Conteudo carries the text, code
                        // value or filial number.
                        if (linha.Tipo.Equals(Linha.TIPO.nativo) && linha.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.centralizado)) printCenter(linha.Conteudo, linha.Font);
                        else if (linha.Tipo.Equals(Linha.TIPO.nativo)) printDefault(linha.Conteudo, linha.Font);
                        else if (linha.Tipo.Equals(Linha.TIPO.logo)) printLogoDefault(true);
                        else if (linha.Tipo.Equals(Linha.TIPO.imgPartner)) printPartnerLogo();
                        else if (linha.Tipo.Equals(Linha.TIPO.imgFilial)) printFilialLogo(linha.Conteudo.toInt());
                        else if (linha.Tipo.Equals(Linha.TIPO.imgVr)) printMelleTiaLogo();
                        else if (linha.Tipo.Equals(Linha.TIPO.codeBar)) printCodeBar(linha.Conteudo, true);
                        else if (linha.Tipo.Equals(Linha.TIPO.imgCabecalho)) printImgCabecalho();
                        else if (linha.Tipo.Equals(Linha.TIPO.imgRodape)) printImgRodape();
                        else if (linha.Tipo.Equals(Linha.TIPO.qrCode)) printQrCode(linha.Conteudo, Login.get.Filial.NFCe_Tam_QrCode);
                        else if (linha.Tipo.Equals(Linha.TIPO.qrCodeNfceMaisInfos)) printQrCodeNfceMaisInfos(selObj);

                        // The loop ends only when the list runs out, and that result also ends the
                        // document.
                        hasMorePages = enuLinhas.MoveNext();
                    } while (hasMorePages);

                    e.HasMorePages = hasMorePages;
                };

                if (visualizarImpressao)
                    openPrintPreview(pd);
                else
                    for (var i = 1; i <= impressaoVia; i++)
                        pd.Print();
                printFontNormal.Dispose();

                return path;
                #endregion
            }
            catch
            {
                throw;
            }
            finally { Mode = MODO.IMPRESSAO; }

        }

        /// <summary>
        /// Prints the receivable header from the layout's active RECEBIVEIS_CABECALHO fields,
        /// sorted by Linha then Posicao. Fields named by a CUSTOM_FIELDS entry print themselves at
        /// once. Plain fields on one Linha are joined into linhaConcat and printed once, at the
        /// last plain field of that Linha, with that field's settings.
        /// </summary>
        static void printCabecalhoRecebivel(Financeiro_CaixaWrapper selObj)
        {
            var printLinhas = layout.FieldsOnlyAtivo()
                .Where(i => i.Grupo.Equals(GRUPO.RECEBIVEIS_CABECALHO.toInt()))
                .OrderBy(i => i.Linha)
                .ThenBy(i => i.Posicao).ToList();


            // linha holds the Linha of the text being built; a field with a higher Linha starts a
            // new text instead of appending.
            int linha = 0;
            string linhaConcat = string.Empty;
            foreach (var field in printLinhas)
            {
                if (field.Nome.Equals(CUSTOM_FIELDS.DATA_IMPRESSAO.ToString()))
                    printDataImpressao(field);
                else if (field.Nome.Equals(CUSTOM_FIELDS.MELLETIA_LOGO.ToString()))
                    printMelleTiaLogo();
                else if (field.Nome.Equals(CUSTOM_FIELDS.FILIAL_LOGO.ToString()))
                    printFilialLogo(selObj.Filial.Codigo);
                else if (field.Nome.Equals(CUSTOM_FIELDS.LIMITE_CREDITO_DISPONIVEL.ToString()))
                    printLimiteCreditoDisponivel(field, selObj.Cliente);
                else if (field.Nome.Equals(CUSTOM_FIELDS.SALDO_DEVEDOR.ToString()))
                    printSaldoDevedor(field, selObj.Cliente);
                else if (field.Nome.Equals(CUSTOM_FIELDS.CAIXA_MOV_IDE.ToString()))
                    printCaixaMovIde(field, selObj.Financeiro_Caixa.Caixa_MovIde);
                else if (field.Linha > linha)
                {
                    // Example: plain fields A (Linha 1, Posicao 1), B (Linha 1, Posicao 2) and C
                    // (Linha 2) give "A", then "AB", which prints at B, then "C", which prints at
                    // C.
                    linhaConcat = field.getTexto(selObj);
                    linha = field.Linha;
                } else
                    linhaConcat += field.getTexto(selObj);

                // Names of the special fields that print themselves; the list is rebuilt on each
                // pass of the loop.
                var teste2 = new List<string>()
                {
                    CUSTOM_FIELDS.DATA_IMPRESSAO.ToString(),
                    CUSTOM_FIELDS.MELLETIA_LOGO.ToString(),
                    CUSTOM_FIELDS.FILIAL_LOGO.ToString(),
                    CUSTOM_FIELDS.LIMITE_CREDITO_DISPONIVEL.ToString(),
                    CUSTOM_FIELDS.SALDO_DEVEDOR.ToString(),
                    CUSTOM_FIELDS.CAIXA_MOV_IDE.ToString()
                };
                // Prints only when no other plain field follows on the same Linha. Special fields
                // are skipped here, because they already printed themselves above.
                if (!printLinhas.Any(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide) && !teste2.Contains(i.Nome))
                        && !teste2.Any(i => i.Equals(field.Nome)))
                    printDefault(linhaConcat, field);
            }
        }
    }
}
