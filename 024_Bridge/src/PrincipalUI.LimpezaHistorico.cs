/*
 * Part of the main ribbon window's code-behind. It shows the marquee progress bar for the
 * integration that is working and clears each integration's log and error history, both in the
 * static BLL fields and in that integration's labels. It also handles the iFood restaurant open,
 * close, pause, resume and pending-item buttons, and the manual sync buttons, reporting each
 * outcome or exception through bStatusRefresh. All integrations share one error group box, so
 * clearing or hiding any single integration collapses it for every integration.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using BLL;
using BLL.CcmPedido;
using BLL.CresceVendas;
using BLL.GalnoVia;
using BLL.Ifood;
using BLL.Imendes;
using BLL.Mercos;
using BLL.NuvemShop;
using BLL.Scanntech;
using BLL.CalvaTro;
using BLL.TelriBex;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Configs;
using Util.Exceptions;

namespace Bridge {
    public partial class PrincipalUI : DXRibbonWindow {
        /// <summary>
        /// Queued at Background priority, so it returns at once and runs on the UI thread after
        /// other pending work. It hides every bar first, then walks the chain in fixed order and
        /// shows only the first integration that is both running and checked in the ribbon. For
        /// example, if Mercos and iFood are both busy and both checked, only the Mercos bar
        /// appears. IsChecked is a nullable bool, so reading .Value throws if an item has no
        /// checked state.
        /// </summary>
        private void activeProgBar() => base.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
        this.hideAllProgBars();
        // The first nine integrations are tracked through workers' IsBusy. The last four use tasks
        // and count only while their status is exactly Running, after a null check for a task that
        // has not been created yet.
        if (this.workerBridge.IsBusy && this.biBridge.IsChecked.Value)
        {
          // A fresh marquee style is assigned each time, so the bar shows indeterminate activity
          // rather than a percentage.
          this.progBarBridge.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarBridge.Visibility = Visibility.Visible;
        }
        else if (this.workerMultiNF.IsBusy && this.biMultiNf.IsChecked.Value)
        {
          this.progBarMultiNf.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarMultiNf.Visibility = Visibility.Visible;
        }
        else if (this.workerMercos.IsBusy && this.biMercos.IsChecked.Value)
        {
          this.progBarMercos.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarMercos.Visibility = Visibility.Visible;
        }
        else if (this.workerIfood.IsBusy && this.biIfood.IsChecked.Value)
        {
          this.progBarIfood.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarIfood.Visibility = Visibility.Visible;
        }
        else if (this.workerScanntech.IsBusy && this.biScanntech.IsChecked.Value)
        {
          this.progBarScanntech.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarScanntech.Visibility = Visibility.Visible;
        }
        else if (this.workerCcmPedido.IsBusy && this.biCcmPedido.IsChecked.Value)
        {
          this.progBarCcmPedido.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarCcmPedido.Visibility = Visibility.Visible;
        }
        else if (this.workerTelriBex.IsBusy && this.biTelriBex.IsChecked.Value)
        {
          this.progBarTelriBex.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarTelriBex.Visibility = Visibility.Visible;
        }
        else if (this.workerMDe.IsBusy && this.biMDe.IsChecked.Value)
        {
          this.progBarMDe.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarMDe.Visibility = Visibility.Visible;
        }
        else if (this.workerNuvemShop.IsBusy && this.biNuvemShop.IsChecked.Value)
        {
          this.progBarNuvemShop.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarNuvemShop.Visibility = Visibility.Visible;
        }
        else if (this.taskGalnoVia != null && this.taskGalnoVia.Status.Equals((object) TaskStatus.Running) && this.biGalnoVia.IsChecked.Value)
        {
          this.progBarGalnoVia.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarGalnoVia.Visibility = Visibility.Visible;
        }
        else if (this.workerImendes.IsBusy && this.biImendes.IsChecked.Value)
        {
          this.progBarImendes.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarImendes.Visibility = Visibility.Visible;
        }
        else if (this.taskBotXml != null && this.taskBotXml.Status.Equals((object) TaskStatus.Running) && this.biBotXml.IsChecked.Value)
        {
          this.progBarBotXml.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarBotXml.Visibility = Visibility.Visible;
        }
        else if (this.taskCalvaTro != null && this.taskCalvaTro.Status.Equals((object) TaskStatus.Running) && this.biCalvaTro.IsChecked.Value)
        {
          this.progBarCalvaTro.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarCalvaTro.Visibility = Visibility.Visible;
        }
        else if (this.taskCresceVendas != null && this.taskCresceVendas.Status.Equals((object) TaskStatus.Running) && this.biCresceVendas.IsChecked.Value)
        {
          this.progBarCresceVendas.StyleSettings = new ProgressBarMarqueeStyleSettings();
          this.progBarCresceVendas.Visibility = Visibility.Visible;
        }
      }));

        private void clearHistoricosBridge()
        {
            // The chained assignment runs right to left. It empties the two static BLL history
            // strings first, then copies that empty string into both labels.
            this.lblHistoricoBridge.Text = this.lblErrosBridge.Text = BridgeBLL.errorHistory = BridgeBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.BRIDGE);
            // groupBoxErros is shared by all integrations, so clearing this one history also hides
            // any errors shown for other integrations.
            this.lblErrosBridge.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        private void clearHistoricosMultiNf()
        {
            this.lblHistoricoMultiNf.Text = this.lblErrosMultiNf.Text = MultiNfBLL.errorHistory = MultiNfBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.MULTI_NF);
            this.lblErrosMultiNf.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        private void clearHistoricosMercos()
        {
            this.lblHistoricoMercos.Text = this.lblErrosMercos.Text = MercosBLL.errorHistory = MercosBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.MERCOS);
            this.lblErrosMercos.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Wrapped in a blocking Dispatcher.Invoke so it can be called from a background thread.
        /// The caller resumes only after the labels are reset.
        /// </summary>
        private void clearHistoricosScanntech() => base.Dispatcher.Invoke((Action)(() =>
        {
      this.lblHistoricoScanntech.Text = this.lblErrosScanntech.Text = ScanntechBLL.errorHistory = ScanntechBLL.logHistory = string.Empty;
      this.enableButtons(false, PrincipalUI.TIPO.SCANNTECH);
          this.lblErrosScanntech.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }));

        private void clearHistoricosCcmPedido()
        {
            this.lblHistoricoCcmPedido.Text = this.lblErrosCcmPedido.Text = CcmPedidoBLL.errorHistory = CcmPedidoBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.CCM_PEDIDO);
            this.lblErrosCcmPedido.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        private void clearHistoricosTelriBex()
        {
            this.lblHistoricoTelriBex.Text = this.lblErrosTelriBex.Text = TelriBexBLL.errorHistory = TelriBexBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.TelriBex);
            this.lblErrosTelriBex.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        private void clearHistoricosMDe()
        {
            this.lblHistoricoMDe.Text = this.lblErrosMDe.Text = ManifestoDestinatarioBLL.errorHistory = ManifestoDestinatarioBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.MDE);
            this.lblErrosMDe.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the Imendes BLL history together with the Imendes labels and passes the Imendes
        /// type to enableButtons.
        /// </summary>
        private void clearHistoricosImendes()
        {
            this.lblHistoricoImendes.Text = this.lblErrosImendes.Text = ImendesBLL.errorHistory = ImendesBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.Imendes);
            this.lblErrosImendes.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        private void clearHistoricosNuvemShop()
        {
            this.lblHistoricoNuvemShop.Text = this.lblErrosNuvemShop.Text = NuvemShopBLL.errorHistory = NuvemShopBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.NUVEMSHOP);
            this.lblErrosNuvemShop.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        private void clearHistoricosGalnoVia()
        {
            // The static BLL state, including the step counter, is reset synchronously on the
            // calling thread.
            GalnoViaBLL.errorHistory = GalnoViaBLL.logHistory = string.Empty;
            GalnoViaBLL.step = 0;
            // The label reset is only queued at Background priority, so the old text can stay
            // visible briefly after this method returns.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
            {
        this.lblHistoricoGalnoVia.Text = this.lblErrosGalnoVia.Text = string.Empty;
        this.enableButtons(false, PrincipalUI.TIPO.GalnoVia);
                this.lblErrosGalnoVia.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Unlike the GalnoVia version, the label reset uses a blocking Invoke, so the UI is
        /// cleared before the caller continues.
        /// </summary>
        private void clearHistoricosBotXml()
        {
            // Same sequence as GalnoVia: the history strings and step counter are reset before the
            // UI work is dispatched.
            BotXmlBLL.errorHistory = BotXmlBLL.logHistory = string.Empty;
            BotXmlBLL.step = 0;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
        this.lblHistoricoBotXml.Text = this.lblErrosBotXml.Text = string.Empty;
        this.enableButtons(false, PrincipalUI.TIPO.BotXml);
                this.lblErrosBotXml.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
            }));
        }

        private void clearHistoricosCalvaTro()
        {
            // The BLL history and step counter are reset first, then the UI is cleared through a
            // blocking Invoke.
            CalvaTroBLL.errorHistory = CalvaTroBLL.logHistory = string.Empty;
            CalvaTroBLL.step = 0;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
        this.lblHistoricoCalvaTro.Text = this.lblErrosCalvaTro.Text = string.Empty;
        this.enableButtons(false, PrincipalUI.TIPO.CalvaTro);
                this.lblErrosCalvaTro.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
            }));
        }

        private void clearHistoricosCresceVendas()
        {
            // Same pattern as CalvaTro: the static state is reset, then the UI reset blocks until
            // it has run on the dispatcher thread.
            CresceVendasBLL.errorHistory = CresceVendasBLL.logHistory = string.Empty;
            CresceVendasBLL.step = 0;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
        this.lblHistoricoCresceVendas.Text = this.lblErrosCresceVendas.Text = string.Empty;
        this.enableButtons(false, PrincipalUI.TIPO.CresceVendas);
                this.lblErrosCresceVendas.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// The default false reports the restaurant as open. When true, it requests a new access
        /// token for each active iFood config before reporting it as closed.
        /// </summary>
        private void setStatusMerchant(bool setUnavailable = false)
        {
            try
            {
                if (setUnavailable)
                {
                    // The config list comes from the logged-in Bridge. If it is empty, no token is
                    // generated, but the closed message is still shown.
                    foreach (BridgeConfigIFood pObjBridgeConfigIfoodTmp in Login.get.Bridge.listBridgeConfigIFoodsOnlyAtivo())
                        TokenIfoodBLL.generateAccessToken(pObjBridgeConfigIfoodTmp);
                }
                // The Portuguese suffix "fechado" or "aberto" is chosen only from the argument,
                // not from any response.
                bStatusRefresh("Restaurante IFood definido como " + (setUnavailable ? "fechado" : "aberto"));
            }
            catch (Exception ex)
            {
                // If any token request throws, the loop stops there and the exception message
                // replaces the success text.
                bStatusRefresh("Erro ao alterar status do restaurante IFood: " + ex.getExceptionMessage());
            }
            finally
            {
                // Runs whether the status change succeeded or not. The iFood buttons are
                // re-enabled only when the iFood worker is idle, so a running sync keeps them
                // disabled.
                if (!this.workerIfood.IsBusy)
                    this.enableButtons(true, PrincipalUI.TIPO.IFOOD);
            }
        }

        private void biAbrirRestaurante_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Only this handler disables both open and close items directly. Both handlers then disable
      // the iFood buttons before calling setStatusMerchant.
      this.biAbrirRestaurante.IsEnabled = this.biFecharRestaurante.IsEnabled = false;
      // Records which action was clicked, false for open and true for close, and marks that a
      // button triggered the change.
      this.validaBotaoIFoodFechar = false;
      this.validaClickBotao = true;
      this.enableButtons(false, PrincipalUI.TIPO.IFOOD);
      this.setStatusMerchant();
    }

        private void biFecharRestaurante_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.validaBotaoIFoodFechar = true;
      this.validaClickBotao = true;
      this.enableButtons(false, PrincipalUI.TIPO.IFOOD);
      this.setStatusMerchant(true);
    }

        private void biSyncImendes_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // The status bar is cleared first, so a failure leaves only the new exception message.
        this.bStatusRefresh(string.Empty);
        // The sync starts from the last Imendes sync point stored on the logged-in Bridge.
        this.execSyncImendes(Login.get.Bridge.getImendesLastSync());
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biImendes_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // Any exception is discarded here: the status bar is cleared and no error text is shown.
        this.setupWindowForImendes();
      }
      catch
      {
        this.bStatusRefresh(string.Empty);
      }
    }

        private void biPausarRestauranteIFood_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // The value returned by createInterruptions is appended as the time the pause ends. If the
        // call throws, its message is shown instead.
        this.bStatusRefresh("Restaurante com pausa programada até as " + MerchantIfoodBLL.createInterruptions(Login.get.Bridge));
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biRetomarRestauranteIFood_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // All scheduled interruptions are deleted before the message is shown, so the text appears
        // only if the deletion did not throw.
        MerchantIfoodBLL.deleteAllInterruptions(Login.get.Bridge);
        this.bStatusRefresh("Restaurante sem pausa programada");
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biVerificarPendenciaIFood_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // An empty pending list raises ExceptionFP. The local catch turns it into the status
        // message, so no dialog opens.
        if (!this.listMovimentoDeliveryIfoodConhecimentos.Any<MovimentoDeliveryIfoodConhecimento>())
          throw new ExceptionFP("Nenhum item encontrado.");
        // Opened modally with this window as owner, so the main window is blocked until the dialog
        // closes.
        new VerificarPendenciaIFoodUI(this.listMovimentoDeliveryIfoodConhecimentos)
            {
                Owner = this
            }.ShowDialog();
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biSyncIfood_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        this.bStatusRefresh(string.Empty);
        // Same pattern as the Imendes sync: the status is cleared, then the sync runs from the
        // stored iFood last-sync point.
        this.execSyncIfood(Login.get.Bridge.getIfoodLastSync());
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biSyncBotXml_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        this.bStatusRefresh(string.Empty);
        // Uses the stored BotXml last-sync value and passes true as the second argument.
        this.execSyncBotXmlSync(Login.get.Bridge.getBotXmlLastSync(), true);
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biReenviarXmlBotXml_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // Only raises the request flag and disables the item. The resend itself is not started in
        // this handler, and the item stays disabled until other code re-enables it.
        this.requestReenvioXml = true;
        this.biReenviarXmlBotXml.IsEnabled = false;
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biSyncCalvaTro_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        this.bStatusRefresh(string.Empty);
        // Uses the stored CalvaTro last-sync value. Any exception from reading it or from the sync
        // ends up in the status bar.
        this.execSyncCalvaTro(Login.get.Bridge.getCalvaTroLastSync(), true);
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void biSyncCresceVendas_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        this.bStatusRefresh(string.Empty);
        // Uses the stored CresceVendas last-sync value and passes true, following the BotXml and
        // CalvaTro pattern.
        this.execSyncCresceVendasSync(Login.get.Bridge.getCresceVendasLastSync(), true);
      }
      catch (Exception ex)
      {
        this.bStatusRefresh(ex.getExceptionMessage());
      }
    }

        private void clearHistoricosIfood()
        {
            // Same clearing sequence as the other worker-based integrations, but for the iFood
            // fields. It runs directly on the calling thread with no dispatcher wrapper.
            this.lblHistoricoIfood.Text = this.lblErrosIfood.Text = IfoodBLL.errorHistory = IfoodBLL.logHistory = string.Empty;
            this.enableButtons(false, PrincipalUI.TIPO.IFOOD);
            this.lblErrosIfood.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// One chained assignment collapses the history and error scroll viewers of all fourteen
        /// integrations plus the shared error group box, so afterwards none of them is visible.
        /// </summary>
        private void hideAllScrollViewers() => this.svErrorCresceVendas.Visibility = this.svHistoryCresceVendas.Visibility = this.svErrorCalvaTro.Visibility = this.svHistoryCalvaTro.Visibility = this.svErrorBotXml.Visibility = this.svHistoryBotXml.Visibility = this.svErrorImendes.Visibility = this.svHistoryImendes.Visibility = this.svErrorGalnoVia.Visibility = this.svHistoryGalnoVia.Visibility = this.svHistoryNuvemShop.Visibility = this.svErrorNuvemShop.Visibility = this.svHistoryMDe.Visibility = this.svErrorMDe.Visibility = this.svHistoryTelriBex.Visibility = this.svErrorTelriBex.Visibility = this.svHistoryCcmPedido.Visibility = this.svErrorCcmPedido.Visibility = this.svHistoryScanntech.Visibility = this.svErrorScanntech.Visibility = this.svErrorIfood.Visibility = this.svHistoryIfood.Visibility = this.svErrorMercos.Visibility = this.svHistoryMercos.Visibility = this.svErrorMultiNf.Visibility = this.svHistoryMultiNf.Visibility = this.svErrorBridge.Visibility = this.svHistoryBridge.Visibility = this.groupBoxErros.Visibility = Visibility.Collapsed;
    }
}
