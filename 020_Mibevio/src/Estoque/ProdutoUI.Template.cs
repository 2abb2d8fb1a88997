/*
 * Connects the product window's code to its control template. After the base template is applied,
 * this method fetches each named part by its template name into a field and attaches event
 * handlers to the interactive ones, usually right after the fetch. It covers the ribbon commands,
 * the basic product fields and the tabs for prices, stock, commissions, suppliers, photos, charts,
 * history, taxes, promotions, related products, integrations and variants, in one pass in source
 * order. It only stores references and subscribes handlers; it reads and writes no product data.
 * The rest of the window reads these fields, so that code works with the current template only
 * after this method has run for it.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for ProdutoUI.xaml
    /// </summary>
    public partial class ProdutoUI : DXRibbonWindow, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Every template part is looked up and wired here because the controls exist only after
        /// the template is applied, so none of these fields can be used before this method runs.
        /// Each lookup is a direct cast. A part whose type differs from the one named throws
        /// InvalidCastException. A part missing from the template comes back null, and the next
        /// "+=" on it throws NullReferenceException.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call must come first so the template is in place before GetTemplateChild is
            // called on it.
            base.OnApplyTemplate();

            // These handlers attach to the window itself, not to a template part. They are removed
            // first so that applying the template again does not add them a second time. The handlers
            // below attach to freshly created parts, so they do not stack the same way.
            this.KeyUp -= this.DXWindow_KeyUp;
            this.KeyUp += this.DXWindow_KeyUp;
            this.PreviewKeyDown -= this.DXRibbonWindow_PreviewKeyDown;
            this.PreviewKeyDown += this.DXRibbonWindow_PreviewKeyDown;
            // Loaded is subscribed here rather than in the constructor. This relies on the
            // template being applied before the window raises Loaded.
            this.Loaded -= this.DXWindow_Loaded;
            this.Loaded += this.DXWindow_Loaded;

            // If any lookup or subscription below throws, the method stops at that line. Fields
            // assigned above it already hold the new parts, and handlers attached above it stay
            // attached. Fields below it keep what they held before, which is null on the first
            // application. The bar manager and status item are only stored. Nothing in this method
            // reads them back, and the order of the lookups does not matter to GetTemplateChild,
            // since each one is resolved by name on its own.
            this.barManager = (BarManager)this.GetTemplateChild("barManager");
            this.bStatus = (BarStaticItem)this.GetTemplateChild("bStatus");

            // Each part is stored in its field before its handler is attached, so a handler that
            // reads its own field never sees null.
            this.biSalvar = (BarButtonItem)this.GetTemplateChild("biSalvar");
            // ItemClick on a BarButtonItem is raised when any link of that item is clicked, so one
            // command placed in several ribbon groups reaches the same handler from each place.
            // Handlers for ItemClick take ItemClickEventArgs. The WPF Click handlers of the plain
            // buttons further down take RoutedEventArgs, so a handler cannot be moved between
            // these two kinds of event without changing its signature.
            this.biSalvar.ItemClick += this.btnSalvar_Click;

            this.biSalvarContinue = (BarButtonItem)this.GetTemplateChild("biSalvarContinue");
            // Save and save-and-continue are two separate items with two separate handlers.
            // Nothing in this method routes one through the other, so a change to how saving
            // starts has to be made in each handler that starts it.
            this.biSalvarContinue.ItemClick += this.btnSalvarContinue_Click;

            this.biNovo = (BarButtonItem)this.GetTemplateChild("biNovo");
            // From here on the handler names do not always follow the field names: biNovo goes to
            // btnNovo_Click, biEtiqueta to btnEtiqueta_Click, biGrade to btnGrade_Click. When
            // tracing a ribbon command, search by the handler named on the right of "+=", not by
            // the field.
            this.biNovo.ItemClick += this.btnNovo_Click;

            this.biCloneNew = (BarButtonItem)this.GetTemplateChild("biCloneNew");
            // Some handlers are attached without the "this." prefix. In C# both forms name the
            // same instance method, so the mixed style has no effect on behaviour.
            this.biCloneNew.ItemClick += biCloneNew_ItemClick;

            this.biEtiqueta = (BarButtonItem)this.GetTemplateChild("biEtiqueta");
            this.biEtiqueta.ItemClick += this.btnEtiqueta_Click;

            this.biGrade = (BarButtonItem)this.GetTemplateChild("biGrade");
            this.biGrade.ItemClick += this.btnGrade_Click;

            this.biRemarcaPrecoByCustoPadrao = (BarButtonItem)this.GetTemplateChild("biRemarcaPrecoByCustoPadrao");
            // The price commands that follow (repricing by standard cost, price composition, and
            // margin-from-price and price-from-margin recalculation) each get their own handler.
            // No two of them share an entry point in this method.
            this.biRemarcaPrecoByCustoPadrao.ItemClick += this.BiRemarcaPrecoByCustoPadrao_ItemClick;

            this.biComposicaoPreco = (BarButtonItem)this.GetTemplateChild("biComposicaoPreco");
            this.biComposicaoPreco.ItemClick += this.btnComposicaoPreco_Click;

            this.biRecalculaMargemPorPreco = (BarButtonItem)this.GetTemplateChild("biRecalculaMargemPorPreco");
            this.biRecalculaMargemPorPreco.ItemClick += this.BiRecalculaMargemPorPreco_ItemClick;

            this.biRecalculaPrecoPorMargem = (BarButtonItem)this.GetTemplateChild("biRecalculaPrecoPorMargem");
            this.biRecalculaPrecoPorMargem.ItemClick += this.BiRecalculaPrecoPorMargem_ItemClick;

            this.biHistoricoPreco = (BarButtonItem)this.GetTemplateChild("biHistoricoPreco");
            this.biHistoricoPreco.ItemClick += this.BiHistoricoPreco_ItemClick;

            this.biConfigurar = (BarButtonItem)this.GetTemplateChild("biConfigurar");
            this.biConfigurar.ItemClick += this.btnConfigurar_Click;

            this.biClonePromocao = (BarButtonItem)this.GetTemplateChild("biClonePromocao");
            // The two promotion clone items and the campaign item are subscribed through ItemClick
            // like the items above. Their placements in the ribbon are fetched later, as links
            // under rpgPromocoes, and get no handler there.
            this.biClonePromocao.ItemClick += biClonePromocao_ItemClick;

            this.biClonePromocaoRelacionados = (BarButtonItem)this.GetTemplateChild("biClonePromocaoRelacionados");
            this.biClonePromocaoRelacionados.ItemClick += biClonePromocaoRelacionados_ItemClick;

            this.biAbrirCampanhaPromocional = (BarButtonItem)this.GetTemplateChild("biAbrirCampanhaPromocional");
            this.biAbrirCampanhaPromocional.ItemClick += biAbrirCampanhaPromocional_ItemClick;

            this.biVariavel = (BarButtonItem)this.GetTemplateChild("biVariavel");
            this.biVariavel.ItemClick += this.biVariavel_Click;

            this.biAbrirMovimento = (BarButtonItem)this.GetTemplateChild("biAbrirMovimento");
            this.biAbrirMovimento.ItemClick += this.biAbrirMovimento_ItemClick;

            this.biCalcularEstoqueMinimoIdeal = (BarButtonItem)this.GetTemplateChild("biCalcularEstoqueMinimoIdeal");
            this.biCalcularEstoqueMinimoIdeal.ItemClick += this.biCalcularEstoqueMinimoIdeal_ItemClick;

            this.biAjuda = (BarButtonItem)this.GetTemplateChild("biAjuda");
            this.biAjuda.ItemClick += this.biAjuda_ItemClick;

            this.biHigienizadorFiscal = (BarButtonItem)this.GetTemplateChild("biHigienizadorFiscal");
            // This item is stored as biHigienizadorFiscal, but its handler uses the btn prefix.
            // Its link in the ribbon is fetched later as bbiHigienizadorFiscal under
            // rpgIntegracoes.
            this.biHigienizadorFiscal.ItemClick += btnHigienizadorFiscal_ItemClick;

            this.biHistoricoDescricaoProduto = (BarButtonItem)this.GetTemplateChild("biHistoricoDescricaoProduto");
            // The description history item is the last ribbon command given a handler. Its link,
            // bbiHistoricoDescricao, is stored further down with no event.
            this.biHistoricoDescricaoProduto.ItemClick += btnHistoricoDescricao_ItemClick;

            // From here on, several parts are only stored and get no handler. Their behaviour is
            // driven from the code that reads these fields.
            this.statusBar = (RibbonStatusBarControl)this.GetTemplateChild("statusBar");

            // A part that is only stored and given no handler does not fail here when the template
            // has no element of that name. Its field is simply null, and the first code that
            // dereferences it throws instead. A RibbonPageGroup holds links, so each command can
            // have two references: the BarButtonItem that carries the ItemClick handler, and the
            // BarButtonItemLink that is one placement of it in a group.
            this.rpgOutrasOpcoes = (RibbonPageGroup)this.GetTemplateChild("rpgOutrasOpcoes");
            this.bbilEtiqueta = (BarButtonItemLink)this.GetTemplateChild("bbilEtiqueta");
            this.bbilGrade = (BarButtonItemLink)this.GetTemplateChild("bbilGrade");
            this.bbilVariavel = (BarButtonItemLink)this.GetTemplateChild("bbilVariavel");
            // This field uses the bbi prefix but is cast to BarButtonItemLink, the same type as
            // the bbil fields around it. If the cast differs from the field's declared type the
            // code does not compile. If it differs from the template element's real type, it fails
            // only at run time.
            this.bbiCalcularEstoqueMinimoIdeal = (BarButtonItemLink)this.GetTemplateChild("bbiCalcularEstoqueMinimoIdeal");


            this.rpgDadoUltimaCompra = (RibbonPageGroup)this.GetTemplateChild("rpgDadoUltimaCompra");
            this.bbilAbrirMovimento = (BarButtonItemLink)this.GetTemplateChild("bbilAbrirMovimento");

            // The promotion group and its three links are stored together. None of the links gets
            // a handler, because clicks on them arrive through ItemClick on the matching items
            // wired above.
            this.rpgPromocoes = (RibbonPageGroup)this.GetTemplateChild("rpgPromocoes");
            this.bbilClonePromocao = (BarButtonItemLink)this.GetTemplateChild("bbilClonePromocao");
            this.bbilClonePromocaoRelacionado = (BarButtonItemLink)this.GetTemplateChild("bbilClonePromocaoRelacionado");
            this.bbilAbrirCampanhaPromocional = (BarButtonItemLink)this.GetTemplateChild("bbilAbrirCampanhaPromocional");

            this.rpgIntegracoes = (RibbonPageGroup)this.GetTemplateChild("rpgIntegracoes");
            this.bbiHigienizadorFiscal = (BarButtonItemLink)this.GetTemplateChild("bbiHigienizadorFiscal");
            this.rpgImposto = (RibbonPageGroup)this.GetTemplateChild("rpgImposto");

            this.bbiHistoricoDescricao = (BarButtonItemLink)this.GetTemplateChild("bbiHistoricoDescricao");

            // txtNome and cbTipo get no handler here, so editing the product name or choosing a
            // type starts no code attached by this method.
            this.txtNome = (TextEdit)this.GetTemplateChild("txtNome");

            this.cbTipo = (ComboBoxEdit)this.GetTemplateChild("cbTipo");

            // This button is kept only in a local variable. After this method it is reachable only
            // through its Click handler.
            var btnRecarregar = (SimpleButton)this.GetTemplateChild("btnRecarregar");
            // Because no field keeps this button, nothing else in the class can remove this
            // subscription by reference. It lasts as long as this button instance does.
            btnRecarregar.Click += this.btnRecarregaProduto;

            this.tabMovimentar = (DXTabControl)this.GetTemplateChild("tabMovimentar");
            // SelectionChanged is attached before tabBasico and the other tab items are stored.
            // Any handler raised before this method returns can use only the fields assigned above
            // the line where it was raised.
            this.tabMovimentar.SelectionChanged += tabMovimentar_SelectionChanged;
            this.tabBasico = (DXTabItem)this.GetTemplateChild("tabBasico");
            // A ButtonEdit holds ButtonInfo buttons inside the editor. Their Click events are
            // separate from the editor's own events, so the new-code button and the LostFocus
            // check below are two independent paths into the product code field.
            this.txtCodigo = (ButtonEdit)this.GetTemplateChild("txtCodigo");
            // The product code is checked when the field loses focus, not on each key, so partial
            // input is not acted on while typing.
            this.txtCodigo.LostFocus += this.txtCodigo_LostFocus;

            this.newCodigo = (ButtonInfo)this.GetTemplateChild("newCodigo");
            this.newCodigo.Click += this.newCodigo_Click;

            // The two manufacturer code fields have no LostFocus or key handler, unlike txtCodigo
            // and txtCodigo_EAN. Only their embedded new-code buttons are wired, so typing into
            // them starts nothing attached here.
            this.txtCodigo_Fabricante1 = (ButtonEdit)this.GetTemplateChild("txtCodigo_Fabricante1");
            this.newCodigo_Fabricante1 = (ButtonInfo)this.GetTemplateChild("newCodigo_Fabricante1");
            this.newCodigo_Fabricante1.Click += this.newCodigo_Fabricante1_Click;

            this.txtCodigo_Fabricante2 = (ButtonEdit)this.GetTemplateChild("txtCodigo_Fabricante2");
            this.newCodigo_Fabricante2 = (ButtonInfo)this.GetTemplateChild("newCodigo_Fabricante2");
            this.newCodigo_Fabricante2.Click += this.newCodigo_Fabricante2_Click;

            this.txtCodigo_EAN = (ButtonEdit)this.GetTemplateChild("txtCodigo_EAN");
            // The EAN field is also handled on LostFocus, so the check runs once the user leaves
            // the field.
            this.txtCodigo_EAN.LostFocus += this.txtCodigo_EAN_LostFocus;

            // Besides the LostFocus check above, the EAN field has two embedded buttons with their
            // own handlers: updateGtin and newCodigo_EAN.
            this.updateGtin = (ButtonInfo)this.GetTemplateChild("updateGtin");
            this.updateGtin.Click += updateGtin_Click;

            this.newCodigo_EAN = (ButtonInfo)this.GetTemplateChild("newCodigo_EAN");
            this.newCodigo_EAN.Click += this.newCodigo_EAN_Click;

            // Events for the additional-code list are split. KeyUp and PreviewKeyDown go on the
            // GridControl, while new-row defaults, focus changes and cell validation go on its
            // TableView. PreviewKeyDown tunnels, so it reaches the grid before the focused cell
            // editor sees the key.
            this.gridCodigoAdicional = (GridControl)this.GetTemplateChild("gridCodigoAdicional");
            this.gridCodigoAdicional.KeyUp += this.gridCodigoAdicional_KeyUp;
            this.gridCodigoAdicional.PreviewKeyDown += this.gridCodigoAdicional_PreviewKeyDown;
            this.tableViewCodigoAdicional = (TableView)this.GetTemplateChild("tableViewCodigoAdicional");
            // InitNewRow, focus changes and cell validation on the additional-code grid all go
            // through this view. Rows added through the grid get their defaults from
            // tableViewCodigoAdicional_InitNewRow.
            this.tableViewCodigoAdicional.InitNewRow += this.tableViewCodigoAdicional_InitNewRow;
            this.tableViewCodigoAdicional.FocusedRowHandleChanged += this.tableViewCodigoAdicional_FocusedRowHandleChanged;
            this.tableViewCodigoAdicional.ValidateCell += this.tableViewCodigoAdicional_ValidateCell;
            // The three columns of the additional-code grid are stored with no events. Any
            // per-column behaviour is driven by code that reads these fields.
            this.colIdeCodigoAdicional = (GridColumn)this.GetTemplateChild("colIdeCodigoAdicional");
            this.colProduto__IdeCodigoAdicional = (GridColumn)this.GetTemplateChild("colProduto__IdeCodigoAdicional");
            this.colCodigoAdicional = (GridColumn)this.GetTemplateChild("colCodigoAdicional");

            this.txtUnidade = (ButtonEdit)this.GetTemplateChild("txtUnidade");
            this.txtUnidade.LostFocus += this.txtUnidade_LostFocus;
            // Lookup fields like this one pair LostFocus, which resolves the typed code, with
            // PreviewKeyDown, which sees keys before the editor handles them.
            this.txtUnidade.PreviewKeyDown += this.txtUnidade_PreviewKeyDown;

            // This is the lookup layout used by many code fields below: the ButtonEdit, a search
            // ButtonInfo, a new-record ButtonInfo, and a LayoutItem stored as its label. Each
            // button has its own Click handler, separate from the editor's LostFocus and
            // PreviewKeyDown.
            this.searchUnidade = (ButtonInfo)this.GetTemplateChild("searchUnidade");
            this.searchUnidade.Click += this.searchUnidade_Click;
            this.newUnidade = (ButtonInfo)this.GetTemplateChild("newUnidade");
            this.newUnidade.Click += this.newUnidade_Click;
            this.lblUnidade = (LayoutItem)this.GetTemplateChild("lblUnidade");

            // The tax-class field follows the same lookup layout and adds a third embedded button,
            // btnEditarClasseImposto. So it has search, edit and new buttons, each with its own
            // handler.
            this.txtClasse_Imposto = (ButtonEdit)this.GetTemplateChild("txtClasse_Imposto");
            this.txtClasse_Imposto.LostFocus += this.txtClasse_Imposto_LostFocus;
            this.txtClasse_Imposto.PreviewKeyDown += this.txtClasse_Imposto_PreviewKeyDown;

            // The field name keeps the spelling used in the template ("Calsse"). The lookup string
            // must match the template name exactly, or the part comes back null.
            this.searchCalsse_Imposto = (ButtonInfo)this.GetTemplateChild("searchCalsse_Imposto");
            this.searchCalsse_Imposto.Click += this.searchClasse_Imposto_Click;

            this.btnEditarClasseImposto = (ButtonInfo)this.GetTemplateChild("btnEditarClasseImposto");
            this.btnEditarClasseImposto.Click += this.btnEditarClasseImposto_Click;

            this.btnNovaClasseImposto = (ButtonInfo)this.GetTemplateChild("btnNovaClasseImposto");
            this.btnNovaClasseImposto.Click += this.btnNovaClasseImposto_Click;

            this.lblClasse_Imposto__Nome = (LayoutItem)this.GetTemplateChild("lblClasse_Imposto__Nome");

            // The NCM field departs from the lookup layout. It has LostFocus but no PreviewKeyDown
            // handler, no search or new button, and a single update button, updateNCM.
            this.txtNCM = (ButtonEdit)this.GetTemplateChild("txtNCM");
            this.txtNCM.LostFocus += this.txtNCM_LostFocus;

            this.updateNCM = (ButtonInfo)this.GetTemplateChild("updateNCM");
            this.updateNCM.Click += this.updateNCM_Click;

            // lblCargaTrib is cast to a plain WPF Label, not to a DevExpress LayoutItem like the
            // other label fields, so code that uses it works with Label members such as Content.
            this.lblCargaTrib = (System.Windows.Controls.Label)this.GetTemplateChild("lblCargaTrib");

            this.txtCEST = (ButtonEdit)this.GetTemplateChild("txtCEST");
            this.txtCEST.LostFocus += this.txtCEST_LostFocus;
            this.txtCEST.PreviewKeyDown += this.txtCEST_PreviewKeyDown;

            // CEST uses the full lookup layout: LostFocus, PreviewKeyDown, search and new buttons,
            // and a name label.
            this.searchCEST = (ButtonInfo)this.GetTemplateChild("searchCEST");
            this.searchCEST.Click += this.searchCEST_Click;
            this.newCEST = (ButtonInfo)this.GetTemplateChild("newCEST");
            this.newCEST.Click += this.newCEST_Click;
            this.lblCEST__Nome = (LayoutItem)this.GetTemplateChild("lblCEST__Nome");

            this.gridPrecos = (GridControl)this.GetTemplateChild("gridPrecos");
            // CustomColumnDisplayText changes only the text shown in the price grid, not the bound
            // values.
            this.gridPrecos.CustomColumnDisplayText += this.GridPrecos_CustomColumnDisplayText;
            this.tableView1 = (TableView)this.GetTemplateChild("tableView1");
            // The view raises CellValueChanged only after a value has passed ValidateCell and been
            // posted to the row. So TableView1_CellValueChanged never sees a value that
            // TableView1_ValidateCell rejected, even though it is subscribed first here. The order
            // of subscriptions does not set the order in which different events fire.
            this.tableView1.CellValueChanged += TableView1_CellValueChanged;
            // ShowingEditor can cancel editing per cell. ValidateCell rejects a value before it is
            // committed to the row.
            this.tableView1.ShowingEditor += this.TableView1_ShowingEditor;
            this.tableView1.ValidateCell += this.TableView1_ValidateCell;
            // The price columns are stored with no events. txtColPreco is a CalcEditSettings
            // object: it describes the editor the grid builds for cells, and is not one of those
            // editors, so its own value is not the content of any cell.
            this.gcIde = (GridColumn)this.GetTemplateChild("gcIde");
            this.gcTabelaIde = (GridColumn)this.GetTemplateChild("gcTabelaIde");
            this.gcPreco = (GridColumn)this.GetTemplateChild("gcPreco");
            this.txtColPreco = (DevExpress.Xpf.Editors.Settings.CalcEditSettings)this.GetTemplateChild("txtColPreco");
            // tableColumnMargem is a GridControlBand, a header that can span several columns. It
            // is stored on its own, apart from the three margin columns fetched after it.
            this.tableColumnMargem = (GridControlBand)this.GetTemplateChild("tableColumnMargem");
            this.gcMargem = (GridColumn)this.GetTemplateChild("gcMargem");
            this.gcMargemAtual = (GridColumn)this.GetTemplateChild("gcMargemAtual");
            this.gcMargemAtualDifValor = (GridColumn)this.GetTemplateChild("gcMargemAtualDifValor");

            // The observations tab holds a text editor and an alert check box. Neither gets a
            // handler.
            this.tabObs = (DXTabItem)this.GetTemplateChild("tabObs");
            this.txtObs = (TextEdit)this.GetTemplateChild("txtObs");
            this.chkAlertaNoItem = (CheckEdit)this.GetTemplateChild("chkAlertaNoItem");

            // Of the controls on the additional-data tab, only chkFracionado, chkCasasDecimais,
            // txtQtdDecimais and txtPrecoDecimais get handlers in this method. The medicine,
            // weight, dimension, order, flag and audit fields are all stored without events.
            this.tabAdicionais = (DXTabItem)this.GetTemplateChild("tabAdicionais");
            this.grpMed = (LayoutGroup)this.GetTemplateChild("grpMed");
            this.txtMedAbc = (TextEdit)this.GetTemplateChild("txtMedAbc");
            this.txtMedReg = (TextEdit)this.GetTemplateChild("txtMedReg");
            this.txtMedCodigoAnvisa = (TextEdit)this.GetTemplateChild("txtMedCodigoAnvisa");
            this.txtMedPrincipioAtivo = (TextEdit)this.GetTemplateChild("txtMedPrincipioAtivo");
            this.txtMedPMC = (SpinEdit)this.GetTemplateChild("txtMedPMC");
            this.llyMotivoIsencao = (LayoutGroup)this.GetTemplateChild("llyMotivoIsencao");
            this.txtMotivoIsencaoAnvisa = (TextEdit)this.GetTemplateChild("txtMotivoIsencaoAnvisa");
            this.txtPeso_Liquido = (SpinEdit)this.GetTemplateChild("txtPeso_Liquido");
            this.txtPeso_Bruto = (SpinEdit)this.GetTemplateChild("txtPeso_Bruto");
            this.txtComprimento = (SpinEdit)this.GetTemplateChild("txtComprimento");
            this.txtLargura = (SpinEdit)this.GetTemplateChild("txtLargura");
            this.txtAltura = (SpinEdit)this.GetTemplateChild("txtAltura");
            this.txtxPed = (TextEdit)this.GetTemplateChild("txtxPed");
            this.txtnItemPed = (TextEdit)this.GetTemplateChild("txtnItemPed");
            this.chkControla_Estoque = (CheckEdit)this.GetTemplateChild("chkControla_Estoque");
            this.chkExigeSenha = (CheckEdit)this.GetTemplateChild("chkExigeSenha");
            this.chkFracionado = (CheckEdit)this.GetTemplateChild("chkFracionado");
            // Checked/Unchecked and EditValueChanged all fire when this box is toggled, so one
            // click reaches more than one of these handlers.
            this.chkFracionado.Checked += this.chkFracionado_Checked;
            this.chkFracionado.EditValueChanged += this.chkFracionado_EditValueChanged;
            this.chkFracionado.Unchecked += this.chkFracionado_Unchecked;
            this.txtQtdDecimais = (SpinEdit)this.GetTemplateChild("txtQtdDecimais");
            // EditValueChanged on a DevExpress editor is raised on any change of EditValue,
            // including one made by code. So this handler also runs when another handler, such as
            // one of the chkFracionado handlers above, assigns a value to txtQtdDecimais.
            this.txtQtdDecimais.EditValueChanged += this.txtQtdDecimais_EditValueChanged;
            this.chkCasasDecimais = (CheckEdit)this.GetTemplateChild("chkCasasDecimais");
            // The decimal-places box has the same Checked/EditValueChanged/Unchecked triple, with
            // the same overlap per toggle.
            this.chkCasasDecimais.Checked += this.chkCasasDecimais_Checked;
            this.chkCasasDecimais.EditValueChanged += this.chkCasasDecimais_EditValueChanged;
            this.chkCasasDecimais.Unchecked += this.chkCasasDecimais_Unchecked;
            this.txtPrecoDecimais = (SpinEdit)this.GetTemplateChild("txtPrecoDecimais");
            // The same holds for txtPrecoDecimais: its EditValueChanged handler runs whether the
            // user or code changes the value, so code setting it from the chkCasasDecimais
            // handlers triggers it as well.
            this.txtPrecoDecimais.EditValueChanged += this.txtPrecoDecimais_EditValueChanged;
            // The flags from chkVendaPreco to chkNaoGeraCashback, and the sales-by-dimension
            // combo, maximum discount and nickname fields, get no handlers. Toggling one of them
            // starts nothing wired here.
            this.chkVendaPreco = (CheckEdit)this.GetTemplateChild("chkVendaPreco");
            this.chkCompraPreco = (CheckEdit)this.GetTemplateChild("chkCompraPreco");
            this.chkBloqueado = (CheckEdit)this.GetTemplateChild("chkBloqueado");
            this.chkBloqueadoParaVenda = (CheckEdit)this.GetTemplateChild("chkBloqueadoParaVenda");
            this.chkInativo = (CheckEdit)this.GetTemplateChild("chkInativo");
            this.chkComplemento = (CheckEdit)this.GetTemplateChild("chkComplemento");
            this.chkPreCadastro = (CheckEdit)this.GetTemplateChild("chkPreCadastro");
            this.chkNaoGeraCashback = (CheckEdit)this.GetTemplateChild("chkNaoGeraCashback");
            this.cbVendaPorDimensao = (ComboBoxEdit)this.GetTemplateChild("cbVendaPorDimensao");
            this.txtDesconto_Maximo_Perc = (SpinEdit)this.GetTemplateChild("txtDesconto_Maximo_Perc");
            this.txtNomeApelido = (TextEdit)this.GetTemplateChild("txtNomeApelido");
            // The registration date, edit date, changed-by and id fields are TextEdit parts
            // fetched like inputs. Nothing in this method makes them read-only, so that depends on
            // the template.
            this.txtDataCadastro = (TextEdit)this.GetTemplateChild("txtDataCadastro");
            this.txtDataEdit = (TextEdit)this.GetTemplateChild("txtDataEdit");
            this.txtAlteradoPor = (TextEdit)this.GetTemplateChild("txtAlteradoPor");
            this.txtIde = (TextEdit)this.GetTemplateChild("txtIde");

            // The scale tab's container is cast to LayoutControl. Every other field with the grp
            // prefix in this method is a LayoutGroup, so this cast has to follow the template's
            // actual type for this one element.
            this.tabBalanca = (DXTabItem)this.GetTemplateChild("tabBalanca");
            this.grpBalanca = (LayoutControl)this.GetTemplateChild("grpBalanca");
            // The scale flags and all nutrition fields on this tab, including the daily-value spin
            // edits and the two extra-information text fields, are stored without handlers.
            // Editing them starts no code from this method.
            this.chkExportarBalanca = (CheckEdit)this.GetTemplateChild("chkExportarBalanca");
            this.chkImprimirDataEmbalagem = (CheckEdit)this.GetTemplateChild("chkImprimirDataEmbalagem");
            this.chkConfirmarPeso = (CheckEdit)this.GetTemplateChild("chkConfirmarPeso");
            this.txtDepartamento = (TextEdit)this.GetTemplateChild("txtDepartamento");
            this.txtValidade_Dias = (TextEdit)this.GetTemplateChild("txtValidade_Dias");
            this.cbMedidaCaseira = (ComboBoxEdit)this.GetTemplateChild("cbMedidaCaseira");
            this.txtPorcao = (SpinEdit)this.GetTemplateChild("txtPorcao");
            this.txtMedidaCaseira = (SpinEdit)this.GetTemplateChild("txtMedidaCaseira");
            // Each nutrient field from txtValorCalorico to txtSodio has a partner with the Vd
            // suffix further down, eleven in each set, fetched in the same order. The portion,
            // sugar, lactose and galactose fields have no Vd partner here.
            this.txtValorCalorico = (SpinEdit)this.GetTemplateChild("txtValorCalorico");
            this.txtCarboidratos = (SpinEdit)this.GetTemplateChild("txtCarboidratos");
            this.txtProteinas = (SpinEdit)this.GetTemplateChild("txtProteinas");
            this.txtGordurasTotais = (SpinEdit)this.GetTemplateChild("txtGordurasTotais");
            this.txtGordurasSaturadas = (SpinEdit)this.GetTemplateChild("txtGordurasSaturadas");
            this.txtGordurasTrans = (SpinEdit)this.GetTemplateChild("txtGordurasTrans");
            this.txtColesterol = (SpinEdit)this.GetTemplateChild("txtColesterol");
            this.txtFibra = (SpinEdit)this.GetTemplateChild("txtFibra");
            this.txtCalcio = (SpinEdit)this.GetTemplateChild("txtCalcio");
            this.txtFerro = (SpinEdit)this.GetTemplateChild("txtFerro");
            this.txtSodio = (SpinEdit)this.GetTemplateChild("txtSodio");
            this.cbUnidadePorcao = (ComboBoxEdit)this.GetTemplateChild("cbUnidadePorcao");
            this.cbMedidaCaseiraDecimal = (ComboBoxEdit)this.GetTemplateChild("cbMedidaCaseiraDecimal");
            this.txtValorCaloricoVd = (SpinEdit)this.GetTemplateChild("txtValorCaloricoVd");
            this.txtCarboidratosVd = (SpinEdit)this.GetTemplateChild("txtCarboidratosVd");
            this.txtProteinasVd = (SpinEdit)this.GetTemplateChild("txtProteinasVd");
            this.txtGordurasTotaisVd = (SpinEdit)this.GetTemplateChild("txtGordurasTotaisVd");
            this.txtGordurasSaturadasVd = (SpinEdit)this.GetTemplateChild("txtGordurasSaturadasVd");
            this.txtGordurasTransVd = (SpinEdit)this.GetTemplateChild("txtGordurasTransVd");
            this.txtColesterolVd = (SpinEdit)this.GetTemplateChild("txtColesterolVd");
            this.txtFibraVd = (SpinEdit)this.GetTemplateChild("txtFibraVd");
            this.txtCalcioVd = (SpinEdit)this.GetTemplateChild("txtCalcioVd");
            this.txtFerroVd = (SpinEdit)this.GetTemplateChild("txtFerroVd");
            this.txtSodioVd = (SpinEdit)this.GetTemplateChild("txtSodioVd");
            this.txtPorcaoPorEmbalagem = (SpinEdit)this.GetTemplateChild("txtPorcaoPorEmbalagem");
            this.txtAcucarTotal = (SpinEdit)this.GetTemplateChild("txtAcucarTotal");
            this.txtAcucarAdicionado = (SpinEdit)this.GetTemplateChild("txtAcucarAdicionado");
            this.txtLactose = (SpinEdit)this.GetTemplateChild("txtLactose");
            this.txtGalactose = (SpinEdit)this.GetTemplateChild("txtGalactose");
            this.txtObservacaoInformacaoExtra = (TextEdit)this.GetTemplateChild("txtObservacaoInformacaoExtra");
            this.txtLinhaInformacaoExtra = (TextEdit)this.GetTemplateChild("txtLinhaInformacaoExtra");

            // The classification tab repeats the full lookup layout six times, for class,
            // subclass, group, family, brand and print area. Each has LostFocus, PreviewKeyDown,
            // search and new buttons and a name label.
            this.tabClassificacoes = (DXTabItem)this.GetTemplateChild("tabClassificacoes");
            this.txtClasse = (ButtonEdit)this.GetTemplateChild("txtClasse");
            this.txtClasse.LostFocus += this.txtClasse_LostFocus;
            this.txtClasse.PreviewKeyDown += this.txtClasse_PreviewKeyDown;

            this.searchClasse = (ButtonInfo)this.GetTemplateChild("searchClasse");
            this.searchClasse.Click += this.searchClasse_Click;
            this.newClasse = (ButtonInfo)this.GetTemplateChild("newClasse");
            this.newClasse.Click += this.newClasse_Click;
            this.lblClasse__Nome = (LayoutItem)this.GetTemplateChild("lblClasse__Nome");
            this.txtSubclasse = (ButtonEdit)this.GetTemplateChild("txtSubclasse");
            this.txtSubclasse.LostFocus += this.txtSubclasse_LostFocus;
            this.txtSubclasse.PreviewKeyDown += this.txtSubclasse_PreviewKeyDown;

            // The subclass buttons are named with a capital C (searchSubClasse, newSubClasse),
            // while the editor is txtSubclasse. Template names are case-sensitive, so each string
            // must match its element exactly.
            this.searchSubClasse = (ButtonInfo)this.GetTemplateChild("searchSubClasse");
            this.searchSubClasse.Click += this.searchSubClasse_Click;
            this.newSubClasse = (ButtonInfo)this.GetTemplateChild("newSubClasse");
            this.newSubClasse.Click += this.newSubClasse_Click;
            this.lblSubclasse__Nome = (LayoutItem)this.GetTemplateChild("lblSubclasse__Nome");

            this.txtGrupo = (ButtonEdit)this.GetTemplateChild("txtGrupo");
            this.txtGrupo.LostFocus += this.txtGrupo_LostFocus;
            this.txtGrupo.PreviewKeyDown += this.txtGrupo_PreviewKeyDown;
            this.searchGrupo = (ButtonInfo)this.GetTemplateChild("searchGrupo");
            this.searchGrupo.Click += this.searchGrupo_Click;
            this.newGrupo = (ButtonInfo)this.GetTemplateChild("newGrupo");
            this.newGrupo.Click += this.newGrupo_Click;
            this.lblGrupo__Nome = (LayoutItem)this.GetTemplateChild("lblGrupo__Nome");
            this.txtFamilia = (ButtonEdit)this.GetTemplateChild("txtFamilia");
            this.txtFamilia.LostFocus += this.txtFamilia_LostFocus;
            this.txtFamilia.PreviewKeyDown += this.txtFamilia_PreviewKeyDown;
            this.searchFamilia = (ButtonInfo)this.GetTemplateChild("searchFamilia");
            this.searchFamilia.Click += this.searchFamilia_Click;
            this.newFamilia = (ButtonInfo)this.GetTemplateChild("newFamilia");
            this.newFamilia.Click += this.newFamilia_Click;
            this.lblFamilia__Nome = (LayoutItem)this.GetTemplateChild("lblFamilia__Nome");
            this.txtMarca = (ButtonEdit)this.GetTemplateChild("txtMarca");
            this.txtMarca.LostFocus += this.txtMarca_LostFocus;
            this.txtMarca.PreviewKeyDown += this.txtMarca_PreviewKeyDown;
            this.searchMarca = (ButtonInfo)this.GetTemplateChild("searchMarca");
            this.searchMarca.Click += this.searchMarca_Click;
            this.newMarca = (ButtonInfo)this.GetTemplateChild("newMarca");
            this.newMarca.Click += this.newMarca_Click;
            this.lblMarca__Nome = (LayoutItem)this.GetTemplateChild("lblMarca__Nome");
            this.txtArea_Impressao = (ButtonEdit)this.GetTemplateChild("txtArea_Impressao");
            // The print-area handlers are named txtAreaImpressao_*, without the underscore that
            // the field txtArea_Impressao has. A search for handlers by field name will not find
            // them.
            this.txtArea_Impressao.LostFocus += this.txtAreaImpressao_LostFocus;
            this.txtArea_Impressao.PreviewKeyDown += this.txtAreaImpressao_PreviewKeyDown;
            this.searchAreaImpressao = (ButtonInfo)this.GetTemplateChild("searchAreaImpressao");
            this.searchAreaImpressao.Click += this.searchAreaImpressao_Click;
            this.newAreaImpressao = (ButtonInfo)this.GetTemplateChild("newAreaImpressao");
            this.newAreaImpressao.Click += this.newAreaImpressao_Click;
            this.lblArea_Impressao__Nome = (LayoutItem)this.GetTemplateChild("lblArea_Impressao__Nome");
            // The merchandising classification differs from the other lookups. Only PreviewKeyDown
            // is attached to its editor, with no LostFocus. It has a third embedded button,
            // removeClassificacao_Mecadologica, besides search and new, and its search handler is
            // named searchtxtClassificacao_Mecadologica_Click.
            this.txtClassificacao_Mecadologica = (ButtonEdit)this.GetTemplateChild("txtClassificacao_Mecadologica");
            this.txtClassificacao_Mecadologica.PreviewKeyDown += this.txtClassificacao_Mecadologica_PreviewKeyDown;
            this.searchClassificacao_Mecadologica = (ButtonInfo)this.GetTemplateChild("searchClassificacao_Mecadologica");
            this.searchClassificacao_Mecadologica.Click += this.searchtxtClassificacao_Mecadologica_Click;
            this.newClassificacao_Mecadologica = (ButtonInfo)this.GetTemplateChild("newClassificacao_Mecadologica");
            this.newClassificacao_Mecadologica.Click += this.newClassificacao_Mecadologica_Click;
            this.removeClassificacao_Mecadologica = (ButtonInfo)this.GetTemplateChild("removeClassificacao_Mecadologica");
            this.removeClassificacao_Mecadologica.Click += this.removeClassificacao_Mecadologica_Click;
            this.lbltxtClassificacao_Mecadologica_Nome = (LayoutItem)this.GetTemplateChild("lbltxtClassificacao_Mecadologica_Nome");

            this.tabComissoes = (DXTabItem)this.GetTemplateChild("tabComissoes");
            this.cbTipoComissao = (ComboBoxEdit)this.GetTemplateChild("cbTipoComissao");
            // The commission type combo drives the fixed and variable commission groups read just
            // below.
            this.cbTipoComissao.SelectedIndexChanged += this.cbTipoComissao_SelectedIndexChanged;
            // After grpComissaoFixa come four spin edits: a percent and a value, then a second
            // pair marked Vendedor2. After grpComissaoVariavel the same four appear again with the
            // ComissaoVar prefix.
            this.grpComissaoFixa = (LayoutGroup)this.GetTemplateChild("grpComissaoFixa");
            this.txtComissao_Perc = (SpinEdit)this.GetTemplateChild("txtComissao_Perc");
            this.txtComissao_Valor = (SpinEdit)this.GetTemplateChild("txtComissao_Valor");
            this.txtComissaoPercVendedor2 = (SpinEdit)this.GetTemplateChild("txtComissaoPercVendedor2");
            this.txtComissaoValorVendedor2 = (SpinEdit)this.GetTemplateChild("txtComissaoValorVendedor2");
            this.grpComissaoVariavel = (LayoutGroup)this.GetTemplateChild("grpComissaoVariavel");
            // The cost and the start and end values are TextEdit parts, while the margin bounds
            // are SpinEdit parts. Only the margin bounds get handlers.
            this.txtCusto = (TextEdit)this.GetTemplateChild("txtCusto");
            this.txtValorInicial = (TextEdit)this.GetTemplateChild("txtValorInicial");
            this.txtValorFinal = (TextEdit)this.GetTemplateChild("txtValorFinal");
            this.txtMargemInicial = (SpinEdit)this.GetTemplateChild("txtMargemInicial");
            // Both margin bounds are handled on LostFocus, so a range is acted on only after the
            // user leaves each field.
            this.txtMargemInicial.LostFocus += this.txtMargemInicial_LostFocus;
            this.txtMargemFinal = (SpinEdit)this.GetTemplateChild("txtMargemFinal");
            this.txtMargemFinal.LostFocus += this.txtMargemFinal_LostFocus;
            this.txtComissaoVar_Perc = (SpinEdit)this.GetTemplateChild("txtComissaoVar_Perc");
            this.txtComissaoVar_Valor = (SpinEdit)this.GetTemplateChild("txtComissaoVar_Valor");
            this.txtComissaoVarPercVendedor2 = (SpinEdit)this.GetTemplateChild("txtComissaoVarPercVendedor2");
            this.txtComissaoVarValorVendedor2 = (SpinEdit)this.GetTemplateChild("txtComissaoVarValorVendedor2");
            // btnAddComissaoVariavel is a plain WPF Button, so its Click handler takes
            // RoutedEventArgs.
            this.btnAddComissaoVariavel = (System.Windows.Controls.Button)this.GetTemplateChild("btnAddComissaoVariavel");
            this.btnAddComissaoVariavel.Click += this.btnAddComissaoVariavel_Click;
            this.txtIdeComissao = (TextEdit)this.GetTemplateChild("txtIdeComissao");
            // The mouse handlers for commissions sit on the GridControl itself, not on a row event
            // of tblComissao like the supplier grid's RowDoubleClick further down. A double-click
            // raises MouseDoubleClick as well as the mouse-up of each click, so both handlers can
            // run for one gesture.
            this.gridComissao = (GridControl)this.GetTemplateChild("gridComissao");
            this.gridComissao.MouseDoubleClick += gridComissao_MouseDoubleClick;
            this.gridComissao.MouseUp += gridComissao_MouseUp;
            this.gridComissao.PreviewKeyDown += gridComissao_PreviewKeyDown;

            // Only the value columns have TextEditSettings fetched next to them:
            // txtColValorInicial, txtColValorFinal, txtColComissaoValor and
            // txtColComissaoValorVendedor2. The margin and percent columns have none fetched here.
            this.tblComissao = (TableView)this.GetTemplateChild("tblComissao");
            this.colIdeComissao = (GridColumn)this.GetTemplateChild("colIdeComissao");
            this.colMargemInicial = (GridColumn)this.GetTemplateChild("colMargemInicial");
            this.colMargemFinal = (GridColumn)this.GetTemplateChild("colMargemFinal");
            this.colValorInicial = (GridColumn)this.GetTemplateChild("colValorInicial");
            this.txtColValorInicial = (DevExpress.Xpf.Editors.Settings.TextEditSettings)this.GetTemplateChild("txtColValorInicial");
            this.colValorFinal = (GridColumn)this.GetTemplateChild("colValorFinal");
            this.txtColValorFinal = (DevExpress.Xpf.Editors.Settings.TextEditSettings)this.GetTemplateChild("txtColValorFinal");
            this.colComissaoPerc = (GridColumn)this.GetTemplateChild("colComissaoPerc");
            this.colComissaoValor = (GridColumn)this.GetTemplateChild("colComissaoValor");
            this.txtColComissaoValor = (DevExpress.Xpf.Editors.Settings.TextEditSettings)this.GetTemplateChild("txtColComissaoValor");
            this.colComissaoPercVendedor2 = (GridColumn)this.GetTemplateChild("colComissaoPercVendedor2");
            this.colComissaoValorVendedor2 = (GridColumn)this.GetTemplateChild("colComissaoValorVendedor2");
            this.txtColComissaoValorVendedor2 = (DevExpress.Xpf.Editors.Settings.TextEditSettings)this.GetTemplateChild("txtColComissaoValorVendedor2");

            // The minimum and ideal stock spin edits get no LostFocus or EditValueChanged handler,
            // only a key handler. A value changed with the mouse or the spin buttons reaches no
            // handler attached in this method.
            this.tabEstoque = (DXTabItem)this.GetTemplateChild("tabEstoque");
            this.txtEstoqueMin_Min = (SpinEdit)this.GetTemplateChild("txtEstoqueMin_Min");
            // The minimum and ideal stock fields share one PreviewKeyDown handler, so it must
            // serve both fields.
            this.txtEstoqueMin_Min.PreviewKeyDown += this.txtEstoqueMin_Filial_PreviewKeyDown;
            this.txtEstoqueMin_Ideal = (SpinEdit)this.GetTemplateChild("txtEstoqueMin_Ideal");
            this.txtEstoqueMin_Ideal.PreviewKeyDown += this.txtEstoqueMin_Filial_PreviewKeyDown;
            this.btnAlterarTodosEstoqueMinimo = (System.Windows.Controls.Button)this.GetTemplateChild("btnAlterarTodosEstoqueMinimo");
            // This button is wired to btnInserir_Click, not to a handler named after the button.
            this.btnAlterarTodosEstoqueMinimo.Click += btnInserir_Click;
            // gridEstoqueMinimo itself gets no event here. All validation of the minimum-stock
            // rows goes through tableViewEstoqueMinimo.
            this.gridEstoqueMinimo = (GridControl)this.GetTemplateChild("gridEstoqueMinimo");
            this.tableViewEstoqueMinimo = (TableView)this.GetTemplateChild("tableViewEstoqueMinimo");
            // ValidateRow checks the whole stock row when it is committed. ValidateCell checks
            // each cell as it is edited.
            this.tableViewEstoqueMinimo.ValidateRow += this.tableViewEstoqueMinimo_ValidateRow;
            this.tableViewEstoqueMinimo.ValidateCell += this.tableViewEstoqueMinimo_ValidateCell;
            // The three summary items are fetched by name like the visual parts. They get no
            // events, and if the template has no such name the field stays null without any error
            // here.
            this.sumQtde = (GridSummaryItem)this.GetTemplateChild("sumQtde");
            this.sumEstoqueMinimo = (GridSummaryItem)this.GetTemplateChild("sumEstoqueMinimo");
            this.sumEstoqueIdeal = (GridSummaryItem)this.GetTemplateChild("sumEstoqueIdeal");
            this.colFilial = (GridColumn)this.GetTemplateChild("colFilial");
            this.colEstoqueMinimoTamanho = (GridColumn)this.GetTemplateChild("colEstoqueMinimoTamanho");
            this.colEstoqueMinimoCor = (GridColumn)this.GetTemplateChild("colEstoqueMinimoCor");
            this.colLocalizacao = (GridColumn)this.GetTemplateChild("colLocalizacao");
            this.colFilialEfetivaEstoque = (GridColumn)this.GetTemplateChild("colFilialEfetivaEstoque");
            this.colEstoque = (GridColumn)this.GetTemplateChild("colEstoque");
            this.colEstoque_Minimo = (GridColumn)this.GetTemplateChild("colEstoque_Minimo");
            this.colEstoque_Ideal = (GridColumn)this.GetTemplateChild("colEstoque_Ideal");       

            // The validity grid takes PreviewKeyDown on the GridControl, and focus, cell, row and
            // update events on tableValidade. For a committed edit, ValidateCell runs for each
            // edited cell before ValidateRow checks the row. FocusedRowHandleChanged follows
            // navigation between rows, not editing.
            this.gcValidade = (GridControl)this.GetTemplateChild("gcValidade");
            this.gcValidade.PreviewKeyDown += gcValidade_PreviewKeyDown;
            this.tableValidade = (TableView)this.GetTemplateChild("tableValidade");
            this.tableValidade.FocusedRowHandleChanged += tableValidade_FocusedRowHandleChanged;
            // RowUpdated runs after a validity row has passed ValidateRow and been committed.
            this.tableValidade.RowUpdated += tableValidade_RowUpdated;
            this.tableValidade.ValidateRow += tableValidade_ValidateRow;
            this.tableValidade.ValidateCell += tableValidade_ValidateCell;
            this.colIde = (GridColumn)this.GetTemplateChild("colIde");
            this.colDataValidade = (GridColumn)this.GetTemplateChild("colDataValidade");
            this.colFilialValidade = (GridColumn)this.GetTemplateChild("colFilialValidade");
            // The location and new-stock fields are stored without handlers.
            // btnAjusteEstoqueRapido is the only wired control among the quick-adjust parts.
            this.txtLocalizacao = (TextEdit)this.GetTemplateChild("txtLocalizacao");
            this.txtNovoEstoque = (SpinEdit)this.GetTemplateChild("txtNovoEstoque");
            this.btnAjusteEstoqueRapido = (System.Windows.Controls.Button)this.GetTemplateChild("btnAjusteEstoqueRapido");
            this.btnAjusteEstoqueRapido.Click += this.btnAjusteEstoqueRapido_Click;
            this.grbFatorConversao = (LayoutGroup)this.GetTemplateChild("grbFatorConversao");
            
            // txtFator and chkEditarFator have no handlers, so toggling chkEditarFator does not
            // itself change txtFator through any code wired here. The factor unit after them uses
            // the full lookup layout.
            this.txtFator = (SpinEdit)this.GetTemplateChild("txtFator");
            this.chkEditarFator = (CheckEdit)this.GetTemplateChild("chkEditarFator");
            this.txtUnidadeFator = (ButtonEdit)this.GetTemplateChild("txtUnidadeFator");
            this.txtUnidadeFator.LostFocus += this.txtUnidadeFator_LostFocus;
            this.txtUnidadeFator.PreviewKeyDown += this.txtUnidadeFator_PreviewKeyDown;
            this.searchUnidadeFator = (ButtonInfo)this.GetTemplateChild("searchUnidadeFator");
            this.searchUnidadeFator.Click += this.searchUnidadeFator_Click;
            this.newUnidadeFator = (ButtonInfo)this.GetTemplateChild("newUnidadeFator");
            this.newUnidadeFator.Click += this.newUnidadeFator_Click;
            this.lblUnidadeFator = (LayoutItem)this.GetTemplateChild("lblUnidadeFator");
            this.cbListFilialCydaro = (ComboBoxEdit)this.GetTemplateChild("cbListFilialCydaro");

            // The supplier lookup uses the full lookup layout. The supplier name, product code and
            // box-quantity inputs after it get no events, and only btnInserirFornecedor is wired
            // among them.
            this.tabFornecedores = (DXTabItem)this.GetTemplateChild("tabFornecedores");
            this.txtFornecedor = (ButtonEdit)this.GetTemplateChild("txtFornecedor");
            this.txtFornecedor.LostFocus += this.txtFornecedor_LostFocus;
            this.txtFornecedor.PreviewKeyDown += this.txtFornecedor_PreviewKeyDown;
            this.searchFornecedor = (ButtonInfo)this.GetTemplateChild("searchFornecedor");
            this.searchFornecedor.Click += this.searchFornecedor_Click;
            this.newFornecedor = (ButtonInfo)this.GetTemplateChild("newFornecedor");
            this.newFornecedor.Click += this.newFornecedor_Click;
            this.lblFornecedor__Nome = (LayoutItem)this.GetTemplateChild("lblFornecedor__Nome");
            this.txtNomeFornecedor = (TextEdit)this.GetTemplateChild("txtNomeFornecedor");
            this.txtCodigoProduto = (TextEdit)this.GetTemplateChild("txtCodigoProduto");
            this.txtCaixasCom = (SpinEdit)this.GetTemplateChild("txtCaixasCom");
            this.btnInserirFornecedor = (System.Windows.Controls.Button)this.GetTemplateChild("btnInserirFornecedor");
            this.btnInserirFornecedor.Click += this.btnInserirFornecedor_Click;
            // Supplier rows use TableView.RowDoubleClick, which fires for a double-click on a row,
            // unlike the commission grid's control-level MouseDoubleClick. Keys go through the
            // GridControl's PreviewKeyDown.
            this.gridFornecedores = (GridControl)this.GetTemplateChild("gridFornecedores");
            this.gridFornecedores.PreviewKeyDown += gridFornecedores_PreviewKeyDown;
            this.tableviewFornecedor = (TableView)this.GetTemplateChild("tableviewFornecedor");
            this.tableviewFornecedor.RowDoubleClick += this.tableviewFornecedor_RowDoubleClick;
            this.colIdeFornecedor = (GridColumn)this.GetTemplateChild("colIdeFornecedor");
            this.colFornecedorCodigo = (GridColumn)this.GetTemplateChild("colFornecedorCodigo");
            this.colFornecedor = (GridColumn)this.GetTemplateChild("colFornecedor");
            this.colNomeFornecedor = (GridColumn)this.GetTemplateChild("colNomeFornecedor");
            this.colCodigoFornecedor = (GridColumn)this.GetTemplateChild("colCodigoFornecedor");
            // txtColNome is the only editor settings object fetched for the supplier grid. The
            // grade, size, color and box columns are stored bare.
            this.txtColNome = (DevExpress.Xpf.Editors.Settings.TextEditSettings)this.GetTemplateChild("txtColNome");
            this.colGrade = (GridColumn)this.GetTemplateChild("colGrade");
            this.colTamanho = (GridColumn)this.GetTemplateChild("colTamanho");
            this.colCor = (GridColumn)this.GetTemplateChild("colCor");
            this.colCaixasCom = (GridColumn)this.GetTemplateChild("colCaixasCom");

            this.tabFotos = (DXTabItem)this.GetTemplateChild("tabFotos");
            this.imgProduto = (ImageEdit)this.GetTemplateChild("imgProduto");
            // EditValueChanging fires before the image value changes, so its handler can act
            // before the new image is accepted.
            this.imgProduto.EditValueChanging += this.imgProduto_EditValueChanging;
            // The URL group, the URL editor and its two embedded buttons are fetched together.
            // txtUrl has no handler of its own, and only its remove and download buttons are
            // wired.
            this.llyTxtUrl = (LayoutGroup)this.GetTemplateChild("llyTxtUrl");
            this.txtUrl = (ButtonEdit)this.GetTemplateChild("txtUrl");
            this.btnRemoverImagemUrl = (ButtonInfo)this.GetTemplateChild("btnRemoverImagemUrl");
            this.btnRemoverImagemUrl.Click += this.btnRemoverImagemUrl_Click;
            this.btnDownloadImagemUrl = (ButtonInfo)this.GetTemplateChild("btnDownloadImagemUrl");
            this.btnDownloadImagemUrl.Click += this.btnDownloadImagemUrl_Click;
            // chkFotoPrincipal gets no handler, so marking a photo as main starts nothing attached
            // here.
            this.chkFotoPrincipal = (CheckEdit)this.GetTemplateChild("chkFotoPrincipal");
            this.rbtFotoImagem = (System.Windows.Controls.RadioButton)this.GetTemplateChild("rbtFotoImagem");
            // Both photo-source radio buttons share rbtTipoFoto_Click, which must tell them apart
            // itself.
            this.rbtFotoImagem.Click += this.rbtTipoFoto_Click;
            this.rbtFotoUrl = (System.Windows.Controls.RadioButton)this.GetTemplateChild("rbtFotoUrl");
            this.rbtFotoUrl.Click += this.rbtTipoFoto_Click;
            // The new and OK photo buttons are SimpleButton parts with separate Click handlers.
            this.btnFotoNovo = (SimpleButton)this.GetTemplateChild("btnFotoNovo");
            this.btnFotoNovo.Click += btnFotoNovo_Click;
            this.btnFotoOk = (SimpleButton)this.GetTemplateChild("btnFotoOk");
            this.btnFotoOk.Click += this.btnFotoOk_Click;
            this.flcImagemLista = (FlowLayoutControl)this.GetTemplateChild("flcImagemLista");
            // ItemsSizeChanged fires whenever the item size in the image list changes.
            this.flcImagemLista.ItemsSizeChanged += this.layoutImagesItemsSizeChanged;

            this.tabGrafico = (DXTabItem)this.GetTemplateChild("tabGrafico");
            // The three period buttons and the OK button each have their own handler. The two date
            // editors and chkExibirLabel have none, and the charts, the second tab control and the
            // tile grid are only stored.
            this.btn90DiasEvolucaoDiaria = (System.Windows.Controls.Button)this.GetTemplateChild("btn90DiasEvolucaoDiaria");
            this.btn90DiasEvolucaoDiaria.Click += btn90DiasEvolucaoDiaria_Click;
            this.btnUmAnoEvolucaoDiaria = (System.Windows.Controls.Button)this.GetTemplateChild("btnUmAnoEvolucaoDiaria");
            this.btnUmAnoEvolucaoDiaria.Click += btnUmAnoEvolucaoDiaria_Click;
            this.btnTodoPeriodoEvolucaoDiaria = (System.Windows.Controls.Button)this.GetTemplateChild("btnTodoPeriodoEvolucaoDiaria");
            this.btnTodoPeriodoEvolucaoDiaria.Click += btnTodoPeriodoEvolucaoDiaria_Click;
            this.txtDataINGraficoDiario = (DateEdit)this.GetTemplateChild("txtDataINGraficoDiario");
            this.txtDataFNGraficoDiario = (DateEdit)this.GetTemplateChild("txtDataFNGraficoDiario");
            this.btnOkEvolucaoDiaria = (System.Windows.Controls.Button)this.GetTemplateChild("btnOkEvolucaoDiaria");
            this.btnOkEvolucaoDiaria.Click += btnOkEvolucaoDiaria_Click;
            this.chkExibirLabel = (CheckEdit)this.GetTemplateChild("chkExibirLabel");
            this.tabGraficos = (DXTabControl)this.GetTemplateChild("tabGraficos");
            this.chartEvolucaoDiaria = (DevExpress.Xpf.Charts.ChartControl)this.GetTemplateChild("chartEvolucaoDiaria");
            this.chartDiaSemana = (DevExpress.Xpf.Charts.ChartControl)this.GetTemplateChild("chartDiaSemana");
            this.chartHora = (DevExpress.Xpf.Charts.ChartControl)this.GetTemplateChild("chartHora");
            this.chartAno = (DevExpress.Xpf.Charts.ChartControl)this.GetTemplateChild("chartAno");
            this.gridTilesGrafico = (GridControl)this.GetTemplateChild("gridTilesGrafico");
            // view is a CardView, not a TableView like the other grid views fetched here, so code
            // that handles it must use CardView members.
            this.view = (CardView)this.GetTemplateChild("view");

            // The history tab has a grade-selection button, a branch lookup with search but no new
            // button, a date range, a view button and the movement grid.
            this.tabHistorico = (DXTabItem)this.GetTemplateChild("tabHistorico");
            this.llgSelecionaGradeHistorico = (LayoutGroup)this.GetTemplateChild("llgSelecionaGradeHistorico");
            this.btnSelecionaGrade = (System.Windows.Controls.Button)this.GetTemplateChild("btnSelecionaGrade");
            this.btnSelecionaGrade.Click += this.btnSelecionaGrade_Click;
            this.lblGrade__Nome = (LayoutItem)this.GetTemplateChild("lblGrade__Nome");
            this.txtFilial = (ButtonEdit)this.GetTemplateChild("txtFilial");
            this.txtFilial.LostFocus += this.txtFilial_LostFocus;
            this.txtFilial.PreviewKeyDown += this.txtFilial_PreviewKeyDown;
            this.searchFilial = (ButtonInfo)this.GetTemplateChild("searchFilial");
            this.searchFilial.Click += this.searchFilial_Click;
            this.lblFilial__Nome = (LayoutItem)this.GetTemplateChild("lblFilial__Nome");
            this.txtDataINMovimento = (DateEdit)this.GetTemplateChild("txtDataINMovimento");
            this.txtDataFNMovimento = (DateEdit)this.GetTemplateChild("txtDataFNMovimento");
            this.btnVisualizarMovimento = (System.Windows.Controls.Button)this.GetTemplateChild("btnVisualizarMovimento");
            this.btnVisualizarMovimento.Click += btnVisualizarMovimento_Click;
            this.gcMovimento = (GridControl)this.GetTemplateChild("gcMovimento");
            // As with prices, only the displayed text of the movement grid is changed, not the
            // bound values.
            this.gcMovimento.CustomColumnDisplayText += GcMovimento_CustomColumnDisplayText;
            // RowDoubleClick is the only event attached to tableViewMovimento. The thirteen
            // columns after it are stored without handlers.
            this.tableViewMovimento = (TableView)this.GetTemplateChild("tableViewMovimento");
            this.tableViewMovimento.RowDoubleClick += this.tableViewMovimento_RowDoubleClick;
            this.colIdeMovimentoProduto = (GridColumn)this.GetTemplateChild("colIdeMovimentoProduto");
            this.colTipoMovProduto = (GridColumn)this.GetTemplateChild("colTipoMovProduto");
            this.colIdeMovimento = (GridColumn)this.GetTemplateChild("colIdeMovimento");
            this.colTransfMovimentoIde = (GridColumn)this.GetTemplateChild("colTransfMovimentoIde");
            this.colData = (GridColumn)this.GetTemplateChild("colData");
            this.colLinha = (GridColumn)this.GetTemplateChild("colLinha");
            this.colTipo_OperacaoMovimento = (GridColumn)this.GetTemplateChild("colTipo_OperacaoMovimento");
            this.colSequencia = (GridColumn)this.GetTemplateChild("colSequencia");
            this.colSaldoAnteriorMovimento = (GridColumn)this.GetTemplateChild("colSaldoAnteriorMovimento");
            this.colQtdeMovimento = (GridColumn)this.GetTemplateChild("colQtdeMovimento");
            this.colSaldoFinalMovimento = (GridColumn)this.GetTemplateChild("colSaldoFinalMovimento");
            this.colValor_Unit = (GridColumn)this.GetTemplateChild("colValor_Unit");
            this.colValor_Final = (GridColumn)this.GetTemplateChild("colValor_Final");

            // tabImpostoDetalhe is a second DXTabControl with its own SelectionChanged handler,
            // separate from tabMovimentar_SelectionChanged. The third tab control, tabGraficos,
            // gets no handler.
            this.tabImposto = (DXTabItem)this.GetTemplateChild("tabImposto");
            this.tabImpostoDetalhe = (DXTabControl)this.GetTemplateChild("tabImpostoDetalhe");
            this.tabImpostoDetalhe.SelectionChanged += tabImpostoDetalhe_SelectionChanged;
            this.chkAlterarImpostos = (CheckEdit)this.GetTemplateChild("chkAlterarImpostos");
            this.grbUnidadeTributavel = (LayoutGroup)this.GetTemplateChild("grbUnidadeTributavel");
            this.txtFatorTributavel = (SpinEdit)this.GetTemplateChild("txtFatorTributavel");
            this.txtUnidadeTributavel = (ButtonEdit)this.GetTemplateChild("txtUnidadeTributavel");
            // The handlers for this field are spelled TxtUnidadeTributabel_*, while the field is
            // txtUnidadeTributavel. Search for that spelling when tracing it.
            this.txtUnidadeTributavel.LostFocus += TxtUnidadeTributabel_LostFocus;
            // The taxable unit is checked on KeyUp here, not on PreviewKeyDown like the other
            // lookup fields, so it reacts after the key has changed the text.
            this.txtUnidadeTributavel.KeyUp += TxtUnidadeTributabel_KeyUp;
            this.searchUnidadeTributavel = (ButtonInfo)this.GetTemplateChild("searchUnidadeTributavel");
            this.searchUnidadeTributavel.Click += SearchUnidadeTributavel_Click;
            this.newUnidadeTributavel = (ButtonInfo)this.GetTemplateChild("newUnidadeTributavel");
            this.newUnidadeTributavel.Click += NewUnidadeTributavel_Click;
            this.lblUnidadeTributavel = (LayoutItem)this.GetTemplateChild("lblUnidadeTributavel");
            // cbProdEspecifico is the only combo in the tax area with a handler. cbUF, the two
            // fuel combos, the SPED combos, cbOrigem and cbAnexoSimplesNacional are only stored.
            this.grpProdEsp = (LayoutGroup)this.GetTemplateChild("grpProdEsp");
            this.cbProdEspecifico = (ComboBoxEdit)this.GetTemplateChild("cbProdEspecifico");
            this.cbProdEspecifico.SelectedIndexChanged += cbProdEspecifico_SelectedIndexChanged;
            this.cbUF = (ComboBoxEdit)this.GetTemplateChild("cbUF");
            // The fuel group and its code, description and numeric fields get no events, so no
            // value in this group is recalculated from another by code wired here.
            this.llyComb = (LayoutGroup)this.GetTemplateChild("llyComb");
            this.txtCodAnp = (TextEdit)this.GetTemplateChild("txtCodAnp");
            this.txtDesc_ANP = (TextEdit)this.GetTemplateChild("txtDesc_ANP");
            this.txtGLP = (SpinEdit)this.GetTemplateChild("txtGLP");
            this.txtValor_Partida = (SpinEdit)this.GetTemplateChild("txtValor_Partida");
            this.txtGNn = (SpinEdit)this.GetTemplateChild("txtGNn");
            this.txtGNi = (SpinEdit)this.GetTemplateChild("txtGNi");
            this.txtPercentualBiodiesel = (SpinEdit)this.GetTemplateChild("txtPercentualBiodiesel");
            this.cbIndicadorImportacaoCombustivel = (ComboBoxEdit)this.GetTemplateChild("cbIndicadorImportacaoCombustivel");
            this.cbUfCombustivel = (ComboBoxEdit)this.GetTemplateChild("cbUfCombustivel");
            this.grpSPED = (LayoutGroup)this.GetTemplateChild("grpSPED");
            this.cbTipoMercadoria = (ComboBoxEdit)this.GetTemplateChild("cbTipoMercadoria");
            this.cbIndicador_Escala = (ComboBoxEdit)this.GetTemplateChild("cbIndicador_Escala");
            this.txtCNPJ_Fabricante = (TextEdit)this.GetTemplateChild("txtCNPJ_Fabricante");
            this.txtCodigo_Beneficio_UF = (TextEdit)this.GetTemplateChild("txtCodigo_Beneficio_UF");
            this.txtExTipi = (TextEdit)this.GetTemplateChild("txtExTipi");
            this.grpOrigem = (LayoutGroup)this.GetTemplateChild("grpOrigem");
            this.cbOrigem = (ComboBoxEdit)this.GetTemplateChild("cbOrigem");
            this.txtNomeNF = (TextEdit)this.GetTemplateChild("txtNomeNF");
            this.txtNatRecPisCofins = (TextEdit)this.GetTemplateChild("txtNatRecPisCofins");

            // The five service fields are TextEdit parts with no handlers.
            this.txtCodigoServico = (TextEdit)this.GetTemplateChild("txtCodigoServico");
            this.txtCodTributacaoServico = (TextEdit)this.GetTemplateChild("txtCodTributacaoServico");
            this.txtCodNbsServico = (TextEdit)this.GetTemplateChild("txtCodNbsServico");
            this.txtNomeServico = (TextEdit)this.GetTemplateChild("txtNomeServico");
            this.txtCnaeServico = (TextEdit)this.GetTemplateChild("txtCnaeServico");

            this.cbAnexoSimplesNacional = (ComboBoxEdit)this.GetTemplateChild("cbAnexoSimplesNacional");
            // The seven retained ST and FCP fields are SpinEdit parts with no handlers. None of
            // these values is recalculated from another by code attached here.
            this.txtBaseStRetido = (SpinEdit)this.GetTemplateChild("txtBaseStRetido");
            this.txtPercentualStRetido = (SpinEdit)this.GetTemplateChild("txtPercentualStRetido");
            this.txtValorStRetido = (SpinEdit)this.GetTemplateChild("txtValorStRetido");
            this.txtValorIcmsSubstituto = (SpinEdit)this.GetTemplateChild("txtValorIcmsSubstituto");
            this.txtBaseFcpStRetido = (SpinEdit)this.GetTemplateChild("txtBaseFcpStRetido");
            this.txtPercentualFcpStRetido = (SpinEdit)this.GetTemplateChild("txtPercentualFcpStRetido");
            this.txtValorFcpStRetido = (SpinEdit)this.GetTemplateChild("txtValorFcpStRetido");
            // The last-purchase grid has a SimpleButton above it. All of its events go on the
            // view, tblDadoUltimaCompra, and the GridControl gcDadoUltimaCompra gets none.
            this.btnAlterarTodoDadoUltimaCompra = (SimpleButton)this.GetTemplateChild("btnAlterarTodoDadoUltimaCompra");
            this.btnAlterarTodoDadoUltimaCompra.Click += btnAlterarTodoDadoUltimaCompra_Click;
            this.gcDadoUltimaCompra = (GridControl)this.GetTemplateChild("gcDadoUltimaCompra");
            this.tblDadoUltimaCompra = (TableView)this.GetTemplateChild("tblDadoUltimaCompra");
            // AddingNewRow runs as the user starts a new row. InvalidRowException decides what
            // happens when ValidateRow rejects that row.
            this.tblDadoUltimaCompra.AddingNewRow += tblDadoUltimaCompra_AddingNewRow;
            this.tblDadoUltimaCompra.ValidateRow += tblDadoUltimaCompra_ValidateRow;
            // This is the only key event in the method attached to a TableView. Every other grid
            // takes its key events on the GridControl.
            this.tblDadoUltimaCompra.KeyUp += tblDadoUltimaCompra_KeyUp;
            this.tblDadoUltimaCompra.InvalidRowException += tblDadoUltimaCompra_InvalidRowException;

            // grdPromocao is cast to a plain WPF Grid panel, not to a DevExpress GridControl.
            this.tabPromocao = (DXTabItem)this.GetTemplateChild("tabPromocao");
            this.grdPromocao = (System.Windows.Controls.Grid)this.GetTemplateChild("grdPromocao");
            this.llyCampanha = (LayoutItem)this.GetTemplateChild("llyCampanha");
            this.txtNomeCampanha = (TextEdit)this.GetTemplateChild("txtNomeCampanha");
            // The promotion type and price-table combos each react on SelectedIndexChanged, with
            // separate handlers.
            this.cbTipoPromocao = (ComboBoxEdit)this.GetTemplateChild("cbTipoPromocao");
            this.cbTipoPromocao.SelectedIndexChanged += cbTipoPromocao_SelectedIndexChanged;
            this.grpPromocao = (LayoutGroup)this.GetTemplateChild("grpPromocao");
            this.cbTabelaPromocao = (ComboBoxEdit)this.GetTemplateChild("cbTabelaPromocao");
            this.cbTabelaPromocao.SelectedIndexChanged += cbTabelaPromocao_SelectedIndexChanged;
            this.lygData = (LayoutGroup)this.GetTemplateChild("lygData");
            this.txtDataINPromo = (DateEdit)this.GetTemplateChild("txtDataINPromo");
            this.txtDataFNPromo = (DateEdit)this.GetTemplateChild("txtDataFNPromo");
            this.lygDiasEHora = (LayoutGroup)this.GetTemplateChild("lygDiasEHora");
            this.chkTodos = (CheckEdit)this.GetTemplateChild("chkTodos");
            // The "all days" box has a handler, while the single weekday boxes are only stored.
            // Changes flow from chkTodos to the individual days, not the other way round.
            this.chkTodos.EditValueChanged += chkTodos_EditValueChanged;
            this.chkSegunda = (CheckEdit)this.GetTemplateChild("chkSegunda");
            this.chkTerca = (CheckEdit)this.GetTemplateChild("chkTerca");
            this.chkQuarta = (CheckEdit)this.GetTemplateChild("chkQuarta");
            this.chkQuinta = (CheckEdit)this.GetTemplateChild("chkQuinta");
            this.chkSexta = (CheckEdit)this.GetTemplateChild("chkSexta");
            this.chkSabado = (CheckEdit)this.GetTemplateChild("chkSabado");
            this.chkDomingo = (CheckEdit)this.GetTemplateChild("chkDomingo");
            this.txtHoraINPromo = (TextEdit)this.GetTemplateChild("txtHoraINPromo");
            this.txtHoraFNPromo = (TextEdit)this.GetTemplateChild("txtHoraFNPromo");
            // The quantity, quantity-to-pay and discount editors each have a LayoutItem stored
            // separately (litQtdePromocao, litQtdeAPagar, litPromocaoDescontoPerc,
            // litPromocaoDescontoValor). The maximum-quantity field has no such item fetched.
            this.litQtdePromocao = (LayoutItem)this.GetTemplateChild("litQtdePromocao");
            this.txtPromocaoQtde = (SpinEdit)this.GetTemplateChild("txtPromocaoQtde");
            // Both promotion quantity fields reuse txtMargemInicial_LostFocus, the same handler as
            // the commission start margin. That handler therefore runs for three different fields.
            this.txtPromocaoQtde.LostFocus += txtMargemInicial_LostFocus;
            this.txtPromocaoQtde.PreviewKeyDown += txtPromocaoQtde_PreviewKeyDown;
            this.litQtdeAPagar = (LayoutItem)this.GetTemplateChild("litQtdeAPagar");
            this.txtPromocaoQtdeAPagar = (SpinEdit)this.GetTemplateChild("txtPromocaoQtdeAPagar");
            this.txtPromocaoQtdeAPagar.LostFocus += txtMargemInicial_LostFocus;
            this.txtPromocaoQtdeAPagar.PreviewKeyDown += txtPromocaoQtde_PreviewKeyDown;
            this.litPromocaoDescontoPerc = (LayoutItem)this.GetTemplateChild("litPromocaoDescontoPerc");
            this.txtPromocaoDescontoPerc = (SpinEdit)this.GetTemplateChild("txtPromocaoDescontoPerc");
            // The percent, value and maximum-quantity fields all share
            // txtPromocaoDescontoValor_KeyUp, and all four promotion fields share
            // txtPromocaoQtde_PreviewKeyDown.
            this.txtPromocaoDescontoPerc.KeyUp += txtPromocaoDescontoValor_KeyUp;
            this.txtPromocaoDescontoPerc.PreviewKeyDown += txtPromocaoQtde_PreviewKeyDown;
            this.litPromocaoDescontoValor = (LayoutItem)this.GetTemplateChild("litPromocaoDescontoValor");
            this.txtPromocaoDescontoValor = (SpinEdit)this.GetTemplateChild("txtPromocaoDescontoValor");
            this.txtPromocaoDescontoValor.KeyUp += txtPromocaoDescontoValor_KeyUp;
            this.txtPromocaoDescontoValor.PreviewKeyDown += txtPromocaoQtde_PreviewKeyDown;
            this.txtPromocaoQtdeMaxima = (SpinEdit)this.GetTemplateChild("txtPromocaoQtdeMaxima");
            this.txtPromocaoQtdeMaxima.KeyUp += txtPromocaoDescontoValor_KeyUp;
            this.txtPromocaoQtdeMaxima.PreviewKeyDown += txtPromocaoQtde_PreviewKeyDown;
            // The calculated promotion price is a ButtonEdit with its own KeyUp handler and an
            // embedded calcDesconto button. The grid after it takes only PreviewKeyDown, and
            // tblPromocao gets no event.
            this.txtPromoPrecoCalculado = (ButtonEdit)this.GetTemplateChild("txtPromoPrecoCalculado");
            this.txtPromoPrecoCalculado.KeyUp += txtPromoPrecoCalculado_KeyUp;
            this.calcDesconto = (ButtonInfo)this.GetTemplateChild("calcDesconto");
            this.calcDesconto.Click += calcDesconto_Click;
            this.btnAddPromocao = (System.Windows.Controls.Button)this.GetTemplateChild("btnAddPromocao");
            this.btnAddPromocao.Click += btnAddPromocao_Click;
            this.gridPromocao = (GridControl)this.GetTemplateChild("gridPromocao");
            this.gridPromocao.PreviewKeyDown += this.gridPromocao_PreviewKeyDown;
            this.tblPromocao = (TableView)this.GetTemplateChild("tblPromocao");
            // The twelve promotion columns are stored without events.
            this.colIdePromocao = (GridColumn)this.GetTemplateChild("colIdePromocao");
            this.colTabelaPrecoPromocao = (GridColumn)this.GetTemplateChild("colTabelaPrecoPromocao");
            this.colPromocaoDataIN = (GridColumn)this.GetTemplateChild("colPromocaoDataIN");
            this.colPromocaoDataFN = (GridColumn)this.GetTemplateChild("colPromocaoDataFN");
            this.colPromocaoHoraIN = (GridColumn)this.GetTemplateChild("colPromocaoHoraIN");
            this.colPromocaoHoraFN = (GridColumn)this.GetTemplateChild("colPromocaoHoraFN");
            this.colPromocaoDia_Semana = (GridColumn)this.GetTemplateChild("colPromocaoDia_Semana");
            this.colPromocaoQtde = (GridColumn)this.GetTemplateChild("colPromocaoQtde");
            this.colPromocaoQtdeAPagar = (GridColumn)this.GetTemplateChild("colPromocaoQtdeAPagar");
            this.colPromocaoQtdeMaxima = (GridColumn)this.GetTemplateChild("colPromocaoQtdeMaxima");
            this.colPromocaoPerc = (GridColumn)this.GetTemplateChild("colPromocaoPerc");
            this.colPromocaoValor = (GridColumn)this.GetTemplateChild("colPromocaoValor");

            // The related-product lookup has a search button but no new button. Relating and
            // removing are plain buttons with their own handlers.
            this.tabRelacionados = (DXTabItem)this.GetTemplateChild("tabRelacionados");
            this.txtProduto_Relacionado = (ButtonEdit)this.GetTemplateChild("txtProduto_Relacionado");
            this.txtProduto_Relacionado.LostFocus += txtProduto_Relacionado_LostFocus;
            this.txtProduto_Relacionado.PreviewKeyDown += txtProduto_Relacionado_PreviewKeyDown;
            this.searchProduto_Relacionado = (ButtonInfo)this.GetTemplateChild("searchProduto_Relacionado");
            this.searchProduto_Relacionado.Click += searchProduto_Relacionado_Click;
            this.lblProduto_RelacionadoNome = (LayoutItem)this.GetTemplateChild("lblProduto_RelacionadoNome");
            this.btnRelacionar_Produto = (System.Windows.Controls.Button)this.GetTemplateChild("btnRelacionar_Produto");
            this.btnRelacionar_Produto.Click += btnRelacionar_Produto_Click;
            this.btnRemover_Relacao = (System.Windows.Controls.Button)this.GetTemplateChild("btnRemover_Relacao");
            this.btnRemover_Relacao.Click += btnRemover_Relacao_Click;
            this.gridProdutos_Relacionados = (GridControl)this.GetTemplateChild("gridProdutos_Relacionados");
            this.gridProdutos_Relacionados.PreviewKeyDown += gridProdutos_Relacionados_PreviewKeyDown;
            // tableViewProduto_Relacionado gets no events, and its four columns are only stored.
            // The help button that follows is wired to btnHelpRelacionado_Click.
            this.tableViewProduto_Relacionado = (TableView)this.GetTemplateChild("tableViewProduto_Relacionado");
            this.colIdeProduto_Relacionado = (GridColumn)this.GetTemplateChild("colIdeProduto_Relacionado");
            this.colCodigoProduto_Relacionado = (GridColumn)this.GetTemplateChild("colCodigoProduto_Relacionado");
            this.colCodigoPadrao_Relacionado = (GridColumn)this.GetTemplateChild("colCodigoPadrao_Relacionado");
            this.colNomeProduto_Relacionado = (GridColumn)this.GetTemplateChild("colNomeProduto_Relacionado");
            this.btnHelpRelacionado = (System.Windows.Controls.Button)this.GetTemplateChild("btnHelpRelacionado");
            this.btnHelpRelacionado.Click += btnHelpRelacionado_Click;

            // Few parts on this tab get handlers: the two double-clicked layout items, the
            // NuvemShop id editor and its save button, the variation save button, the kit,
            // additional and combination check boxes, and the three classification buttons.
            this.tabIntegracoes = (DXTabItem)this.GetTemplateChild("tabIntegracoes");
            this.chkSincronizarNuvemShop = (CheckEdit)this.GetTemplateChild("chkSincronizarNuvemShop");
            this.chkSincronizaWeb = (CheckEdit)this.GetTemplateChild("chkSincronizaWeb");
            // chkVariavel is a different part from the ribbon item biVariavel wired earlier. This
            // check box gets no handler.
            this.chkVariavel = (CheckEdit)this.GetTemplateChild("chkVariavel");
            // The Mercos layout item is kept only in a local variable. Its double-click handler is
            // its only remaining link.
            var llyMercos = (LayoutItem)this.GetTemplateChild("llyMercos");
            // The handler on the Mercos layout item is named txtIdMercos_MouseDoubleClick, after
            // the editor, although it is subscribed on the layout item. txtIdMercos itself gets no
            // event.
            llyMercos.MouseDoubleClick += txtIdMercos_MouseDoubleClick;
            this.txtIdMercos = (SpinEdit)this.GetTemplateChild("txtIdMercos");
            this.llyNuvemShop = (LayoutItem)this.GetTemplateChild("llyNuvemShop");
            // Double-clicking the layout item, not the editor, triggers this handler.
            this.llyNuvemShop.MouseDoubleClick += llyNuvemShop_MouseDoubleClick;
            // The NuvemShop id editor reacts on KeyUp and through its embedded save button. The
            // variation id editor below has only its save button.
            this.txtIdNuvemShop = (ButtonEdit)this.GetTemplateChild("txtIdNuvemShop");
            this.txtIdNuvemShop.KeyUp += txtIdNuvemShop_KeyUp;
            this.saveIdNuvemShop = (ButtonInfo)this.GetTemplateChild("saveIdNuvemShop");
            this.saveIdNuvemShop.Click += saveIdNuvemShop_Click;
            this.llyNuvemShopVariacao = (LayoutItem)this.GetTemplateChild("llyNuvemShopVariacao");
            this.txtVariacaoIdNuvemShop = (ButtonEdit)this.GetTemplateChild("txtVariacaoIdNuvemShop");
            this.saveVariacaoIdNuvemShop = (ButtonInfo)this.GetTemplateChild("saveVariacaoIdNuvemShop");
            this.saveVariacaoIdNuvemShop.Click += saveVariacaoIdNuvemShop_Click;
            this.txtIdTelriBex = (TextEdit)this.GetTemplateChild("txtIdTelriBex");
            this.chkFabricado = (CheckEdit)this.GetTemplateChild("chkFabricado");
            this.chkDesagregado = (CheckEdit)this.GetTemplateChild("chkDesagregado");
            this.chkInsumo = (CheckEdit)this.GetTemplateChild("chkInsumo");
            // The KDS layout item, preparation time, couvert flag, iFood combo and
            // individual-print flag are stored without handlers.
            this.llyMonitorKds = (LayoutItem)this.GetTemplateChild("llyMonitorKds");
            this.txtTempoPreparo = (SpinEdit)this.GetTemplateChild("txtTempoPreparo");
            this.chkProdutoCouvert = (CheckEdit)this.GetTemplateChild("chkProdutoCouvert");
            this.cbSincronizarIfood = (ComboBoxEdit)this.GetTemplateChild("cbSincronizarIfood");
            this.chkImpressaoIndividual = (CheckEdit)this.GetTemplateChild("chkImpressaoIndividual");
            this.chkKit = (CheckEdit)this.GetTemplateChild("chkKit");
            // The kit, additional and combination boxes react on EditValueChanged. Their related
            // limit fields and groups are only stored here.
            this.chkKit.EditValueChanged += this.chkKit_EditValueChanged;
            // chkAlterarKit and chkDesagruparKitVenda come after chkKit but get no handlers of
            // their own, so toggling them starts nothing wired here.
            this.chkAlterarKit = (CheckEdit)this.GetTemplateChild("chkAlterarKit");
            this.chkDesagruparKitVenda = (CheckEdit)this.GetTemplateChild("chkDesagruparKitVenda");
            this.chkAdicional = (CheckEdit)this.GetTemplateChild("chkAdicional");
            this.chkAdicional.EditValueChanged += this.chkAdicional_EditValueChanged;
            this.txtMaxAdicionais = (SpinEdit)this.GetTemplateChild("txtMaxAdicionais");
            this.chkCombinado = (CheckEdit)this.GetTemplateChild("chkCombinado");
            this.chkCombinado.EditValueChanged += this.chkCombinado_EditValueChanged;
            this.txtMaxCombinacoes = (SpinEdit)this.GetTemplateChild("txtMaxCombinacoes");
            this.grpClassCombinado = (LayoutGroup)this.GetTemplateChild("grpClassCombinado");
            // The combination classification editor gets no event of its own, only its three
            // embedded buttons. Their handlers use the Combinado spelling, while the fields use
            // Combinacao.
            this.txtClassificacaoCombinacao = (ButtonEdit)this.GetTemplateChild("txtClassificacaoCombinacao");
            this.searchClassificacaoCombinacao = (ButtonInfo)this.GetTemplateChild("searchClassificacaoCombinacao");
            this.searchClassificacaoCombinacao.Click += searchClassificacaoCombinado_Click;
            this.newClassificacaoCombinacao = (ButtonInfo)this.GetTemplateChild("newClassificacaoCombinacao");
            this.newClassificacaoCombinacao.Click += newClassificacaoCombinado_Click;
            this.removeClassificacaoCombinacao = (ButtonInfo)this.GetTemplateChild("removeClassificacaoCombinacao");
            this.removeClassificacaoCombinacao.Click += removeClassificacaoCombinado_Click;
            this.lbltxtClassificacaoCombinacao = (LayoutItem)this.GetTemplateChild("lbltxtClassificacaoCombinacao");
            // The Imendes meal-type flag, sync state, id, the send, inclusion and return dates,
            // and the return reason are stored with no handlers.
            this.chkTipoRefeicaoImendes = (CheckEdit)this.GetTemplateChild("chkTipoRefeicaoImendes");
            this.txtSincronizadoImendes = (TextEdit)this.GetTemplateChild("txtSincronizadoImendes");
            this.txtIdImendes = (SpinEdit)this.GetTemplateChild("txtIdImendes");
            this.txtDataEnvio = (TextEdit)this.GetTemplateChild("txtDataEnvio");
            this.txtDataInclusao = (TextEdit)this.GetTemplateChild("txtDataInclusao");
            this.txtDataDevolucao = (TextEdit)this.GetTemplateChild("txtDataDevolucao");
            this.txtMotivoDevolucao = (TextEdit)this.GetTemplateChild("txtMotivoDevolucao");

            // The variant tab ends the method. Its group and three variation-type combos are
            // stored with no handlers, and since these are the last assignments, a lookup that
            // fails anywhere above leaves them at their previous values.
            this.tabVariante = (DXTabItem)this.GetTemplateChild("tabVariante");
            this.grpVariacao = (LayoutGroup)this.GetTemplateChild("grpVariacao");
            this.cbTipoVariacao1 = (ComboBoxEdit)this.GetTemplateChild("cbTipoVariacao1");
            this.cbTipoVariacao2 = (ComboBoxEdit)this.GetTemplateChild("cbTipoVariacao2");
            this.cbTipoVariacao3 = (ComboBoxEdit)this.GetTemplateChild("cbTipoVariacao3");
        }
    }
}
