/*
 * Builds and prints tickets from a configured print layout. It covers sale tickets, tickets per
 * payment method, receivable receipts, and content for Android payment terminals. Entry points
 * first load a LayoutImpressao into static state: line width, paging type, margins, page size,
 * item ordering and font size. Validation and the rendering routines read that state afterwards.
 * The terminal path calls printTicket, copies the static listLinhas it fills, and converts those
 * lines into the format each terminal model expects. That is a PNG in base64 or a compact JSON
 * list. Because the state is static, each entry point's setup must run before the code that reads
 * it.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using static Entity.LayoutImpressaoField;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using Newtonsoft.Json;
using System.Windows.Forms;
using static Entity.Tela;
using Util;
using Util.Exceptions;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        #region VAR

        private static Graphics g;
        private static IEnumerator<Linha> enuLinhas;
        /// <summary>
        /// Item ordering for the ticket, cast from layout.OrdenacaoItens each time a layout is
        /// loaded.
        /// </summary>
        private static LayoutImpressao.CAMPO_ORDENACAO orderField;

        #region PROPRIEDADES DO LAYOUT DE IMPRESSAO
        /// <summary>
        /// Layout currently in use. generateTicketForPrint and printTicketRecebivel assign it, and
        /// isValidForPrint reads it when the target is not an Android terminal.
        /// </summary>
        private static LayoutImpressao layout;
        #endregion


        #endregion

        #region METODOS PUBLICOS
        /// <summary>
        /// Throws ExceptionFP on the first rule a print would break, and returns normally
        /// otherwise. An empty printName is accepted only when the session is a web service and the
        /// target is an Android terminal; if either is false, the printer is required. The
        /// permission checks run unless skipValidation is set. The layout checks read the static
        /// layout, width, fontSize and page values, so those must already have been loaded.
        /// </summary>
        public static void isValidForPrint(Movimento selObj,string printName,bool skipValidation, bool impressaoDroid = false)
        {
            if (printName.isEmpty() && (!Login.get.isWebService || !impressaoDroid)) throw new Util.Exceptions.ExceptionFP("Não existe impressora configurada para impressão de Ticket");

            if (!selObj.Operacao.Ticket)
                throw new ExceptionFP("Essa operação não permite a impressão de Ticket.");
            if (!skipValidation)
            {
                // Each MovimentoBLL check returns true when printing is blocked. The message then
                // carries the name of the missing permission screen.
                if (MovimentoBLL.validPermitePrimeiraImpressaoTicket(selObj))
                    throw new ExceptionFP($"{Tela.ImpressaoTicket.Nome}");

                if (MovimentoBLL.validPermiteImprimirTicketDeVendaNaoEfetivado(selObj))
                {
                    throw new ExceptionFP($"{ExigirEfetivacaoImpressaoTicketVenda.Nome}");
                }

                if (MovimentoBLL.validPermiteReimpressaoAndPrimeiraImpressaoTicket(selObj))
                    throw new ExceptionFP($"{NaoPermiteReimpressaoTicket.Nome}" + " ou " + $"{ImpressaoTicket.Nome}");
            }

            // Android output is plain text, so page geometry does not apply. Only desktop printing
            // checks the layout settings.
            if (!impressaoDroid)//nao valida, pq no android é somente string
            {
                if (layout.FieldsOnlyAtivo().isEmpty())
                    throw new ExceptionFP("Não foi possível carregar as configurações do Ticket");
                if (width.isZero())
                    throw new ExceptionFP("Largura da linha do Ticket não configurada.");
                if (fontSize.isZero())
                    throw new ExceptionFP("Tamanho da fonte do Ticket não configurado.");

                // Page height matters only for paginated tickets. A continuous ticket with zero
                // height passes, but page width is required for both types.
                if (tipoTicket.Equals(LayoutImpressao.TIPO_PAGINACAO.PAGINADO.toInt()) && alturaPagina.isZero())
                    throw new ExceptionFP("Altura da pagina é obrigatório para Ticket Paginado.");
                if (larguraPagina.isZero())
                    throw new ExceptionFP("Largura da pagina é obrigatório.");
            }
        }

        /// <summary>
        /// Loads layTicket into the static layout and onto the movement's operation, then renders a
        /// paginated ticket without a printer name. It returns the string
        /// printTermica_Ticket_Paginado produces. Unlike isValidForPrint, a zero page height is
        /// rejected here even for continuous layouts.
        /// </summary>
        public static string generateTicketForPrint(Movimento selObj,LayoutImpressao layTicket)
        {
            layout = selObj.Operacao.Layout_Ticket = layTicket;

            // Each setting is the Tamanho of the first active field in its group. When a group has
            // no active field, a fresh LayoutImpressaoField supplies Tamanho instead of failing on
            // null.
            width = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.CHARACTERES_LINHA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //LARGURA DA LINHA
            tipoTicket = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.TIPO.toInt())) ?? new LayoutImpressaoField()).Tamanho; //PAGINADO OU CONTINUO
            recuoEsquerda = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.MARGEM_ESQUERDA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //RECUO ESQUERDA MM
            alturaPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.ALTURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //ALTURA MM
            if (alturaPagina.isZero()) throw new ExceptionFP("Não permite altura zero.");
            larguraPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.LARGURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //LARGURA MM
            recuoDireita = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.MARGEM_DIREITA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //RECUO DIREITA MM
            orderField = (LayoutImpressao.CAMPO_ORDENACAO)layout.OrdenacaoItens;
            fontSize = 8; //TAMANHO DA FONTE

            return printTermica_Ticket_Paginado(selObj, "", true, false, false, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET, 1);
        }

        /// <summary>
        /// Validates with the Android flag set, so no printer name is needed, then runs printTicket
        /// to fill listLinhas. It copies the lines and hands them to the formatter for the terminal
        /// model. Stone returns JSON, Gertec/Sitef returns JSON, PagBank returns a base64 PNG, and
        /// any other model returns an empty string.
        /// </summary>
        public static string createContentTicketForImpressaoPosDroid(Movimento movimento, int modeloDroid, LayoutImpressao.TIPO_IMPRESSAO_TICKET tipoImpressao, FormaPagamento formaPagamento = null)
        {
            
            isValidForPrint(movimento, String.Empty, false, true);
            printTicket(movimento, String.Empty, tipoImpressao, formaPagamento, false, true, false, true);

            List<Linha> linhasTicket = listLinhas.ToList();

            if (modeloDroid.Equals(Entity.Enumerators.Tef.ModeloTef.StonePos.toInt()))
                return ticketStonePosDroid(linhasTicket, movimento);
            else if (modeloDroid.Equals(Entity.Enumerators.Tef.ModeloTef.Gertec_Sitef.toInt()))
                return ticketGertecSitefPosDroid(linhasTicket, movimento);
            else if (modeloDroid.Equals(Entity.Enumerators.Tef.ModeloTef.PagBank.toInt()))
                return ticketPagBankPosDroid(linhasTicket, movimento);
            else
                return string.Empty;
        }

        /// <summary>
        /// Renders the ticket as one image in two passes. The first pass measures every line to
        /// find the total height. The second pass draws onto a white bitmap of that height plus 10
        /// pixels.
        /// </summary>
        private static string ticketPagBankPosDroid(List<Linha> linhasTicket, Movimento movimento)
        {
            int larguraImagem = 400; // fixo
            int alturaTotal = 0;

            // Every text font is enlarged by this factor for both measuring and drawing, so the
            // heights match. For example, an 8pt line is measured and drawn at 14.4pt.
            float escalaAltura = 1.8f; //font geram textos mto juntos e cortando as linhas, então aumentei o tamanho da font em - X escala
            int alturaQrCode = 210; //fixo

            // Criar imagem temporária para medir
            using (var teste = new Bitmap(larguraImagem, 1))
            using (var gTeste = Graphics.FromImage(teste))
            {
                // Text lines are measured wrapped to the 400-pixel width, and each height is
                // rounded up. QR code lines add a fixed 210 pixels. Other line types add no
                // height.
                foreach (var linha in linhasTicket)
                {
                    if (linha.Tipo.Equals(Linha.TIPO.TEXTO))
                    {
                        // The Font is disposed per line, so each line pays for creating a font. No
                        // font outlives the loop.
                        using (var fonte = new Font(linha.Font.FontFamily, linha.Font.Size * escalaAltura, linha.Font.Style))
                        {
                            var size = gTeste.MeasureString(linha.Conteudo, fonte, larguraImagem);
                            alturaTotal += (int)System.Math.Ceiling(size.Height);
                        }
                    }
                    else if (linha.Tipo.Equals(Linha.TIPO.QRCODE) || linha.Tipo.Equals(Linha.TIPO.QRCODE_UNENCODED))
                    {
                        alturaTotal += alturaQrCode;
                    }
                }
            }

            // Criar imagem final
            var bmp = new Bitmap(larguraImagem, alturaTotal + 10);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);

                // Melhor rendering
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                float y = 0;

                foreach (var linha in linhasTicket)
                {
                    if (linha.Tipo.Equals(Linha.TIPO.TEXTO))
                    {
                        using (var fonte = new Font(linha.Font.FontFamily, linha.Font.Size * escalaAltura, linha.Font.Style))
                        {
                            // The default StringFormat alignment is near, so left-aligned lines
                            // need no branch. Only centre and right map to Center and Far.
                            var format = new StringFormat();

                            if (linha.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.CENTRO))
                                format.Alignment = StringAlignment.Center;
                            else if (linha.Alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.DIREITA))
                                format.Alignment = StringAlignment.Far;

                            // The 2000-pixel rectangle height leaves room for wrapped text. Width
                            // 400 matches the width used when measuring.
                            var rect = new RectangleF(0, y, larguraImagem, 2000);

                            g.DrawString(
                                linha.Conteudo,
                                fonte,
                                Brushes.Black,
                                rect,
                                format
                            );

                            // The line is measured again at the same width to move the cursor
                            // down. The drawing pass does not round this height up, while the
                            // first pass does, so the total stays within the bitmap's height.
                            var sizeTexto = g.MeasureString(
                                linha.Conteudo,
                                fonte,
                                larguraImagem
                            );

                            y += sizeTexto.Height;
                        }
                    }
                    else if (linha.Tipo.Equals(Linha.TIPO.QRCODE) ||
                             linha.Tipo.Equals(Linha.TIPO.QRCODE_UNENCODED))
                    {
                        string conteudo = linha.Conteudo;

                        // When the line has no content of its own, the QR text is built from the
                        // movement's NFC-e QR URL and the branch's configured QR size.
                        if (conteudo.isEmpty())
                            conteudo = printQrCodeForDroid(NFe.XML.NfBLL.getURL_QRCode(movimento), Login.get.Filial.NFCe_Tam_QrCode);
                    }
                }
            }

            using (var ms = new MemoryStream())
            {
                // Encoded as PNG and returned with a "BASE64:" prefix so the receiver can tell an
                // image payload from text.
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

                return "BASE64:" + Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Converts lines into Stone POS print fields and serialises them as compact JSON. When
        /// ImprimirQrCodeDroid is on, QR lines are filled from the NFC-e QR URL and held back. If
        /// there are several, only the last one is kept. One extra entry is always appended at the
        /// end: the held QR line, or a blank Linha when none was captured. With the flag off, QR
        /// lines stay in their original position.
        /// </summary>
        private static string ticketStonePosDroid(List<Linha> linhasTicket, Movimento movimento)
        {
            List<Entity.Stone.FieldsForImpressaoStonePos> fieldsImpressao = new();
            Linha linhaQrcode = new Linha();
            foreach (Linha linha in linhasTicket)
            {
                if ((linha.Tipo.Equals(Linha.TIPO.QRCODE) || linha.Tipo.Equals(Linha.TIPO.QRCODE_UNENCODED)) && Login.get.Gourmet.ImprimirQrCodeDroid)
                {
                    linha.Conteudo = printQrCodeForDroid(NFe.XML.NfBLL.getURL_QRCode(movimento), Login.get.Filial.NFCe_Tam_QrCode);
                    linhaQrcode = linha;
                }
                else
                    fieldsImpressao.Add(new Entity.Stone.FieldsForImpressaoStonePos(linha));

            }
            fieldsImpressao.Add(new Entity.Stone.FieldsForImpressaoStonePos(linhaQrcode));
            return JsonConvert.SerializeObject(fieldsImpressao, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Same flow as the Stone formatter, using Sitef field objects. It also rewrites line
        /// types: a captured QR line becomes IMAGEM and every other line is forced to TEXTO. The
        /// lines passed in are modified as they are read.
        /// </summary>
        private static string ticketGertecSitefPosDroid(List<Linha> linhasTicket, Movimento movimento)
        {
            List<Entity.PosDroid.Sitef.CamposForImpressaoTicketSitefPos> fieldsImpressao = new();
            Linha linhaQrcode = new Linha();
            foreach (Linha linha in linhasTicket)
            {
                if ((linha.Tipo.Equals(Linha.TIPO.QRCODE) || linha.Tipo.Equals(Linha.TIPO.QRCODE_UNENCODED)) && Login.get.Gourmet.ImprimirQrCodeDroid)
                {
                    linha.Conteudo = printQrCodeForDroid(NFe.XML.NfBLL.getURL_QRCode(movimento), Login.get.Filial.NFCe_Tam_QrCode);
                    linha.Tipo = Linha.TIPO.IMAGEM;
                    linhaQrcode = linha;
                }
                else
                {
                    linha.Tipo = Linha.TIPO.TEXTO;
                    fieldsImpressao.Add(new Entity.PosDroid.Sitef.CamposForImpressaoTicketSitefPos(linha));
                }
            }

            fieldsImpressao.Add(new Entity.PosDroid.Sitef.CamposForImpressaoTicketSitefPos(linhaQrcode));
            return JsonConvert.SerializeObject(fieldsImpressao, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Prints a sale ticket for each movement. Each one is reloaded by Ide with header data
        /// only, so the print uses stored data rather than the caller's objects. The given layout
        /// replaces the operation's layout only when the operation asks for a ticket layout and the
        /// layout has an Ide.
        /// </summary>
        public static void printTicketFromList(List<Movimento> listMovimentos, LayoutImpressao layImpressao, string printName = "",
            LayoutImpressao.TIPO_IMPRESSAO_TICKET tipoImpressao = LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET)
        {
            foreach (Movimento movimento in listMovimentos)
            {
                Movimento mov = MovimentoBLL.get(movimento.Ide, (int)Movimento.LerRateios.SOMENTE_CABECALHO); //apenas cabecalho
                if (mov.Operacao.Solicitar_Ticket && layImpressao.Ide.isNotEmpty())
                    mov.Operacao.Layout_Ticket = layImpressao;
                printTermica_Ticket(mov, printName, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET, false, false);
            }
        }
        
        /// <summary>
        /// Prints the main ticket only when the requested type has a configured layout. Then, for
        /// plain TICKET requests, it prints the payment-method tickets. Cozinha tickets are skipped
        /// when apenasTicketFormaPagamento is set, leaving only the payment-method tickets.
        /// </summary>
        public static void printTermica_Ticket(Movimento selObj, string printName = "",
            LayoutImpressao.TIPO_IMPRESSAO_TICKET tipoImpressao = LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET, bool skipValidation = false,
            bool visualizarImpressao = false, bool isDroid = false, bool apenasTicketFormaPagamento = false)
        {
            if ((tipoImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET) && selObj.Operacao.Layout_Ticket__Ide.isNotEmpty())
                || (tipoImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_NFCE) && Login.get.Filial.LayoutImpressaoNfce.Ide.isNotEmpty())
                || (tipoImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_CFE) && Login.get.Filial.LayoutImpressaoCfe.Ide.isNotEmpty())
                || (tipoImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.RESERVA_BANCADA) && selObj.Operacao.Layout_Ticket_OS.Ide.isNotEmpty())
                || (tipoImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_COZINHA) && selObj.Operacao.LayoutTicketCozinha__Ide.isNotEmpty() && !apenasTicketFormaPagamento))
            { //se for documentos fiscais, é obrigado possuir o layout de impressao Fiscal
                printTicket(selObj, printName, tipoImpressao, null, false, skipValidation, visualizarImpressao, false);
            }

            if (tipoImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET))
            {
                // One TICKET_PAGAMENTO per distinct payment-method layout among the active
                // financial entries. For example, two card entries sharing a layout plus one
                // voucher with another layout produce two extra tickets. The FormaPagamento of the
                // first entry in each group is used.
                List<FormaPagamento> formasPagamastoTicketVinculado = selObj.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.LayoutTicket__Ide.isNotEmpty()).GroupBy(i => i.Forma_Pagamento.LayoutTicket__Ide).Select(i => i.FirstOrDefault().Forma_Pagamento).ToList();
                foreach (FormaPagamento forma in formasPagamastoTicketVinculado)
                    printTicket(selObj, printName, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_PAGAMENTO, forma, false, skipValidation, visualizarImpressao, false);
            }
        }

        #endregion

        //-------------------------
        private static void preImpressaoTicketRecebivel()
        {
            // Clears the server-side credit-used value before each receivable print, so a value
            // from a previous receipt does not carry over.
            limiteCreditoUtilizadoServidor = 0;
        }
        //-------------------------
        public static void validForPrintQuitados(List<Financeiro_Conta> listContas)
        {
            // Throws when checkLancamentosNaoQuitados reports any unsettled account. The receipt
            // can only be printed for fully settled accounts.
            if (Financeiro_ContaBLL.checkLancamentosNaoQuitados(listContas))
                throw new Util.Exceptions.ExceptionFP("As contas precisam estar quitadas para a impressão de comprovante");
        }
        //-------------------------
        public static void printTicketRecebivel(Financeiro_Caixa caixa, List<Financeiro_Conta> listContas, Cli_For cliente, decimal troco = 0, int vias = 2, bool visualizarImpressao = false, LayoutImpressao layoutImpressao = null)
        {
            validForPrintQuitados(listContas);
            if (layoutImpressao == null)
            {
                // Reloads the branch's receivable layout from the store before using it. The
                // existing comment notes that header and totaliser settings would otherwise be
                // lost.
                Login.get.Filial.LayoutImpressaoRecebivel = LayoutImpressaoBLL.get(Login.get.Filial.LayoutImpressaoRecebivel.Ide); //do contrário perde seta de cabeçalho e totalizador
                layout = Login.get.Filial.LayoutImpressaoRecebivel;
            }
            else
            {
                // A layout passed in is also reloaded by its Ide, so only its Ide is taken from
                // the argument.
                layout = LayoutImpressaoBLL.get(layoutImpressao.Ide);
            }

            var newOb = new Financeiro_CaixaWrapper
            {
                Financeiro_Caixa = caixa,
                FinanceiroConta = listContas.OrderBy(i => i.Vencimento).ToList(),
                Cliente = cliente,
                Filial = Login.get.Filial,
                Troco = troco
            };

            preImpressaoTicketRecebivel();
            // The layout's own printer overrides the default ticket printer when set.
            string printName = Impressoras.printTicket;
            if (layout.Impressora.isNotEmpty())
                printName = layout.Impressora;

            // These checks throw plain Exception rather than ExceptionFP, unlike isValidForPrint.
            if (layout.Ide.isEmpty() || !layout.FieldsOnlyAtivo().Any())
                throw new Exception("Não foi possível identificar o layout de impressão.");
            if (printName.isEmpty()) throw new Exception("Não existe impressora configurada para impressão de Ticket");

            // Same settings load as in generateTicketForPrint, but a zero page height is not
            // rejected here.
            width = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.CHARACTERES_LINHA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //LARGURA DA LINHA
            tipoTicket = (layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.TIPO.toInt())) ?? new LayoutImpressaoField()).Tamanho; //PAGINADO OU CONTINUO
            recuoEsquerda = (layout.FieldsOnlyAtivo().FirstOrDefault(i=>i.Grupo.Equals(LayoutImpressao.GRUPO.MARGEM_ESQUERDA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //RECUO ESQUERDA MM
            alturaPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i=>i.Grupo.Equals(LayoutImpressao.GRUPO.ALTURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //ALTURA MM
            larguraPagina = (layout.FieldsOnlyAtivo().FirstOrDefault(i=>i.Grupo.Equals(LayoutImpressao.GRUPO.LARGURA_PAGINA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //LARGURA MM
            recuoDireita = (layout.FieldsOnlyAtivo().FirstOrDefault(i=>i.Grupo.Equals(LayoutImpressao.GRUPO.MARGEM_DIREITA.toInt())) ?? new LayoutImpressaoField()).Tamanho; //RECUO DIREITA MM
            orderField = (LayoutImpressao.CAMPO_ORDENACAO)layout.OrdenacaoItens;
            fontSize = 8; //TAMANHO DA FONTE
            for (int i = 1; i <= vias; i++)
            {
                // The paging type is chosen again on each pass. Only a CONTINUO value selects
                // continuous printing, and every other value prints paginated.
                if (tipoTicket.Equals(LayoutImpressao.TIPO_PAGINACAO.CONTINUO.toInt()))
                    printTicketRecebivelContinuo(newOb, printName, visualizarImpressao);
                else
                    printTicketRecebivelPaginado(newOb, printName, visualizarImpressao);
            }
        }
    }
}
