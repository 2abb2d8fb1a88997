/*
 * Instantiates in code the ribbon buttons and page groups, the lookup and entry editors, the
 * product grid with its columns, and the image, text and status elements of the EntradaUI window.
 * It also subscribes the window's own events and each interactive control's events to handlers of
 * the partial class. The single method only creates objects and attaches handlers: it sets no
 * properties and places no control inside another. A few handlers serve two items, such as
 * biPrintNFe_ItemClick and btnEtiqueta_Click, so editing one of those handlers changes both items.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using MibeVio.Components;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUI : ThemedWindow
    {
        /// <summary>
        /// Creates every control the window refers to by field and attaches its event handlers.
        /// Until this runs, all the element fields are null, so any code that reads them,
        /// including the Loaded and ContentRendered handlers, must run after it. Each call
        /// subscribes the window's own KeyUp, Loaded, ContentRendered and Closing events again with
        /// +=. Calling it a second time on the same window would run those handlers twice per
        /// event. The control fields would simply be replaced by fresh instances.
        /// </summary>
        private void ConectarComponentes()
        {
            // KeyUp is a bubbling routed event, so the window's handler also receives key releases
            // from focused children that do not mark them handled. That includes txtQtde,
            // txtCaixasCom, txtValor_Unit, txtDesc_Perc and txtDesc_Valor, which run their own
            // KeyUp handlers first.
            KeyUp += DXWindow_KeyUp;
            Loaded += DXWindow_Loaded;
            ContentRendered += DXRibbonWindow_ContentRendered;
            Closing += ThemedWindow_Closing;

            // Each ribbon button gets its ItemClick handler right after it is created. Item names
            // and handler names do not always match, so trace a click by the handler name: for
            // example, biPrintTicket raises biImprimirTicket_ItemClick.
            biGravar = new BarButtonItem();
            biGravar.ItemClick += biGravar_ItemClick;
            biFinanceiro = new BarButtonItem();
            biFinanceiro.ItemClick += biFinanceiro_ItemClick;
            biNovo = new BarButtonItem();
            biNovo.ItemClick += biNovo_ItemClick;
            biDesconto = new BarButtonItem();
            biDesconto.ItemClick += biDesconto_ItemClick;
            biFrete = new BarButtonItem();
            biFrete.ItemClick += biFrete_ItemClick;
            biPrintTicket = new BarButtonItem();
            biPrintTicket.ItemClick += biImprimirTicket_ItemClick;
            // biPrintNFe2 and biPrintNFe, created a few lines below, both raise
            // biPrintNFe_ItemClick. A change to that handler affects both buttons, and the handler
            // can tell them apart only by inspecting the clicked item.
            biPrintNFe2 = new BarButtonItem();
            biPrintNFe2.ItemClick += biPrintNFe_ItemClick;
            biPreVisualizar = new BarButtonItem();
            biPreVisualizar.ItemClick += biPreVisualizar_ItemClick;
            biImportXML = new BarButtonItem();
            biImportXML.ItemClick += biImportXML_ItemClick;
            biConfigurar = new BarButtonItem();
            biConfigurar.ItemClick += biConfigurar_ItemClick;
            biReajustarPrecos = new BarButtonItem();
            biReajustarPrecos.ItemClick += biReajustarPrecos_ItemClick;
            biEnviarNFe = new BarButtonItem();
            biEnviarNFe.ItemClick += biEnviarNFe_ItemClick;
            biPrintNFe = new BarButtonItem();
            biPrintNFe.ItemClick += biPrintNFe_ItemClick;
            biEditarPedido = new BarButtonItem();
            biEditarPedido.ItemClick += biEditarPedido_ItemClick;
            biGerarTransferencia = new BarButtonItem();
            biGerarTransferencia.ItemClick += biGerarTransferencia_ItemClick;
            biEmailNFe = new BarButtonItem();
            biEmailNFe.ItemClick += biEmailNFe_ItemClick;
            biCancelarNFe = new BarButtonItem();
            biCancelarNFe.ItemClick += biCancelarNFe_ItemClick;
            biExportarNFe = new BarButtonItem();
            biExportarNFe.ItemClick += biExportarNFe_ItemClick;
            biInutilizarNFe = new BarButtonItem();
            biInutilizarNFe.ItemClick += biInutilizarNFe_ItemClick;
            biCartaCorrecaoNFe = new BarButtonItem();
            biCartaCorrecaoNFe.ItemClick += biCartaCorrecaoNFe_ItemClick;
            biRelatorioPedido = new BarButtonItem();
            biRelatorioPedido.ItemClick += biRelatorioPedido_ItemClick;
            biRelatorioDistribuicao = new BarButtonItem();
            biRelatorioDistribuicao.ItemClick += biRelatorioDistribuicao_ItemClick;
            biRelatorioPedidoConferido = new BarButtonItem();
            biRelatorioPedidoConferido.ItemClick += biRelatorioPedidoConferido_ItemClick;
            biInformacoesCompra = new BarButtonItem();
            biInformacoesCompra.ItemClick += biInformacoesCompra_ItemClick;
            biImportProdutosOutroMovimento = new BarButtonItem();
            biImportProdutosOutroMovimento.ItemClick += biImportProdutosOutroMovimento_ItemClick;
            biAbrirUltimoMovimentoImportado = new BarButtonItem();
            biAbrirUltimoMovimentoImportado.ItemClick += biAbrirUltimoMovimentoImportado_ItemClick;
            // linkImportarMovimento and biImportarMovimento get no handler. A link container and a
            // sub-item only group other items, so clicks land on the handlers of the items placed
            // inside them.
            linkImportarMovimento = new BarLinkContainerItem();
            biImportarMovimento = new BarSubItem();
            biEtiquetaMovimento = new BarButtonItem();
            biEtiquetaMovimento.ItemClick += btnEtiqueta_Click;
            // The two label buttons, the normal one and biEtiquetaMovimentoSmall, share
            // btnEtiqueta_Click, so clicking either runs the same code.
            biEtiquetaMovimentoSmall = new BarButtonItem();
            biEtiquetaMovimentoSmall.ItemClick += btnEtiqueta_Click;
            biConferencia = new BarButtonItem();
            biConferencia.ItemClick += biConferencia_ItemClick;
            biConferenciaPedido = new BarButtonItem();
            biConferenciaPedido.ItemClick += biConferenciaPedido_ItemClick;
            biExibirConferenciaPedido = new BarButtonItem();
            biExibirConferenciaPedido.ItemClick += biExibirConferenciaPedido_ItemClick;
            biEditarProduto = new BarButtonItem();
            biEditarProduto.ItemClick += biEditarProduto_ItemClick;
            biAjuda = new BarButtonItem();
            biAjuda.ItemClick += biAjuda_ItemClick;
            biProdutosEncomendados = new BarButtonItem();
            biProdutosEncomendados.ItemClick += biProdutosEncomendados_ItemClick;
            biClonarMovimento = new BarButtonItem();
            biClonarMovimento.ItemClick += biClonarMovimento_ItemClick;
            biClubCotacao = new BarButtonItem();
            biClubCotacao.ItemClick += biClubCotacao_ItemClick;
            biAjusteCfopCstItem = new BarButtonItem();
            biAjusteCfopCstItem.ItemClick += biAjusteCfopCstItem_ItemClick;
            biAtivarContingenciaNFe = new BarButtonItem();
            biAtivarContingenciaNFe.ItemClick += biAtivarContingenciaNFe_ItemClick;
            biDesativarContingenciaNFe = new BarButtonItem();
            biDesativarContingenciaNFe.ItemClick += biDesativarContingenciaNFe_ItemClick;
            // These three static items get no handler and react to nothing; they only show text.
            biNumeroNFe = new BarStaticItem();
            biStatusNFe = new BarStaticItem();
            biFilialPedido = new BarStaticItem();
            biApagar = new BarButtonItem();
            biApagar.ItemClick += biApagar_ItemClick;
            biDesefetivar = new BarButtonItem();
            biDesefetivar.ItemClick += biDesefetivar_ItemClick;
            biDocReferenciado = new BarButtonItem();
            biDocReferenciado.ItemClick += biDocReferenciado_ItemClick;
            biInfoNota = new BarButtonItem();
            biInfoNota.ItemClick += biInfoNota_ItemClick;
            biInformacoesEntrada = new BarButtonItem();
            biInformacoesEntrada.ItemClick += biInformacoesEntrada_ItemClick;
            biObservacao = new BarButtonItem();
            biObservacao.ItemClick += biObservacao_ItemClick;
            biTrocarOperacao = new BarButtonItem();
            biTrocarOperacao.ItemClick += biTrocarOperacao_ItemClick;
            biGerarEtiquetas = new BarButtonItem();
            biGerarEtiquetas.ItemClick += biGerarEtiquetas_ItemClick;
            biVerificarTotais = new BarButtonItem();
            biVerificarTotais.ItemClick += biVerificarTotais_ItemClick;
            biAbrirProduto = new BarButtonItem();
            biAbrirProduto.ItemClick += biAbrirProduto_ItemClick;
            biAbrirCliente = new BarButtonItem();
            biAbrirCliente.ItemClick += biAbrirCliente_ItemClick;
            biDataAcertoEmprestimo = new BarButtonItem();
            biDataAcertoEmprestimo.ItemClick += biDataAcertoEmprestimo_ItemClick;
            biSituacao = new BarButtonItem();
            biSituacao.ItemClick += biSituacao_ItemClick;
            biVerificarPendenciaEntrega = new BarButtonItem();
            biVerificarPendenciaEntrega.ItemClick += biVerificarPendenciaEntrega_ItemClick;
            linkOutrasOp = new BarLinkContainerItem();
            biOutrasOp = new BarSubItem();
            // biIde is the one BarStaticItem with a click handler. biNumeroNFe, biStatusNFe,
            // biFilialPedido, biMicro, biMac and bStatus have none.
            biIde = new BarStaticItem();
            biIde.ItemClick += biIde_ItemClick;
            biMicro = new BarStaticItem();
            biMac = new BarStaticItem();
            bStatus = new BarStaticItem();

            // The page groups are created empty, and this method puts none of the ribbon items
            // above into them.
            grpSave = new RibbonPageGroup();
            grpNovo = new RibbonPageGroup();
            grpNFe = new RibbonPageGroup();
            grpOutros = new RibbonPageGroup();
            rpgDadosNFe = new RibbonPageGroup();
            rpgDadosPedido = new RibbonPageGroup();
            InfoReg = new RibbonPageGroup();

            // The lookup editors share one pattern: a ButtonEdit with LostFocus and PreviewKeyDown
            // handlers, plus a separate ButtonInfo with its own Click. PreviewKeyDown tunnels, so
            // its handler sees a key before the editor's own handling and can claim it.
            txtOperacao = new ButtonEdit();
            txtOperacao.LostFocus += txtOperacao_LostFocus;
            txtOperacao.PreviewKeyDown += txtOperacao_PreviewKeyDown;
            searchOperacao = new ButtonInfo();
            searchOperacao.Click += searchOperacao_Click;
            lblOperacao__Nome = new LayoutItem();
            txtCliente = new ButtonEdit();
            txtCliente.LostFocus += txtCliente_LostFocus;
            txtCliente.PreviewKeyDown += txtCliente_PreviewKeyDown;
            searchCliente = new ButtonInfo();
            searchCliente.Click += searchCliente_Click;
            // Among the four lookup editors (operation, client and the two commission clients),
            // only txtCliente has a second ButtonInfo besides its search button.
            newCliente = new ButtonInfo();
            newCliente.Click += newCliente_Click;
            lblCliente__Nome = new LayoutItem();
            // GroupBox is written with its namespace because System.Windows.Controls, which is
            // also imported, has a GroupBox of its own, and the short name would be ambiguous.
            grbSequencia = new DevExpress.Xpf.LayoutControl.GroupBox();
            grbSequencia.MouseDoubleClick += grbSequencia_MouseDoubleClick;
            lblSequencia = new LayoutItem();
            // btnRecarregar is a local variable, not a field, so once this method returns no
            // member of the class can reach it by name.
            SimpleButton btnRecarregar = new SimpleButton();
            btnRecarregar.Click += btnRecarregaMovimento;
            cbxTabela = new ComboBoxEdit();
            liVendedor = new LayoutItem();
            fieldVendedor = new FuncionarioComponent();
            liVendedor2 = new LayoutItem();
            fieldVendedor2 = new FuncionarioComponent();
            lblData = new LayoutItem();
            // The handler is attached right after creation, so every later change of the selected
            // index runs cbTipoNF_SelectedIndexChanged. That includes a user's choice and an
            // assignment from code.
            cbTipoNF = new ComboBoxEdit();
            cbTipoNF.SelectedIndexChanged += cbTipoNF_SelectedIndexChanged;
            // Serie, number and the two dates react only on LostFocus. A value is handled when the
            // user leaves the editor, not on each keystroke, so a value typed but never left is
            // not processed.
            txtSerie = new TextEdit();
            txtSerie.LostFocus += txtSerie_LostFocus;
            txtNota = new TextEdit();
            txtNota.LostFocus += txtNota_LostFocus;
            txtData_Original = new DateEdit();
            txtData_Original.LostFocus += txtData_Original_LostFocus;
            txtNotaEntradaRecebimento = new DateEdit();
            txtNotaEntradaRecebimento.LostFocus += txtNotaEntradaRecebimento_LostFocus;
            btnHabilitarEdicaoDataRecebimento = new SimpleButton();
            btnHabilitarEdicaoDataRecebimento.Click += btnHabilitarEdicaoDataRecebimentoClick;
            btnConfirmarNovaDataRecebimento = new SimpleButton();
            btnConfirmarNovaDataRecebimento.Click += btnConfirmarNovaDataRecebimentoClick;
            // The two commission blocks copy the txtCliente wiring without the second button. Each
            // block has its own set of handlers, so the two blocks change independently.
            lgpClientesComissao1 = new LayoutGroup();
            txtClienteComissao1 = new ButtonEdit();
            txtClienteComissao1.LostFocus += txtClienteComissao1_LostFocus;
            txtClienteComissao1.PreviewKeyDown += txtClienteComissao1_PreviewKeyDown;
            searchClienteComissao1 = new ButtonInfo();
            searchClienteComissao1.Click += searchClienteComissao1_Click;
            lblClienteComissao1__Nome = new LayoutItem();
            lgpClientesComissao2 = new LayoutGroup();
            txtClienteComissao2 = new ButtonEdit();
            txtClienteComissao2.LostFocus += txtClienteComissao2_LostFocus;
            txtClienteComissao2.PreviewKeyDown += txtClienteComissao2_PreviewKeyDown;
            searchClienteComissao2 = new ButtonInfo();
            searchClienteComissao2.Click += searchClienteComissao2_Click;
            lblClienteComissao2__Nome = new LayoutItem();

            lblCodigo = new LayoutItem();
            // For one key press on txtCodigo, txtCodigo_PreviewKeyDown runs first and
            // txtCodigo_KeyDown after it. If the preview handler sets e.Handled, the KeyDown
            // handler does not run for that key.
            txtCodigo = new ButtonEdit();
            txtCodigo.KeyDown += txtCodigo_KeyDown;
            txtCodigo.LostFocus += txtCodigo_LostFocus;
            txtCodigo.PreviewKeyDown += txtCodigo_PreviewKeyDown;
            searchCodigo = new ButtonInfo();
            searchCodigo.Click += searchCodigo_Click;
            newProduto = new ButtonInfo();
            newProduto.Click += newProduto_Click;
            // txtQtde is the only editor that also handles GotKeyboardFocus and LostKeyboardFocus.
            // Leaving it can therefore run both txtQtde_LostKeyboardFocus and txtQtde_LostFocus.
            txtQtde = new TextEdit();
            txtQtde.GotMouseCapture += txtQtde_GotMouseCapture;
            txtQtde.KeyDown += txtQtde_KeyDown;
            txtQtde.KeyUp += txtQtde_KeyUp;
            txtQtde.GotKeyboardFocus += txtQtde_GotKeyboardFocus;
            txtQtde.LostKeyboardFocus += txtQtde_LostKeyboardFocus;
            txtQtde.LostFocus += txtQtde_LostFocus;
            // txtCaixasCom, txtValor_Unit, txtDesc_Perc and txtDesc_Valor follow the same pattern
            // as txtQtde without the keyboard-focus pair. KeyDown fires before the typed character
            // is applied, and KeyUp after it. For example, typing 5 into a field holding 1 means
            // the KeyDown handler reads 1 and the KeyUp handler reads 15.
            txtCaixasCom = new TextEdit();
            txtCaixasCom.GotMouseCapture += txtCaixasCom_GotMouseCapture;
            txtCaixasCom.KeyDown += txtCaixasCom_KeyDown;
            txtCaixasCom.KeyUp += txtCaixasCom_KeyUp;
            txtCaixasCom.LostFocus += txtCaixasCom_LostFocus;
            // txtQtdeTotal gets no handler, so typing into it triggers no code wired here.
            txtQtdeTotal = new TextEdit();
            txtValor_Unit = new TextEdit();
            // txtValor_Unit mixes handler prefixes: mouse capture and focus loss go to
            // txtPreco_Unit_ handlers, while the two key events go to txtValor_Unit_ handlers.
            txtValor_Unit.GotMouseCapture += txtPreco_Unit_GotMouseCapture;
            txtValor_Unit.KeyDown += txtValor_Unit_KeyDown;
            txtValor_Unit.KeyUp += txtValor_Unit_KeyUp;
            txtValor_Unit.LostFocus += txtPreco_Unit_LostFocus;
            // Like txtQtdeTotal, txtValor_Total and, a few lines below, txtValor_Final get no
            // handlers.
            txtValor_Total = new TextEdit();
            txtDesc_Perc = new TextEdit();
            txtDesc_Perc.GotMouseCapture += txtDesc_Perc_GotMouseCapture;
            txtDesc_Perc.KeyDown += txtDesc_Perc_KeyDown;
            txtDesc_Perc.KeyUp += txtDesc_Perc_KeyUp;
            txtDesc_Perc.LostFocus += txtDesc_Perc_LostFocus;
            txtDesc_Valor = new TextEdit();
            txtDesc_Valor.GotMouseCapture += txtDesc_Valor_GotMouseCapture;
            txtDesc_Valor.KeyDown += txtDesc_Valor_KeyDown;
            txtDesc_Valor.KeyUp += txtDesc_Valor_KeyUp;
            txtDesc_Valor.LostFocus += txtDesc_Valor_LostFocus;
            txtValor_Final = new TextEdit();
            btnOK = new System.Windows.Controls.Button();
            btnOK.Click += btnOK_Click;
            // btnCancelEdit is a ButtonEdit with no handler attached. btnRemoveProduto is a
            // ButtonInfo whose Click runs btnRemoveProduto_Click.
            btnCancelEdit = new ButtonEdit();
            btnRemoveProduto = new ButtonInfo();
            btnRemoveProduto.Click += btnRemoveProduto_Click;
            btnComplemento = new System.Windows.Controls.Button();
            btnComplemento.Click += btnComplemento_Click;
            btnAlteraImposto = new System.Windows.Controls.Button();
            btnAlteraImposto.Click += btnAlteraImposto_Click;
            lblProduto__Nome = new LayoutItem();

            // gridControl and tableView1 are created as separate objects, and this method does not
            // assign tableView1 as the grid's view. The view's KeyUp and RowDoubleClick handlers
            // only matter once that view is shown by a grid.
            gridControl = new GridControl();
            tableView1 = new TableView();
            tableView1.KeyUp += tableView1_KeyUp;
            tableView1.RowDoubleClick += tableView1_RowDoubleClick;
            // Each column is a bare GridColumn with no FieldName or header set, and none of them
            // is added to gridControl.Columns in this method.
            colIde = new GridColumn();
            colItem = new GridColumn();
            colCodigo = new GridColumn();
            colNome = new GridColumn();
            colQtde = new GridColumn();
            colQtdeConferenciaPedido = new GridColumn();
            colDiferencaQtdeConferenciaPedido = new GridColumn();
            colPreco_Unit = new GridColumn();
            colPreco_Total = new GridColumn();
            colNCM = new GridColumn();
            colCest = new GridColumn();
            colClasse_Imposto = new GridColumn();
            colComplemento = new GridColumn();
            colPedido = new GridColumn();
            colDesc_Perc = new GridColumn();
            colDesc_Valor = new GridColumn();
            colTotalBaseImposto = new GridColumn();
            colBase_ICMS = new GridColumn();
            colICMSPerc = new GridColumn();
            colValor_ICMS = new GridColumn();
            colValorIcmsDesonerado = new GridColumn();
            colBaseST = new GridColumn();
            colICMSPercST = new GridColumn();
            colValorST = new GridColumn();
            colBaseIPI = new GridColumn();
            colValorIPI = new GridColumn();
            colBasePIS = new GridColumn();
            colPerc_PIS = new GridColumn();
            colValorPIS = new GridColumn();
            colBaseCOFINS = new GridColumn();
            colCOFINS_Perc = new GridColumn();
            colValorCOFINS = new GridColumn();
            colBase_ICMS_BCST_MVA = new GridColumn();
            colTotalImpostos = new GridColumn();
            colCFOP = new GridColumn();
            colValorFrete = new GridColumn();
            colValorSeguro = new GridColumn();
            colValorOutro = new GridColumn();
            colValorDifal = new GridColumn();
            colValorAntecipacaoIcms = new GridColumn();
            colPreco_Final = new GridColumn();
            colVendedor = new GridColumn();
            colVendedor2 = new GridColumn();
            colAlteradoXml = new GridColumn();
            colPreCadastro = new GridColumn();

            // The remaining elements (images, layout control, borders, text blocks, layout labels
            // and the status bar) get no event handlers, so they only display content.
            imgEfetivado_Estoque = new ImageEdit();
            imgEfetivado_Financ = new ImageEdit();
            lycNFe = new DevExpress.Xpf.LayoutControl.LayoutControl();
            borderNFe = new Border();
            txtNFe = new TextBlock();
            borderNumNFe = new Border();
            txtNumNFe = new TextBlock();
            lblQtde = new LayoutItem();
            lblQtdeFinal = new LayoutItem();
            lblTotal_Final = new LayoutItem();
            statusBar = new RibbonStatusBarControl();
        }
    }
}
