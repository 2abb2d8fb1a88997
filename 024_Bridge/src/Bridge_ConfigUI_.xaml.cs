/*
 * Loads the Bridge configuration into a DevExpress window with one group of fields per
 * integration, and writes the edited values back to storage. fillForm binds the combo sources
 * first, reads selObject through Bridge_ConfigBLL.get on the local connection, and then sets each
 * checkbox and calls that integration's fill helper. saveForm works the other way: it passes the
 * checkbox states to setModoSync, copies each active integration's fields onto selObject, saves
 * it, and reloads it into the login session. selObject, the price table and payment lists, and the
 * looked-up employee, operation and product fields are shared by both paths. closeForm deletes the
 * stored configuration when the window was opened on a first login.
 */
namespace Bridge
{
    #region Using
    using System;
    using System.Windows;
    using Entity;
    using DevExpress.Xpf.Core;
    using Util.Exceptions;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.LayoutControl;
    using System.Collections.Generic;
    using BLL.Configs;
    using BLL.GalnoVia;
    using BLL;
    using System.Linq;
    using Util.Extensions;
    using Util.CustomClasses;
    using Util;
    #endregion Using

    public partial class Bridge_ConfigUI : DXWindow
    {
        #region Métodos
        /// <summary>
        /// Binds the seven iFood payment combos. AddRange appends to listFormasPagamento instead of
        /// replacing it, so any entries already in the list stay.
        /// </summary>
        private void fillCbFormasPagamentoIfood()
        {
            listFormasPagamento.AddRange(FormaPagamentoBLL.listAllOnlyAtivo(false));

            // The online combo gets a filtered view holding items whose Ide is empty or whose card
            // administrator code is non-zero. Because Where is lazily evaluated over the same
            // list, later additions to listFormasPagamento also appear here once the combo
            // re-enumerates.
            cbxIfoodOnline.ItemsSource = listFormasPagamento.Where(i => i.Ide.isEmpty() || i.AdministradoraCartao.Codigo.isNotZero());
            // The other six combos share one list instance, unfiltered, so each of them offers the
            // same payment methods.
            cbxIfoodDinheiro.ItemsSource =
            cbxIfoodCredito.ItemsSource =
            cbxIfoodDebito.ItemsSource =
            cbxIfoodOutros.ItemsSource =
            cbxIfoodCupom.ItemsSource =
            cbxIfoodPix.ItemsSource = listFormasPagamento;
        }

        /// <summary>
        /// Stores the full price table list in listTabelaPrecoIfood, which is the field the iFood
        /// combo reads. RefreshData makes the combo re-read the new ItemsSource.
        /// </summary>
        private void fillCbTabelaPreco()
        {
            cbTabelaPrecoIfood.ItemsSource = listTabelaPrecoIfood = TabelaPrecoBLL.listAll(false);

            cbTabelaPrecoIfood.RefreshData();
        }
        
        /// <summary>
        /// Copies the form onto selObject and saves it. Any exception thrown along the way,
        /// including validation errors from the helpers, is caught and shown in the status bar, and
        /// the window stays open with selObject partly updated.
        /// </summary>
        private void saveForm()
        {
            try
            {
                // Runs before filialPadraoSelected is read further down.
                fillFilialNome();
                                
                // Sets the integration modes before the is... flags on selObject are tested below.
                // modoBridge is the sync mode combo's value only when Bridge is checked, otherwise
                // 0. IsChecked.Value throws on a checkbox whose state is null, and the catch block
                // reports that.
                selObject.setModoSync(
                    modoBridge: chkAtivarBridge.IsChecked.Value ? cbxModoSincronizacao.getIntValue() : 0,
                    multiNf: chkAtivarMultiNf.IsChecked.Value,
                    iFood: chkAtivarIfood.IsChecked.Value,
                    mercos: chkAtivarMercos.IsChecked.Value,
                    scanntech: chkAtivarScanntech.IsChecked.Value,
                    ccmPedido: chkAtivarCcmPedido.IsChecked.Value,
                    mde: chkAtivarMDe.IsChecked.Value,
                    nuvemShop: chkAtivarNuvemShop.IsChecked.Value,
                    imendes: chkAtivarImendes.IsChecked.Value,
                    galnoVia: chkAtivarGalnoVia.IsChecked.Value,
                    telriBex: chkAtivarTelriBex.IsChecked.Value,
                    botXml: chkAtivarBotXml.IsChecked.Value,
                    calvaTro: chkAtivarCalvaTro.IsChecked.Value,
                    cresceVendas: chkAtivarCresceVendas.IsChecked.Value);

                selObject.ModoAbertura = cbxModoAbertura.getIntValue();

                // Both the branch code and the branch object are stored. A null
                // filialPadraoSelected throws here and the save stops.
                selObject.FilialPadrao = filialPadraoSelected.Codigo;
                selObject.FilialPadraoObj = filialPadraoSelected;

                // The URL fields are read only when the integrations panel is visible and enabled.
                if (lycIntegracoes.Visibility
                    .Equals(Visibility.Visible) && lycIntegracoes.IsEnabled)
                {
                    // Each URL property is overwritten only when the text differs from the literal
                    // default shown. If the box still holds the default, the property keeps
                    // whatever value it already had.
                    if (!txtUrlIntegracaoMercos.DisplayText.Equals("https://app.mercos.com/api/"))
                        selObject.UrlBaseIntegracaoMercos = txtUrlIntegracaoMercos.DisplayText;

                    if (!txtUrlIntegracaoCcmPedido.DisplayText.Equals("http://api.ccmpedidoonline.com.br/wsccm_v2.php?token="))
                        selObject.UrlBaseIntegracaoCcmPedido = txtUrlIntegracaoCcmPedido.DisplayText;

                    if (!txtUrlMensageiroCcmPedido.DisplayText.Equals("https://api.ccmpedidoonline.com.br/wsMensageiro.php?token="))
                        selObject.UrlMensageiroCcmPedido = txtUrlMensageiroCcmPedido.DisplayText;

                    if (!txtUrlBaseIntegracaoNuvemShop.DisplayText.Equals("https://api.tiendanube.com/v1"))
                        selObject.UrlBaseIntegracaoNuvemShop = txtUrlBaseIntegracaoNuvemShop.DisplayText;

                    if (!txtUrlTokenIntegracaoNuvemShop.DisplayText.Equals("https://www.tiendanube.com/apps/authorize/token"))
                        selObject.UrlTokenIntegracaoNuvemShop = txtUrlTokenIntegracaoNuvemShop.DisplayText;

                    if (!txtUrlIntegracaoImendes.DisplayText.Equals("http://consultatributos.com.br:8080/api/v1/public/"))
                        selObject.UrlBaseIntegracaoImendes = txtUrlIntegracaoImendes.DisplayText;

                    // Uses the isNotEquals extension on getStringValue instead of string.Equals on
                    // DisplayText, but follows the same rule of keeping the old value when the
                    // default is shown.
                    if (txtUrlIntegracaoImendesV30.getStringValue().isNotEquals("https://consultatributos.com.br:8443/api/v3/public/"))
                        selObject.UrlBaseIntegracaoImendesV30 = txtUrlIntegracaoImendesV30.getStringValue();

                    if (!txtUrlIntegracaoSieg.getStringValue().Equals("https://api.sieg.com/api/v1/"))
                        selObject.UrlBaseIntegracaoSieg = txtUrlIntegracaoSieg.getStringValue();

                    if (!txtUrlIntegracaoQuestor.getStringValue().Equals("https://syn.questor.com.br/api/v2"))
                        selObject.UrlBaseIntegracaoQuestor = txtUrlIntegracaoQuestor.getStringValue();

                    if (txtUrlIntegracaoTelriBex.getStringEditValue().isNotEquals("https://api.telribex.com.br/Api/TelriBex/"))
                        selObject.UrlBaseIntegracaoTelriBex = txtUrlIntegracaoTelriBex.getStringValue();
                }

                //Bridge
                if (selObject.isBridge)
                {
                    // Bridge fields are copied only while Bridge is active. getTabelasSync throws
                    // when no table is selected, which aborts the whole save.
                    selObject.Matriz = txtMatrizCod.getIntValue();
                    selObject.IntervaloAtualizacaoBridge = txtIntervaloMinutos.getIntValue();
                    selObject.BridgeLastSync = txtDataSinc.getDateTimeValue();
                    selObject.TabelaSyncBridge = getTabelasSync();
                }

                //MultiNF
                if (selObject.isMultiNf)
                    selObject.IntervaloAtualizacaoMultiNf = txtIntervaloMinutosMultiNf.getIntValue();

                //IFood
                if (selObject.isIfood)
                {
                    // iFood fields are read only when iFood is active, so a disabled iFood keeps
                    // its previously stored values.
                    selObject.IntervaloAtualizacaoIfood = txtIntervaloMinutosIfood.getIntValue();
                    selObject.IfoodLastSync = txtDataSyncIfood.getDateTimeValue();
                    // With no price table selected, the Ide of a freshly built TabelaPreco is
                    // stored instead of throwing.
                    selObject.TabelaPrecoIfood__Ide = ((TabelaPreco)cbTabelaPrecoIfood.SelectedItem ?? new TabelaPreco()).Ide;
                    // These three selected entities are dereferenced directly, so a null one
                    // throws and ends the save.
                    selObject.OperacaoIfood__Codigo = selOperacaoIfood.Codigo;
                    selObject.FuncionarioIfood__Ide = selFuncionarioIfood.Ide;
                    selObject.ProdutoIfood__Codigo = selProdutoGenericoIfood.Codigo;
                    // Each payment combo stores Guid.Empty when nothing is selected, otherwise the
                    // chosen FormaPagamento's Ide.
                    selObject.IfoodOnline = cbxIfoodOnline.SelectedItem == null ? Guid.Empty : (cbxIfoodOnline.SelectedItem as FormaPagamento).Ide;
                    selObject.IfoodDinheiro = cbxIfoodDinheiro.SelectedItem == null ? Guid.Empty : (cbxIfoodDinheiro.SelectedItem as FormaPagamento).Ide;
                    selObject.IfoodCreditoOffline = cbxIfoodCredito.SelectedItem == null ? Guid.Empty : (cbxIfoodCredito.SelectedItem as FormaPagamento).Ide;
                    selObject.IfoodDebitoOffline = cbxIfoodDebito.SelectedItem == null ? Guid.Empty : (cbxIfoodDebito.SelectedItem as FormaPagamento).Ide;
                    selObject.IfoodPix = cbxIfoodPix.SelectedItem == null ? Guid.Empty : (cbxIfoodPix.SelectedItem as FormaPagamento).Ide;
                    selObject.IfoodOutrosOffline = cbxIfoodOutros.SelectedItem == null ? Guid.Empty : (cbxIfoodOutros.SelectedItem as FormaPagamento).Ide;
                    selObject.IfoodCupom = cbxIfoodCupom.SelectedItem == null ? Guid.Empty : (cbxIfoodCupom.SelectedItem as FormaPagamento).Ide;
                }

                //Mercos
                if (selObject.isMercos)
                {
                    // Mercos stores only its interval and last sync date here; its URL is handled
                    // in the integrations block above.
                    selObject.IntervaloAtualizacaoMercos = txtIntervaloSegundosMercos.getIntValue();
                    selObject.MercosLastSync = txtDataSincMercos.getDateTimeValue();
                }

                //Scanntech
                if (selObject.isScanntech)
                {
                    selObject.IdEmpresaScanntech = txtIdEmpresaScanntech.getIntValue();
                    selObject.IntervaloAtualizacaoScanntech = txtIntervaloScanntech.getIntValue();
                    selObject.ScanntechLastSync = txtDataSincScanntech.getDateTimeValue();
                    selObject.UrlsScanntech = txtUrlsScanntech.DisplayText;
                    // The promotion table uses the same fallback to a new TabelaPreco's Ide as the
                    // iFood price table.
                    selObject.TabelaPromocaoScanntech = ((TabelaPreco)cbTabelaPromocao.SelectedItem ?? new TabelaPreco()).Ide;
                }

                //CcmPedido
                if (selObject.isCcmPedido)
                {
                    // CCM fields are read only while CCM is active.
                    selObject.IntervaloAtualizacaoCcmPedido = txtIntervaloMinutosCcmPedido.getIntValue();
                    selObject.TokenCcmPedido = txtTokenCcmPedido.DisplayText;
                    selObject.CcmPedidoLastSync = txtDataSyncCcmPedido.getDateTimeValue();
                    // Both payment method codes are taken as raw text from the boxes and are not
                    // looked up here.
                    selObject.FormaPgtoOnlineCcm__Codigo = txtFormaPgtoOnlineCcmPedido.DisplayText;
                    selObject.FormaPagamentoCreditoClienteCcmPedido__Codigo = txtFormaPagamentoCreditoClienteCcmPedido.DisplayText;
                    selObject.VendedorCcm__Ide = selFuncionarioCcmPedido.Ide;
                    selObject.OperacaoCcm__Codigo = selOperacaoCcmPedido.Codigo;
                    selObject.ProdutoParteCcm__Codigo = selProdutoParteCcmPedido.Codigo;
                    // With no table selected, Guid.Empty is set and the save refuses it.
                    selObject.TabelaCcm__Ide = (cbxTabela.SelectedItem as TabelaPreco)?.Ide ?? Guid.Empty;
                }

                //TelriBex
                if (selObject.isTelriBex)
                {
                    // Mirrors the CCM block field for field, with its own table combo and selected
                    // entities.
                    selObject.IntervaloAtualizacaoTelriBex = txtIntervaloMinutosTelriBex.getIntValue();
                    selObject.TokenTelriBex = txtTokenTelriBex.DisplayText;
                    selObject.TelriBexLastSync = txtDataSyncTelriBex.getDateTimeValue();
                    selObject.FormaPgtoOnlineTelriBex__Codigo = txtFormaPgtoOnlineTelriBex.DisplayText;
                    selObject.FormaPagamentoCreditoClienteTelriBex__Codigo = txtFormaPagamentoCreditoClienteTelriBex.DisplayText;
                    selObject.VendedorTelriBex__Ide = selFuncionarioTelriBex.Ide;
                    selObject.OperacaoTelriBex__Codigo = selOperacaoTelriBex.Codigo;
                    selObject.ProdutoParteTelriBex__Codigo = selProdutoParteTelriBex.Codigo;
                    // A missing table selection becomes Guid.Empty through the null-conditional
                    // chain.
                    selObject.TabelaTelriBex__Ide = (cbxTabelaTelriBex.SelectedItem as TabelaPreco)?.Ide ?? Guid.Empty;

                    // The two TelriBex options are saved only while TelriBex is active, even
                    // though fillForm loads them every time.
                    selObject.InativarProdutosSemEstoqueTelriBex = chkInativarProdutosSemEstoqueTelriBex.IsChecked.Value;
                    selObject.ImportarPedidosComoNaoEfetivadosTelriBex = chkImportarPedidosComoNaoEfetivadosTelriBex.IsChecked.Value;
                }

                //MDe
                if (selObject.isMDe)
                    selObject.IntervaloAtualizacaoMDe = txtIntervaloMinutosMDe.getIntValue();

                //NuvemShop
                if (selObject.isNuvemShop)
                {
                    // NuvemShop payment combos use the same rule: a missing or non-FormaPagamento
                    // selection stores Guid.Empty.
                    selObject.NuvemShopLastSync = txtDataSincnuvemShop.getDateTimeValue();
                    selObject.TabelaPrecoNuvemShop__Ide = (cbTabelaPrecoNuvemShop.SelectedItem as TabelaPreco)?.Ide ?? Guid.Empty;
                    selObject.IntervaloAtualizacaoNuvemShop = txtIntervaloMinutosNuvemShop.getIntValue();
                    selObject.FuncionarioNuvemShop__Ide = funcionarioNuvemShop.Ide;
                    selObject.CodigoOperacaoPadraoNuvemShop = operacaoPadraoNuvemShop.Codigo;
                    selObject.FormaPagamentoNuvemShopCartaoCreditoIde = (cbxNuvemShopCredito.SelectedItem as FormaPagamento)?.Ide ?? Guid.Empty;
                    selObject.FormaPagamentoNuvemShopCartaoDebitoIde = (cbxNuvemShopDebito.SelectedItem as FormaPagamento)?.Ide ?? Guid.Empty;
                    selObject.FormaPagamentoNuvemShopContaBancariaIde = (cbxNuvemContaBancaria.SelectedItem as FormaPagamento)?.Ide ?? Guid.Empty;
                    selObject.FormaPagamentoNuvemShopBoletoIde = (cbxNuvemBoleto.SelectedItem as FormaPagamento)?.Ide ?? Guid.Empty;
                    selObject.FormaPagamentoNuvemShopDinheiroIde = (cbxNuvemShopDinheiro.SelectedItem as FormaPagamento)?.Ide ?? Guid.Empty;
                    selObject.FormaPagamentoNuvemShopOutrosIde = (cbxNuvemOutros.SelectedItem as FormaPagamento)?.Ide ?? Guid.Empty;
                    selObject.NuvemShopEfetivaSemEstoque = chkPermitirVenderSemEstoque.IsChecked.toBool();
                }

                // The GalnoVia values are copied whether or not GalnoVia is turned on, so
                // turning it off keeps its token, interval and tables.
                selObject.GalnoViaLastSync = txtLastSyncGalnoVia.getDateTimeValue();
                // The token, interval, table list and day count go into the nested
                // BridgeConfigGalnoVia object rather than onto selObject.
                selObject.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia = txtPrivateTokenGalnoVia.getGuidValue();
                selObject.BridgeConfigGalnoVia.IntervaloAtualizacaoGalnoVia = txtIntervaloMinutosGalnoVia.getIntValue();
                // Stores the checked tables from tabelaForSyncGalnoViaCollection. fillForm
                // restores them with setSelectedFromListInt.
                selObject.BridgeConfigGalnoVia.TabelaForSyncStringVirgula = tabelaForSyncGalnoViaCollection.getSelectedToListInt();
                selObject.BridgeConfigGalnoVia.DiaSyncGestor = txtIntervalDiasTradeWeb.getIntValue();

                //Imendes
                if (selObject.isImendes)
                {
                    // Imendes fields are read only while Imendes is active.
                    selObject.HorarioSincronizarImendes = txtIntervaloHorarioImendes.getStringValue();
                    selObject.DiaSemanaSincronizarImendes = DiasDaSemanaImentesToInt();
                    selObject.LimiteItensImendes = txtLimiteItensImendes.getIntValue();
                    selObject.TimeoutImendes = txtTimeout.getIntValue();
                    // The selected states are combined by summing their Value fields. For example,
                    // selecting items whose values are 1 and 4 stores 5.
                    selObject.UfsImendes = cbUfImendes.SelectedItems.Cast<ItemCombobox>().Sum(i => i.Value.toInt());
                    selObject.CfopVendaImendes = txtCfopVendaImendes.getIntValue();
                    selObject.CfopCompraImendes = txtCfopCompraImendes.getIntValue();
                    selObject.CaracteristicaTributariaImendes = cbCaracteristicaTributariaDestinoImendes.getIntValue(false);
                    selObject.FinalidadeImendes = cbFinalidadeDestinoImendes.getIntValue(false);
                    selObject.CaracteristicaTributariaImendesCompra = cbCaracteristicaTributariaDestinoImendesCompra.getIntValue(false);
                    selObject.FinalidadeImendesCompra = cbFinalidadeDestinoImendesCompra.getIntValue(false);
                    selObject.VersaoImendes = cbVersaoImendes.getIntValue(false);
                    // Any selection that is not an ItemCombobox, including no selection, stores
                    // operation 0. The purchase operation below follows the same rule.
                    if (cbOperacaoVendaPadraoImendes.SelectedItem is ItemCombobox _OperacaoVendaPadraoImendes)
                        selObject.OperacaoVendaPadraoImendes = _OperacaoVendaPadraoImendes.Value.toInt();
                    else
                        selObject.OperacaoVendaPadraoImendes = 0;

                    if (cbOperacaoCompraPadraoImendes.SelectedItem is ItemCombobox _OperacaoCompraPadraoImendes)
                        selObject.OperacaoCompraPadraoImendes = _OperacaoCompraPadraoImendes.Value.toInt();
                    else
                        selObject.OperacaoCompraPadraoImendes = 0;
                }

                //BotXML
                if (selObject.isBotXml)
                {
                    // Points selObject at the form's bridgeConfigBotXmls before setting its
                    // interval.
                    selObject.BridgeConfigBotXml = bridgeConfigBotXmls;
                    selObject.BridgeConfigBotXml.IntervaloAtualizacao = txtIntervaloMinutosBotXml.getIntValue();
                }

                //CalvaTro
                if(selObject.isCalvaTro) 
                    saveCalvaTroProperties();
                

                //Crescer Vendas
                if (selObject.isCresceVendas)
                {
                    // Sets the nested Ativo flag from the same checkbox that was passed to
                    // setModoSync above.
                    selObject.CresceVendasLastSync = txtDataSyncCresceVendas.getDateTimeValue();
                    selObject.BridgeConfigCresceVendas.Ativo = chkAtivarCresceVendas.IsChecked.Value;
                    selObject.BridgeConfigCresceVendas.IntervaloAtualizacao = txtIntervaloMinutosCresceVendas.getIntValue();
                }

                // Runs just before saving, so an exception it raises stops the save and shows in
                // the status bar.
                if (selObject.isGalnoVia)
                    GalnoViaBLL.validPessoaCnpjInBackOffice(selObject);

                // Writes selObject through the configuration business layer.
                BLL.Configs.Bridge_ConfigBLL.save(selObject);        

                // Reattaches bridgeConfigBotXmls to selObject after saving, whether BotXml is
                // active or not.
                selObject.BridgeConfigBotXml = bridgeConfigBotXmls;

                // Reloads the saved configuration into the login session, so later reads there see
                // the stored values rather than this form's object.
                Login.get.Bridge = BLL.Configs.Bridge_ConfigBLL.get();
                                
                // The message tells the user to restart the Bridge for the changes to take effect.
                // DialogResult true then reports a successful save to the window's caller.
                MessageBox.Show("Reinicie o Bridge para que as alterações tenham efeito.");
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                // Shows the exception's message in the status bar instead of closing the window.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds one int from the checked sync tables by summing each checked item parsed from its
        /// string form. For example, checked items "2" and "8" give 10.
        /// </summary>
        private int getTabelasSync()
        {
            int tabelaCode = 0;
            // A null EditValue means nothing is checked, and the ExceptionFP raised here becomes
            // the status bar message in saveForm.
            if (cbTabelaSync.EditValue == null)
                throw new ExceptionFP("Selecione uma tabela para ser sincronizada!");
            // If EditValue is not a List<object>, the as cast yields null and the foreach below
            // throws.
            List<object> listTablesToChoose = cbTabelaSync.EditValue as List<object>;
            foreach (var item in listTablesToChoose)
            {
                tabelaCode += item.ToString().toInt();
            }

            return tabelaCode;
        }

        /// <summary>
        /// When the window was opened on a first login, the stored configuration is deleted before
        /// the window hides. Hide keeps the window instance alive instead of closing it.
        /// </summary>
        private void closeForm()
        {
            if (firstLogin)
                BLL.Configs.Bridge_ConfigBLL.del();
            Hide();
        }

        /// <summary>
        /// Binds the combo sources before the fill helpers apply the stored selections. It then
        /// switches Connection.Instance to local before reading the configuration.
        /// </summary>
        private void fillForm()
        {
            fillCbFormasPagamentoIfood();
            fillCbTabelaPreco();
            fillCbTabelaPrecoNuvemShop();
            fillCollectionsForGalnoVia();

            Connection.Instance.changeToLocal();
            selObject = BLL.Configs.Bridge_ConfigBLL.get();

            // Every field group starts disabled before the checkboxes and fill helpers run.
            llgCamposBridge.IsEnabled = 
            llgCamposMultiNfe.IsEnabled = 
            llgCamposIfood.IsEnabled = 
            llgCamposMercos.IsEnabled = 
            llgCamposScanntech.IsEnabled =
            llgCamposCcmPedido.IsEnabled = 
            llgCamposTelriBex.IsEnabled = 
            llgCamposGalnoVia.IsEnabled = 
            llgCamposNuvemShop.IsEnabled = 
            llgCamposImendes.IsEnabled = false;

            cbxModoAbertura.SelectedIndex = selObject.ModoAbertura;
            // On a first login the branch code box is left blank instead of showing the stored
            // FilialPadrao.
            txtFilialCod.Text = firstLogin ? string.Empty : selObject.FilialPadrao.ToString();
            fillFilialNome();
            chkAtivarBridge.IsChecked = selObject.isBridge;
            fillBridgeProperties();
            chkAtivarMultiNf.IsChecked = selObject.isMultiNf;
            fillMultiNfProperties();
            chkAtivarIfood.IsChecked = selObject.isIfood;
            fillIfoodProperties();
            chkAtivarMercos.IsChecked = selObject.isMercos;
            fillMercosProperties();
            // The promotion price table list is bound before fillScanntechProperties runs.
            fillTabelaPrecoPromocaoScanntech();
            chkAtivarScanntech.IsChecked = selObject.isScanntech;
            fillScanntechProperties();
            // Each integration gets its own price table list, so the CCM, TelriBex, Scanntech and
            // iFood combos keep separate sources and selections.
            listTabelaPrecoCcmPedido = TabelaPrecoBLL.listAll(true, false, true, true);
            cbxTabela.ItemsSource = listTabelaPrecoCcmPedido;
            cbxTabela.RefreshData();

            // The CCM employee, operation and product are looked up from their stored keys before
            // fillCcmPedidoProperties runs. saveForm later reads their Ide and Codigo back.
            selFuncionarioCcmPedido = FuncionarioBLL.get(selObject.VendedorCcm__Ide);
            selOperacaoCcmPedido = OperacaoBLL.get(selObject.OperacaoCcm__Codigo);
            selProdutoParteCcmPedido = ProdutoBLL.get(selObject.ProdutoParteCcm__Codigo);
            chkAtivarCcmPedido.IsChecked = selObject.isCcmPedido;
            fillCcmPedidoProperties();
            listTabelaPrecoTelriBex = TabelaPrecoBLL.listAll(true, false, true, true);
            cbxTabelaTelriBex.ItemsSource = listTabelaPrecoTelriBex;
            cbxTabelaTelriBex.RefreshData();

            // TelriBex looks up its own employee, operation and product the same way, into
            // separate fields.
            selFuncionarioTelriBex = FuncionarioBLL.get(selObject.VendedorTelriBex__Ide);
            selOperacaoTelriBex = OperacaoBLL.get(selObject.OperacaoTelriBex__Codigo);
            selProdutoParteTelriBex = ProdutoBLL.get(selObject.ProdutoParteTelriBex__Codigo);

            // The two TelriBex options are loaded regardless of whether TelriBex is active.
            chkInativarProdutosSemEstoqueTelriBex.IsChecked = selObject.InativarProdutosSemEstoqueTelriBex;
            chkImportarPedidosComoNaoEfetivadosTelriBex.IsChecked = selObject.ImportarPedidosComoNaoEfetivadosTelriBex;

            chkAtivarTelriBex.IsChecked = selObject.isTelriBex;
            fillTelriBexProperties();
            fillMDeProperties();
            chkAtivarNuvemShop.IsChecked = selObject.isNuvemShop;
            fillNuvemShopProperties();

            chkAtivarGalnoVia.IsChecked = selObject.isGalnoVia;
            // An empty Guid token is shown as an empty box rather than as zeros.
            txtPrivateTokenGalnoVia.EditValue = selObject.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia.stringEmptyIfGuidEmpty();
            txtLastSyncGalnoVia.EditValue = selObject.GalnoViaLastSync;
            txtIntervaloMinutosGalnoVia.EditValue = selObject.BridgeConfigGalnoVia.IntervaloAtualizacaoGalnoVia;
            // Restores the checked GalnoVia tables from the stored list, the reverse of
            // getSelectedToListInt in saveForm.
            tabelaForSyncGalnoViaCollection.setSelectedFromListInt(selObject.BridgeConfigGalnoVia.TabelaForSyncStringVirgula);
            txtIntervalDiasTradeWeb.EditValue = selObject.BridgeConfigGalnoVia.DiaSyncGestor;

            chkAtivarImendes.IsChecked = selObject.isImendes;
            fillImendesProperties();

            chkAtivarBotXml.IsChecked = selObject.isBotXml;
            fillBotXmlProperties();

            chkAtivarCalvaTro.IsChecked = selObject.isCalvaTro;
            fillCalvaTroProperties();

            chkAtivarCresceVendas.IsChecked = selObject.isCresceVendas;
            txtDataSyncCresceVendas.EditValue = selObject.CresceVendasLastSync;
            txtIntervaloMinutosCresceVendas.EditValue = selObject.BridgeConfigCresceVendas.IntervaloAtualizacao;

            // The remaining combos are filled after selObject is loaded, then NuvemShop and iFood
            // components are enabled or disabled from their current state.
            fillCbTabelaSync();
            fillCbUfImendes();
            fillCbOperacaoImendes();
            fillFormasPagamentoNuvemShop();
            habilitaComponentesNuvemShop();
            habilitaComponentesIFood(selBridgeConfigIFood);
            txtFilialCod.Focus();
            // Sets the window's DataContext to ModelBaseNuvemShop, so bindings without an explicit
            // source resolve against that model.
            DataContext = ModelBaseNuvemShop;
        }

        /// <summary>
        /// Keeps the Scanntech promotion tables in their own list, separate from the iFood, CCM and
        /// TelriBex lists. fillForm calls this before fillScanntechProperties.
        /// </summary>
        private void fillTabelaPrecoPromocaoScanntech()
        {
            listTabelaPrecoPromocaoScanntech = TabelaPrecoBLL.listAll(false);
            cbTabelaPromocao.ItemsSource = listTabelaPrecoPromocaoScanntech;
            cbTabelaPromocao.RefreshData();
        }
        #endregion Métodos
    }
}
