/*
 * Edits the Bridge integration settings held in selObject: the constructor builds the fixed combo
 * items and then fills the form from selObject, and each integration has a fill method that copies
 * its stored values into its controls. Entities chosen by code, such as operations, employees and
 * products, are kept in fields like selOperacaoIfood; a search dialog or a LostFocus lookup
 * replaces the field, and a matching fill method redraws the code box and name label from it.
 * Activation checkboxes enable or disable an integration's layout group. Unchecking one first
 * resets that part of selObject and then refills its controls, so any typed values are discarded.
 * Combo sources are stored in fields before the saved choices are looked up in them, and several
 * loaders and handlers show errors in the status bar instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BLL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.MibeVioEnumerators;
using Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using MibeVio;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;

namespace Bridge
{

    /// <summary>
    /// Interação lógica para Bridge_ConfigUI.xam
    /// </summary>
    public partial class Bridge_ConfigUI : DXWindow
    {
        /// <summary>
        /// The configuration being edited; the fill methods read from it, and the activation
        /// uncheck handlers reset parts of it in place before refilling the controls.
        /// </summary>
        public Entity.Configs.Bridge_Config selObject = new Entity.Configs.Bridge_Config();
        /// <summary>
        /// Set once by the constructor; when true, fillBridgeProperties leaves the head-office code
        /// empty instead of showing the stored Matriz.
        /// </summary>
        private readonly bool firstLogin;
        /// <summary>
        /// The branch that fillFilialNome last loaded from the typed branch code.
        /// </summary>
        private Filial filialPadraoSelected = new Filial();

        // The objects each integration's search fields show; loaded from selObject by fillForm.
        private Operacao selOperacaoIfood = new Operacao(), selOperacaoCcmPedido = new Operacao(), selOperacaoTelriBex = new Operacao(), operacaoPadraoNuvemShop = new Operacao();
        private Funcionario selFuncionarioIfood = new Funcionario(), selFuncionarioCcmPedido = new Funcionario(), selFuncionarioTelriBex = new Funcionario(), funcionarioNuvemShop = new Funcionario();
        private Produto selProdutoGenericoIfood = new Produto(), selProdutoParteCcmPedido = new Produto(), selProdutoParteTelriBex = new Produto();
        private PlanoConta1 selPlanoContaPagamentoCalvaTro = new PlanoConta1(), selPlanoContaRecebimentoCalvaTro = new PlanoConta1();
        private Entity.Configs.BridgeConfigIFood selBridgeConfigIFood = new Entity.Configs.BridgeConfigIFood();
        private Entity.Configs.BridgeConfigBotXml bridgeConfigBotXmls = new Entity.Configs.BridgeConfigBotXml();
        private List<string> cpfCnpjAutorizado = new List<string>();
        private List<Filial> filiais = new List<Filial>();
        private static readonly Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);

        // The combos' sources, kept so that the saved choices can be found in them.
        private List<FormaPagamento> listFormasPagamento = new List<FormaPagamento>();
        private List<TabelaPreco> listTabelaPrecoIfood = new List<TabelaPreco>(), listTabelaPrecoCcmPedido = new List<TabelaPreco>(), listTabelaPrecoTelriBex = new List<TabelaPreco>(),
            listTabelaPrecoNuvemShop = new List<TabelaPreco>(), listTabelaPrecoPromocaoScanntech = new List<TabelaPreco>();
        /// <summary>
        /// Readonly so the same instance stays bound to listTabelaForSyncGalnoVia;
        /// fillCollectionsForGalnoVia refills it and fillNuvemShopProperties marks selections on
        /// it.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<DevExpress.Xpf.Editors.ListBoxEditItem> tabelaForSyncGalnoViaCollection = new System.Collections.ObjectModel.ObservableCollection<DevExpress.Xpf.Editors.ListBoxEditItem>();

        /// <summary>
        /// The NuvemShop fields read the settings being edited.
        /// </summary>
        private Entity.Configs.Bridge_Config ModelBaseNuvemShop => selObject;

        /// <summary>
        /// With firstLogin the window is the first activation's setup: closing it without saving
        /// ends the Bridge.
        /// </summary>
        public Bridge_ConfigUI(bool firstLogin)
        {
            // Stored before InitializeComponent and the fills, so any fill that reads it, such as
            // fillBridgeProperties, sees the right mode.
            this.firstLogin = firstLogin;
            InitializeComponent();
            Closed += DXWindow_Closed;
            // The combo items must exist before fillForm runs, otherwise the saved values could
            // not be selected in them.
            fillCombos();
            fillForm();
        }

        /// <summary>
        /// The combos' items, each from the values it is read as.
        /// </summary>
        private void fillCombos()
        {
            // Opening mode 1 is the minimized start (PrincipalUI.inicializaTela).
            cbxModoAbertura.Items.AddRange(new[] { new ItemCombobox { Text = "Normal", Value = "0" }, new ItemCombobox { Text = "Minimizado", Value = "1" } });
            // The second mode is the one with a head office (lgMatriz shows for index 1).
            cbxModoSincronizacao.Items.AddRange(new[] { new ItemCombobox { Text = "PDV", Value = ModoSync.Diferenca.toInt().ToString() }, new ItemCombobox { Text = "Multi loja", Value = ModoSync.Pagina.toInt().ToString() } });
            // The report date-type choices come straight from the enum's members.
            cbTipoData.fillByEnum<Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators.TipoDataRelatorioBotXmlEnumerator>();
            // Index 1 is the CPF of a person, any other the CNPJ of a company.
            cbeAutorizadoTipoFisicaOuJuridica.Items.AddRange(new[] { new ItemCombobox { Text = "Jurídica (CNPJ)", Value = "0" }, new ItemCombobox { Text = "Física (CPF)", Value = "1" } });
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The MibeVio Web tables the sync may copy, one list item each.
        /// </summary>
        private void fillCollectionsForGalnoVia()
        {
            // Cleared first so that a repeated call does not add each table twice.
            tabelaForSyncGalnoViaCollection.Clear();
            // toListBoxEditItem(true) builds one item per enum member; the items are copied into
            // the existing collection instead of replacing it, so the binding keeps working.
            EnumExtends<Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators.TabelaSyncGalnoVia>.toListBoxEditItem(true).ForEach(i => tabelaForSyncGalnoViaCollection.Add(i));
            listTabelaForSyncGalnoVia.ItemsSource = tabelaForSyncGalnoViaCollection;
        }

        /// <summary>
        /// The authorization code is asked for only while the store has no access token.
        /// </summary>
        private void habilitaComponentesNuvemShop()
        {
            // Authorized means a non-empty stored token: with one, the code group and authorize
            // button lock and only the reset button is offered; without one, the reverse.
            bool autorizado = selObject.AccessTokenNuvemShop.isNotEmpty();
            llgAuthorizationCode.IsEnabled = btnAutorizarNuvemShop.IsEnabled = !autorizado;
            btnResetarTokenNuvemShop.IsEnabled = autorizado;
        }

        /// <summary>
        /// Once a verification link is generated, the link and the code of the store being added
        /// are typed in and authorized; before that only the link can be asked for.
        /// </summary>
        private void habilitaComponentesIFood(Entity.Configs.BridgeConfigIFood config)
        {
            bool codigoGerado = config.VerificationUrlComplete.isNotEmpty();
            btnObterAuthorizationCodeIFood.IsEnabled = !codigoGerado;
            txtAuthorizationCodeIFood.IsEnabled = txtIdLojaIFood.IsEnabled = btnAutorizarTokenIFood.IsEnabled = codigoGerado;
        }

        #region Common Functions
         
        private void fillBridgeProperties()
        {
            // Any stored mode whose bits include Pagina shows as Multi loja; every other value,
            // zero included, falls back to the PDV item. For example, a stored value that holds
            // both the Pagina and Diferenca bits still selects Multi loja.
            cbxModoSincronizacao.selectIndexFromIntValue(selObject.ModoSincronizacao.containsBitwise(((int)ModoSync.Pagina) ) ? ((int)ModoSync.Pagina) : ((int)ModoSync.Diferenca));
            // On first login the head-office box starts empty, so the fillMatrizNomeBridge call
            // below finds no text and leaves the name label as it is.
            this.txtMatrizCod.Text = this.firstLogin ? string.Empty : this.selObject.Matriz.ToString();
            this.fillMatrizNomeBridge();
            this.txtIntervaloMinutos.Text = this.selObject.IntervaloAtualizacaoBridge.ToString();
            this.txtDataSinc.DateTime = this.selObject.BridgeLastSync;
        }


        private void fillMultiNfProperties()
        {
            this.txtIntervaloMinutosMultiNf.Text = this.selObject.IntervaloAtualizacaoMultiNf.ToString();
        }

        

        private void fillCcmPedidoProperties()
        {
            this.txtIntervaloMinutosCcmPedido.EditValue = this.selObject.IntervaloAtualizacaoCcmPedido.ToString();
            this.txtTokenCcmPedido.EditValue = this.selObject.TokenCcmPedido;
            this.txtUrlIntegracaoCcmPedido.EditValue = selObject.getUrlBaseIntegracaoCcmPedido();
            this.txtUrlMensageiroCcmPedido.EditValue = selObject.getUrlMensageiroCcmPedido();
            this.txtDataSyncCcmPedido.EditValue = this.selObject.CcmPedidoLastSync;
             // List.Find returns null when the saved Ide is not in listTabelaPrecoCcmPedido, which
             // leaves the combo with no selection; the list must already be loaded for a match.
             this.cbxTabela.SelectedItem = this.listTabelaPrecoCcmPedido.Find(x => x.Ide.Equals(this.selObject.TabelaCcm__Ide));
            this.txtFormaPgtoOnlineCcmPedido.EditValue = this.selObject.FormaPgtoOnlineCcm__Codigo;
            this.txtFormaPagamentoCreditoClienteCcmPedido.EditValue = this.selObject.FormaPagamentoCreditoClienteCcmPedido__Codigo;
            this.fillVendedorCcmPedido();
            this.fillOperacaoCcmPedido();
            this.fillProdutoParteCcmParte();
        }

        private void fillTelriBexProperties()
        {
            this.txtIntervaloMinutosTelriBex.EditValue = this.selObject.IntervaloAtualizacaoTelriBex.ToString();
            this.txtTokenTelriBex.EditValue = this.selObject.TokenTelriBex;          
            this.txtDataSyncTelriBex.EditValue = this.selObject.TelriBexLastSync;
             // Same lookup as the CcmPedido table: no match in listTabelaPrecoTelriBex leaves the
             // combo empty.
             this.cbxTabelaTelriBex.SelectedItem = this.listTabelaPrecoTelriBex.Find(x => x.Ide.Equals(this.selObject.TabelaTelriBex__Ide));
            this.txtFormaPgtoOnlineTelriBex.EditValue = this.selObject.FormaPgtoOnlineTelriBex__Codigo;
            this.txtFormaPagamentoCreditoClienteTelriBex.EditValue = this.selObject.FormaPagamentoCreditoClienteTelriBex__Codigo;
            this.fillVendedorTelriBex();
            this.fillOperacaoTelriBex();
            this.fillProdutoParteTelriBexParte();
            this.txtUrlIntegracaoTelriBex.EditValue = selObject.getUrlBaseIntegracaoTelriBex();
        }

        private void fillMDeProperties()
        {
            chkAtivarMDe.IsChecked = selObject.isMDe;
            this.txtIntervaloMinutosMDe.EditValue = selObject.IntervaloAtualizacaoMDe.ToString();

        }

        private void fillNuvemShopProperties()
        {
            this.txtUrlBaseIntegracaoNuvemShop.EditValue = this.selObject.getUrlBaseIntegracaoNuvemShop();
            this.txtUrlTokenIntegracaoNuvemShop.EditValue = this.selObject.getUrlTokenIntegracaoNuvemShop();
            txtDataSincnuvemShop.EditValue = selObject.NuvemShopLastSync;
            // Unlike the List.Find lookups, a missing table here selects a fresh TabelaPreco that
            // is not in the list instead of null.
            this.cbTabelaPrecoNuvemShop.SelectedItem = this.listTabelaPrecoNuvemShop.FirstOrDefault(i => i.Ide.Equals(this.selObject.TabelaPrecoNuvemShop__Ide)) ?? new TabelaPreco();
            txtIntervaloMinutosNuvemShop.EditValue = this.selObject.IntervaloAtualizacaoNuvemShop;

            // The tables to sync are stored as a comma-separated list of ints on the GalnoVia
            // configuration.
            tabelaForSyncGalnoViaCollection.setSelectedFromListInt(this.selObject.BridgeConfigGalnoVia.TabelaForSyncStringVirgula);

            // The search fields take the objects stored on selObject, and fillFuncionarioNuvemShop
            // and fillOperacaoNuvemShop below draw their boxes from these fields, so the
            // assignments must come first.
            this.funcionarioNuvemShop = this.selObject.FuncionarioNuvemShop;
            this.operacaoPadraoNuvemShop = this.selObject.OperacaoPadraoNuvemShop;
            // These payment combos are set through EditValue with the stored Ide, not by looking
            // the FormaPagamento up in listFormasPagamento as the iFood combos are.
            this.cbxNuvemContaBancaria.EditValue = selObject.FormaPagamentoNuvemShopContaBancariaIde;
            this.cbxNuvemBoleto.EditValue = selObject.FormaPagamentoNuvemShopBoletoIde;
            this.cbxNuvemShopCredito.EditValue = selObject.FormaPagamentoNuvemShopCartaoCreditoIde;
            this.cbxNuvemShopDebito.EditValue = selObject.FormaPagamentoNuvemShopCartaoDebitoIde;
            this.cbxNuvemShopDinheiro.EditValue = selObject.FormaPagamentoNuvemShopDinheiroIde;
            this.cbxNuvemOutros.EditValue = selObject.FormaPagamentoNuvemShopOutrosIde;
            chkPermitirVenderSemEstoque.IsChecked = selObject.NuvemShopEfetivaSemEstoque;
            


            fillFuncionarioNuvemShop();
            fillOperacaoNuvemShop();
        }

        public void fillOperacaoNuvemShop()
        {
            this.txtOperacaoNuvemShop.EditValue = this.operacaoPadraoNuvemShop.Codigo.ToString();
            this.lblOperacaoNuvemShop__Nome.Label = this.operacaoPadraoNuvemShop.Nome;
            // The code is written first and cleared afterwards when it is zero, so an unset
            // operation shows an empty box instead of 0 while the label still takes its Nome.
            if (this.operacaoPadraoNuvemShop.Codigo.isZero()) this.txtOperacaoNuvemShop.Clear();
        }

        private void fillCbTabelaPrecoNuvemShop()
        {
            // Kept in the field because fillNuvemShopProperties searches this list for the saved
            // table; if this has not run yet, that search finds nothing and the combo gets a blank
            // TabelaPreco.
            this.listTabelaPrecoNuvemShop = TabelaPrecoBLL.listAll(false, false, true, true);
            this.cbTabelaPrecoNuvemShop.ItemsSource = listTabelaPrecoNuvemShop;
            this.cbTabelaPrecoNuvemShop.RefreshData();
        }

        private void fillImendesProperties()
        {
            this.txtUrlIntegracaoImendes.EditValue = this.selObject.getUrlBaseIntegracaoImendesV20();
            this.txtUrlIntegracaoImendesV30.EditValue = this.selObject.getUrlBaseIntegracaoImendesV30();
            this.txtIntervaloHorarioImendes.EditValue = this.selObject.HorarioSincronizarImendes;
            this.intToDiasDaSemanaImentes(this.selObject.DiaSemanaSincronizarImendes);
            this.txtLimiteItensImendes.EditValue = this.selObject.LimiteItensImendes;
            this.txtTimeout.EditValue = this.selObject.TimeoutImendes;
        }

        private void fillCbOperacaoImendes()
        {
            try
            {
                // Items and selections are cleared first, so a repeated call starts from empty
                // combos.
                this.cbOperacaoVendaPadraoImendes.Items.Clear();
                this.cbOperacaoVendaPadraoImendes.SelectedItems.Clear();
                this.cbOperacaoCompraPadraoImendes.Items.Clear();
                this.cbOperacaoCompraPadraoImendes.SelectedItems.Clear();

                // Only the purchase combo gets a blank first item, so a purchase default can be
                // left unset.
                this.cbOperacaoCompraPadraoImendes.Items.Add(new ItemCombobox());

                foreach (Operacao item in OperacaoBLL.getAllCompraVenda())
                {
                    ItemCombobox itemC = new ItemCombobox() { Text = item.Nome, Value = item.Codigo.ToString() };

                    // Exit operations go to the sale combo and entry operations to the purchase
                    // combo; an operation that is neither is listed in none.
                    if (item.isSaida())
                        this.cbOperacaoVendaPadraoImendes.Items.Add(itemC);
                    else if (item.isEntrada())
                        this.cbOperacaoCompraPadraoImendes.Items.Add(itemC);

                    // The sale default is checked first, so an operation whose code matches both
                    // stored defaults is selected only as the sale default.
                    if (selObject.OperacaoVendaPadraoImendes.Equals(item.Codigo))
                        this.cbOperacaoVendaPadraoImendes.SelectedItems.Add(itemC);
                    else if (selObject.OperacaoCompraPadraoImendes.Equals(item.Codigo))
                        this.cbOperacaoCompraPadraoImendes.SelectedItems.Add(itemC);
                }

                fillCfopCompraImendes(CfopBLL.get(selObject.CfopCompraImendes));
                fillCfopVendaImendes(CfopBLL.get(selObject.CfopVendaImendes));
                
                cbCaracteristicaTributariaDestinoImendes.fillByEnum<CaracteristicaTributariaDestinoImendesEnumerator>();
                // Each enum combo is filled before its stored int is selected, since the selection
                // needs the items to be present.
                cbCaracteristicaTributariaDestinoImendes.selectIndexFromIntValue(selObject.CaracteristicaTributariaImendes);

                cbFinalidadeDestinoImendes.fillByEnum<FinalidadeDestinoImendesEnumerator>();
                cbFinalidadeDestinoImendes.selectIndexFromIntValue(selObject.FinalidadeImendes);


                cbCaracteristicaTributariaDestinoImendesCompra.fillByEnum<CaracteristicaTributariaDestinoImendesEnumerator>();
                cbCaracteristicaTributariaDestinoImendesCompra.selectIndexFromIntValue(selObject.CaracteristicaTributariaImendesCompra);

                cbFinalidadeDestinoImendesCompra.fillByEnum<FinalidadeDestinoImendesEnumerator>();
                cbFinalidadeDestinoImendesCompra.selectIndexFromIntValue(selObject.FinalidadeImendesCompra);


                cbVersaoImendes.fillByEnum<VersaoImendesEnumerator>(true);
                cbVersaoImendes.selectIndexFromIntValue(selObject.VersaoImendes);
            }
            catch (Exception ex)
            {
                // A failure stops the loading at that point; the combos filled so far keep their
                // items, and the complete message goes to the status bar.
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillFilialNome()
        {
            // An empty code does nothing, so the previously selected branch stays.
            if (this.txtFilialCod.DisplayText.isNotEmpty())
            {
                this.filialPadraoSelected = FilialBLL.get(this.txtFilialCod.getIntValue(),true);
                // The box is rewritten with the loaded branch's code, so the box and
                // filialPadraoSelected agree.
                this.txtFilialCod.EditValue = this.filialPadraoSelected.Codigo;
                this.lblFilialNome.Label = this.filialPadraoSelected.Nome;
                // Activation is possible only while the Bridge checkbox is checked; the button is
                // also made visible while selObject is not yet activated.
                this.btnAtivar.IsEnabled = this.chkAtivarBridge.IsChecked.Value;
                
                if (!this.selObject.Ativado) this.btnAtivar.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void fillMatrizNomeBridge()
        {
            Filial matriz = new Filial();

            // int.Parse throws on non-numeric text; txtMatrizCod_LostFocus catches the exception
            // and shows its message in the status bar.
            if (this.txtMatrizCod.DisplayText != string.Empty)
            {
                matriz = FilialBLL.get(int.Parse(this.txtMatrizCod.DisplayText), false);
                this.txtMatrizCod.EditValue = matriz.Codigo;
                this.lblMatrizNome.Label = matriz.Nome;
            }
        }

        private void fillCbTabelaSync()
        {
            try
            {
                this.cbTabelaSync.Items.Clear();
                this.cbTabelaSync.SelectedItems.Clear();

                // One item per TabelaBridge member: the text is the member name and the value is
                // its description.
                foreach (TabelaBridge item in Enum.GetValues(typeof(TabelaBridge)))
                {                    
                    ItemCombobox itemC = new ItemCombobox() { Text = item.ToString(), Value = item.toStringDescription() };
                    this.cbTabelaSync.Items.Add(itemC);

                    // The selection comes from the logged-in Bridge's TabelaSyncBridge flags, not
                    // from selObject. For example, a member with int 4 against flags 5 gives 5 & 4
                    // = 4 > 0, so it is selected; against flags 3 it gives 3 & 4 = 0, so it is
                    // not.
                    if ((item.toInt() & Login.get.Bridge.TabelaSyncBridge) > 0 ) this.cbTabelaSync.SelectedItems.Add(itemC);                   
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillCbUfImendes()
        {
            try
            {
                this.cbUfImendes.Items.Clear();
                this.cbUfImendes.SelectedItems.Clear();                

                foreach (UfForBitwise item in Enum.GetValues(typeof(UfForBitwise)))
                {
                    // The member whose description matches UF.NaoInformado is skipped, so no "not
                    // informed" choice can be ticked.
                    if (!item.toStringDescription().Equals(UF.NaoInformado.toStringDescription()))
                    {
                        // The value is the member's int, the same bit that is tested against
                        // UfsImendes below.
                        ItemCombobox itemC = new ItemCombobox() { Text = item.toStringDescription(), Value = ((int)item).ToString() };
                        this.cbUfImendes.Items.Add(itemC);

                        if (selObject.UfsImendes.containsBitwise((int)item))
                            this.cbUfImendes.SelectedItems.Add(itemC);                        
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }



        #endregion Common functions


        #region Control Events

        private void txtFilialCod_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {                
                this.fillFilialNome();                
            }
            catch (Exception ex)
            {
                // These handlers show getExceptionMessage, while the combo loaders show the
                // complete exception message.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtMatrizCod_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.fillMatrizNomeBridge();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Layout Control Configurations Events

        private void ChkAtivarBridge_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking opens the Bridge field group, enables Activate and disables Reset; the
                // unchecked handler does the reverse.
                this.allowLayoutControl(this.llgCamposBridge, true);
                btnResetar.IsEnabled = !this.chkAtivarBridge.IsChecked.Value;
                btnAtivar.IsEnabled = this.chkAtivarBridge.IsChecked.Value;

            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarBridge_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The reset happens before the refill so the controls show the reset values;
                // anything typed in the Bridge group is lost.
                this.selObject.resetBridgeProperties();
                this.allowLayoutControl(this.llgCamposBridge, false);
                btnResetar.IsEnabled = !this.chkAtivarBridge.IsChecked.Value;
                btnAtivar.IsEnabled = this.chkAtivarBridge.IsChecked.Value;


                this.fillBridgeProperties();
                
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }



        private void ChkAtivarMultiNf_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.allowLayoutControl(this.llgCamposMultiNfe, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarMultiNf_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same order as the Bridge handler: reset the MultiNf part of selObject, lock the
                // group, then redraw its fields from the reset values.
                this.selObject.resetMultiNfProperties();
                this.allowLayoutControl(this.llgCamposMultiNfe, false);
                this.fillMultiNfProperties();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarIfood_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.allowLayoutControl(this.llgCamposIfood, true);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkAtivarIfood_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resetting and then calling fillIfoodProperties reloads the operation, employee
                // and product from the reset codes, so the search fields are replaced as well.
                this.selObject.resetIfoodProperties();
                this.allowLayoutControl(this.llgCamposIfood, false);
                this.fillIfoodProperties();

            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }


        #endregion

        #endregion

        #region Ifood

        private void fillIfoodProperties()
        {
            txtIntervaloMinutosIfood.Text = selObject.IntervaloAtualizacaoIfood.ToString();
            txtDataSyncIfood.EditValue = selObject.IfoodLastSync;            
                   

            // Falls back to a blank TabelaPreco when the saved table is not in
            // listTabelaPrecoIfood.
            this.cbTabelaPrecoIfood.SelectedItem = listTabelaPrecoIfood .FirstOrDefault(i => i.Ide.Equals(selObject.TabelaPrecoIfood__Ide)) ?? new TabelaPreco();
            // Each entity is loaded by its stored code before its fill method runs, because the
            // fill methods read only the fields.
            this.selOperacaoIfood = OperacaoBLL.get(this.selObject.OperacaoIfood__Codigo);
            fillOperacaoIfood();
            this.selFuncionarioIfood = FuncionarioBLL.get(this.selObject.FuncionarioIfood__Ide);
            this.fillFuncionarioIfood();
            this.selProdutoGenericoIfood = ProdutoBLL.get(this.selObject.ProdutoIfood__Codigo);
            this.fillProdutoGenericoIfood();

            // The payment combos take the FormaPagamento from listFormasPagamento whose Ide
            // matches the stored one; no match gives null and leaves that combo empty.
            this.cbxIfoodOnline.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodOnline));
            this.cbxIfoodDinheiro.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodDinheiro));
            this.cbxIfoodCredito.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodCreditoOffline));
            this.cbxIfoodDebito.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodDebitoOffline));
            this.cbxIfoodPix.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodPix));
            this.cbxIfoodOutros.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodOutrosOffline));                        
            this.cbxIfoodCupom.SelectedItem = this.listFormasPagamento.Find(i => i.Ide.Equals(this.selObject.IfoodCupom));

            // Only the active iFood store configurations are listed in the grid.
            gridListLojasIFood.ItemsSource = selObject.listBridgeConfigIFoodsOnlyAtivo();

        }

        private void fillMercosProperties()
        {
            this.txtIntervaloSegundosMercos.EditValue = this.selObject.IntervaloAtualizacaoMercos.ToString();
            this.txtDataSincMercos.EditValue = selObject.MercosLastSync;
            this.txtUrlIntegracaoMercos.EditValue = this.selObject.getUrlBaseIntegracaoMercos();
        }

        private void fillScanntechProperties()
        {
            this.txtIdEmpresaScanntech.EditValue = this.selObject.IdEmpresaScanntech;
            txtIntervaloScanntech.EditValue = selObject.IntervaloAtualizacaoScanntech;
            txtDataSincScanntech.EditValue = selObject.ScanntechLastSync;
            txtDataSincnuvemShop.EditValue = selObject.NuvemShopLastSync;
            this.txtUrlsScanntech.EditValue = this.selObject.UrlsScanntech;
            // Uses the same blank-TabelaPreco fallback as the NuvemShop and iFood tables, matching
            // the stored promotion table against each Ide.
            this.cbTabelaPromocao.SelectedItem = this.listTabelaPrecoPromocaoScanntech.FirstOrDefault(i => i.Ide.Equals(this.selObject.TabelaPromocaoScanntech)) ?? new TabelaPreco();
        }

        private void fillOperacaoIfood()
        {
            this.txtOperacaoIfood.EditValue = this.selOperacaoIfood.Codigo.ToString();
            this.lblOperacaoIfood__Nome.Label = this.selOperacaoIfood.Nome;
            // Same zero handling as fillOperacaoNuvemShop: an unset operation leaves the box
            // empty.
            if (this.selOperacaoIfood.Codigo.isZero()) this.txtOperacaoIfood.Clear();
        }

        /// <summary>
        /// Despite its general name, it only sets selOperacaoIfood; NuvemShop uses
        /// callSearchOperacaoNuvemShop.
        /// </summary>
        private void callSearchOperacao(string start_filtro)
        {
            // The dialog starts filtered by the given text and offers exit operations only; the
            // using block disposes it once it is closed.
            using (OperacaoSearchUI searchUI = new OperacaoSearchUI(start_filtro, OperacaoTipoEntradaSaidaEnumerator.Saida.toString(), "", false, null, false))
            {
                searchUI.ShowDialog();
                // Whatever the dialog returns replaces the field, and the box and label are
                // redrawn from it.
                this.selOperacaoIfood = searchUI.selectedObject;
                this.fillOperacaoIfood();
            }
        }

        private void callSearchOperacaoNuvemShop(string start_filtro)
        {
            using (OperacaoSearchUI searchUI = new OperacaoSearchUI(start_filtro, OperacaoTipoEntradaSaidaEnumerator.Saida.toString(), "", false, null, false))
            {
                searchUI.ShowDialog();
                this.operacaoPadraoNuvemShop = searchUI.selectedObject;
                this.fillOperacaoNuvemShop();
            }
        }

        private void searchOperacaoIfood_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchOperacao(this.txtOperacaoIfood.DisplayText);
        }

        private void txtOperacaoIfood_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the same search, seeded with the current text.
            if (e.Key.Equals(Key.Down)) this.callSearchOperacao(this.txtOperacaoIfood.DisplayText);
        }

        private void txtOperacaoIfood_LostFocus(object sender, RoutedEventArgs e)
        {
            // A typed code is looked up among exit operations only; an empty box resets the field
            // to a new Operacao.
            if (this.txtOperacaoIfood.DisplayText.isNotEmpty())
                this.selOperacaoIfood = OperacaoBLL.get(this.txtOperacaoIfood.getIntValue(), OperacaoTipoEntradaSaidaEnumerator.Saida, "");
            else
                this.selOperacaoIfood = new Operacao();

            this.fillOperacaoIfood();
        }

        private void fillFuncionarioIfood()
        {
            // A zero code shows as an empty box instead of 0.
            this.txtFuncionarioIfood.EditValue = this.selFuncionarioIfood.Codigo.isZero() ? string.Empty : this.selFuncionarioIfood.Codigo.ToString();
            this.lblFuncionarioIfood__Nome.Label = this.selFuncionarioIfood.Nome;
        }

        private void callSearchFuncionario(string start_filtro)
        {
            using (FuncionarioUI_Search searchUI = new FuncionarioUI_Search(start_filtro, true, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.TODOS, false, false, false, false, false))
            {
                searchUI.ShowDialog();
                // Like the operation search, the dialog's result replaces the iFood employee
                // outright.
                this.selFuncionarioIfood = searchUI.selectedObject;
                this.fillFuncionarioIfood();
            }
        }

        private void callSearchFuncionarioNuvemShop(string start_filtro)
        {
            using (FuncionarioUI_Search searchUI = new FuncionarioUI_Search(start_filtro, true, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.TODOS, false, false, false, false, false))
            {
                searchUI.ShowDialog();
                // Same dialog as callSearchFuncionario, but the result goes to
                // funcionarioNuvemShop.
                this.funcionarioNuvemShop = searchUI.selectedObject;
                this.fillFuncionarioNuvemShop();
            }
        }

        private void searchFuncionarioIfood_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchFuncionario(this.txtFuncionarioIfood.DisplayText);
        }

        private void txtFuncionarioIfood_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callSearchFuncionario(this.txtFuncionarioIfood.DisplayText);
        }

        private void txtFuncionarioIfood_LostFocus(object sender, RoutedEventArgs e)
        {
            // A typed code loads that employee; an empty box sets a new Funcionario, which
            // fillFuncionarioIfood then draws.
            this.selFuncionarioIfood = this.txtFuncionarioIfood.DisplayText.isNotEmpty() ? FuncionarioBLL.get(this.txtFuncionarioIfood.getIntValue()) : new Funcionario();
            this.fillFuncionarioIfood();
        }

        #endregion
    }
}
