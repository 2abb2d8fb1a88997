/*
 * Shows a fiscal document held in a Movimento in a print preview. Each constructor stores the
 * movement and then runs either the NF-e path or the correction-letter path, and each path creates
 * a report and assigns it to DocumentPreview. The NF-e path picks the report by document kind
 * (NF-e, MDF-e or NFS-e). For NF-e it also goes by cancellation state and configured layout, and
 * it may remove or rewire ribbon commands before the window shows. NFS-e printing goes through a
 * PDF export printed at a fixed scale. A separate static entry point checks reprint permission and
 * sends NFC-e or CF-e straight to the ticket printer, with no preview.
 */
using BLL;
using DevExpress.Mvvm;
using DevExpress.Pdf;
using DevExpress.Xpf.Bars;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Comercial.MdfeUIs;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Util.Exceptions;
using Util.Extensions;
using static MibeVio.Comercial.NFSeNacionalReport;
using PrintDialog = System.Windows.Forms.PrintDialog;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for NFe_Print.xaml
    /// </summary>
    public partial class NFe_Print
    {
        public enum TIPO_REPORT { NFE, CARTA_CORRECAO }

        /// <summary>
        /// Every constructor overwrites this before any report is created.
        /// </summary>
        private Movimento selObject = new Movimento();
        /// <summary>
        /// Correction-letter sequence handed to CCe_Report; it stays 0 when the NF-e constructor is
        /// used.
        /// </summary>
        private int sequenciaCartaCorrecao = 0;

        //******NFe*********
        public NFe_Print(Movimento o)
        {
            InitializeComponent();

            selObject = o;
            callNFeReport();
        }

        private void callNFeReport()
        {
            // Throws before anything is rendered when the movement is under a reprint restriction.
            // The message carries the name and numeric value of the Tela returned for that
            // movement, and unlike checkPermissaoImpressaoNfceCfe no password prompt is offered
            // here.
            if (MovimentoBLL.validPermiteReimpressaoDfe(selObject)) throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(MovimentoBLL.getPermissaoReimpressaoByMovimento(selObject).Nome, (int)MovimentoBLL.getPermissaoReimpressaoByMovimento(selObject)));

            if (selObject.isNfe())
            {
                // An NF-e that is neither authorised nor in contingency can still be previewed.
                // Without the preview-print permission, though, the ribbon loses its print group,
                // print, direct-print, save and export elements, so the user can only look at it.
                if (!selObject.Dados_NFe.isAutorizada() && !selObject.Dados_NFe.isContingencia() && !PermissionValidatorBLL.valPermissaoBool(Tela.Permite_Imprimir_PreVisualizacaoNF, TipoPermissionEnumerator.Permitir))
                {
                    DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "printGroup" });
                    DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bPrint" });
                    DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bPrintDirect" });
                    DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bSave" });
                    DocumentPreview.CommandProvider.RibbonActions.Add(new RemoveAction() { ElementName = "bExport" });
                }

                if (selObject.Dados_NFe.isCancelada())
                {
                    // A cancelled NF-e is shown only through its configured cancellation layout;
                    // with no layout the preview is refused.
                    if (selObject.Operacao.LayoutNFeCancelamento__Ide.isEmpty()) throw new ExceptionFP("Sem modelo de etiqueta configurado para NFe cancelada.");

                    XtraReport rep = new XtraReport();
                    // The layout is stored as serialized report bytes and loaded into a blank
                    // XtraReport. The custom-layout branch below repeats the same steps with the
                    // normal NF-e layout.
                    rep.fromByteArray(BLL.EtiquetaReportBLL.get(selObject.Operacao.LayoutNFeCancelamento__Ide).Report);
                    // Loads the logo onto the movement's Filial before binding, so the layout can
                    // print it.
                    selObject.Filial.Logo = Filial_FotoBLL.getLogo(selObject.Filial.Codigo);
                    // A one-item list binds the layout to exactly this movement.
                    rep.DataSource = new List<Movimento>() { selObject };
                    rep.CreateDocument();
                    DocumentPreview.DocumentSource = rep;
                }
                else if (selObject.Operacao.LayoutNFe__Ide.isEmpty())
                {
                    //usa o código original
                    NFe_Report report = new NFe_Report(selObject);
                    report.CreateDocument();
                    DocumentPreview.DocumentSource = report;
                }
                else
                {
                    XtraReport rep = new XtraReport();
                    rep.fromByteArray(BLL.EtiquetaReportBLL.get(selObject.Operacao.LayoutNFe__Ide).Report);
                    selObject.Filial.Logo = Filial_FotoBLL.getLogo(selObject.Filial.Codigo);
                    rep.DataSource = new List<Movimento>() { selObject };
                    // Only for an NF-e that is neither authorised nor in contingency does printing
                    // this layout call EtiquetaBLL.Report_AfterPrint with the movement's NF-e
                    // situation accessor.
                    if (!selObject.Dados_NFe.isAutorizada() && !selObject.Dados_NFe.isContingencia()) rep.AfterPrint += (object sender, EventArgs e) => EtiquetaBLL.Report_AfterPrint(sender, e, selObject.Movimento_NFe__getNFe_Situacao);
                    rep.CreateDocument();
                    DocumentPreview.DocumentSource = rep;
                }
            }
            else if (selObject.isMdfe())
            {
                MdfeReport report = new MdfeReport(selObject);
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;
            }
            else if (selObject.isNFSe())
            {
                var report = new NFSeNacionalReport(selObject);
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;

                // For NFS-e both print buttons are rewired to the PDF route. bPrint shows the
                // printer dialog first, and bPrintDirect prints to the default printer.
                DocumentPreview.CommandProvider.RibbonActions.Add(new UpdateAction() { ElementName = "bPrint", PropertyName = "Command", Value = new DelegateCommand(() => imprimirPdfAjustadoPagina(report, true)) });
                DocumentPreview.CommandProvider.RibbonActions.Add(new UpdateAction() { ElementName = "bPrintDirect", PropertyName = "Command", Value = new DelegateCommand(() => imprimirPdfAjustadoPagina(report, false)) });
            }

            // Runs for every non-MDF-e movement, so NF-e and NFS-e both record the print date on
            // Dados_NFe once the preview is built. An exception thrown above skips it.
            if (selObject.isNotMdfe()) BLL.Movimento_NFeBLL.setImpressaoData(selObject.Dados_NFe);
        }

        /// <summary>
        /// Exports the report to PDF in memory and prints that PDF at 97% custom scale instead of
        /// the report's own printing.
        /// </summary>
        private void imprimirPdfAjustadoPagina(XtraReport report, bool selecionarImpressora)
        {
            //usa a impressora padrão
            PrinterSettings printerSettings = new PrinterSettings();

            if (selecionarImpressora)
            {
                // The dialog edits this same PrinterSettings object, so the printer chosen there
                // is the one used for printing below.
                var ofdlg = new PrintDialog() { PrinterSettings = printerSettings, UseEXDialog = true };

                // Cancelling the dialog prints nothing.
                if (!ofdlg.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK)) return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                using (PdfDocumentProcessor processor = new PdfDocumentProcessor())
                {
                    report.ExportToPdf(stream);

                    // ExportToPdf leaves the stream positioned at its end, so it is rewound to let
                    // LoadDocument read the PDF from the start.
                    stream.Position = 0;

                    //carregando o pdf em memória
                    processor.LoadDocument(stream);

                    //se a página for A4 (21x 29.7) ele manda imprimir na página inteira sem esse parametro Scale (tamanho aplicado) é põe em 100
                    //foi feito essa alteração por conta que ao imprimir normal muitas vezes a bandi tem margens muito próximas ao papel e acaba dando a entender q tá saindo à margem
                    //pode ser usado no reports normais também
                    processor.Print(new PdfPrinterSettings(printerSettings) { ScaleMode = PdfPrintScaleMode.CustomScale, Scale = 97 });
                }
            }
        }

        //******CARTA DE CORRECAO******
        private void callCCeReport()
        {
            // Receives the sequence stored by the constructor, so that field must be assigned
            // before this call.
            CCe_Report report = new CCe_Report(selObject, sequenciaCartaCorrecao);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        public NFe_Print(Movimento obj, TIPO_REPORT tipoReport, int sequenciaCarta = 0)
        {
            InitializeComponent();

            selObject = obj;
            // Assigned before callCCeReport runs, because that method reads it.
            sequenciaCartaCorrecao = sequenciaCarta;

            if (tipoReport.Equals(TIPO_REPORT.CARTA_CORRECAO)) callCCeReport();
            else if (tipoReport.Equals(TIPO_REPORT.NFE)) callNFeReport();
        }
        //**************************** /\ CARTA DE CORRECAO /\ ******************************************

        public static void checkPermissaoImpressaoNfceCfe(Movimento movimento, bool printChaveAcesso = false)
        {
            // Without a reprint restriction it prints straight away. Otherwise users other than
            // Mibevio are asked for an authorising password, and the Mibevio login gets an
            // exception.
            if (!MovimentoBLL.validPermiteReimpressaoDfe(movimento)) imprimirNfceCfe(movimento, printChaveAcesso);
            else
            {
                Tela tela = MovimentoBLL.getPermissaoReimpressaoByMovimento(movimento);

                if (Login.get.isNotMibevio())
                {
                    Venda_RapidaUI_ExigeSenhaUser frm = new Venda_RapidaUI_ExigeSenhaUser(tela, TipoPermissionEnumerator.Permitir, true);
                    frm.ShowDialog();

                    // Prints only when the password dialog reports a successful validation;
                    // otherwise nothing is printed.
                    if (frm.blnValidado) imprimirNfceCfe(movimento, printChaveAcesso);
                }
                else
                    throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(tela.Nome, (int)tela));
            }
        }

        private static void imprimirNfceCfe(Movimento movimento, bool printChaveAcesso)
        {
            // Any movement that is not NFC-e is sent as CF-e.
            if (movimento.isNfce()) TicketBLL.printNfce(movimento, printChaveAcesso);
            else TicketBLL.printCfe(movimento, printChaveAcesso);
        }

        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
