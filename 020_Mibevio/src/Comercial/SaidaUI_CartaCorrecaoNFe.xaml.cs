/*
 * Window for composing, sending, printing and exporting a Carta de Correção for an authorized
 * NF-e. The constructor loads earlier letters into the Movimento and binds them to the grid.
 * Sending validates the form, then runs MovimentoNFeCartaCorrecaoBLL.sendCartaCorrecao on a
 * background task. Progress callbacks copy the shared strHistory log to the screen. When the task
 * ends, asyncComplete rebinds the grid and recomputes which buttons the current tab shows.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial {
   /// <summary>
   /// Interação lógica para SaidaUI_CartaCorrecaoNFe.xaml
   /// </summary>
   public partial class SaidaUI_CartaCorrecaoNFe : ThemedWindow { 

      private Movimento obj;
      /// <summary>
      /// Progress log. The UI starts it, sendCartaCorrecao appends to it by ref on the worker
      /// thread, and asyncProgress displays it.
      /// </summary>
      private string strHistory = string.Empty;
      private string strCartaCorrecao = string.Empty;
      /// <summary>
      /// Sequence of the letter sent in this window. It stays 0 until a send succeeds and selects
      /// what the send tab prints or exports.
      /// </summary>
      private int sequenciaCartaEnviada;
      /// <summary>
      /// Set false when a send starts and true only if sendCartaCorrecao returns without throwing.
      /// </summary>
      private bool cartaEnviada;

      public SaidaUI_CartaCorrecaoNFe(Movimento obj) {
         this.InitializeComponent();
         lblCondicao.Inlines.Add("A Carta de Correção é disciplinada pelo § 1o-A do art. 7o do Convênio S/N, de 15 de dezembro de 1970 e pode ser utilizada para regularização de erro ocorrido na emissão de documento fiscal, desde que o erro não esteja relacionado com:");
         lblCondicao.Inlines.Add(new System.Windows.Documents.LineBreak());
         lblCondicao.Inlines.Add("I - as variáveis que determinam o valor do imposto tais como: base de cálculo, alíquota, diferença de preço, quantidade, valor da operação ou da prestação; ");
         lblCondicao.Inlines.Add(new System.Windows.Documents.LineBreak());
         lblCondicao.Inlines.Add("II - a correção de dados cadastrais que implique mudança do remetente ou do destinatário;");
         lblCondicao.Inlines.Add(new System.Windows.Documents.LineBreak());
         lblCondicao.Inlines.Add("III - a data de emissão ou de saída.");
         this.sequenciaCartaEnviada = 0;
         // Earlier letters are attached to the Movimento before it is stored, so updateGrid and
         // showSendPrint see them straight away.
         obj.Dados_NFe.CartasCorrecao = BLL.MovimentoNFeCartaCorrecaoBLL.list(obj.Dados_NFe.Ide);
         this.obj = obj;
         this.updateGrid();
         this.gpbNFe_Status.Visibility = Visibility.Hidden;
         this.lblHistorico.Text = string.Empty;
         this.strHistory = string.Empty;
         this.txtCartaCorrecao.Focus();
         this.showSendPrint();
      }

      private void showSendPrint() {
         // Send tab: print and export appear only once a letter has been sent here.
         // Previous-letters tab: they appear when any earlier letter exists, and sending is
         // hidden.
         if ((this.tabCartaCorrecao.SelectedItem as DXTabItem).Name.Equals(this.tabEnviar.Name)) {
            this.btnEnviar.Visibility = Visibility.Visible;
            this.btnExportar.Visibility = this.btnImprimir.Visibility = this.sequenciaCartaEnviada.isNotZero() ? Visibility.Visible : Visibility.Collapsed;
         } else if ((this.tabCartaCorrecao.SelectedItem as DXTabItem).Name.Equals(this.tabAnteriores.Name)) {
            this.btnEnviar.Visibility = Visibility.Hidden;
            this.btnExportar.Visibility = this.btnImprimir.Visibility = (this.obj.Dados_NFe.CartasCorrecao.Any()) ? Visibility.Visible : Visibility.Collapsed;
         }
      }

      private void validForm() {
         PermissionValidatorBLL.valPermissao(Entity.Tela.MovimentoNFeCartaCorrecao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);
         // A text of 15 or more characters passes; 14 characters throws.
         if (this.txtCartaCorrecao.Text.Length < 15) throw new ExceptionFP("Carta de Correção deve ter mais de 15 caracteres");
         // Only situation "A" is accepted; any other value, including an empty one, throws.
         if (!this.obj.Dados_NFe.NFe_Situacao.Equals('A'.ToString())) throw new ExceptionFP("Carta de Correção é permitida apenas para notas Autorizadas");
      }

      private void btnEnviar_Click(object sender, RoutedEventArgs e) {
         try {
            this.validForm();
            this.gpbNFe_Status.Visibility = Visibility.Visible;
            // Disabled before the send starts so a second click cannot start another send
            // meanwhile.
            this.btnEnviar.IsEnabled = false;
            this.strHistory = "1>   Preparando Carta de Correção" + Environment.NewLine;
            this.lblHistorico.Text = this.strHistory;
            // The text is copied into a field because the worker thread reads strCartaCorrecao
            // rather than the control.
            this.strCartaCorrecao = this.txtCartaCorrecao.Text;
            App.DoEvents();
            // The returned task is not awaited; btnEnviar stays disabled while a send is in flight
            // and asyncComplete enables it again when the send ends.
            this.callInitialTask();
         } catch (Exception ex) {
            MessageBox.Show(ex.getExceptionMessage());
         }
         // initialTask is null only when validation threw before the send started, so the button
         // is re-enabled at once; otherwise asyncComplete re-enables it.
         if (this.initialTask == null) this.btnEnviar.IsEnabled = true;
         App.DoEvents();
      }

      private void btnFechar_Click(object sender, RoutedEventArgs e) {
         this.Close();
      }

      private void BtnImprimir_Click(object sender, RoutedEventArgs e) {
         try {
            NFe_Print nFe_Print = null;
            // The send tab prints the letter just sent; the other tab prints the sequence of the
            // selected grid row.
            if ((this.tabCartaCorrecao.SelectedItem as DXTabItem).Name.Equals(this.tabEnviar.Name)) nFe_Print = new NFe_Print(obj, NFe_Print.TIPO_REPORT.CARTA_CORRECAO, this.sequenciaCartaEnviada);
            else if ((this.tabCartaCorrecao.SelectedItem as DXTabItem).Name.Equals(this.tabAnteriores.Name)) nFe_Print = new NFe_Print(obj, NFe_Print.TIPO_REPORT.CARTA_CORRECAO, this.gridAnteriores.getIntValueFromSelectedItemAndValidateRow("SequenciaCartaCorrecao"));
            nFe_Print.ShowDialog();
         } catch (Exception ex) {
            this.bStatus.Content = ex.getExceptionMessage();
         }
      }

      private void btnExportar_Click(object sender, RoutedEventArgs e) {
         this.bStatus.resetContent();
         try {
            if ((this.tabCartaCorrecao.SelectedItem as DXTabItem).Name.Equals(this.tabEnviar.Name)) {
               string xmlCartaCorrecao = MovimentoNFeCartaCorrecaoBLL.getXmlByIdeAndSequencia(obj.Dados_NFe.Ide, this.sequenciaCartaEnviada);
               // An empty XML for this Ide and sequence is reported as not found instead of
               // writing an empty file.
               if (xmlCartaCorrecao.isNotEmpty()) File.WriteAllText(CommonBLL.saveFileDialog(string.Format("CartaCorrecao-{0}-{1}", obj.Dados_NFe.getChaveAcesso, this.sequenciaCartaEnviada), "xml"), xmlCartaCorrecao);
               else throw new Exception("Não conseguimos localizar a carta de correção.");
            } else if ((this.tabCartaCorrecao.SelectedItem as DXTabItem).Name.Equals(this.tabAnteriores.Name)) {
               this.gridAnteriores.validSelectedRows();
               string pathDownload = CommonBLL.callLocalizarCaminhoPasta();
               // If no folder is chosen, nothing is written; otherwise one file is written per
               // selected row's Ide.
               if (pathDownload.isNotEmpty()) MovimentoNFeCartaCorrecaoBLL.listXmlByIdes(this.gridAnteriores.listGuidFromSelectedRows("Ide")).ForEach(i => {
                  XmlDocument doc = new XmlDocument();
                  doc.LoadXml(i);
                  XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                  nsmgr.AddNamespace("ns", "http://www.portalfiscal.inf.br/nfe");
                  // The file name uses the event sequence read from nSeqEvento in the NF-e
                  // namespace, e.g. CartaCorrecao-2-<chave>.xml for sequence 2.
                  File.WriteAllText(pathDownload + "/CartaCorrecao-" + doc.SelectSingleNode("//ns:evento/ns:infEvento/ns:nSeqEvento", nsmgr).InnerText + "-" + obj.Dados_NFe.getChaveAcesso + ".xml", i);
               });
            }
         } catch (Exception ex) {
            this.bStatus.setExceptionMessage(ex);
         }
      }

      private void TabCartaCorrecao_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e) {
         // Buttons are recomputed only when the selected tab index actually changes.
         if (!e.NewSelectedIndex.Equals(e.OldSelectedIndex)) this.showSendPrint();
      }

      private void updateGrid() {
         this.gridAnteriores.ItemsSource = this.obj.Dados_NFe.CartasCorrecao;
         this.gridAnteriores.RefreshData();
      }

      #region Threads

      private void work(IProgress<int> progress) {
         try {
            // Runs on a Task.Run thread, so lowering its priority keeps the UI responsive during
            // the send.
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            this.sequenciaCartaEnviada = BLL.MovimentoNFeCartaCorrecaoBLL.sendCartaCorrecao(this.strCartaCorrecao, obj, progress, ref this.strHistory);
            this.cartaEnviada = true;
         } catch (Exception ex) {
            // On failure the error goes to the log and sequenciaCartaEnviada keeps its previous
            // value.
            this.strHistory += "Error: " + ex.getExceptionMessage();
            // Reporting forces asyncProgress to show the error text in the history label.
            progress.Report(100);
         }
      }

      private Task initialTask;
      public Task callInitialTask() {
         // While a send is in flight, the same task is returned and no second send starts.
         if (this.initialTask != null) return this.initialTask;
         this.initialTask = this.startInitialWork();
         return this.initialTask;
      }
      private IProgress<int> progressList = new Progress<int>();
      public async Task startInitialWork() {
         this.cartaEnviada = false;
         // The Progress is created on the UI thread, so its callbacks run there and may touch
         // controls.
         progressList = new Progress<int>(perc => { this.asyncProgress(perc); });
         await Task.Run(() => this.work(progressList));
         this.asyncComplete();
         // Clearing the task after completion lets the next click start a new send.
         this.initialTask = null;
      }

      private void asyncProgress(int progress) {
         // The whole log is shown each time, so the progress percentage itself is not used.
         this.lblHistorico.Text = this.strHistory;
         this.scrollViewer1.ScrollToEnd();
         App.DoEvents();
      }

      private void asyncComplete() {
         this.btnEnviar.IsEnabled = true;
         // The text box is cleared only after a successful send, so failed text stays for a retry.
         if (this.cartaEnviada) this.txtCartaCorrecao.EditValue = string.Empty;
         this.updateGrid();
         // Recomputed after the send, so print and export appear once sequenciaCartaEnviada is
         // set.
         this.showSendPrint();
      }

      #endregion
   }
}
