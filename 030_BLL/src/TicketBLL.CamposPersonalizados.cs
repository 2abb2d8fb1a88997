/*
 * Renders the custom fields of a ticket layout for a movement: fiscal access key, emission type,
 * fisco message, QR codes, Code128 barcodes, installment slips, logos and credit/limit lines. Each
 * helper works in one of two modes held in shared static state. In ENUMERATOR mode a helper
 * appends a Linha to listLinhas instead of drawing. Otherwise it draws on the shared Graphics g
 * and advances the shared vertical cursor height. preImpressaoTicketMovimento loads the data that
 * the active layout fields need and clears the cached credit used; printTermica_Ticket_Continuo
 * then builds a PrintDocument whose PrintPage handler sets g, margins and line height before
 * calling the header, product, service and footer printers in order.
 */
using DevExpress.BarCodes;
using DevExpress.Drawing.Extensions;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Interfaces;
using Entity.Models.View;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Ink;
using Util.Extensions;
using Util.Exceptions;
using System.Net.NetworkInformation;
using BLL.NFe.XML;
using static Entity.LayoutImpressao;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        /// <summary>
        /// Prints the formatted access key, or the cancellation key when isCancelamento is set, as
        /// two centered lines: the first 29 characters, then 24 characters from index 30, so the
        /// character at index 29 is never printed. For the normal key, Substring needs at least 54
        /// characters. The cancellation key goes through formatMaxLenght instead, and both parts
        /// must be non-empty before anything prints.
        /// </summary>
        private static void printChaveAcessoFormatada(Movimento selObj, bool isCancelamento = false)
        {
            Font printFont3 = new Font("Courier New", 6F, FontStyle.Bold);
            if ((isCancelamento.Equals(false) && selObj.Dados_NFe.getChave_Acesso_Formatada.isNotEmpty()) || isCancelamento && selObj.Dados_NFe.getChave_Acesso_CancelamentoFormatada.isNotEmpty())
            {
                string str1 = (isCancelamento ? selObj.Dados_NFe.getChave_Acesso_CancelamentoFormatada.formatMaxLenght(0, 29) : selObj.Dados_NFe.getChave_Acesso_Formatada.Substring(0, 29));
                string str2 = (isCancelamento ? selObj.Dados_NFe.getChave_Acesso_CancelamentoFormatada.formatMaxLenght(30, 24) : selObj.Dados_NFe.getChave_Acesso_Formatada.Substring(30, 24));
                if (str1.isNotEmpty() && str2.isNotEmpty())
                {
                    TicketBLL.printCenter(str1, printFont3);
                    TicketBLL.printCenter(str2, printFont3);
                    TicketBLL.height += 10;
                }
            }
            if (Mode.Equals(MODO.IMPRESSAO)) printFont3.Dispose();
        }

        /// <summary>
        /// Only for NFC-e model notes that have an Ide: a missing authorization protocol marks the
        /// ticket as issued in contingency; otherwise it prints normal emission.
        /// </summary>
        private static void printTipoEmissaoNfce(Movimento selObj)
        {
            Font printFont3 = new Font("Courier New", 6F);
            if (selObj.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()) && selObj.Dados_NFe.Ide.isNotEmpty())
            {
                if (selObj.Dados_NFe.Protocolo_Autorizacao.isEmpty())
                    TicketBLL.printCenter("EMITIDA EM CONTINGÊNCIA", printFont3);
                else
                    TicketBLL.printCenter("EMISSÃO NORMAL", printFont3);
            }
            if (Mode.Equals(MODO.IMPRESSAO)) printFont3.Dispose();
        }

        /// <summary>The NF-e's message from the fisco (xMsg), one line per part, as the fixed NFC-e ticket prints it.</summary>
        private static void printMensagemFisco(Movimento selObj)
        {
            Font printFont = new Font("Courier New", 6, FontStyle.Bold);
            // Each '|'-separated part of xMsg goes on its own centered line, in the order it
            // appears.
            if (selObj.Dados_NFe.xMsg.isNotEmpty())
                foreach (var msg in selObj.Dados_NFe.xMsg.Split('|'))
                    TicketBLL.printCenter(msg, printFont);
            if (Mode.Equals(MODO.IMPRESSAO)) printFont.Dispose();
        }

        /// <summary>
        /// ENUMERATOR mode only records the URL as a QRCODE line. Otherwise it draws a square QR
        /// code of tamanhoQrCode points, centered between the margins. For example, marginLeft 10,
        /// marginWidth 270 and size 100 give x = 10 + 135 - 50 = 95. The cursor then moves down by
        /// size + 10. Nothing is drawn without a Graphics or with an empty URL.
        /// </summary>
        private static void printQrCode(string url, int tamanhoQrCode)
        {
            if (TicketBLL.Mode.Equals(TicketBLL.MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Conteudo = url, Tipo = Linha.TIPO.QRCODE });
            }
            else
            {
                if (TicketBLL.g == null || url.isEmpty()) return;

                BarCode barCode = new BarCode();
                barCode.Symbology = DevExpress.BarCodes.Symbology.QRCode;
                barCode.CodeText = url;
                barCode.BackColor = Color.White;
                barCode.ForeColor = Color.Black;
                barCode.RotationAngle = 0.0f;
                // The payload bytes come from the system default encoding, matching the Byte
                // compaction mode set below.
                barCode.CodeBinaryData = Encoding.Default.GetBytes(barCode.CodeText);
                barCode.Options.QRCode.CompactionMode = QRCodeCompactionMode.Byte;
                barCode.Options.QRCode.ErrorLevel = QRCodeErrorLevel.M;
                barCode.Options.QRCode.ShowCodeText = false;
                barCode.DpiX = 72f;
                barCode.DpiY = 72f;
                barCode.Module = 2;
                barCode.ImageWidth = (float)tamanhoQrCode;
                barCode.ImageHeight = (float)tamanhoQrCode;

                Image barcodeImage = barCode.BarCodeImage.ConvertToGdiPlusImage();

                g.DrawImage(barcodeImage, TicketBLL.marginLeft + (TicketBLL.marginWidth / 2) - barCode.ImageWidth / 2, TicketBLL.height, barCode.ImageWidth, barCode.ImageHeight);
                TicketBLL.height += (tamanhoQrCode + 10);
            }
        }

        /// <summary>
        /// Builds the same QR code but returns it as a Base64 PNG string instead of drawing it, so
        /// it does not need g. The image side is half of tamanhoQrCode, using integer division,
        /// while the cursor still advances by the full size + 10. For example, 121 gives a 60x60
        /// image and height += 131. In ENUMERATOR mode it records a QRCODE line and returns an
        /// empty string.
        /// </summary>
        private static string printQrCodeForDroid(string url, int tamanhoQrCode)
        {
            String imageQR = string.Empty;

            if (TicketBLL.Mode.Equals(TicketBLL.MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Conteudo = url, Tipo = Linha.TIPO.QRCODE });
                return string.Empty;
            }


            BarCode barCode = new BarCode();
            barCode.Symbology = DevExpress.BarCodes.Symbology.QRCode;
            barCode.CodeText = url;
            barCode.BackColor = Color.White;
            barCode.ForeColor = Color.Black;
            barCode.RotationAngle = 0.0f;
            barCode.CodeBinaryData = Encoding.Default.GetBytes(barCode.CodeText);
            barCode.Options.QRCode.CompactionMode = QRCodeCompactionMode.Byte;
            barCode.Options.QRCode.ErrorLevel = QRCodeErrorLevel.M;
            barCode.Options.QRCode.ShowCodeText = false;
            barCode.DpiX = 72f;
            barCode.DpiY = 72f;
            barCode.Module = 2;
            barCode.ImageWidth = (float)(tamanhoQrCode/2);
            barCode.ImageHeight =( float)(tamanhoQrCode /2);

            Image barcodeImage = barCode.BarCodeImage.ConvertToGdiPlusImage();
            TicketBLL.height += tamanhoQrCode + 10;
            using (var imageStream = new System.IO.MemoryStream())
            {
                barcodeImage.Save(imageStream, ImageFormat.Png);
                imageQR = System.Convert.ToBase64String(imageStream.ToArray());
            }

            return imageQR;
        }

        /// <summary>
        /// Lays out the NFC-e QR code at a fixed x of 10, with the consumer and note details
        /// printed beside it through printOnRightSide, using the QR size as the offset.
        /// altura_completa keeps the QR's bottom edge so the cursor can end below whichever column
        /// is taller.
        /// </summary>
        private static void printQrCodeNfceMaisInfos(Movimento selObj)
        {
            if (TicketBLL.Mode.Equals(TicketBLL.MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Tipo = Linha.TIPO.QRCODE_MAIS_INFOS });
                return;
            }

            if (TicketBLL.g == null) return;

            Font printFont = new Font("Courier New", 6f, FontStyle.Bold);
            String infosTicket = String.Empty;
            String url = NfBLL.getURL_QRCode(selObj);
            // The QR side length comes from the branch's NFC-e setting, not from a parameter.
            int tamanho = Login.get.Filial.NFCe_Tam_QrCode;

            BarCode barCode = new BarCode();
            barCode.Symbology = DevExpress.BarCodes.Symbology.QRCode;
            barCode.CodeText = url;
            barCode.BackColor = Color.White;
            barCode.ForeColor = Color.Black;
            barCode.RotationAngle = 0.0f;
            barCode.CodeBinaryData = Encoding.Default.GetBytes(barCode.CodeText);
            barCode.Options.QRCode.CompactionMode = QRCodeCompactionMode.Byte;
            barCode.Options.QRCode.ErrorLevel = QRCodeErrorLevel.M;
            barCode.Options.QRCode.ShowCodeText = false;
            barCode.DpiX = 72f;
            barCode.DpiY = 72f;
            barCode.Module = 2;
            barCode.ImageWidth = (float)tamanho;
            barCode.ImageHeight = (float)tamanho;

            Image barcodeImage = barCode.BarCodeImage.ConvertToGdiPlusImage();

            TicketBLL.g.DrawImage(barcodeImage, 10, (float)TicketBLL.height, tamanho, tamanho);
            int altura_completa = TicketBLL.height + tamanho;

            //DESTINATARIO
            if (selObj.nfeExigeDestinatario())
            {
                // "F" selects the CPF label and any other value selects CNPJ. The number printed
                // comes from the CNPJ field either way.
                String tipoDocumentoDestinatario = selObj.Cli_For.FisicaJuridica.Equals("F") ? "CPF:" : "CNPJ:";
                printOnRightSide(selObj.Cli_For.Nome, printFont, tamanho);
                printOnRightSide(tipoDocumentoDestinatario + " " + selObj.Cli_For.CNPJ, printFont, tamanho);
                if (selObj.nfeExigeEndereco()) printOnRightSide(selObj.Cli_For.Endereco + ", " + selObj.Cli_For.Numero + " - " + selObj.Cli_For.Bairro + " - " + selObj.Cli_For.Cidade + " - " + selObj.Cli_For.UF, printFont, tamanho);
            }
            else
                printOnRightSide("Consumidor não identificado", printFont, tamanho);

            TicketBLL.height += 5;
            if (selObj.Sequencia.isGreaterThanZero())
                infosTicket = "Seq: " + selObj.Sequencia.ToString();

            // With Sequencia 12 this gives "Seq: 12 - dd/MM/yyyy HH:mm"; without a positive
            // sequence, only the authorization date and time are printed.
            infosTicket = infosTicket + (selObj.Sequencia.isGreaterThanZero() ? " - " : string.Empty) + selObj.Dados_NFe.getDataAutorizacaoForPrintNfce.ToString("dd/MM/yyyy HH:mm");

            printOnRightSide(infosTicket, printFont, tamanho);
            printOnRightSide("Número: " + selObj.Dados_NFe.Numero_Nota.ToString() + " Série: " + selObj.Dados_NFe.Serie.ToString(), printFont, tamanho);

            if (selObj.Dados_NFe.Protocolo_Autorizacao.isNotEmpty())
                printOnRightSide("P.Aut.: " + selObj.Dados_NFe.Protocolo_Autorizacao, printFont, tamanho);

            // Example: height 200 and tamanho 100 give altura_completa 300. If the text ends at
            // 260, the cursor becomes 310; if it ends at 320, the cursor becomes 330.
            TicketBLL.height = (TicketBLL.height > altura_completa ? TicketBLL.height : altura_completa) + 10;
            printFont.Dispose();
        }
        /// <summary>
        /// Runs only when part of the sale was received by installments and some active financial
        /// entry uses type T or C. It prints a header and a barcode of the customer code. It then
        /// prints a slip for each active entry of Tipo "P" whose installment type is not "B",
        /// latest due date first.
        /// </summary>
        private static void printParcelasCodebar(LayoutImpressaoField field, Movimento selObj)
        {
            if (selObj.Recebido_Parcelamento > 0M && selObj.FinanceiroOnlyAtivos.Any(i =>
                i.Tipo_Parcelamento.Equals('T'.ToString()) || i.Tipo_Parcelamento.Equals('C'.ToString())))
            {
                Font printFont2 = new Font("Courier New", 6f);
                printDash(new string('.', width), true);
                string str = "*** DETALHAMENTO CARNÊ ***";
                printCenter(str, printFont2);
                printCodeBar(selObj.Cli_For.Codigo.ToString());
                printDash(new string('=', width), true);
                foreach (Movimento_Financeiro movimento_Financeiro in selObj.FinanceiroOnlyAtivos.OrderByDescending(x => x.Vencimento))
                {
                    if (movimento_Financeiro.Tipo.Equals('P'.ToString()) && !movimento_Financeiro.Tipo_Parcelamento.Equals('B'.ToString()))
                    {
                        // Loads the account for each installment from the server, one call per
                        // printed installment.
                        Financeiro_Conta financeiroConta =
                            Financeiro_ContaBLL.get(selObj.Ide, movimento_Financeiro.Linha, movimento_Financeiro.Tipo_Parcelamento);

                        String key = financeiroConta.getIdeCompress;

                        // Keys longer than 2 characters are split into two barcodes at Length/2;
                        // for example, 11 characters give 5 and 6. printCodeBar without text does
                        // not move the cursor past the image, so the fixed 65 steps reserve the
                        // barcode's space.
                        if (key.Length > 2)
                        {
                            var meio = key.Length / 2;
                            printCodeBar(key.Substring(0, meio), false);
                            height += 65;
                            printCodeBar(key.Substring(meio), false);
                        }

                        // This step runs whether or not the key was split, leaving room below the
                        // last barcode before the text lines.
                        height += 65;

                        printCenter(financeiroConta.getIdeCompress.ToString(), printFont2);
                        printCenter(financeiroConta.Ide.ToString(), printFont2);
                        string txtParcela = "PARC: " + financeiroConta.Parcela_Descricao + " - VENC: " +
                                            movimento_Financeiro.Vencimento.ToShortDateString() + " - VALOR: " +
                                            movimento_Financeiro.Valor.ToString("n");
                        printCenter(txtParcela, printFont2);
                        printDash(new string('=', width), true);
                    }
                }
                if (Mode.Equals(MODO.IMPRESSAO)) printFont2.Dispose();
            }
        }
        /// <summary>
        /// The barcode of the sequence (or Ide) is printed only when Sequencia is positive, while
        /// the Ide text is printed in every case.
        /// </summary>
        private static void printSequenciaCodebar(LayoutImpressaoField field, Movimento selObj)
        {
            Font printFont = new Font("Courier New", 6f);
            if (selObj.Sequencia > 0)
                printCodeBar(selObj.getSeqOrIde.ToString());
            printCenter(selObj.Ide.ToString(), printFont);
            if (Mode.Equals(MODO.IMPRESSAO)) printFont.Dispose();
        }
        private static void printIdCodebar(LayoutImpressaoField field, Movimento selObj)
        {
            // Ids of zero or less print nothing. preImpressaoTicketMovimento fills a zero Id when
            // the ID_CODEBAR field is active.
            if (selObj.Id <= 0) return;
            printCodeBar(selObj.getIdCompress.ToString());
        }
        private static void printPartnerLogo()
        {
            // The missing-logo check runs before the ENUMERATOR check, so without a usable logo no
            // PARTNER line is recorded either.
            Image imagePartner = PartnerBLL.getLogoForTicket();
            if (imagePartner == null || imagePartner.Size.Height <= 1) return;
            if (Mode.Equals(MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Tipo = Linha.TIPO.PARTNER });
                return;
            }
            // Scales the logo into an 80x80 copy and disposes the loaded image; the variable then
            // points to the copy.
            using (Image imageOriginal = imagePartner) imagePartner = new Bitmap(imageOriginal, new Size(80, 80));
            height += heightDefault;
            g.DrawImage(imagePartner, marginLeft + (marginWidth / 2) - (imagePartner.Width / 2), height);
            imagePartner.Dispose();
            // Moves past the 80-high image with 5 points of spacing.
            height += 85;
        }

        /// <summary>
        /// Loads an embedded application resource through the WPF pack URI, decoded at 79x69. It
        /// converts the result to a GDI image, draws it centered, then prints a fixed 12pt bold
        /// name under it.
        /// </summary>
        private static void printMelleTiaLogo()
        {
            if (Mode.Equals(MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Tipo = Linha.TIPO.SELVEDOR });
                return;
            }
      
            Font printFont = new Font("Courier New", 12f, FontStyle.Bold);

            var uri = new Uri("pack://application:,,,/Resources/img/icons/logo_vr.jpg");
            var imageBtn = new System.Windows.Media.Imaging.BitmapImage();
            imageBtn.BeginInit();
            imageBtn.UriSource = uri;
            imageBtn.DecodePixelHeight = 69;
            imageBtn.DecodePixelWidth = 79;
            imageBtn.EndInit();

            Image imageMelleTia = imageBtn.toBitmap();

            height += heightDefault + 5;
            g.DrawImage(imageMelleTia, marginLeft + (marginWidth / 2) - (imageMelleTia.Width / 2), height);
            // The cursor advances by the actual bitmap height, not a fixed value, plus a 15-point
            // gap before the name.
            height += imageMelleTia.Height + 15;

            String name = "vr tech";
            printCenter(name, printFont);
            printFont.Dispose();

            height += 20;
        }


        private static void printFilialLogo(int filialCodigo)
        {
            // Unlike the partner logo, ENUMERATOR mode records the line with the branch code even
            // when that branch has no logo.
            if (Mode.Equals(MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Tipo = Linha.TIPO.COMPANY_LOGO, Conteudo = filialCodigo.ToString() });
                return;
            }

            Image imageFilial = FilialBLL.getLogoForTicket(filialCodigo);
            // A missing image, or one 1 pixel high or less, skips the logo and leaves the cursor
            // unchanged.
            if (imageFilial == null || imageFilial.Size.Height <= 1) return;
            using (Image imageOriginal = imageFilial) imageFilial = new Bitmap(imageOriginal, new Size(80, 80));
            height += heightDefault;
            g.DrawImage(imageFilial, marginLeft + (marginWidth / 2) - (imageFilial.Width / 2), height);
            imageFilial.Dispose();
            height += 85;
        }
        private static void printDataImpressao(LayoutImpressaoField field)
        {
            // Uses the local clock at print time, so reprints show the reprint moment rather than
            // the movement date.
            printDefault(string.Format("{0:dd/MM/yyyy HH:mm:ss}", System.DateTime.Now), field, 1f);
        }
        private static void printCreditoCliente(LayoutImpressaoField field, Movimento selObj)
        {
            // Queries the server on every call; the value prefilled by preImpressaoTicketMovimento
            // into CreditoClienteSoValor is not read here.
            decimal totalCreditoServer = Financeiro_ContaBLL.getTotalCreditoServer(selObj.Cli_For, true);
            printDefault("Crédito + cashback disponível: R$" + totalCreditoServer.ToString("n2"), field, 1f);
        }
        private static void printSaldoDevedor(LayoutImpressaoField field, Cli_For cliente)
        {
            printDefault("Saldo devedor (sem juros): R$" + Financeiro_ContaBLL.getTotalDebitoServer(cliente, Financeiro_Conta.TIPO.TODOS.toStringDescription()).ToString("n2"), field, 1f);
        }
        private static void printCaixaMovIde(LayoutImpressaoField field, Guid caixaMovIde)
        {
            String mov = Financeiro_Caixa_MovBLL.get(caixaMovIde).getMov_CaixaOrIde;
            printDefault("Caixa Mov: " + mov, field, 1f);
        }
        private static void printValorIfGreaterThanZero(LayoutImpressaoField field, String tipoValor, decimal valor)
        {
            // Zero or negative values are skipped. The label is sized to its text plus the colon,
            // and the value fills the remaining width columns, so the row spans the ticket width.
            // For example, width 40 and "Troco" give a 6-column label and a 34-column value.
            if (valor.isGreaterThanZero())
                printDefault(formatStringPrint(tipoValor + ":", tipoValor.Length + 1, true) + formatStringPrint(valor.ToString("n2"), width - (tipoValor.Length + 1), false), field, 1f);
        }
        /// <summary>
        /// Queries the server only while the cached value is zero. preImpressaoTicketMovimento
        /// clears it, so the first limit field of a ticket fetches it and later fields reuse it. A
        /// server result of zero leads to another query on the next call.
        /// </summary>
        private static void fillCreditoUtilizadoFromServidor(Entity.Cli_For cliente)
        {
            if (limiteCreditoUtilizadoServidor.isZero())
                limiteCreditoUtilizadoServidor = Financeiro_ContaBLL.getTotalDebitoServer(cliente, "");
        }
        private static void printLimiteCreditoDisponivel(LayoutImpressaoField field, Entity.Cli_For cliente)
        {
            fillCreditoUtilizadoFromServidor(cliente);
            // Example: a limit of 1000 with 350 used prints 650.00.
            printDefault("Limite disponível: R$ " + (cliente.Limite_Credito - limiteCreditoUtilizadoServidor).ToString("n2"), field, 1f);
        }
        private static void printLimiteCreditoUtilizadoMaisVendaAtual(LayoutImpressaoField field, Movimento movimento)
        {
            fillCreditoUtilizadoFromServidor(movimento.Cli_For);
            // In bridge mode, and only for a completed movement, the cheque and installment
            // amounts of this sale are added to the server debt. For example, 300 on the server
            // plus 50 in cheques plus 100 in installments shows 450 used.
            decimal creditoUsadoNaVenda = Login.get.ModoBridge && movimento.isEfetivado() ? movimento.Recebido_Cheques + movimento.Recebido_Parcelamento : 0.0M;
            printDefault(formatStringPrint("Limite utilizado:  R$", width - 13, true) + formatStringPrint(DecimalExtensions.toStringFormat(limiteCreditoUtilizadoServidor + creditoUsadoNaVenda, 2), 12, false), field, 1f);
        }
        private static void printLimiteCreditoDisponivelMenosVendaAtual(LayoutImpressaoField field, Movimento movimento)
        {
            fillCreditoUtilizadoFromServidor(movimento.Cli_For);
            decimal creditoUsadoNaVenda = Login.get.ModoBridge && movimento.isEfetivado() ? movimento.Recebido_Cheques + movimento.Recebido_Parcelamento : 0.0M;
            // Same sum as the used-limit line, subtracted from the customer's limit: 1000 - 450
            // prints 550. The label takes width - 13 columns and the value 12.
            printDefault(formatStringPrint("Limite disponível: R$", width - 13, true) + formatStringPrint(DecimalExtensions.toStringFormat(movimento.Cli_For.Limite_Credito - (limiteCreditoUtilizadoServidor + creditoUsadoNaVenda), 2), 12, false), field, 1f);
        }

        /// <summary>
        /// In ENUMERATOR mode it records the value as a BARCODE_NUMERO line. Otherwise it draws an
        /// upper-cased Code128-with-checksum image 30 high, centered between the margins, after
        /// moving down one line height. The text, when shown, is printed 15 points lower. Without
        /// the text the cursor stays at the barcode's top, so callers must advance past it
        /// themselves.
        /// </summary>
        public static void printCodeBar(string valor, bool showTextCode = true)
        {
            if (TicketBLL.Mode.Equals(TicketBLL.MODO.ENUMERATOR))
            {
                listLinhas.Add(new Linha() { Conteudo = valor, Tipo = Linha.TIPO.BARCODE_NUMERO });
                return;
            }

            valor = valor.ToUpper();
            Font printFont = new Font("Courier New", (float)TicketBLL.fontSize);

            TicketBLL.height += TicketBLL.heightDefault;
            Zen.Barcode.Code128BarcodeDraw code128BarcodeDraw = Zen.Barcode.BarcodeDrawFactory.Code128WithChecksum;
            Image image = code128BarcodeDraw.Draw(valor, 30);
            g.DrawImage(image, TicketBLL.marginLeft + (TicketBLL.marginWidth / 2) - (image.Width / 2), TicketBLL.height);
            image.Dispose();
            if (showTextCode)
            {
                TicketBLL.height += 15;
                string text = valor.ToString();
                TicketBLL.printCenter(text, printFont);
            }
            printFont.Dispose();
        }
        private static void preImpressaoTicketMovimento(Movimento movimento, string printName)
        {
            // A layout without active fields stops printing here. A missing printer name is
            // accepted only when the pagination type is BOBINA.
            if (!layout.FieldsOnlyAtivo().Any()) throw new ExceptionFP("Selecione um layout de ticket!");
            if (printName.isEmpty() && !tipoTicket.Equals(LayoutImpressao.TIPO_PAGINACAO.BOBINA.toInt())) throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");

            // Each block below loads data only when an active layout field needs it, so tickets
            // without those fields cost no extra queries.
            if (layout.FieldsOnlyAtivo().Any(i => i.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.ID_CODEBAR.ToString())) && movimento.Id.isZero())
                movimento.Id = MovimentoBLL.getIdMovimento(movimento.Ide);

            if (layout.FieldsOnlyAtivo().Any(i => i.Nome.EndsWith(nameof(Movimento.CreditoClienteSoValor))) && movimento.CreditoClienteSoValor.isZero())
                movimento.CreditoClienteSoValor = Financeiro_ContaBLL.getTotalCreditoServer(movimento.Cli_For, true);

            if (layout.FieldsOnlyAtivo().Any(i => i.Nome.StartsWith(LayoutImpressaoField.MovimentoProdutoEncomendaFieldName)))
                MovimentoProdutoEncomendaBLL.fillMovimentoProdutoEncomenda(movimento);

            if (layout.FieldsOnlyAtivo().Any(i => i.Nome.StartsWith(LayoutImpressaoField.MovimentoProdutoEntregaFieldName)))
                MovimentoProdutoEntregaBLL.fillForPrintMovimentoProdutoEntrega(movimento);

            if (layout.FieldsOnlyAtivo().Any(i => i.Nome.EndsWith(nameof(Produto.EstoqueAtual__LocalizacaoFilial))))
            {
                List<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueAtualLocalizacaoForTicketViewModel> localizacoes =
                    Estoque_AtualBLL.listLocalizacaoProdutoPorFilialForTicket(movimento.Filial__Codigo, movimento.Produtos.GroupBy(i => i.Produto__Ide).Select(i => i.Key).ToList());
                // Locations are set only on stock-controlled products and only for entry or exit
                // movements; products with no match get a null location.
                foreach (Movimento_Produto movimentoProduto in movimento.Produtos.Where(i => i.Produto.Controlar_Estoque && (movimento.isEntrada() || movimento.isSaida())))
                    movimentoProduto.Produto.EstoqueAtual__LocalizacaoFilial = localizacoes.FirstOrDefault(i => i.Produto__Ide.Equals(movimentoProduto.Produto__Ide))?.Localizacao;
            }

            //Resgata tabela de preço do movimento se layout de impressão exigir
            if (layout.FieldsOnlyAtivo().Any(i => i.Nome.EndsWith(nameof(Movimento.Tabela_Preco)) || i.Nome.EndsWith(nameof(Movimento_Produto.Tabela_Preco__Nome))) && (movimento.TabelaPreco.Ide.isEmpty() || movimento.ProdutosOnlyEntradaSaida.All(i => i.Tabela_Preco__Ide.isEmpty())))
            {
                //Inicialmente tenta associar a tabela de preço a todos os produtos mais semelhantes possíveis
                var tabelasPreco = TabelaPrecoBLL.listTabelaPrecoByIdes(movimento.Produtos.Select(i => i.Tabela_Preco__Ide).Where(i => i.isNotEmpty()).Distinct().ToList());
                // The table of the first sold item decides the movement's price table.
                var primeiroItem = movimento.ProdutosOnlyEntradaSaida.FirstOrDefault();
                // If the first item's table is not among those loaded, the movement's own
                // Tabela_Preco is fetched instead, and it becomes the fallback for items without a
                // match.
                if (primeiroItem != null && tabelasPreco.Any(i => i.Ide.Equals(primeiroItem.Tabela_Preco__Ide)))
                    movimento.TabelaPreco = tabelasPreco.First(i => i.Ide.Equals(primeiroItem.Tabela_Preco__Ide));
                else
                    movimento.TabelaPreco = TabelaPrecoBLL.get(movimento.Tabela_Preco);

                //Procura uma tabela de preco mais correspondente ao produto.
                foreach (var mp in movimento.Produtos)
                {
                    // Each item keeps its own table, now with its name and data loaded.
                    mp.Tabela_Preco = tabelasPreco.FirstOrDefault(i => i.Ide.Equals(mp.Tabela_Preco__Ide)) ?? movimento.TabelaPreco;
                }
            }

            // Clears the cached used-credit amount so the first limit field of this ticket asks
            // the server again.
            limiteCreditoUtilizadoServidor = default;
        }

        /// <summary>
        /// Prints the whole ticket as one page of a 290-wide, 90000-high paper size, so a roll
        /// printer can take content of any length. Preview prints nothing. The establishment copy
        /// prints the PDV's configured copy count, with 1 when it is unset, zero or negative. Other
        /// ticket types print impressaoVia copies, and zero or fewer print none.
        /// </summary>
        public static void printTermica_Ticket_Continuo(Movimento selObj, string printName, bool isCancelamento = false, TIPO_IMPRESSAO_TICKET tipoImpressao = TIPO_IMPRESSAO_TICKET.VIA_ESTABELECIMENTO, bool visualizarImpressao = false, int impressaoVia = 1)
        {
            PrintDocument pd = new PrintDocument();

            preImpressaoTicketMovimento(selObj, printName);

            PaperSize ps = new PaperSize { Width = 290, Height = 90000 };
            pd.DefaultPageSettings.PaperSize = ps;
            pd.PrinterSettings.PrinterName = printName;

            Font printFontNormal = new Font("Courier New", TicketBLL.fontSize, FontStyle.Bold);

            // The handler runs again for each Print call and resets g, the margins, the MARGEM
            // indents (default 1) and the cursor, so every copy starts at the top with fresh
            // layout values.
            pd.PrintPage += new PrintPageEventHandler((sender1, e) =>
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;
                recuoEsquerda = layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.MARGEM_ESQUERDA.toInt()))?.Tamanho ?? 1;
                recuoDireita = layout.FieldsOnlyAtivo().FirstOrDefault(i => i.Grupo.Equals(LayoutImpressao.GRUPO.MARGEM_DIREITA.toInt()))?.Tamanho ?? 1;

                // One line height is the measured height of "###" in the normal bold font; it is
                // the step that logos and barcodes use.
                heightDefault = (Int32)Math.Ceiling(g.MeasureString("###", printFontNormal).Height);
                TicketBLL.height = TicketBLL.heightDefault;

                printImgCabecalho();
                printLogoDefault(false);
                printCabecalho(selObj, e);
                printTroca(selObj);

                // Products are printed before services, each sorted by orderField; the
                // cancellation flag and ticket type filter the product list.
                printProdutos(selObj.listProdutoAndServicoOrdenados(orderField, isCancelamento, tipoImpressao), selObj);
                printServicos(selObj.listServicoOrdenados(orderField, isCancelamento), selObj);
                printRodape(selObj, e);
                printImgRodape();
                // A single page is always reported, since the paper height already holds the full
                // ticket.
                e.HasMorePages = false;
            });

            if (visualizarImpressao)
            {
                openPrintPreview(pd);
            }
            else if (tipoImpressao.Equals(TIPO_IMPRESSAO_TICKET.VIA_ESTABELECIMENTO))
            {
                int qtdImpressaoViaEstabelecimento = (Login.get.PDV?.QtdCopiasImpressaoNFCe ?? 1);

                for (int i = 0; i < (qtdImpressaoViaEstabelecimento.isLessThanEqualToZero() ? 1 : qtdImpressaoViaEstabelecimento); i++)
                    pd.Print();
            }
            else
            {
                for (int i = 1; i <= impressaoVia; i++)
                    pd.Print();
            }
            printFontNormal.Dispose();
        }
    }
}
