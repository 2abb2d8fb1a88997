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
        internal BarManager barManager;
        internal BarStaticItem bStatus;
        internal BarButtonItem biSalvar;
        internal BarButtonItem biSalvarContinue;
        internal BarButtonItem biNovo;
        internal BarButtonItem biConfig;
        internal BarButtonItem biImprimir;
        internal BarButtonItem biImportarPlaca;
        internal BarButtonItem biAjuda;
        internal RibbonStatusBarControl statusBar;
        internal RibbonPageGroup rpgApiPlacas;
        internal SpinEdit txtCodigo;
        internal ButtonInfo newCodigo;
        internal TextEdit txtNome;
        internal ComboBoxEdit cbTipo;
        internal DXTabControl tabMovimentar;
        internal TextEdit txtFantasia;
        internal TextEdit txtEndereco;
        internal TextEdit txtNum;
        internal TextEdit txtComplemento;
        internal ComboBoxEdit cbBairro;
        internal ButtonInfo btnInsertAreaEntrega;
        internal TextEdit txtReferencia;
        internal ButtonEdit txtCidade;
        internal ButtonInfo searchCidadeCliente;
        internal TextEdit txtUF;
        internal TextEdit txtCodCidadeIbge;
        internal TextEdit txtCodUfIbge;
        internal ButtonEdit txtCep;
        internal ButtonInfo searchCep;
        internal ComboBoxEdit cbeFisicaJuridica;
        internal LayoutItem lblCNPJ;
        internal ButtonEdit txtCNPJ;
        internal ButtonInfo btnSearchInfoReceita;
        internal LayoutItem lblTipo_IE;
        internal ComboBoxEdit cbTipo_IE;
        internal LayoutItem lblRG;
        internal ButtonEdit txtInscricao;
        internal ButtonInfo btnSearchInfoSefaz;
        internal LayoutGroup grpRgDetalhe;
        internal TextEdit txtRgOrgaoExpeditor;
        internal TextEdit txtRgUfExpeditor;
        internal DateEdit txtRgEmissao;
        internal DateEdit txtDTLembrete;
        internal ComboBoxEdit cbeSexo;
        internal ButtonEdit txtFone1;
        internal ButtonEdit txtFone2;
        internal ButtonEdit txtFax;
        internal TextEdit txtEmail;
        internal TextEdit txtEmailNFe;
        internal TextEdit txtContato;
        internal DateEdit txtNascimento;
        internal LayoutGroup lgDinamico;
        internal LayoutItem llyDinamico;
        internal TextEdit txtOsIdentificador1;
        internal HyperlinkEdit hiperLinkPersonalizar;
        internal LayoutGroup lgDinamico2;
        internal LayoutItem llyDinamico2;
        internal TextEdit txtOsIdentificador2;
        internal LayoutGroup lgDinamico3;
        internal LayoutItem llyDinamico3;
        internal TextEdit txtOsIdentificador3;
        internal LayoutGroup lgDinamico4;
        internal LayoutItem llyDinamico4;
        internal TextEdit txtOsIdentificador4;
        internal CheckEdit chkInativo;
        internal CheckEdit chkBloqueado;
        internal CheckEdit chkNao_Mala_Direta;
        internal GridControl gridEnderecos;
        internal TableView tableEnderecos;
        internal GridColumn colEnderecoIde;
        internal GridColumn colEnderecoDescricao;
        internal GridColumn colEnderecoLogradouro;
        internal GridColumn colEnderecoNumero;
        internal GridColumn colEnderecoBairro;
        internal GridColumn colEnderecoCidade;
        internal GridColumn colEnderecoUf;
        internal GridColumn colEnderecoInativo;
        internal System.Windows.Controls.Button btnInserirEndereco;
        internal DXTabItem tabReceituario;
        internal DateEdit txtData;
        internal DateEdit txtDataEntrega;
        internal TextEdit txtNumReceituario;
        internal LayoutGroup grpDependente;
        internal ComboBoxEdit cbDependenteTipo;
        internal TextEdit txtDependenteNome;
        internal TextEdit txtMedicoNome;
        internal TextEdit txtObsReceituario;
        internal DXTabControl tabLente;
        internal DXTabItem tabOlhoEsquerdo;
        internal TextEdit txtEsfDireitoLonge;
        internal TextEdit txtCilDireitoLonge;
        internal TextEdit txtEixoDireitoLonge;
        internal TextEdit txtAdicaoDireitoLonge;
        internal TextEdit txtDnpDireitoLonge;
        internal TextEdit txtAltDireitoLonge;
        internal TextEdit txtEsfDireitoPerto;
        internal TextEdit txtCilDireitoPerto;
        internal TextEdit txtEixoDireitoPerto;
        internal TextEdit txtDnpDireitoPerto;
        internal TextEdit txtAltDireitoPerto;
        internal TextEdit txtEsfEsquerdoLonge;
        internal TextEdit txtCilEsquerdoLonge;
        internal TextEdit txtEixoEsquerdoLonge;
        internal TextEdit txtAdicaoEsquerdoLonge;
        internal TextEdit txtDnpEsquerdoLonge;
        internal TextEdit txtAltEsquerdoLonge;
        internal TextEdit txtEsfEsquerdoPerto;
        internal TextEdit txtCilEsquerdoPerto;
        internal TextEdit txtEixoEsquerdoPerto;
        internal TextEdit txtDnpEsquerdoPerto;
        internal TextEdit txtAltEsquerdoPerto;
        internal DXTabItem tabArmacaoDados;
        internal TextEdit txtAroHorizontal;
        internal TextEdit txtAroVertical;
        internal TextEdit txtMaiorDiagonalEd;
        internal TextEdit txtPonte;
        internal ImageEdit armacaoImage;
        internal DXTabItem tabArmacaoDetalhe;
        internal TextEdit txtArmacaoDetalhe;
        internal DXTabItem tabLenteDetalhe;
        internal TextEdit txtLenteDetalhe;
        internal System.Windows.Controls.Button btnOKReceituario;
        internal System.Windows.Controls.Button btnDesmarcarTodos;
        internal GridControl gridReceituario;
        internal GridColumn colReceituarioIde;
        internal GridColumn colOlho;
        internal GridColumn colEsfLonge;
        internal GridColumn colCilLonge;
        internal GridColumn colEixoLonge;
        internal GridColumn colDnpLonge;
        internal GridColumn colAltLonge;
        internal GridColumn colEsfPerto;
        internal GridColumn colCilPerto;
        internal GridColumn colEixoPerto;
        internal GridColumn colDnpPerto;
        internal GridColumn colAltPerto;
        internal TableView tableViewReceituario;
        internal GridColumn colPessoaReceituarioIde;
        internal GridColumn colDataReceituario;
        internal GridColumn colNum;
        internal GridColumn colMedicoNome;
        internal GridColumn colObs;
        internal GridColumn colAdicao;
        internal GridColumn colImprimir;
        internal CheckEditSettings Imprimir;
        internal TextEdit txtObs;
        internal DXTabControl tabAdicionais;
        internal LayoutGroup llgAdicinaisOS;
        internal LayoutGroup lgDinamico5;
        internal LayoutItem llyDinamico5;
        internal TextEdit txtOsIdentificador5;
        internal LayoutGroup lgDinamico6;
        internal LayoutItem llyDinamico6;
        internal TextEdit txtOsIdentificador6;
        internal LayoutGroup lgDinamico7;
        internal LayoutItem llyDinamico7;
        internal TextEdit txtOsIdentificador7;
        internal LayoutGroup lgDinamico8;
        internal LayoutItem llyDinamico8;
        internal TextEdit txtOsIdentificador8;
        internal LayoutGroup lgDinamico9;
        internal LayoutItem llyDinamico9;
        internal TextEdit txtOsIdentificador9;
        internal LayoutGroup lgDinamico10;
        internal LayoutItem llyDinamico10;
        internal TextEdit txtOsIdentificador10;
        internal TextEdit txtIdIfood;
        internal TextEdit txtIdMercos;
        internal TextEdit txtFiliacaoPaiCliente;
        internal TextEdit txtFiliacaoMaeCliente;
        internal CheckEdit chkSolicitaContatoSaida;
        internal ComboBoxEdit cbRaca;
        internal ComboBoxEdit cbGrauInstrucao;
        internal TextEdit txtNomeContador;
        internal TextEdit txtEmailContador;
        internal ComboBoxEdit cbxRegimeTributario;
        internal TextEdit txtPercAproveitamentoCreditoIcms;
        internal HyperlinkEdit hlkSaibaMaisRegime;
        internal ComboBoxEdit cbSituacaoEstadoCivil;
        internal ComboBoxEdit cbRegimeComunhao;
        internal TextEdit txtNumeroDependentes;
        internal TextEdit txtIde;
        internal TextEdit txtDataCadastro;
        internal TextEdit txtCadastradoPor;
        internal TextEdit txtDataAlteracao;
        internal TextEdit txtAlteradoPor;
        internal ComboBoxEdit cbListFilialCydaro;
        internal ComboBoxEdit cbGrupo;
        internal System.Windows.Controls.Button btnOK;
        internal System.Windows.Controls.Button btnAddGrupo;
        internal System.Windows.Controls.Button btnRemoverGrupo;
        internal GridControl gridGrupos;
        internal TableView tableView1;
        internal GridColumn colIde;
        internal GridColumn colGrupo;
        internal TextEdit txtCnhNumero;
        internal TextEdit txtCnhCategoria;
        internal TextEdit txtCnhOrgaoExpeditor;
        internal DateEdit txtCnhEmissao;
        internal DateEdit txtCnhValidade;
        internal TextEdit txtCtpsNumero;
        internal TextEdit txtCtpsUf;
        internal TextEdit txtCtpsSerie;
        internal TextEdit txtPassaporte;
        internal ButtonEdit txtPais;
        internal ButtonInfo searchPais;
        internal ButtonInfo newPais;
        internal LayoutItem lblPais__Nome;
        internal LayoutItem lblInscricaoEstadualPf;
        internal TextEdit txtInscricaoEstadualPf;
        internal LayoutItem lblInscricaoMunicipal;
        internal TextEdit txtInscricaoMunicipal;
        internal LayoutItem llySuframa;
        internal TextEdit txtSuframa;
        internal DXTabItem tabItemHistory;
        internal DXTabControl tabHistory;
        internal DateEdit txtDataINMovimento;
        internal DateEdit txtDataFNMovimento;
        internal ComboBoxEdit cbTipoMovimento;
        internal System.Windows.Controls.Button btnVisualizarMovimento;
        internal GridControl gcMovimento;
        internal TableView tableViewMovimento;
        internal GridSummaryItem summarieGrid;
        internal GridColumn colIdeMovimento;
        internal GridColumn colFilialMovimento;
        internal GridColumn colData;
        internal GridColumn colTipo_OperacaoMovimento;
        internal GridColumn colSequencia;
        internal GridColumn colVendedor;
        internal GridColumn colNFCe;
        internal GridColumn colStatusNFCe;
        internal GridColumn colNFe;
        internal GridColumn colStatusNFe;
        internal GridColumn colTotal_Final;
        internal GridColumn colEfetivado;
        internal GridColumn colDesefetivado;
        internal DateEdit txtDataINMovimentoProduto;
        internal DateEdit txtDataFNMovimentoProduto;
        internal ComboBoxEdit cbTipoMovimentoProduto;
        internal System.Windows.Controls.Button btnVisualizarProdutos;
        internal GridControl gcMovimentoProduto;
        internal TableView tableViewMovimentoProduto;
        internal GridColumn colIdeMovimentoProduto;
        internal GridColumn colFilialMovimentoProduto;
        internal GridColumn colDataProduto;
        internal GridColumn colTipo_OperacaoMovimentoProduto;
        internal GridColumn colSequenciaProduto;
        internal GridColumn colCodigoProduto;
        internal GridColumn colNomeProduto;
        internal GridColumn colQtde;
        internal GridColumn colValor_Unit;
        internal GridColumn colValor_Total;
        internal GridColumn colDesc_Valor;
        internal GridColumn colValor_Final;
        internal ComboBoxEdit cbTipoDataCheque;
        internal DateEdit txtDataINCheque;
        internal DateEdit txtDataFNCheque;
        internal System.Windows.Controls.Button btnVisualizarCheque;
        internal GridControl gcCheque;
        internal TableView tableViewCheque;
        internal GridColumn colIdeCheque;
        internal GridColumn colFilialCheque;
        internal GridColumn colDataCheque;
        internal GridColumn colEmissaoCheque;
        internal GridColumn colCheque_Numero;
        internal GridColumn colSequenciaCheque;
        internal GridColumn colValorCheque;
        internal GridColumn colQuitacaoCheque;
        internal GridColumn colValorQuitadoCheque;
        internal GridColumn colDiasToVencerCheque;
        internal GridColumn colSituacaoCheque;
        internal ComboBoxEdit cbTipoDataCartao;
        internal DateEdit txtDataINCartao;
        internal DateEdit txtDataFNCartao;
        internal System.Windows.Controls.Button btnVisualizarCartao;
        internal GridControl gcCartao;
        internal TableView tableViewCartao;
        internal GridColumn colIdeCartao;
        internal GridColumn colFilialCartao;
        internal GridColumn colDataCartao;
        internal GridColumn colEmissaoCartao;
        internal GridColumn colCartao_Numero;
        internal GridColumn colSequenciaCartao;
        internal GridColumn colValorCartao;
        internal GridColumn colQuitacaoCartao;
        internal GridColumn colValorQuitadoCartao;
        internal GridColumn colDiasToVencerCartao;
        internal GridColumn colSituacaoCartao;
        internal DXTabItem tabHistoricoParcelamento;
        internal ComboBoxEdit cbTipoDataParcelado;
        internal DateEdit txtDataINParcelamento;
        internal DateEdit txtDataFNParcelamento;
        internal ComboBoxEdit cbSituacao;
        internal System.Windows.Controls.Button btnVisualizarParcelamento;
        internal System.Windows.Controls.Label lblLegendasNF;
        internal GridControl gcParcelamento;
        internal TableView tableViewParcelamento;
        internal GridColumn colIdeParcelamento;
        internal GridColumn colFilialParcelamento;
        internal GridColumn colDataParcelamento;
        internal GridColumn colStatus;
        internal GridColumn colEmissaoParcelamento;
        internal GridColumn colParcelamento_Tipo;
        internal GridColumn colSequenciaParcelamento;
        internal GridColumn colValorParcelamento;
        internal GridColumn colQuitacaoParcelamento;
        internal GridColumn colValorQuitadoParcelamento;
        internal GridColumn colDiasToVencer;
        internal GridColumn colSituacaoParcelamento;
        internal ComboBoxEdit cbTipoDataPix;
        internal DateEdit txtDataINPix;
        internal DateEdit txtDataFNPix;
        internal System.Windows.Controls.Button btnVisualizarPix;
        internal GridControl gcPix;
        internal TableView tableViewPix;
        internal GridColumn colIdePix;
        internal GridColumn colFilialPix;
        internal GridColumn colDataPix;
        internal GridColumn colEmissaoPix;
        internal GridColumn colPixNumero;
        internal GridColumn colSequenciaPix;
        internal GridColumn colValorPix;
        internal GridColumn colQuitacaoPix;
        internal GridColumn colValorQuitadoPix;
        internal GridColumn colDiasToVencerPix;
        internal GridColumn colSituacaoPix;
        internal DateEdit txtDataIN;
        internal DateEdit txtDataFN;
        internal System.Windows.Controls.Button btnVisualizarCredito;
        internal GridControl gcCredito;
        internal TableView tableViewCredito;
        internal GridColumn colIdeCredito;
        internal GridColumn colFilialCredito;
        internal GridColumn colDataCredito;
        internal GridColumn colDataCompetencia;
        internal GridColumn colDescricaoCredito;
        internal GridColumn colValorCredito;
        internal LayoutItem lblTipo_Contato;
        internal ComboBoxEdit cbTipo_Contato;
        internal TextEdit txtContatoNome;
        internal ComboBoxEdit cbTipoParentesco;
        internal TextEdit txtContatoTelefone;
        internal DateEdit txtNascimentoDependente;
        internal ComboBoxEdit cbeContatoTipoFisicaOuJuridica;
        internal LayoutItem lblContatoInscricaoEstadual;
        internal TextEdit txtContatoInscricaoEstadual;
        internal LayoutItem lblContatoCnpj;
        internal ButtonEdit txtContatoCnpj;
        internal TextEdit txtContatoEmail;
        internal System.Windows.Controls.Button btnContatosOK;
        internal GridControl gridContatos;
        internal TableView tableContatos;
        internal LayoutControl tabItemFinanceiro;
        internal SpinEdit txtDiaBase;
        internal ButtonEdit txtSalario;
        internal TextEdit txtLimiteCredito;
        internal System.Windows.Controls.Button btnLoadLimiteCredito;
        internal System.Windows.Controls.Label lblLimiteTotal;
        internal System.Windows.Controls.Label lblLimiteUsado;
        internal System.Windows.Controls.Label lblLimiteDisponivel;
        internal LayoutItem lblSituacaoSpc;
        internal ComboBoxEdit cbSituacaoSpc;
        internal TextEdit txtCodigoConsulta;
        internal DateEdit txtDataConsultaSpc;
        internal DateEdit txtDataValidadeConsultaSpc;
        internal ComboBoxEdit cbxTabela;
        internal ButtonEdit txtVendedor;
        internal ButtonInfo searchVendedor;
        internal LayoutItem lblVendedor__Nome;
        internal TextEdit txtDesc_Percentual;
        internal TextEdit txtAcrescimoPercentual;
        internal TextEdit txtComissaoCliente;
        internal PessoaComponent txtClienteComissionadoPadrao;
        internal PasswordBoxEdit txtSenhaVenda;
        internal ComboBoxEdit cbFormasPagamento;
        internal TextEdit txtProfissao;
        internal TextEdit txtEmpresaTrabalho;
        internal TextEdit txtCargo;
        internal ButtonEdit txtFuncaoCodigo;
        internal ButtonInfo searchFuncao;
        internal ButtonInfo newCodigoFuncao;
        internal LayoutItem lblNomeFuncao;
        internal DateEdit txtAdmissao;
        internal TextEdit txtObsFinanceiro;
        internal LayoutGroup grbVeiculo;
        internal ButtonEdit txtVeiculo;
        internal ButtonInfo searchVeiculo;
        internal ButtonInfo newVeiculo;
        internal LayoutItem lblVeiculo__Nome;
        internal ComboBoxEdit cbPorConta;
        internal LayoutGroup llyFreteValorPercentual;
        internal TextEdit txtFreteValor;
        internal TextEdit txtFretePercentual;
        internal DXTabItem tabFotos;
        internal ImageEdit imgCliente;

        /// <summary>
        /// Builds every control of the customer window in code and attaches its handlers. Each call
        /// makes new instances and adds handlers again, so it must run once per window. A second
        /// call would leave the window's own Closed, Closing, KeyUp and Loaded events with
        /// duplicate subscriptions, and each handler would then run twice. Controls are only
        /// created and wired here; nothing is added to a layout or visual tree, so placement has to
        /// happen somewhere else.
        /// </summary>
        private void InitializeLayout()
        {
            // Window-level events are hooked before any control exists. Loaded and KeyUp therefore
            // already point at their handlers when the rest of the controls are filled in.
            Closed += win_Closed;
            Closing += ThemedWindow_Closing;
            KeyUp += ThemedWindow_KeyUp;
            Loaded += ThemedWindow_Loaded;

            barManager = new BarManager();
            bStatus = new BarStaticItem();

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

            // The code field is a SpinEdit, so its value is numeric. Its lookup runs on LostFocus,
            // not on every keystroke. The extra button is added to the editor's Buttons collection
            // after its Click handler is attached.
            txtCodigo = new SpinEdit();
            txtCodigo.LostFocus += txtCodigo_LostFocus;
            newCodigo = new ButtonInfo();
            newCodigo.Click += newCodigo_Click;
            txtCodigo.Buttons.Add(newCodigo);

            txtNome = new TextEdit();
            cbTipo = new ComboBoxEdit();

            // SelectionChanging is raised before the tab switches, unlike SelectionChanged. The
            // handler can see which tab is about to open and can stop the switch.
            tabMovimentar = new DXTabControl();
            tabMovimentar.SelectionChanging += tabMovimentar_SelectionChanging;

            txtFantasia = new TextEdit();
            txtEndereco = new TextEdit();
            txtNum = new TextEdit();
            txtComplemento = new TextEdit();

            // The neighbourhood combo carries its own button for inserting a delivery area. The
            // button exists only in cbBairro.Buttons and is reached through the field that holds
            // it.
            cbBairro = new ComboBoxEdit();
            btnInsertAreaEntrega = new ButtonInfo();
            btnInsertAreaEntrega.Click += btnInsertAreaEntrega_Click;
            cbBairro.Buttons.Add(btnInsertAreaEntrega);

            txtReferencia = new TextEdit();

            // PreviewKeyDown is wired to a handler named for key up. It is raised when the key
            // goes down, during tunnelling, before the editor itself handles the key. LostFocus on
            // the same editor gives a second point where the city can be resolved. Keep both in
            // mind when changing either handler.
            txtCidade = new ButtonEdit();
            txtCidade.PreviewKeyDown += txtCidadeCliente_PreviewKeyUp;
            txtCidade.LostFocus += txtCidadeCliente_LostFocus;
            searchCidadeCliente = new ButtonInfo();
            searchCidadeCliente.Click += searchCidadeCliente_Click;
            txtCidade.Buttons.Add(searchCidadeCliente);

            // Only the state field reacts to losing focus. The two IBGE code fields get no
            // handlers here, so they change only when other code sets them.
            txtUF = new TextEdit();
            txtUF.LostFocus += txtUF_LostFocus;
            txtCodCidadeIbge = new TextEdit();
            txtCodUfIbge = new TextEdit();

            txtCep = new ButtonEdit();
            searchCep = new ButtonInfo();
            searchCep.Click += SearchCep_Click;
            txtCep.Buttons.Add(searchCep);

            // Changing between individual and company runs cbFisica_SelectedIndexChanged. The
            // CNPJ, state registration and RG layout items created below are kept in fields so
            // that handler can reach them.
            cbeFisicaJuridica = new ComboBoxEdit();
            cbeFisicaJuridica.SelectedIndexChanged += cbFisica_SelectedIndexChanged;

            lblCNPJ = new LayoutItem();
            // The CNPJ editor checks its value on LostFocus. It also offers a separate button for
            // a lookup with the Receita, so leaving the field and pressing the button are two
            // separate entry points.
            txtCNPJ = new ButtonEdit();
            txtCNPJ.LostFocus += txtCNPJ_LostFocus;
            btnSearchInfoReceita = new ButtonInfo();
            btnSearchInfoReceita.Click += BtnSearchInfoReceita_Click;
            txtCNPJ.Buttons.Add(btnSearchInfoReceita);

            lblTipo_IE = new LayoutItem();
            cbTipo_IE = new ComboBoxEdit();
            cbTipo_IE.SelectedIndexChanged += cbTipo_IE_SelectedIndexChanged;

            lblRG = new LayoutItem();
            // txtInscricao sits next to lblRG and holds the Sefaz lookup button. The same editor
            // is reached through the layout item that cbFisica and cbTipo_IE handlers may relabel.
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

            // Each phone editor gets a WhatsApp button held only in a local variable. After this
            // method returns, the button can only be reached through the editor's Buttons
            // collection, which holds no named field for it.
            txtFone1 = new ButtonEdit();
            ButtonInfo btnFone1Whatsapp = new ButtonInfo();
            btnFone1Whatsapp.Click += txtFone1OpenWhatsappChat;
            txtFone1.Buttons.Add(btnFone1Whatsapp);

            // Second phone field: same pattern as txtFone1, with its own handler.
            txtFone2 = new ButtonEdit();
            ButtonInfo btnFone2Whatsapp = new ButtonInfo();
            btnFone2Whatsapp.Click += txtFone2OpenWhatsappChat;
            txtFone2.Buttons.Add(btnFone2Whatsapp);

            // The fax field also opens a WhatsApp chat. Its handler is separate from the two phone
            // handlers.
            txtFax = new ButtonEdit();
            ButtonInfo btnFaxWhatsapp = new ButtonInfo();
            btnFaxWhatsapp.Click += txtFaxOpenWhatsappChat;
            txtFax.Buttons.Add(btnFaxWhatsapp);

            txtEmail = new TextEdit();
            txtEmailNFe = new TextEdit();
            txtContato = new TextEdit();
            txtNascimento = new DateEdit();

            // Four sets of group, layout item and text edit hold the first customisable identifier
            // fields. Fields 5 to 10 use the same layout in the additional tab further down. Only
            // the first set shares hiperLinkPersonalizar.
            lgDinamico = new LayoutGroup();
            llyDinamico = new LayoutItem();
            txtOsIdentificador1 = new TextEdit();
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

            // The address grid listens for keys on the GridControl but for double clicks on its
            // TableView. Both routes must be kept when the grid or its view is replaced.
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

            btnInserirEndereco = new System.Windows.Controls.Button();
            btnInserirEndereco.Click += BtnInserirEndereco_Click;

            // Prescription tab. The date, delivery date, number, dependant and doctor fields are
            // plain editors with no handlers here. Their values are read elsewhere when the
            // prescription is confirmed through btnOKReceituario.
            tabReceituario = new DXTabItem();
            txtData = new DateEdit();
            txtDataEntrega = new DateEdit();
            txtNumReceituario = new TextEdit();
            grpDependente = new LayoutGroup();
            cbDependenteTipo = new ComboBoxEdit();
            txtDependenteNome = new TextEdit();
            txtMedicoNome = new TextEdit();
            txtObsReceituario = new TextEdit();
            tabLente = new DXTabControl();
            tabOlhoEsquerdo = new DXTabItem();

            // On the right eye, only sphere, cylinder and addition for distance recalculate on
            // LostFocus. Axis, DNP and height for distance, and every near field, have no handler.
            // Typing into a near field triggers no recalculation, and atualizarCamposDireito may
            // overwrite it the next time one of the three distance fields loses focus.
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

            // The left eye uses the same three trigger fields as the right eye but calls
            // atualizarCamposEsquerdo. A trigger field added to one eye has to be added to the
            // other by hand.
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

            // The frame measurement fields and the frame image carry no handlers. They change only
            // through user input or code that sets them.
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

            // Confirming a prescription and clearing every print mark are two separate buttons.
            // The print mark shown in colImprimir uses the CheckEditSettings created below.
            btnOKReceituario = new System.Windows.Controls.Button();
            btnOKReceituario.Click += btnOKReceituario_Click;
            btnDesmarcarTodos = new System.Windows.Controls.Button();
            btnDesmarcarTodos.Click += btnDesmarcarTodos_Click;

            // The prescription grid uses PreviewKeyDown on the GridControl, so it sees keys before
            // the focused cell editor. Double clicks come from its TableView.
            gridReceituario = new GridControl();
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
            tableViewReceituario.RowDoubleClick += tableViewReceituario_RowDoubleClick;
            colPessoaReceituarioIde = new GridColumn();
            colDataReceituario = new GridColumn();
            colNum = new GridColumn();
            colMedicoNome = new GridColumn();
            colObs = new GridColumn();
            colAdicao = new GridColumn();
            // colImprimir and the Imprimir CheckEditSettings are created apart. Linking the
            // settings to the column happens outside this method.
            colImprimir = new GridColumn();
            Imprimir = new CheckEditSettings();

            txtObs = new TextEdit();

            // Second set of customisable identifiers, numbered 5 to 10. None of them has a
            // handler, same as 1 to 4.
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
            hlkSaibaMaisRegime = new HyperlinkEdit();
            cbSituacaoEstadoCivil = new ComboBoxEdit();
            cbRegimeComunhao = new ComboBoxEdit();
            txtNumeroDependentes = new TextEdit();

            // Audit fields for id, creation and last change are plain TextEdits, including the
            // dates. Their text is whatever other code writes into them.
            txtIde = new TextEdit();
            txtDataCadastro = new TextEdit();
            txtCadastradoPor = new TextEdit();
            txtDataAlteracao = new TextEdit();
            txtAlteradoPor = new TextEdit();

            cbListFilialCydaro = new ComboBoxEdit();
            cbGrupo = new ComboBoxEdit();

            // The confirm, add and remove buttons share the groups area. btnAddGrupo goes to
            // btnAdd_Click, a handler name without "Grupo", so search for that name when tracing
            // it.
            btnOK = new System.Windows.Controls.Button();
            btnOK.Click += btnOK_Click;
            btnAddGrupo = new System.Windows.Controls.Button();
            btnAddGrupo.Click += btnAdd_Click;
            btnRemoverGrupo = new System.Windows.Controls.Button();
            btnRemoverGrupo.Click += btnRemoverGrupo_Click;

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

            // The country field works like the city field: a lookup on PreviewKeyDown and
            // LostFocus, plus search and new buttons. The buttons show in the order they are
            // added, search first, then new.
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

            lblInscricaoEstadualPf = new LayoutItem();
            txtInscricaoEstadualPf = new TextEdit();
            lblInscricaoMunicipal = new LayoutItem();
            txtInscricaoMunicipal = new TextEdit();
            llySuframa = new LayoutItem();
            txtSuframa = new TextEdit();

            // History tab. Each history type below has its own date range, its own view button and
            // its own grid. None of them loads data from here.
            tabItemHistory = new DXTabItem();
            tabHistory = new DXTabControl();

            txtDataINMovimento = new DateEdit();
            txtDataFNMovimento = new DateEdit();
            cbTipoMovimento = new ComboBoxEdit();
            btnVisualizarMovimento = new System.Windows.Controls.Button();
            btnVisualizarMovimento.Click += btnVisualizarMovimento_Click;
            // The movement grid gets custom display text, keyboard handling and double click. The
            // double click is on its TableView, not on the grid.
            gcMovimento = new GridControl();
            gcMovimento.CustomColumnDisplayText += gridControlMovimento_CustomColumnDisplayText;
            gcMovimento.KeyUp += gcMovimento_KeyUp;
            tableViewMovimento = new TableView();
            tableViewMovimento.RowDoubleClick += tableViewMovimento_RowDoubleClick;
            // summarieGrid is created on its own. It is attached to a grid's summary collection
            // somewhere other than here.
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
            // The products button is wired to a handler with a different name,
            // btnVisualizarMovimentoProduto_Click.
            btnVisualizarProdutos.Click += btnVisualizarMovimentoProduto_Click;
            // Only the product grid watches AsyncOperationStarted and AsyncOperationCompleted.
            // Those events go with asynchronous grid work such as loading or sorting, so any
            // progress state set on start has to be cleared on completion.
            gcMovimentoProduto = new GridControl();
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

            cbTipoDataCheque = new ComboBoxEdit();
            txtDataINCheque = new DateEdit();
            txtDataFNCheque = new DateEdit();
            btnVisualizarCheque = new System.Windows.Controls.Button();
            btnVisualizarCheque.Click += btnVisualizarCheque_Click;
            // Cheque, card and instalment grids each replace cell text through their own
            // CustomColumnDisplayText handler. The Pix and credit grids below have none and show
            // raw values.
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

            // Instalments add a status filter and a legend label to the date type and date range
            // used by cheques and cards.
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
            // Pix history has the same columns as cheque and card history. Its grid has no display
            // text handler.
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

            // Store credit uses the unsuffixed txtDataIN and txtDataFN for its date range. These
            // are separate controls from the movement range fields.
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

            lblTipo_Contato = new LayoutItem();
            cbTipo_Contato = new ComboBoxEdit();
            txtContatoNome = new TextEdit();
            cbTipoParentesco = new ComboBoxEdit();
            txtContatoTelefone = new TextEdit();
            txtNascimentoDependente = new DateEdit();
            // Changing a contact between individual and company runs its own handler. The contact
            // state registration and CNPJ layout items are kept in fields so that handler can
            // reach them.
            cbeContatoTipoFisicaOuJuridica = new ComboBoxEdit();
            cbeContatoTipoFisicaOuJuridica.SelectedIndexChanged += cbeContatoTipoFisicaOuJuridica_SelectedIndexChanged;
            lblContatoInscricaoEstadual = new LayoutItem();
            txtContatoInscricaoEstadual = new TextEdit();
            lblContatoCnpj = new LayoutItem();
            txtContatoCnpj = new ButtonEdit();
            txtContatoEmail = new TextEdit();
            btnContatosOK = new System.Windows.Controls.Button();
            btnContatosOK.Click += btnContatosOK_Click;
            // Like the prescription grid, the contact grid takes keys on PreviewKeyDown and double
            // clicks on its view.
            gridContatos = new GridControl();
            gridContatos.PreviewKeyDown += gridContatos_PreviewKeyDown;
            tableContatos = new TableView();
            tableContatos.RowDoubleClick += tableContatos_RowDoubleClick;

            // tabItemFinanceiro is a LayoutControl, not a DXTabItem like the other tab fields.
            // Treat it as a container, not a tab item.
            tabItemFinanceiro = new LayoutControl();
            txtDiaBase = new SpinEdit();
            // The salary editor holds the credit limit calculation button. The button lives only
            // in a local variable, so it can only be reached through txtSalario.Buttons.
            txtSalario = new ButtonEdit();
            ButtonInfo btnCalcLimiteCredito = new ButtonInfo();
            btnCalcLimiteCredito.Click += btnCalcLimiteCredito_Click;
            txtSalario.Buttons.Add(btnCalcLimiteCredito);
            // The credit limit reacts on KeyUp, so its handler runs on every released key while
            // typing, not once when editing ends.
            txtLimiteCredito = new TextEdit();
            txtLimiteCredito.KeyUp += txtLimiteCredito_KeyUp;
            btnLoadLimiteCredito = new System.Windows.Controls.Button();
            btnLoadLimiteCredito.Click += btnLoadLimiteCredito_Click;
            lblLimiteTotal = new System.Windows.Controls.Label();
            lblLimiteUsado = new System.Windows.Controls.Label();
            lblLimiteDisponivel = new System.Windows.Controls.Label();

            // Both SPC date editors get an extra button added after the editor's own buttons. Each
            // button's handler is named after its field.
            lblSituacaoSpc = new LayoutItem();
            cbSituacaoSpc = new ComboBoxEdit();
            txtCodigoConsulta = new TextEdit();
            txtDataConsultaSpc = new DateEdit();
            ButtonInfo btnDataConsultaSpc = new ButtonInfo();
            btnDataConsultaSpc.Click += btnDataConsultaSpc_Click;
            txtDataConsultaSpc.Buttons.Add(btnDataConsultaSpc);
            txtDataValidadeConsultaSpc = new DateEdit();
            ButtonInfo btnDataValidadeConsultaSpc = new ButtonInfo();
            btnDataValidadeConsultaSpc.Click += btnDataValidadeConsultaSpc_Click;
            txtDataValidadeConsultaSpc.Buttons.Add(btnDataValidadeConsultaSpc);

            cbxTabela = new ComboBoxEdit();
            // The seller field looks up on LostFocus and on PreviewKeyDown and has a search
            // button. It has no button for creating a new seller, unlike country, job role and
            // vehicle.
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
            // PessoaComponent is a control of this application, created like the rest. It gets no
            // handler here.
            txtClienteComissionadoPadrao = new PessoaComponent();
            txtSenhaVenda = new PasswordBoxEdit();
            cbFormasPagamento = new ComboBoxEdit();
            txtProfissao = new TextEdit();
            txtEmpresaTrabalho = new TextEdit();
            txtCargo = new TextEdit();

            // The job role field resolves the code on LostFocus and PreviewKeyDown and offers
            // search and new buttons. The handler names differ from the field name:
            // txtCodigoFuncao_LostFocus and txtFuncao__Codigo_PreviewKeyDown.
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

            // The vehicle field follows the country pattern: lookup on LostFocus and
            // PreviewKeyDown, plus search and new buttons.
            grbVeiculo = new LayoutGroup();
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

            // Changing who pays freight runs CbPorConta_SelectedIndexChanged. The group holding
            // freight value and freight percentage is kept in llyFreteValorPercentual so that
            // handler can reach it.
            cbPorConta = new ComboBoxEdit();
            cbPorConta.SelectedIndexChanged += CbPorConta_SelectedIndexChanged;
            llyFreteValorPercentual = new LayoutGroup();
            txtFreteValor = new TextEdit();
            txtFretePercentual = new TextEdit();

            tabFotos = new DXTabItem();
            // The customer photo is wired to imgProduto_EditValueChanging. EditValueChanging is
            // raised before the new image is applied, so that handler can inspect or refuse it.
            imgCliente = new ImageEdit();
            imgCliente.EditValueChanging += imgProduto_EditValueChanging;
        }
    }
}
