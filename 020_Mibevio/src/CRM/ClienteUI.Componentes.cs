/*
 * Builds a record-editing window's controls in code. InitializeLayout constructs the bar items,
 * editors, layout items, tabs, grids, grid columns and labels that the partial ClienteUI class
 * keeps in fields, and subscribes the class's handlers to their events. Apart from adding editor
 * buttons to their editors' Buttons collections, it sets no captions, bindings or positions and
 * puts no control into a parent. The other members read these fields and respond through these
 * subscriptions, so this method has to run before any of them touches a control. Each embedded
 * button gets its handler before it is added to its editor.
 */
using System;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using MibeVio.Configuracoes.Components;

namespace MibeVio.CRM
{
    public partial class ClienteUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Call once per window instance, and before the window loads. Window events are subscribed
        /// with +=, so a second call would attach each window handler again and overwrite every
        /// field with a fresh control. A call made after loading would also leave the Loaded
        /// handler unattached for that load.
        /// </summary>
        private void InitializeLayout()
        {
            // In WPF, Closing fires before the window shuts and its handler can cancel the close,
            // while Closed fires afterwards. Both are subscribed here, and the order of the +=
            // lines does not change the order in which they fire.
            Closed += win_Closed;
            Closing += ThemedWindow_Closing;
            // KeyUp on the window also receives key releases that bubble up from a focused child
            // editor, unless that editor marks the event handled.
            KeyUp += ThemedWindow_KeyUp;
            Loaded += ThemedWindow_Loaded;

            // The manager and the status item are only constructed here; no bar items are attached
            // to them in this method.
            barManager = new BarManager();
            bStatus = new BarStaticItem();

            // Each bar button gets its ItemClick handler as soon as it is created. None of these
            // items, and not rpgApiPlacas either, is added to a bar or ribbon group here.
            biSalvar = new BarButtonItem();
            biSalvar.ItemClick += biSalvar_ItemClick;
            biSalvarContinue = new BarButtonItem();
            biSalvarContinue.ItemClick += biSalvarContinue_ItemClick;
            biNovo = new BarButtonItem();
            biNovo.ItemClick += biNovo_ItemClick;
            biConfig = new BarButtonItem();
            biConfig.ItemClick += biConfig_Click;
            biImprimir = new BarButtonItem();
            biImprimir.ItemClick += biImprimir_Click;
            biImportarPlaca = new BarButtonItem();
            biImportarPlaca.ItemClick += biImportarPlaca_ItemClick;
            biAjuda = new BarButtonItem();
            biAjuda.ItemClick += biAjuda_ItemClick;

            statusBar = new RibbonStatusBarControl();
            rpgApiPlacas = new RibbonPageGroup();

            // txtCodigo is numeric (SpinEdit). Its LostFocus handler runs when the user leaves the
            // field, and newCodigo adds a clickable button inside the same editor with its own
            // handler.
            txtCodigo = new SpinEdit();
            txtCodigo.LostFocus += txtCodigo_LostFocus;
            newCodigo = new ButtonInfo();
            newCodigo.Click += newCodigo_Click;
            txtCodigo.Buttons.Add(newCodigo);

            txtNome = new TextEdit();
            cbTipo = new ComboBoxEdit();

            // SelectionChanging is raised before the selected tab actually switches, so its
            // handler acts while the previous tab is still current.
            tabMovimentar = new DXTabControl();
            tabMovimentar.SelectionChanging += tabMovimentar_SelectionChanging;

            txtFantasia = new TextEdit();
            txtEndereco = new TextEdit();
            txtNum = new TextEdit();
            txtComplemento = new TextEdit();

            // The bairro combo box carries an extra embedded button, btnInsertAreaEntrega, wired
            // to its own handler.
            cbBairro = new ComboBoxEdit();
            btnInsertAreaEntrega = new ButtonInfo();
            btnInsertAreaEntrega.Click += btnInsertAreaEntrega_Click;
            cbBairro.Buttons.Add(btnInsertAreaEntrega);

            txtReferencia = new TextEdit();

            // The city editor reacts three ways: PreviewKeyDown tunnels to this handler before the
            // editor processes the key, LostFocus fires on leaving the field, and the embedded
            // search button raises its own click handler.
            txtCidade = new ButtonEdit();
            txtCidade.PreviewKeyDown += txtCidadeCliente_PreviewKeyUp;
            txtCidade.LostFocus += txtCidadeCliente_LostFocus;
            searchCidadeCliente = new ButtonInfo();
            searchCidadeCliente.Click += searchCidadeCliente_Click;
            txtCidade.Buttons.Add(searchCidadeCliente);

            // Only the UF editor gets a LostFocus handler. The two fields created after it get no
            // events here.
            txtUF = new TextEdit();
            txtUF.LostFocus += txtUF_LostFocus;
            txtCodCidadeIbge = new TextEdit();
            txtCodUfIbge = new TextEdit();

            // The CEP editor does nothing on typing or leaving; only its embedded search button
            // has a handler.
            txtCep = new ButtonEdit();
            searchCep = new ButtonInfo();
            searchCep.Click += SearchCep_Click;
            txtCep.Buttons.Add(searchCep);

            // Changing the selected item raises SelectedIndexChanged, which runs
            // cbFisica_SelectedIndexChanged. The layout items lblCNPJ, lblTipo_IE and lblRG are
            // kept in fields next to their editors, so other code can reach the item as well as
            // the editor inside it.
            cbeFisicaJuridica = new ComboBoxEdit();
            cbeFisicaJuridica.SelectedIndexChanged += cbFisica_SelectedIndexChanged;

            lblCNPJ = new LayoutItem();
            // The CNPJ editor has two triggers: leaving the field, and clicking the embedded
            // btnSearchInfoReceita button.
            txtCNPJ = new ButtonEdit();
            txtCNPJ.LostFocus += txtCNPJ_LostFocus;
            btnSearchInfoReceita = new ButtonInfo();
            btnSearchInfoReceita.Click += BtnSearchInfoReceita_Click;
            txtCNPJ.Buttons.Add(btnSearchInfoReceita);

            lblTipo_IE = new LayoutItem();
            cbTipo_IE = new ComboBoxEdit();
            cbTipo_IE.SelectedIndexChanged += cbTipo_IE_SelectedIndexChanged;

            lblRG = new LayoutItem();
            // The inscription editor only reacts through its embedded btnSearchInfoSefaz button;
            // no focus or key handler is attached.
            txtInscricao = new ButtonEdit();
            btnSearchInfoSefaz = new ButtonInfo();
            btnSearchInfoSefaz.Click += BtnSearchInfoSefaz_Click;
            txtInscricao.Buttons.Add(btnSearchInfoSefaz);

            grpRgDetalhe = new LayoutGroup();
            txtRgOrgaoExpeditor = new TextEdit();
            txtRgUfExpeditor = new TextEdit();
            txtRgEmissao = new DateEdit();
            txtDTLembrete = new DateEdit();
            cbeSexo = new ComboBoxEdit();

            txtFone1 = new ButtonEdit();
            // This button lives in a local variable and is reachable afterwards only through
            // txtFone1.Buttons. Each of the three phone editors gets its own button and its own
            // handler, so each handler is tied to one field.
            ButtonInfo btnFone1Whatsapp = new ButtonInfo();
            btnFone1Whatsapp.Click += txtFone1OpenWhatsappChat;
            txtFone1.Buttons.Add(btnFone1Whatsapp);

            txtFone2 = new ButtonEdit();
            ButtonInfo btnFone2Whatsapp = new ButtonInfo();
            btnFone2Whatsapp.Click += txtFone2OpenWhatsappChat;
            txtFone2.Buttons.Add(btnFone2Whatsapp);

            txtFax = new ButtonEdit();
            ButtonInfo btnFaxWhatsapp = new ButtonInfo();
            btnFaxWhatsapp.Click += txtFaxOpenWhatsappChat;
            txtFax.Buttons.Add(btnFaxWhatsapp);

            txtEmail = new TextEdit();
            txtEmailNFe = new TextEdit();
            txtContato = new TextEdit();
            txtNascimento = new DateEdit();

            // Dynamic slots are built in triples: a LayoutGroup, a LayoutItem and a TextEdit.
            // Slots 1 to 4 are created here and slots 5 to 10 further down; none of them gets an
            // event handler.
            lgDinamico = new LayoutGroup();
            llyDinamico = new LayoutItem();
            txtOsIdentificador1 = new TextEdit();
            // The hyperlink editor is constructed without any click or navigation handler in this
            // method.
            hiperLinkPersonalizar = new HyperlinkEdit();
            lgDinamico2 = new LayoutGroup();
            llyDinamico2 = new LayoutItem();
            txtOsIdentificador2 = new TextEdit();
            lgDinamico3 = new LayoutGroup();
            llyDinamico3 = new LayoutItem();
            txtOsIdentificador3 = new TextEdit();
            lgDinamico4 = new LayoutGroup();
            llyDinamico4 = new LayoutItem();
            txtOsIdentificador4 = new TextEdit();

            chkInativo = new CheckEdit();
            chkBloqueado = new CheckEdit();
            chkNao_Mala_Direta = new CheckEdit();

            // Grid-level KeyUp and view-level RowDoubleClick are wired separately. The TableView
            // is only constructed here and is not assigned as the grid's view, nor are the eight
            // columns added to it.
            gridEnderecos = new GridControl();
            gridEnderecos.KeyUp += GridEnderecos_KeyUp;
            tableEnderecos = new TableView();
            tableEnderecos.RowDoubleClick += TableEnderecos_RowDoubleClick;
            colEnderecoIde = new GridColumn();
            colEnderecoDescricao = new GridColumn();
            colEnderecoLogradouro = new GridColumn();
            colEnderecoNumero = new GridColumn();
            colEnderecoBairro = new GridColumn();
            colEnderecoCidade = new GridColumn();
            colEnderecoUf = new GridColumn();
            colEnderecoInativo = new GridColumn();

            // WPF buttons and labels are written with their full namespace because
            // System.Windows.Controls is not among this file's usings.
            btnInserirEndereco = new System.Windows.Controls.Button();
            btnInserirEndereco.Click += BtnInserirEndereco_Click;

            tabReceituario = new DXTabItem();
            txtData = new DateEdit();
            txtDataEntrega = new DateEdit();
            txtNumReceituario = new TextEdit();
            grpDependente = new LayoutGroup();
            cbDependenteTipo = new ComboBoxEdit();
            txtDependenteNome = new TextEdit();
            txtMedicoNome = new TextEdit();
            txtObsReceituario = new TextEdit();
            // tabLente is a nested tab control inside the prescription area. Of its tab items,
            // only tabOlhoEsquerdo, tabArmacaoDados, tabArmacaoDetalhe and tabLenteDetalhe are
            // created in this method.
            tabLente = new DXTabControl();
            tabOlhoEsquerdo = new DXTabItem();

            // Only the far-vision Esf, Cil and Adicao fields of the right eye run
            // atualizarCamposDireito on LostFocus. Eixo, Dnp, Alt and all near-vision fields have
            // no handler. For example, editing txtCilDireitoLonge and tabbing away runs the
            // handler once, while editing txtEsfDireitoPerto runs nothing.
            txtEsfDireitoLonge = new TextEdit();
            txtEsfDireitoLonge.LostFocus += atualizarCamposDireito;
            txtCilDireitoLonge = new TextEdit();
            txtCilDireitoLonge.LostFocus += atualizarCamposDireito;
            txtEixoDireitoLonge = new TextEdit();
            txtAdicaoDireitoLonge = new TextEdit();
            txtAdicaoDireitoLonge.LostFocus += atualizarCamposDireito;
            txtDnpDireitoLonge = new TextEdit();
            txtAltDireitoLonge = new TextEdit();
            txtEsfDireitoPerto = new TextEdit();
            txtCilDireitoPerto = new TextEdit();
            txtEixoDireitoPerto = new TextEdit();
            txtDnpDireitoPerto = new TextEdit();
            txtAltDireitoPerto = new TextEdit();

            // The left eye mirrors the right: the same three far-vision fields share
            // atualizarCamposEsquerdo, and the remaining left-eye fields get no handler.
            txtEsfEsquerdoLonge = new TextEdit();
            txtEsfEsquerdoLonge.LostFocus += atualizarCamposEsquerdo;
            txtCilEsquerdoLonge = new TextEdit();
            txtCilEsquerdoLonge.LostFocus += atualizarCamposEsquerdo;
            txtEixoEsquerdoLonge = new TextEdit();
            txtAdicaoEsquerdoLonge = new TextEdit();
            txtAdicaoEsquerdoLonge.LostFocus += atualizarCamposEsquerdo;
            txtDnpEsquerdoLonge = new TextEdit();
            txtAltEsquerdoLonge = new TextEdit();
            txtEsfEsquerdoPerto = new TextEdit();
            txtCilEsquerdoPerto = new TextEdit();
            txtEixoEsquerdoPerto = new TextEdit();
            txtDnpEsquerdoPerto = new TextEdit();
            txtAltEsquerdoPerto = new TextEdit();

            // Frame measurements and the frame image editor get no events here, so changing them
            // triggers nothing by itself.
            tabArmacaoDados = new DXTabItem();
            txtAroHorizontal = new TextEdit();
            txtAroVertical = new TextEdit();
            txtMaiorDiagonalEd = new TextEdit();
            txtPonte = new TextEdit();
            armacaoImage = new ImageEdit();
            tabArmacaoDetalhe = new DXTabItem();
            txtArmacaoDetalhe = new TextEdit();
            tabLenteDetalhe = new DXTabItem();
            txtLenteDetalhe = new TextEdit();

            // The prescription area has two command buttons. btnOKReceituario and
            // btnDesmarcarTodos each get a click handler.
            btnOKReceituario = new System.Windows.Controls.Button();
            btnOKReceituario.Click += btnOKReceituario_Click;
            btnDesmarcarTodos = new System.Windows.Controls.Button();
            btnDesmarcarTodos.Click += btnDesmarcarTodos_Click;

            gridReceituario = new GridControl();
            // PreviewKeyDown tunnels, so this handler sees keys before the grid's own keyboard
            // navigation reacts to them.
            gridReceituario.PreviewKeyDown += gridReceituario_PreviewKeyDown;
            colReceituarioIde = new GridColumn();
            colOlho = new GridColumn();
            colEsfLonge = new GridColumn();
            colCilLonge = new GridColumn();
            colEixoLonge = new GridColumn();
            colDnpLonge = new GridColumn();
            colAltLonge = new GridColumn();
            colEsfPerto = new GridColumn();
            colCilPerto = new GridColumn();
            colEixoPerto = new GridColumn();
            colDnpPerto = new GridColumn();
            colAltPerto = new GridColumn();
            tableViewReceituario = new TableView();
            // The double-click handler sits on the TableView, not on the grid. Like the other
            // views in this method, it is not linked to its grid here.
            tableViewReceituario.RowDoubleClick += tableViewReceituario_RowDoubleClick;
            colPessoaReceituarioIde = new GridColumn();
            colDataReceituario = new GridColumn();
            colNum = new GridColumn();
            colMedicoNome = new GridColumn();
            colObs = new GridColumn();
            colAdicao = new GridColumn();
            colImprimir = new GridColumn();
            // CheckEditSettings describes a check-box cell editor for a grid column. It is created
            // here but not assigned to colImprimir or any other column in this method.
            Imprimir = new CheckEditSettings();

            txtObs = new TextEdit();

            // Dynamic slots 5 to 10 follow the same group, item and text-edit pattern as slots 1
            // to 4, with no handlers attached.
            tabAdicionais = new DXTabControl();
            llgAdicinaisOS = new LayoutGroup();
            lgDinamico5 = new LayoutGroup();
            llyDinamico5 = new LayoutItem();
            txtOsIdentificador5 = new TextEdit();
            lgDinamico6 = new LayoutGroup();
            llyDinamico6 = new LayoutItem();
            txtOsIdentificador6 = new TextEdit();
            lgDinamico7 = new LayoutGroup();
            llyDinamico7 = new LayoutItem();
            txtOsIdentificador7 = new TextEdit();
            lgDinamico8 = new LayoutGroup();
            llyDinamico8 = new LayoutItem();
            txtOsIdentificador8 = new TextEdit();
            lgDinamico9 = new LayoutGroup();
            llyDinamico9 = new LayoutItem();
            txtOsIdentificador9 = new TextEdit();
            lgDinamico10 = new LayoutGroup();
            llyDinamico10 = new LayoutItem();
            txtOsIdentificador10 = new TextEdit();

            txtIdIfood = new TextEdit();
            txtIdMercos = new TextEdit();
            txtFiliacaoPaiCliente = new TextEdit();
            txtFiliacaoMaeCliente = new TextEdit();
            chkSolicitaContatoSaida = new CheckEdit();
            cbRaca = new ComboBoxEdit();
            cbGrauInstrucao = new ComboBoxEdit();
            txtNomeContador = new TextEdit();
            txtEmailContador = new TextEdit();
            cbxRegimeTributario = new ComboBoxEdit();
            txtPercAproveitamentoCreditoIcms = new TextEdit();
            // Like hiperLinkPersonalizar, this hyperlink editor is created with no handler in this
            // method.
            hlkSaibaMaisRegime = new HyperlinkEdit();
            cbSituacaoEstadoCivil = new ComboBoxEdit();
            cbRegimeComunhao = new ComboBoxEdit();
            txtNumeroDependentes = new TextEdit();

            // These five editors are plain TextEdits. Nothing in this method makes them read-only
            // or attaches events to them.
            txtIde = new TextEdit();
            txtDataCadastro = new TextEdit();
            txtCadastradoPor = new TextEdit();
            txtDataAlteracao = new TextEdit();
            txtAlteradoPor = new TextEdit();

            cbListFilialCydaro = new ComboBoxEdit();
            cbGrupo = new ComboBoxEdit();

            // Three command buttons are created here. The add-group button is wired to
            // btnAdd_Click, and btnOK and btnRemoverGrupo have handlers of their own.
            btnOK = new System.Windows.Controls.Button();
            btnOK.Click += btnOK_Click;
            btnAddGrupo = new System.Windows.Controls.Button();
            btnAddGrupo.Click += btnAdd_Click;
            btnRemoverGrupo = new System.Windows.Controls.Button();
            btnRemoverGrupo.Click += btnRemoverGrupo_Click;

            // The groups grid, its view and its two columns are constructed without any event
            // subscription.
            gridGrupos = new GridControl();
            tableView1 = new TableView();
            colIde = new GridColumn();
            colGrupo = new GridColumn();

            txtCnhNumero = new TextEdit();
            txtCnhCategoria = new TextEdit();
            txtCnhOrgaoExpeditor = new TextEdit();
            txtCnhEmissao = new DateEdit();
            txtCnhValidade = new DateEdit();
            txtCtpsNumero = new TextEdit();
            txtCtpsUf = new TextEdit();
            txtCtpsSerie = new TextEdit();
            txtPassaporte = new TextEdit();

            // The country editor works like the city editor: PreviewKeyDown before the editor
            // handles a key, plus LostFocus. It carries two embedded buttons, each with its own
            // click handler.
            txtPais = new ButtonEdit();
            txtPais.PreviewKeyDown += txtPais_PreviewKeyDown;
            txtPais.LostFocus += txtPais_LostFocus;
            searchPais = new ButtonInfo();
            searchPais.Click += searchPais_Click;
            txtPais.Buttons.Add(searchPais);
            newPais = new ButtonInfo();
            newPais.Click += newPais_Click;
            txtPais.Buttons.Add(newPais);
            lblPais__Nome = new LayoutItem();

            // The PF state inscription, municipal inscription and SUFRAMA fields are created with
            // their layout items kept in fields, but get no handlers.
            lblInscricaoEstadualPf = new LayoutItem();
            txtInscricaoEstadualPf = new TextEdit();
            lblInscricaoMunicipal = new LayoutItem();
            txtInscricaoMunicipal = new TextEdit();
            llySuframa = new LayoutItem();
            txtSuframa = new TextEdit();

            // The history tab item and a nested tab control for the history pages are only
            // constructed here.
            tabItemHistory = new DXTabItem();
            tabHistory = new DXTabControl();

            // Each history page follows the same shape: a date range, sometimes a type or
            // situation combo box, a visualize button with a click handler, and a grid with its
            // view and columns.
            txtDataINMovimento = new DateEdit();
            txtDataFNMovimento = new DateEdit();
            cbTipoMovimento = new ComboBoxEdit();
            btnVisualizarMovimento = new System.Windows.Controls.Button();
            btnVisualizarMovimento.Click += btnVisualizarMovimento_Click;
            gcMovimento = new GridControl();
            // CustomColumnDisplayText lets the handler replace the text shown in a cell without
            // changing the bound value. Only the movement, cheque, card and installment grids
            // subscribe it; the product, Pix and credit grids do not.
            gcMovimento.CustomColumnDisplayText += gridControlMovimento_CustomColumnDisplayText;
            gcMovimento.KeyUp += gcMovimento_KeyUp;
            tableViewMovimento = new TableView();
            tableViewMovimento.RowDoubleClick += tableViewMovimento_RowDoubleClick;
            // The summary item is constructed but not added to any grid's summary collection in
            // this method.
            summarieGrid = new GridSummaryItem();
            colIdeMovimento = new GridColumn();
            colFilialMovimento = new GridColumn();
            colData = new GridColumn();
            colTipo_OperacaoMovimento = new GridColumn();
            colSequencia = new GridColumn();
            colVendedor = new GridColumn();
            colNFCe = new GridColumn();
            colStatusNFCe = new GridColumn();
            colNFe = new GridColumn();
            colStatusNFe = new GridColumn();
            colTotal_Final = new GridColumn();
            colEfetivado = new GridColumn();
            colDesefetivado = new GridColumn();

            txtDataINMovimentoProduto = new DateEdit();
            txtDataFNMovimentoProduto = new DateEdit();
            cbTipoMovimentoProduto = new ComboBoxEdit();
            btnVisualizarProdutos = new System.Windows.Controls.Button();
            btnVisualizarProdutos.Click += btnVisualizarMovimentoProduto_Click;
            gcMovimentoProduto = new GridControl();
            // These two handlers bracket the grid's asynchronous data operations. Started fires
            // when one begins and Completed when it finishes, so anything the first sets up can be
            // undone in the second.
            gcMovimentoProduto.AsyncOperationCompleted += gridControlMovimentoProduto_AsyncOperationCompleted;
            gcMovimentoProduto.AsyncOperationStarted += gridControlMovimentoProduto_AsyncOperationStarted;
            tableViewMovimentoProduto = new TableView();
            colIdeMovimentoProduto = new GridColumn();
            colFilialMovimentoProduto = new GridColumn();
            colDataProduto = new GridColumn();
            colTipo_OperacaoMovimentoProduto = new GridColumn();
            colSequenciaProduto = new GridColumn();
            colCodigoProduto = new GridColumn();
            colNomeProduto = new GridColumn();
            colQtde = new GridColumn();
            colValor_Unit = new GridColumn();
            colValor_Total = new GridColumn();
            colDesc_Valor = new GridColumn();
            colValor_Final = new GridColumn();

            // Cheque and card history pages are structured the same way, each with a date-type
            // combo box, a date range, a visualize button and a grid with eleven columns.
            cbTipoDataCheque = new ComboBoxEdit();
            txtDataINCheque = new DateEdit();
            txtDataFNCheque = new DateEdit();
            btnVisualizarCheque = new System.Windows.Controls.Button();
            btnVisualizarCheque.Click += btnVisualizarCheque_Click;
            gcCheque = new GridControl();
            gcCheque.CustomColumnDisplayText += gridControlCheque_CustomColumnDisplayText;
            tableViewCheque = new TableView();
            colIdeCheque = new GridColumn();
            colFilialCheque = new GridColumn();
            colDataCheque = new GridColumn();
            colEmissaoCheque = new GridColumn();
            colCheque_Numero = new GridColumn();
            colSequenciaCheque = new GridColumn();
            colValorCheque = new GridColumn();
            colQuitacaoCheque = new GridColumn();
            colValorQuitadoCheque = new GridColumn();
            colDiasToVencerCheque = new GridColumn();
            colSituacaoCheque = new GridColumn();

            cbTipoDataCartao = new ComboBoxEdit();
            txtDataINCartao = new DateEdit();
            txtDataFNCartao = new DateEdit();
            btnVisualizarCartao = new System.Windows.Controls.Button();
            btnVisualizarCartao.Click += btnVisualizarCartao_Click;
            gcCartao = new GridControl();
            gcCartao.CustomColumnDisplayText += gridControlCartao_CustomColumnDisplayText;
            tableViewCartao = new TableView();
            colIdeCartao = new GridColumn();
            colFilialCartao = new GridColumn();
            colDataCartao = new GridColumn();
            colEmissaoCartao = new GridColumn();
            colCartao_Numero = new GridColumn();
            colSequenciaCartao = new GridColumn();
            colValorCartao = new GridColumn();
            colQuitacaoCartao = new GridColumn();
            colValorQuitadoCartao = new GridColumn();
            colDiasToVencerCartao = new GridColumn();
            colSituacaoCartao = new GridColumn();

            // The installment page adds a situation combo box and lblLegendasNF, a plain WPF
            // Label.
            tabHistoricoParcelamento = new DXTabItem();
            cbTipoDataParcelado = new ComboBoxEdit();
            txtDataINParcelamento = new DateEdit();
            txtDataFNParcelamento = new DateEdit();
            cbSituacao = new ComboBoxEdit();
            btnVisualizarParcelamento = new System.Windows.Controls.Button();
            btnVisualizarParcelamento.Click += btnVisualizarParcelamento_Click;
            lblLegendasNF = new System.Windows.Controls.Label();
            gcParcelamento = new GridControl();
            gcParcelamento.CustomColumnDisplayText += gridControlParcelamento_CustomColumnDisplayText;
            tableViewParcelamento = new TableView();
            colIdeParcelamento = new GridColumn();
            colFilialParcelamento = new GridColumn();
            colDataParcelamento = new GridColumn();
            colStatus = new GridColumn();
            colEmissaoParcelamento = new GridColumn();
            colParcelamento_Tipo = new GridColumn();
            colSequenciaParcelamento = new GridColumn();
            colValorParcelamento = new GridColumn();
            colQuitacaoParcelamento = new GridColumn();
            colValorQuitadoParcelamento = new GridColumn();
            colDiasToVencer = new GridColumn();
            colSituacaoParcelamento = new GridColumn();

            cbTipoDataPix = new ComboBoxEdit();
            txtDataINPix = new DateEdit();
            txtDataFNPix = new DateEdit();
            btnVisualizarPix = new System.Windows.Controls.Button();
            btnVisualizarPix.Click += btnVisualizarPix_Click;
            // The Pix grid and, below, the credit grid have no grid or view events. Their
            // visualize buttons are the only wired controls on those pages.
            gcPix = new GridControl();
            tableViewPix = new TableView();
            colIdePix = new GridColumn();
            colFilialPix = new GridColumn();
            colDataPix = new GridColumn();
            colEmissaoPix = new GridColumn();
            colPixNumero = new GridColumn();
            colSequenciaPix = new GridColumn();
            colValorPix = new GridColumn();
            colQuitacaoPix = new GridColumn();
            colValorQuitadoPix = new GridColumn();
            colDiasToVencerPix = new GridColumn();
            colSituacaoPix = new GridColumn();

            txtDataIN = new DateEdit();
            txtDataFN = new DateEdit();
            btnVisualizarCredito = new System.Windows.Controls.Button();
            btnVisualizarCredito.Click += btnVisualizarCredito_Click;
            gcCredito = new GridControl();
            tableViewCredito = new TableView();
            colIdeCredito = new GridColumn();
            colFilialCredito = new GridColumn();
            colDataCredito = new GridColumn();
            colDataCompetencia = new GridColumn();
            colDescricaoCredito = new GridColumn();
            colValorCredito = new GridColumn();

            // Contact entry combines type, name, kinship, phone, birth date, person type, state
            // inscription, CNPJ and e-mail editors with an OK button and a grid. Editing is driven
            // by btnContatosOK and the grid's PreviewKeyDown and RowDoubleClick handlers.
            lblTipo_Contato = new LayoutItem();
            cbTipo_Contato = new ComboBoxEdit();
            txtContatoNome = new TextEdit();
            cbTipoParentesco = new ComboBoxEdit();
            txtContatoTelefone = new TextEdit();
            txtNascimentoDependente = new DateEdit();
            cbeContatoTipoFisicaOuJuridica = new ComboBoxEdit();
            // Changing the contact's person type raises SelectedIndexChanged. The inscription and
            // CNPJ layout items are kept in fields so that code can address them as a whole.
            cbeContatoTipoFisicaOuJuridica.SelectedIndexChanged += cbeContatoTipoFisicaOuJuridica_SelectedIndexChanged;
            lblContatoInscricaoEstadual = new LayoutItem();
            txtContatoInscricaoEstadual = new TextEdit();
            lblContatoCnpj = new LayoutItem();
            // txtContatoCnpj is a ButtonEdit, but no button is added to it and no event is
            // attached here.
            txtContatoCnpj = new ButtonEdit();
            txtContatoEmail = new TextEdit();
            btnContatosOK = new System.Windows.Controls.Button();
            btnContatosOK.Click += btnContatosOK_Click;
            gridContatos = new GridControl();
            gridContatos.PreviewKeyDown += gridContatos_PreviewKeyDown;
            tableContatos = new TableView();
            tableContatos.RowDoubleClick += tableContatos_RowDoubleClick;

            // tabItemFinanceiro is constructed as a LayoutControl.
            tabItemFinanceiro = new LayoutControl();
            txtDiaBase = new SpinEdit();
            txtSalario = new ButtonEdit();
            // The salary editor's embedded button, held only in a local variable, is the trigger
            // for btnCalcLimiteCredito_Click.
            ButtonInfo btnCalcLimiteCredito = new ButtonInfo();
            btnCalcLimiteCredito.Click += btnCalcLimiteCredito_Click;
            txtSalario.Buttons.Add(btnCalcLimiteCredito);
            txtLimiteCredito = new TextEdit();
            // KeyUp fires on every key release inside the field, so this handler runs once per
            // keystroke rather than once on leaving.
            txtLimiteCredito.KeyUp += txtLimiteCredito_KeyUp;
            btnLoadLimiteCredito = new System.Windows.Controls.Button();
            btnLoadLimiteCredito.Click += btnLoadLimiteCredito_Click;
            // The three limit labels are plain WPF Labels and are only constructed here.
            lblLimiteTotal = new System.Windows.Controls.Label();
            lblLimiteUsado = new System.Windows.Controls.Label();
            lblLimiteDisponivel = new System.Windows.Controls.Label();

            lblSituacaoSpc = new LayoutItem();
            cbSituacaoSpc = new ComboBoxEdit();
            txtCodigoConsulta = new TextEdit();
            txtDataConsultaSpc = new DateEdit();
            // Each SPC date editor gets its own embedded button, kept only in a local variable and
            // reachable through that editor's Buttons collection.
            ButtonInfo btnDataConsultaSpc = new ButtonInfo();
            btnDataConsultaSpc.Click += btnDataConsultaSpc_Click;
            txtDataConsultaSpc.Buttons.Add(btnDataConsultaSpc);
            txtDataValidadeConsultaSpc = new DateEdit();
            ButtonInfo btnDataValidadeConsultaSpc = new ButtonInfo();
            btnDataValidadeConsultaSpc.Click += btnDataValidadeConsultaSpc_Click;
            txtDataValidadeConsultaSpc.Buttons.Add(btnDataValidadeConsultaSpc);

            cbxTabela = new ComboBoxEdit();
            // The vendedor editor follows the lookup pattern used for city and country:
            // PreviewKeyDown, LostFocus and an embedded search button, with lblVendedor__Nome kept
            // as its own layout item.
            txtVendedor = new ButtonEdit();
            txtVendedor.LostFocus += txtVendedor_LostFocus;
            txtVendedor.PreviewKeyDown += txtVendedor_PreviewKeyDown;
            searchVendedor = new ButtonInfo();
            searchVendedor.Click += searchVendedor_Click;
            txtVendedor.Buttons.Add(searchVendedor);
            lblVendedor__Nome = new LayoutItem();

            txtDesc_Percentual = new TextEdit();
            txtAcrescimoPercentual = new TextEdit();
            txtComissaoCliente = new TextEdit();
            // PessoaComponent comes from MibeVio.Configuracoes.Components. It is the only control
            // here that is neither a DevExpress nor a WPF type, and it is created with its
            // parameterless constructor.
            txtClienteComissionadoPadrao = new PessoaComponent();
            // PasswordBoxEdit masks the characters typed into it.
            txtSenhaVenda = new PasswordBoxEdit();
            cbFormasPagamento = new ComboBoxEdit();
            txtProfissao = new TextEdit();
            txtEmpresaTrabalho = new TextEdit();
            txtCargo = new TextEdit();

            // The função lookup uses the same pattern as the other lookups, with an extra embedded
            // button wired to newCodigoFuncao_Click.
            txtFuncaoCodigo = new ButtonEdit();
            txtFuncaoCodigo.LostFocus += txtCodigoFuncao_LostFocus;
            txtFuncaoCodigo.PreviewKeyDown += txtFuncao__Codigo_PreviewKeyDown;
            searchFuncao = new ButtonInfo();
            searchFuncao.Click += searchFuncao_Click;
            txtFuncaoCodigo.Buttons.Add(searchFuncao);
            newCodigoFuncao = new ButtonInfo();
            newCodigoFuncao.Click += newCodigoFuncao_Click;
            txtFuncaoCodigo.Buttons.Add(newCodigoFuncao);
            lblNomeFuncao = new LayoutItem();

            txtAdmissao = new DateEdit();
            txtObsFinanceiro = new TextEdit();

            grbVeiculo = new LayoutGroup();
            // The vehicle lookup inside grbVeiculo has both a search button and a new button, plus
            // focus and key handlers on the editor itself.
            txtVeiculo = new ButtonEdit();
            txtVeiculo.LostFocus += txtVeiculo_LostFocus;
            txtVeiculo.PreviewKeyDown += txtVeiculo_PreviewKeyDown;
            searchVeiculo = new ButtonInfo();
            searchVeiculo.Click += searchVeiculo_Click;
            txtVeiculo.Buttons.Add(searchVeiculo);
            newVeiculo = new ButtonInfo();
            newVeiculo.Click += newVeiculo_Click;
            txtVeiculo.Buttons.Add(newVeiculo);
            lblVeiculo__Nome = new LayoutItem();

            cbPorConta = new ComboBoxEdit();
            // Changing cbPorConta raises SelectedIndexChanged. The freight value and percentage
            // editors are grouped under llyFreteValorPercentual, which is kept in a field so the
            // group can be addressed as one unit.
            cbPorConta.SelectedIndexChanged += CbPorConta_SelectedIndexChanged;
            llyFreteValorPercentual = new LayoutGroup();
            txtFreteValor = new TextEdit();
            txtFretePercentual = new TextEdit();

            tabFotos = new DXTabItem();
            imgCliente = new ImageEdit();
            // EditValueChanging is raised before the image editor accepts a new value, so its
            // handler runs while the previous image is still the current one.
            imgCliente.EditValueChanging += imgProduto_EditValueChanging;
        }
    }
}
