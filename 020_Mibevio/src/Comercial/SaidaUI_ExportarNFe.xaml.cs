/*
 * Exports one Movimento's fiscal XML and, if asked, its PDF into a folder chosen by the user. The
 * constructor checks the NFe_ExportXML permission and wires a BackgroundWorker. btnExportar_Click
 * validates the destination, copies the folder and the PDF flag into fields and starts the worker.
 * worker_DoWork writes the main XML, the cancellation or voided-number XML and the PDF, appending
 * each step to strHistory. Each ReportProgress triggers OnProgressChanged, which copies the log
 * into the label. On completion the export button is enabled again and the open-folder button is
 * shown.
 */
#pragma warning disable 1591

namespace MibeVio.Comercial
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using BLL;
    using Entity;
    using Entity.Enumerators;
    using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
    using Util.Extensions;
    using Util.Exceptions;
    using DevExpress.XtraReports.UI;
    using BLL.NFe.XML.NFSe;
    using MibeVio.Comercial.MdfeUIs;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using DevExpress.Xpf.Core;
    using DevExpress.XtraPrinting;

    /// <summary>
    /// Lógica interna para SaidaUI_ExportarNFe.xaml
    /// </summary>
    public partial class SaidaUI_ExportarNFe : DXWindow
    {
        private Movimento selMov;
        /// <summary>
        /// Created with the window, so its ProgressChanged and RunWorkerCompleted events run on the
        /// UI thread.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        String strHistory = String.Empty;
        String strDestino = String.Empty;
        /// <summary>
        /// Copied from chkExportarPDF at click time, because the worker does not read controls.
        /// </summary>
        Boolean blnPDF = false;
        public SaidaUI_ExportarNFe(Movimento obj)
        {
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.NFe_ExportXML, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            this.selMov = obj;
            gpbNFe_Status.Visibility = Visibility.Collapsed;
            btnAbrirDestino.Visibility = Visibility.Collapsed;
            this.lblHistorico.Text = String.Empty;
            this.strHistory = String.Empty;
        
            this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            // ProgressChanged is raised only when this is true; with false, ReportProgress throws
            // InvalidOperationException.
            this.worker.WorkerReportsProgress = true;
            this.worker.ProgressChanged += new ProgressChangedEventHandler(this.OnProgressChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);

            List<Int32> listModelosNaoGerarPDF = new List<Int32>()
            {
                Movimento_NFe.MODELO.NFe.toInt(),
                Movimento_NFe.MODELO.MDFE.toInt(),
                Movimento_NFe.MODELO.NFSe.toInt()
            };
        }

        private void validForm()
        {
            if (String.IsNullOrEmpty(this.txtDestino.Text))
            {
                throw new ExceptionFP("Escolha um destino para salvar o XML");
            }
        }

        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
        {
            // The WinForms folder dialog changes txtDestino only when the user confirms with OK.
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = fbd.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.txtDestino.Text = fbd.SelectedPath;
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string strPrefixoRetorno = String.Empty;
                // One base name serves the main XML, the cancellation XML and the PDF.
                String strNfe = selMov.getNomeXmlFileExport();
                // For CFe, the prefix "AD" goes on the main XML file name and on the success
                // message.
                if (selMov.Dados_NFe.isCfe())
                {
                    strPrefixoRetorno = "AD";
                }

                strHistory += "2>   Salvando XML na pasta destino" + Environment.NewLine;

                MemoryStream msNfe = new MemoryStream();
                // Voided numbers have no main XML. For NFSe without an access key, NfseWriter
                // builds the XML; with a key, XML_Autorizacao is used. Other models use
                // NFeBLL.getXML without a key and getXML_Full with one. Example: base name X on
                // CFe gives destino\ADX.xml.
                if (!selMov.Dados_NFe.Inutilizada)
                {
                    String strXml = String.Empty;
                    if (selMov.Dados_NFe.isNFSe())
                    {
                        strXml = selMov.Dados_NFe.Chave_Acesso.isEmpty() ? NfseWriter.EscreverXmlNFSe(this.selMov) : selMov.Dados_NFe.XML_Autorizacao;
                    } else
                    {
                        strXml = selMov.Dados_NFe.Chave_Acesso.isEmpty() ? NFeBLL.getXML(this.selMov) : selMov.Dados_NFe.getXML_Full;
                    }
                    Encoding utf8 = new UTF8Encoding();
                    msNfe = new System.IO.MemoryStream(utf8.GetBytes(strXml));

                    // FileMode.Create overwrites a file of the same name left by an earlier
                    // export.
                    using (FileStream fileStream = new FileStream(strDestino + "\\" + strPrefixoRetorno + strNfe + ".xml", FileMode.Create, FileAccess.Write))
                    {
                        byte[] bytes = new byte[msNfe.Length];
                        msNfe.Read(bytes, 0, (int)msNfe.Length);
                        fileStream.Write(bytes, 0, bytes.Length);
                        msNfe.Close();
                    }
                    worker.ReportProgress(10);
                }

                // The cancellation XML is written for cancelled documents except NFSe, as
                // Cancelamento_Digest_X.xml, or ADCX.xml for CFe.
                if (selMov.Dados_NFe.Cancelado && !selMov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFSe.toInt()))
                {
                    var prefix = "Cancelamento_Digest_";
                    if (selMov.Dados_NFe.Modelo == (int)Movimento_NFe.MODELO.CFe) prefix = "ADC";

                    Encoding utf8 = new UTF8Encoding();
                    msNfe = new System.IO.MemoryStream(utf8.GetBytes(selMov.Dados_NFe.getXML_Full_Canc));
                    using (FileStream fileStream = new FileStream(strDestino + "\\" + prefix + strNfe + ".xml", FileMode.Create, FileAccess.Write))
                    {
                        byte[] bytes = new byte[msNfe.Length];
                        msNfe.Read(bytes, 0, (int)msNfe.Length);
                        fileStream.Write(bytes, 0, bytes.Length);
                        msNfe.Close();
                    }
                }

                // Voided-number XML for non-NFSe documents is written by Movimento_NFeBLL, which
                // gets the folder path with a trailing backslash.
                if (selMov.Dados_NFe.Inutilizada && !selMov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFSe.toInt()))
                {
                    Movimento_NFeBLL.exportXMLInutilizado(selMov, strDestino + "\\");
                }

                // A PDF is made only when it was requested and the number is not voided; the file
                // is destino\X.pdf, without the XML prefix.
                if (blnPDF && !selMov.Dados_NFe.Inutilizada)
                {
                    strHistory += "2>   Salvando PDF na pasta destino" + Environment.NewLine;
                    worker.ReportProgress(10);
                    String strFilePath = strDestino + "\\" + strNfe + ".pdf";
                    //Gera PDF para nfe, mdfe, nfse
                    if (selMov.isNotNfce())
                    {
                        // Report choice, in this order: MDFE uses MdfeReport. NFSe with national
                        // NFS-e and an access key uses NFSeNacionalReport. Any other NFSe uses
                        // NFSeReport. Everything else uses a stored layout if there is one, and
                        // NFe_Report if not.
                        XtraReport rpt = new XtraReport();
                        if (selMov.Dados_NFe.Modelo == (int)Movimento_NFe.MODELO.MDFE)
                        {
                            rpt = new MdfeReport(this.selMov);
                        }
                        else if (selMov.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFSe.toInt()) && selMov.Filial.isNfseNacional() && selMov.Dados_NFe.Chave_Acesso.isNotEmpty())
                        {
                            rpt = new NFSeNacionalReport(this.selMov);
                        }
                        else if (selMov.isNFSe())
                        {
                            rpt = new NFSeReport(this.selMov);
                        }
                        else
                        {
                            // A cancelled document uses the cancellation layout when it is set.
                            // Otherwise it falls back to LayoutNFe, so a cancelled document with
                            // only LayoutNFe still gets the normal custom layout.
                            if (selMov.Dados_NFe.isCancelada() && selMov.Operacao.LayoutNFeCancelamento__Ide.isNotEmpty() ||
                                selMov.Operacao.LayoutNFe__Ide.isNotEmpty())
                            {
                                if (selMov.Dados_NFe.isCancelada() && selMov.Operacao.LayoutNFeCancelamento__Ide.isNotEmpty())
                                {
                                    rpt.fromByteArray(EtiquetaReportBLL.get(selMov.Operacao.LayoutNFeCancelamento__Ide).Report);
                                }
                                else
                                {
                                    rpt.fromByteArray(EtiquetaReportBLL.get(selMov.Operacao.LayoutNFe__Ide).Report);
                                }

                                selMov.Filial.Logo = Filial_FotoBLL.getLogo(selMov.Filial.Codigo);
                                
                                // The AfterPrint handler is attached only when the document is
                                // neither authorized, in contingency nor cancelled.
                                if (!selMov.Dados_NFe.isAutorizada() && !selMov.Dados_NFe.isContingencia() && !selMov.Dados_NFe.isCancelada())
                                {
                                    rpt.AfterPrint += (senderEvent, args) => EtiquetaBLL.Report_AfterPrint(senderEvent, args, selMov.Movimento_NFe__getNFe_Situacao);
                                }

                                rpt.DataSource = new List<Movimento>() { this.selMov };
                            }
                            else
                            {
                                rpt = new NFe_Report(this.selMov);
                            }
                        }

                        // Only an NFSe without an access key gets no PDF; every other document
                        // here is rendered.
                        if (selMov.Dados_NFe.isNotNfse() ||
                           (selMov.Dados_NFe.isNFSe() && selMov.Dados_NFe.Chave_Acesso.isNotEmpty()))
                        {
                            MemoryStream ms = new MemoryStream();
                            // CreateDocument builds the pages before the export. The Seek rewinds
                            // the stream, so the following Read copies the whole PDF and not zero
                            // bytes.
                            rpt.CreateDocument();
                            rpt.ExportToPdf(ms);
                            ms.Seek(0, System.IO.SeekOrigin.Begin);
                            using (FileStream fileStream = new FileStream(strFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                            {
                                byte[] bytes = new byte[ms.Length];

                                ms.Read(bytes, 0, (int)ms.Length);
                                fileStream.Write(bytes, 0, bytes.Length);
                                //Fecha ms
                                ms.Close();
                            }
                            updateStrGenPdf(strPrefixoRetorno, strFilePath);
                        }
                        else
                        {
                            strHistory += "3>   Não é possível gerar PDF para NFS-e não autorizada" + Environment.NewLine;
                            worker.ReportProgress(20);
                        }

                    }
                    else
                    {
                        // NFCe documents get their PDF from the thermal-ticket printer routine,
                        // written to the same destino\X.pdf path.
                        TicketBLL.printTermicaNfce(selMov, false, true, Path.Combine(this.strDestino, strNfe + ".pdf"));
                        updateStrGenPdf(strPrefixoRetorno, strFilePath);
                    }
                }

                strHistory += "4>   Agora clique no botão Abrir Destino" + Environment.NewLine;
                // These are the last progress reports, so the final step text reaches the label
                // before the worker completes.
                worker.ReportProgress(30);
                worker.ReportProgress(100);
            }
            catch (ExceptionFP exFP)
            {
                // Both catch blocks log the error the same way; the worker still completes
                // normally, so RunWorkerCompleted re-enables the export button.
                strHistory += "=== ERROR ===" + Environment.NewLine + exFP.getExceptionMessage();
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                strHistory += "=== ERROR ===" + Environment.NewLine + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        private void updateStrGenPdf(String prefixo, String filePath)
        {
            strHistory += "3>   Arquivo gerado com sucesso: " + prefixo + filePath + Environment.NewLine;
            worker.ReportProgress(20);
        }

        /// <summary>
        /// The percentage is ignored; each report only refreshes the label from strHistory and
        /// scrolls it to the end.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }

        /// <summary>
        /// Runs after success and after a logged error alike, so the open-folder button appears in
        /// both cases.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            this.btnExportar.IsEnabled = true;
            btnAbrirDestino.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Exportar o Xml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The status box is shown before validation, so a validation error written by the
                // catch block is visible.
                gpbNFe_Status.Visibility = Visibility.Visible;
                this.validForm();
                this.btnExportar.IsEnabled = false;//Desabilita botao para nao dar problema no duplo clique
                btnAbrirDestino.Visibility = Visibility.Collapsed;
                this.strHistory = "1>   Preparando pedido de XML" + Environment.NewLine;
                this.lblHistorico.Text = this.strHistory;
                this.strDestino = this.txtDestino.Text;
                this.blnPDF = chkExportarPDF.IsChecked.Value;
                App.DoEvents();
                // RunWorkerAsync throws if the worker is still busy; disabling the button just
                // above keeps a double click from reaching it.
                this.worker.RunWorkerAsync();
                // IsBusy is already true right after RunWorkerAsync, so the button stays hidden
                // until RunWorkerCompleted shows it.
                btnAbrirDestino.Visibility = this.worker.IsBusy ? Visibility.Collapsed : Visibility.Visible;
            }
            catch (Exception ex)
            {
                this.strHistory += "=== ERROR ===" + Environment.NewLine + ex.getExceptionMessage();
                this.lblHistorico.Text = this.strHistory;
            }
            finally
            {
                // The button stays disabled while the worker runs and is enabled again when
                // validation failed before the start.
                this.btnExportar.IsEnabled = !this.worker.IsBusy;
                App.DoEvents();
            }
        }

        private void btnAbrirDestino_Click(object sender, RoutedEventArgs e)
        {
            // Opens strDestino, which holds the folder of the last started export, not what is
            // currently typed in txtDestino.
            System.Diagnostics.Process.Start(this.strDestino);
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
#pragma warning restore 1591
