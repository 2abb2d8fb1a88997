/*
 * Drives a window that exports fiscal documents of one branch (Filial) for a chosen period, number
 * range or series into a destination folder, and can compress them and e-mail them to the branch's
 * accountant. exportForm validates the form and copies every input into fields, then starts a
 * BackgroundWorker. worker_DoWork reads only those fields and runs the steps in order: XML, and
 * optionally PDF reports, for each model, then compression, then e-mail. Each step appends a
 * numbered line to strHistory and calls ReportProgress, and OnProgressChanged copies that text to
 * the screen on the UI thread. worker_RunWorkerCompleted unlocks the export button afterwards.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms;
using System.ComponentModel;
using Util;
using Util.Collections;
using Util.Exceptions;
using Entity;
using Entity.Configs;
using Entity.Parameters;
using Entity.Parameters.Reports.Comercial;

using BLL;
using BLL.Configs;
using DevExpress.Xpf.Core;
using System.IO;
using DAL;
using DevExpress.XtraReports.UI;
using System.Diagnostics;
using MibeVio.Configuracoes;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class NFe_ExportXMLUI : ThemedWindow
    {
        /// <summary>
        /// Selected branch; a Codigo of zero means none is chosen, and validForm rejects that.
        /// </summary>
        Filial selFilial;
        /// <summary>
        /// Snapshot of the form, filled by exportForm before the worker starts and only read while
        /// it runs.
        /// </summary>
        private int status = 0;
        /// <summary>
        /// Model code from cbModelo; zero makes worker_DoWork export all four models in turn.
        /// </summary>
        private int modelo;
        Movimento.TIPO_MOVIMENTO tipo;
        private DateTime datain;
        private DateTime datafn;
        /// <summary>
        /// Step counter behind the numbered history lines; worker_DoWork resets it to 1 because
        /// exportForm has already written step 1.
        /// </summary>
        private int passo = 0;
        private bool compactar = true;
        private bool enviarEmail = false;
        private Movimento.TIPO_RELATORIO_EXPORT_NF tipoRelatorio;
        /// <summary>
        /// Number range and series used by the number search; serie becomes -1 when the series box
        /// is empty.
        /// </summary>
        private IntRangeVr numeroRange = new IntRangeVr();
        private int serie = 0;
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// History text built on the worker thread and shown by OnProgressChanged; it is the only
        /// progress channel, because the percentage is never read.
        /// </summary>
        private string strHistory = string.Empty;
        /// <summary>
        /// Destination folder, always ending in a backslash once exportForm has set it; the report
        /// file names are joined to it.
        /// </summary>
        private string strDestino = string.Empty;
        private string strFullNameFile = string.Empty;
        Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio = Movimento_NFe.TIPO_DATA_RELATORIO.LANCAMENTO;

        public NFe_ExportXMLUI()
        {
            // The permission check runs right after InitializeComponent and before any field or
            // control is filled.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.NFe_ExportXML, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.NFe_ExportXML.logAcessou(), Tela.NFe_ExportXML, false);
            //init
            selFilial = new Filial();
            gpbNFe_Status.Visibility = System.Windows.Visibility.Hidden;
            btnAbrirDestino.Visibility = System.Windows.Visibility.Hidden;
            lblHistorico.Text = string.Empty;
            this.strHistory = string.Empty;
            this.cbMes.fillByEnum<Util.Enumerators.MesEnumerator>(false, false);
            this.cbTipoData.fillFrom_TIPO_DATA_RELATORIO();
            // The search starts by month, on the previous one (fillTipoBusca, run by the change).
            this.cbTipoBusca.SelectedIndex = 0;
            // Called directly as well, so the period fields are set even if setting the index
            // raises no change event.
            this.fillTipoBusca();

            //Config
            this.txtDestino.Text = NFe_ExportXML_ConfigBLL.get().CaminhoPadrao;
            // Restores the date type saved by exportForm on the last run, along with the saved
            // destination path above.
            this.cbTipoData.selectIndexFromIntValue(NFe_ExportXML_ConfigBLL.get().TipoRelatorioData);

            //worker
            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            //foco
            txtFilial.Focus();
        }

        #region Private

        /// <summary>
        /// Each failing rule throws ExceptionFP, which exportForm catches and shows in the history
        /// panel, so no export starts.
        /// </summary>
        private void validForm()
        {
            //Filial
            if (selFilial.Codigo.isZero())
                throw new ExceptionFP("Filial inválida.");

            if (txtDestino.getStringValue().isEmpty())
                throw new ExceptionFP("Local de destino é obrigatório");

            //tipo data
            if (this.cbTipoBusca.getStringValue().Equals("0") && this.txtAno.getStringValue().isEmpty())
                throw new ExceptionFP("Ano é obrigatório");

            // Search type 1 is a date range; its two dates are checked as a range.
            if (this.cbTipoBusca.getStringValue().Equals("1"))
                (new DateRangeVr(this.txtDataIN.getDateTimeValue(), this.txtDataFN.getDateTimeValue())).isValid();

            //Valida form
            if (this.enviarEmail)
            {
                // An e-mail send needs at least one of the two accountant addresses.
                if (selFilial.Contador_Email.isEmpty() && selFilial.Contador_Email2.isEmpty())
                    throw new ExceptionFP("Informe um e-mail da contabilidade no cadastro da Filial");

                if(selFilial.ForcarEnvioLink && selFilial.XmlBackupUrl.isEmpty())
                    throw new ExceptionFP("Está configurado na filial para enviar e-mail por link, mas não tem link configurado");
            }

            // Search type 2 is by number: the start and end numbers must form a range, and a
            // series is required.
            if (this.cbTipoBusca.getIntValue(false).Equals(2))
            {
                (new IntRangeVr(this.txtNumeroIn.getIntValue(), txtNumeroFn.getIntValue())).isValid("");
                if (this.txtSerie.getStringValue().isEmpty())
                    throw new ExceptionFP("Informe a série do documento fiscal!");
            }

            
        }
        /// <summary>
        /// Renders the report into memory first, rewinds the stream, then copies all its bytes into
        /// a file in strDestino. FileMode.Create overwrites a file of the same name from an earlier
        /// run.
        /// </summary>
        private void saveReportToPdf(XtraReport rep, string fileName)
        {
            MemoryStream stream = new MemoryStream();
            rep.ExportToPdf(stream);
            // Without the rewind, Read would start at the end of the stream and copy nothing.
            stream.Seek(0, SeekOrigin.Begin);

            using (FileStream objfilestream = new FileStream(Path.Combine(strDestino, fileName), System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                objfilestream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
        }

        /// <summary>
        /// The report files are named after the model, so exporting all models writes one file per
        /// model without overwriting.
        /// </summary>
        private void genReport(Movimento_NFe.MODELO modeloNota)
        {
            // SkipValidacao is set because the form has already been checked by validForm.
            RelNfeEmitidaParameter parameters = new RelNfeEmitidaParameter(selFilial, new DateRangeVr(datain, datafn), tipo, modeloNota, this.status, tipoDataRelatorio);
            parameters.SkipValidacao = true;
            parameters.NumeroRange = numeroRange;
            parameters.Serie = serie;
            NFeReportSource rep = new NFeReportSource(parameters);
            this.saveReportToPdf(rep, string.Format("rel_{0}.pdf", modeloNota));
        }
        private void genReportPorRecebimento(Movimento_NFe.MODELO modeloNota)
        {
            // This report always uses SAIDA, whatever movement type was chosen on the form.
            RelNfePorTipoRecebimentoParameter parameters = new RelNfePorTipoRecebimentoParameter(selFilial, new DateRangeVr(datain, datafn), Movimento.TIPO_MOVIMENTO.SAIDA, modeloNota, this.status, tipoDataRelatorio);
            parameters.SkipValidacao = true;
            parameters.NumeroRange = numeroRange;
            parameters.Serie = serie;
            RelatorioUIs.RelVendasPorRecebimentoAgrupadoPorCaixaSource rep = new RelatorioUIs.RelVendasPorRecebimentoAgrupadoPorCaixaSource(parameters);
            this.saveReportToPdf(rep, string.Format("relPorRecebimento_{0}.pdf", modeloNota));
        }
        private void genReportPorCFOP(Movimento_NFe.MODELO modeloNota)
        {
            RelNfePorCfopParameter parameters = new RelNfePorCfopParameter(selFilial, new DateRangeVr(datain, datafn), tipo, modeloNota, this.status, tipoDataRelatorio);
            parameters.SkipValidacao = true;
            parameters.NumeroRange = numeroRange;
            parameters.Serie = serie;
            NFe_CFOP_ReportUI_Source rep = new NFe_CFOP_ReportUI_Source(parameters);
            // Its file name holds both the movement type and the model, for example
            // relPorCFOP_SAIDA_NFe.pdf.
            this.saveReportToPdf(rep, string.Format("relPorCFOP_{0}_{1}.pdf", tipo, modeloNota));
        }

        private void genReportNfseEmitidas(Movimento_NFe.MODELO modeloNota, Entity.Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
        {
            RelNfseParameter parameters = new RelNfseParameter(selFilial, new DateRangeVr(datain, datafn), tipo, modeloNota, this.status, tipoDataRelatorio);
            parameters.SkipValidacao = true;
            parameters.NumeroRange = numeroRange;
            parameters.Serie = serie;
            NFSeReportSource rep = new NFSeReportSource(parameters);
            this.saveReportToPdf(rep, string.Format("relListagem{0}.pdf", modeloNota));
        }

        #endregion

        #region BackGround Worker

        /// <summary>
        /// Runs on a worker thread. Both catch blocks end with ReportProgress(100), so an error
        /// still reaches the screen, and the completed handler runs either way.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                passo = 1;
                // All four models go through the same routine in this fixed order; NFSe, last,
                // gets one extra report.
                if (modelo.isZero())
                {
                    //Gera Todas Modelos
                    this.geraXmlAndPdfIfTipoExportIsCompleto(Movimento_NFe.MODELO.NFe);
                    this.geraXmlAndPdfIfTipoExportIsCompleto(Movimento_NFe.MODELO.NFCe);
                    this.geraXmlAndPdfIfTipoExportIsCompleto(Movimento_NFe.MODELO.CFe);
                    this.geraXmlAndPdfIfTipoExportIsCompleto(Movimento_NFe.MODELO.NFSe);
                }
                else
                    this.geraXmlAndPdfIfTipoExportIsCompleto((Movimento_NFe.MODELO)modelo);

                //compacta
                if (this.compactar || this.enviarEmail)
                {
                    passo++;
                    strHistory += passo.ToString() + ">   Compactando arquivos " + Environment.NewLine;
                    worker.ReportProgress(20);
                    // Receives the folder, model code and report type; the model code can be zero
                    // here.
                    BotXmlBLL.zipExportXML(this.strDestino, this.modelo, this.tipoRelatorio);
                }

                //e-mail
                if (enviarEmail)
                {
                    passo++;
                    strHistory += passo.ToString() + ">   Enviando e-mail para " + selFilial.Contador_Email + " " + selFilial.Contador_Email2 + Environment.NewLine +
                        "Pode demorar alguns instantes dependendo da velocidade da sua internet, aguarde que iremos avisar aqui quando o e-mail for enviado." + Environment.NewLine;
                    worker.ReportProgress(20);
                    // Sending blocks the worker thread; the "sent" line is only added once this
                    // call returns without an exception.
                    BotXmlBLL.sendMailXML(strDestino, selFilial, tipoRelatorio, datain, datafn);

                    passo++;
                    strHistory += passo.ToString() + ">   E-mail enviado" + Environment.NewLine;
                    worker.ReportProgress(20);
                }

                // Worked numbering for one model with full reports, compression and no e-mail: XML
                // is step 2, the three reports are steps 3 to 5, compression is 6, and completion
                // is 7.
                passo++;
                strHistory += passo.ToString() + ">   Processo concluído. Localize os arquivos pelo botão Abrir destino " + Environment.NewLine;
                worker.ReportProgress(20);

                worker.ReportProgress(100);

            }
            catch (ExceptionFP fp)
            {
                this.strHistory += "=== ERROR ===" + Environment.NewLine + fp.getExceptionMessage();
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                this.strHistory += "=== ERROR ===" + Environment.NewLine + ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// The parameter modelo hides the field of the same name, so every call inside uses the
        /// model passed in, not the form's choice.
        /// </summary>
        private void geraXmlAndPdfIfTipoExportIsCompleto(Movimento_NFe.MODELO modelo)
        {
            //5.6.0 - gera xml
            passo++;
            strHistory += passo.ToString() + " >   Gerando arquivos " + modelo.toStringDescription() + Environment.NewLine;
            worker.ReportProgress(20);
            // XML files are written straight into strDestino using the form's type, status, dates,
            // number range and series.
            Movimento_NFeBLL.genXML(selFilial, tipo, this.status, this.datain, this.datafn, this.strDestino, modelo, this.tipoDataRelatorio, false, this.numeroRange, this.serie);

            //Manifesto do destinatario
            if (tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA))
                BLL.ManifestoDestinatarioBLL.genXML(this.selFilial, new DateRangeVr(this.datain, this.datafn), this.strDestino);
            // PDF reports are generated only when the report type is TUDO; with any other type,
            // only XML is written for each model.
            if (tipoRelatorio.Equals(Movimento.TIPO_RELATORIO_EXPORT_NF.TUDO))
            {
                //5.6.0 - gera pdf
                //Relatório
                passo++;
                strHistory += passo.ToString() + " >   Gerando relatório de " + modelo.toStringDescription() + " emitidas" + Environment.NewLine;
                worker.ReportProgress(20);
                this.genReport(modelo);
                //Relatório Por Tipo de Recebimento
                passo++;
                strHistory += passo.ToString() + " >   Gerando relatório de " + modelo.toStringDescription() + " emitidas por tipo de recebimento" + Environment.NewLine;
                worker.ReportProgress(20);
                this.genReportPorRecebimento(modelo);
                //Relatório Por CFOP
                passo++;
                strHistory += passo.ToString() + " >   Gerando relatório de " + modelo.toStringDescription() + " emitidas agrupadas por CFOP" + Environment.NewLine;
                worker.ReportProgress(20);
                this.genReportPorCFOP(modelo);
                // NFSe alone adds a fourth report, the service note listing, after the three
                // common ones.
                if (modelo.Equals(Movimento_NFe.MODELO.NFSe))
                {
                    passo++;
                    strHistory += passo.ToString() + " >   Gerando relatório de " + modelo.toStringDescription() + " emitidas" + Environment.NewLine;
                    worker.ReportProgress(20);
                    this.genReportNfseEmitidas(modelo);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It ignores the reported percentage, shows the whole history text,
        /// scrolls it to the end and pumps pending UI messages.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblHistorico.Text = strHistory;
            scrollViewer1.ScrollToEnd();
            App.DoEvents();
        }

        /// <summary>
        /// Runs after DoWork returns, whether it succeeded or caught an error, so the button is
        /// always re-enabled.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnExportar.IsEnabled = true;
            this.btnAbrirDestino.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Each exception before RunWorkerAsync stops the export and shows the message in the
        /// history panel. The worker is not started then, so the export button stays enabled.
        /// </summary>
        private void exportForm()
        {
            try
            {

                //Reset StatusBar
                bStatus.resetContent();
                // Validation comes first: none of the fields below change if the form is invalid.
                this.validForm();

                //Modelo
                this.modelo = this.cbModelo.getIntValue(false);
                // The range and series are read even when the search is not by number.
                numeroRange = new IntRangeVr(txtNumeroIn.getIntValue(), txtNumeroFn.getIntValue());
                // An empty series box becomes -1; otherwise the typed number is used.
                serie = txtSerie.getStringValue().isEmpty() ? -1 : txtSerie.getIntValue();

                //Tipo Movimento
                if (this.cbTipo.getStringValue().Equals("E"))
                    tipo = Movimento.TIPO_MOVIMENTO.ENTRADA;
                else if (this.cbTipo.getStringValue().Equals("S"))
                    tipo = Movimento.TIPO_MOVIMENTO.SAIDA;
                else if (this.cbTipo.getStringValue().Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()))
                    tipo = Movimento.TIPO_MOVIMENTO.ENTRADA;
                else if (this.cbTipo.getStringValue().Equals(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()))
                    tipo = Movimento.TIPO_MOVIMENTO.SAIDA;
                else
                    throw new ExceptionFP("Não foi possível identificar o tipo de movimentação");

                //Tipo data
                if (this.cbTipoBusca.getStringValue().Equals("0"))
                {
                    // Month search: for month 2 of year Y, datain is the first of February,
                    // AddMonths(1) gives the first of March, and AddDays(-1) gives the last day of
                    // February, 28 or 29.
                    int mes = this.cbMes.getIntValue(false);
                    this.datain = new DateTime(int.Parse(this.txtAno.DisplayText), mes, 1);
                    this.datafn = this.datain.AddMonths(1).AddDays(-1);
                }
                else
                {
                    this.datain = App.getDateTimeEdit(this.txtDataIN.DisplayText);
                    this.datafn = App.getDateTimeEdit(this.txtDataFN.DisplayText);
                }

                //Status
                status = this.cbStatus.getIntValue(false);
                compactar = chkCompactar.IsChecked.Value;
                tipoRelatorio = cbTipoRelatorio.getStringValue().getValueFromDescription<Movimento.TIPO_RELATORIO_EXPORT_NF>();
                tipoDataRelatorio = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipoData.getIntValue(false);

                // Optional cleanup of earlier files in the destination before new ones are
                // written.
                if (chkLimparExportar.IsChecked.Value)
                    BotXmlBLL.clearTempFiles(this.txtDestino.getStringValue());

                // The path and date type are saved before the run starts, so they are kept even if
                // the export later fails.
                NFe_ExportXML_ConfigBLL.save(new NFe_ExportXML_Config()
                {
                    CaminhoPadrao = this.txtDestino.DisplayText,
                    TipoRelatorioData = cbTipoData.getIntValue(false)
                });

                //Animação
                gpbNFe_Status.Visibility = System.Windows.Visibility.Visible;
                btnExportar.IsEnabled = false;
                btnAbrirDestino.Visibility = System.Windows.Visibility.Hidden;
                // The history restarts here with step 1, which matches passo being reset to 1 in
                // worker_DoWork.
                strHistory = "1>   Capturando arquivos de XML" + Environment.NewLine;
                lblHistorico.Text = strHistory;

                strDestino = this.txtDestino.Text;
                // Adds a trailing backslash when missing, so the folder can be opened and combined
                // with file names the same way.
                if (!strDestino.Substring(strDestino.Length - 1).Equals("\\"))
                    strDestino += "\\";
                App.DoEvents();

                //worker
                // worker_RunWorkerCompleted re-enables export and shows the destination button.
                worker.RunWorkerAsync();
            }
            catch (ExceptionFP fp)
            {
                gpbNFe_Status.Visibility = System.Windows.Visibility.Visible;
                strHistory += "=== ERROR ===" + Environment.NewLine + fp.getExceptionMessage();
                lblHistorico.Text = strHistory;
            }
            catch (Exception ex)
            {
                gpbNFe_Status.Visibility = System.Windows.Visibility.Visible;
                strHistory += "=== ERROR ===" + Environment.NewLine + ex.getExceptionMessage();
                lblHistorico.Text = strHistory;
            }
            App.DoEvents();
        }
        #endregion

        #region Events   
        /// <summary>
        /// The IsBusy guard stops a second export while one is running; calling RunWorkerAsync on a
        /// busy worker throws. The flag must be set before exportForm because validForm checks it.
        /// </summary>
        private void btnExportar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (worker.IsBusy)
                return;
            this.enviarEmail = false;
            this.exportForm();
        }
        private void btnEnviarEmail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (worker.IsBusy)
                return;
            // Turning e-mail on also forces compression in worker_DoWork and adds the accountant
            // address checks in validForm.
            this.enviarEmail = true;
            this.exportForm();
        }
        private void btnAbrirDestino_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the destination saved by the last export, not whatever is in the text box now.
            Process.Start(strDestino);
        }
        private void btnCancelar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnLocalizar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtDestino.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Replaces selFilial with the dialog's selection and refreshes the code and name fields.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (var s = new FilialUI_Search(start_filtro))
            {
                var result = s.ShowDialog();
                selFilial = s.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callFilialSearch(txtFilial.Text);
        }
        /// <summary>
        /// A number loads that branch. Text that is not a number, or an empty box, resets selFilial
        /// to an empty Filial, and fillFilial then clears the box.
        /// </summary>
        private void txtFilial_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            //reset
            bStatus.Content = string.Empty;
            //busca a filial passada com parametro
            if (!String.IsNullOrEmpty(txtFilial.Text))
            {
                int outFilialCod;
                if (int.TryParse(txtFilial.Text, out outFilialCod))
                    selFilial = FilialBLL.get(int.Parse(txtFilial.Text), false);
                else
                    selFilial = new Filial();
            }
            else
                selFilial = new Filial();
            //preenche
            fillFilial();
        }
        private void searchFilial_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callFilialSearch(this.txtFilial.getStringValue());
        }
        /// <summary>
        /// Cancels switching to number search (value "2") while no specific model is chosen,
        /// because the number fields apply to one model. The message goes to the status bar.
        /// </summary>
        private void cbTipoBusca_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            try
            {
                if (e.NewValue.Equals("2") && this.cbModelo.getIntValue(false).isZero())
                {
                    e.Handled = e.IsCancel = true;
                    throw new ExceptionFP("Escolha um modelo de documento fiscal para busca por numeração!");
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Shows only the block for the current search type: 0 is month/year, 1 is dates, and 2 is
        /// numbers, shown only with a specific model. It also clears the number and series boxes on
        /// every change.
        /// </summary>
        private void fillTipoBusca()
        {
            try
            {
                this.llyPeriodo.Visibility = this.cbTipoBusca.getIntValue(false).isZero().toVisibility(false);
                this.llyData.Visibility = (this.cbTipoBusca.getIntValue(false).Equals(1)).toVisibility(false);
                this.llyNumeracaoSerie.Visibility = ((this.cbTipoBusca.getIntValue(false).Equals(2) && this.cbModelo.getIntValue(false).isNotZero())).toVisibility(false);
                this.txtNumeroIn.EditValue = this.txtNumeroFn.EditValue = this.txtSerie.EditValue = string.Empty;
                //Ano mes 
                if (this.cbTipoBusca.getStringValue().Equals("0"))
                {
                    // Preselects the previous month. In January it picks index 11 and last year.
                    // Otherwise, if the current month is 5, it picks index 3, one entry before the
                    // current month's index 4.
                    this.cbMes.SelectedIndex = (DateTime.Now.Month == 1) ? 11 : DateTime.Now.Month - 2;
                    this.txtAno.EditValue = (DateTime.Now.Month == 1) ? DateTime.Now.AddYears(-1).Year : DateTime.Now.Year;
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void cbTipoBusca_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            this.fillTipoBusca();
        }

        #endregion

        #region Metodos
        
        /// <summary>
        /// Shows the code and name of selFilial; an empty branch, with Codigo zero, leaves the code
        /// box blank instead of showing 0.
        /// </summary>
        private void fillFilial()
        {
            this.txtFilial.EditValue = selFilial.Codigo;
            this.lblFilial__Nome.Label = selFilial.Nome;

            if (selFilial.Codigo.isZero())
                this.txtFilial.Text = string.Empty;
        }
        #endregion

    }
}
