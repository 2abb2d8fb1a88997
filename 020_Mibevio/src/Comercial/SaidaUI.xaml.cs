namespace MibeVio.Comercial
{
	public partial class SaidaUI : DevExpress.Xpf.Core.ThemedWindow, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// These three messages are shown when an operation, a customer or a salesperson is
		/// missing. Being const, the text is fixed at compile time, so editing it changes every
		/// place that uses the constant.
		/// </summary>
		private const string EXCEPTION_OPERACAO_NAO_ENCONTRADA = "Selecione uma operação";

		private const string EXCEPTION_CLIENTE_NAO_ENCONTRADO = "É obrigatório informar o cliente do movimento!";

		private const string EXCEPTION_VENDEDOR_NAO_ENCONTRADO = "É obrigatório informar o vendedor!";

		/// <summary>
		/// Public and mutable, so code outside this window can swap the bound Movimento. Anything
		/// cached from the previous object would then be stale.
		/// </summary>
		public Entity.Movimento selObject;

		/// <summary>
		/// Null until assigned, so code reading the price lists must allow for a window that has
		/// not loaded them yet.
		/// </summary>
		private System.Collections.Generic.List<Entity.TabelaPreco> selTabelaPreco;

		private Entity.Produto selProduto;

		private Entity.ProdutoComposicao selComposicao;

		/// <summary>
		/// Both flags default to false, so a new window starts with neither mode active until
		/// something sets them.
		/// </summary>
		private bool flagFatorConversao;

		private bool flagVendaPorDimensao;

		/// <summary>
		/// The OS type and situation lists start null. Reads before they are filled need a null
		/// check.
		/// </summary>
		private System.Collections.Generic.List<Entity.OS_Tipo> tiposOS;

		private System.Collections.Generic.List<Entity.OS_Situacao> situacaoOS;

		private MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser pass;

		/// <summary>
		/// An enum field defaults to its zero-valued member until it is assigned.
		/// </summary>
		private Entity.Enumerators.TipoBuscaProduto tipoProduto;

		/// <summary>
		/// Static, so one value is shared by every SaidaUI window open in the process and outlives
		/// any single window; a second window reads what the first left here. It starts as
		/// Guid.Empty until something assigns it.
		/// </summary>
		private static System.Guid clienteHistorico;

		/// <summary>
		/// Static like clienteHistorico, so it is shared across all windows and kept after a window
		/// closes. It is null until first assigned, so readers must handle null.
		/// </summary>
		private static string idEquipamento;

		/// <summary>
		/// This and the other internal element fields are assigned through
		/// IComponentConnector.Connect when the markup is connected. They are null before that, so
		/// they cannot be used in the constructor ahead of the connect step.
		/// </summary>
		internal MibeVio.Comercial.SaidaUI SaidaUi;

		internal DevExpress.Xpf.Bars.BarButtonItem biOsProdutos;

		internal DevExpress.Xpf.Bars.BarButtonItem biOsServicos;

		internal DevExpress.Xpf.Bars.BarButtonItem biOsProdutosServicos;

		internal DevExpress.Xpf.Bars.BarButtonItem biEfetivaEstoqueItem;

		internal DevExpress.Xpf.Bars.BarButtonItem biFecharOS;

		internal DevExpress.Xpf.Bars.BarButtonItem biReabrirOS;

		internal DevExpress.Xpf.Bars.BarButtonItem biGerarNF_OS;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirNF_OS;

		internal DevExpress.Xpf.Bars.BarButtonItem biImprimirTicketOS;

		internal DevExpress.Xpf.Bars.BarButtonItem biEstornaEstoqueItem;

		internal DevExpress.Xpf.Bars.BarButtonItem biGravar;

		internal DevExpress.Xpf.Bars.BarButtonItem biFinanceiro;

		internal DevExpress.Xpf.Bars.BarButtonItem biLiberar;

		internal DevExpress.Xpf.Bars.BarButtonItem biCancelarLiberar;

		internal DevExpress.Xpf.Bars.BarButtonItem biNovo;

		internal DevExpress.Xpf.Bars.BarButtonItem biDesconto;

		internal DevExpress.Xpf.Bars.BarButtonItem biFrete;

		internal DevExpress.Xpf.Bars.BarButtonItem biTrocaSimplificada;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintNFe2;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintNFCe2;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintTicket;

		internal DevExpress.Xpf.Bars.BarButtonItem biEmailTicket;

		internal DevExpress.Xpf.Bars.BarButtonItem biTef;

		internal DevExpress.Xpf.Bars.BarButtonItem biPreVisualizar;

		internal DevExpress.Xpf.Bars.BarButtonItem biEnviarNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEmailNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biCancelarNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biExportarNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biInutilizarNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biCartaCorrecaoNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biRomaneio;

		internal DevExpress.Xpf.Bars.BarButtonItem biEntregaProgramada;

		internal DevExpress.Xpf.Bars.BarButtonItem biEfetivaEstoqueParaEntrega;

		internal DevExpress.Xpf.Bars.BarButtonItem biEstornaEstoqueParaEntrega;

		internal DevExpress.Xpf.Bars.BarButtonItem biGerarMovimentoTotal;

		internal DevExpress.Xpf.Bars.BarButtonItem biGerarMovimentoItensSelecionados;

		internal DevExpress.Xpf.Bars.BarButtonItem biDesmembrarItem;

		internal DevExpress.Xpf.Bars.BarButtonItem biVerTodosMovimentosRelacionados;

		internal DevExpress.Xpf.Bars.BarButtonItem biVerMovimentosRelacionadosItensSelecionados;

		internal DevExpress.Xpf.Bars.BarButtonItem biVerMovimentoPai;

		internal DevExpress.Xpf.Bars.BarButtonItem biTodosItens;

		internal DevExpress.Xpf.Bars.BarButtonItem biItensEfetivados;

		internal DevExpress.Xpf.Bars.BarButtonItem biItensNaoEfetivados;

		internal DevExpress.Xpf.Bars.BarButtonItem biItensGeradoMovimento;

		internal DevExpress.Xpf.Bars.BarButtonItem biItensNaoGeradoMovimento;

		internal DevExpress.Xpf.Bars.BarButtonItem biEtiqueta;

		internal DevExpress.Xpf.Bars.BarButtonItem biEtiquetaNfse;

		internal DevExpress.Xpf.Bars.BarButtonItem biEfetivar;

		internal DevExpress.Xpf.Bars.BarButtonItem biAtivarContingenciaNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biDesativarContingenciaNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEditarProduto;

		internal DevExpress.Xpf.Bars.BarButtonItem biEncomenda;

		internal DevExpress.Xpf.Bars.BarButtonItem biMonitorDelivery;

		internal DevExpress.Xpf.Bars.BarButtonItem biMenuAdministrativoTef;

		internal DevExpress.Xpf.Bars.BarButtonItem biAjusteCfopCstItem;

		internal DevExpress.Xpf.Bars.BarStaticItem biRomaneioNumero;

		internal DevExpress.Xpf.Bars.BarStaticItem biRomaneioVeiculo;

		internal DevExpress.Xpf.Bars.BarStaticItem biRomaneioCapacidadeKg;

		internal DevExpress.Xpf.Bars.BarStaticItem biRomaneioSituacao;

		internal DevExpress.Xpf.Bars.BarStaticItem biRomaneioQtdeMov;

		internal DevExpress.Xpf.Bars.BarStaticItem biSerieNFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biNumeroNFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biIde;

		internal DevExpress.Xpf.Bars.BarStaticItem biMicro;

		internal DevExpress.Xpf.Bars.BarStaticItem biMac;

		internal DevExpress.Xpf.Bars.BarStaticItem biOS_Tipo;

		internal DevExpress.Xpf.Bars.BarStaticItem biOS_Situacao;

		internal DevExpress.Xpf.Bars.BarStaticItem biOS_Prioridade;

		internal DevExpress.Xpf.Bars.BarStaticItem biOS_Ident_Eqpto;

		internal DevExpress.Xpf.Bars.BarStaticItem biStatusNFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biChaveNFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biProtocoloNFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEnviarNFCe;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintNFCe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEmailNFCe;

		internal DevExpress.Xpf.Bars.BarButtonItem biCancelarNFCe;

		internal DevExpress.Xpf.Bars.BarButtonItem biExportarNFCe;

		internal DevExpress.Xpf.Bars.BarButtonItem biInutilizarNFCe;

		internal DevExpress.Xpf.Bars.BarStaticItem biSerieNFCe;

		internal DevExpress.Xpf.Bars.BarStaticItem biNumeroNFCe;

		internal DevExpress.Xpf.Bars.BarStaticItem biStatusNFCe;

		internal DevExpress.Xpf.Bars.BarStaticItem biChaveNFCe;

		internal DevExpress.Xpf.Bars.BarStaticItem biProtocoloNFCe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEnviarCFeSat;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintCFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintCFe2;

		internal DevExpress.Xpf.Bars.BarButtonItem biEmailCFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biCancelarCFeSat;

		internal DevExpress.Xpf.Bars.BarButtonItem biExportarCFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biSerieCFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biNumeroCFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biNumeroCFeCancelamento;

		internal DevExpress.Xpf.Bars.BarStaticItem biStatusCFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biChaveCFe;

		internal DevExpress.Xpf.Bars.BarStaticItem biChaveCancelamentoCFe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEnviarNFSe;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintNFSe;

		internal DevExpress.Xpf.Bars.BarButtonItem biPrintNfse2;

		internal DevExpress.Xpf.Bars.BarButtonItem biEmailNFSe;

		internal DevExpress.Xpf.Bars.BarButtonItem biCancelarNFSe;

		internal DevExpress.Xpf.Bars.BarButtonItem biExportarNFSe;

		internal DevExpress.Xpf.Bars.BarButtonItem biEtiquetaCarne;

		internal DevExpress.Xpf.Bars.BarStaticItem biNumeroNFSe;

		internal DevExpress.Xpf.Bars.BarStaticItem biStatusNFSe;

		internal DevExpress.Xpf.Bars.BarButtonItem biApagar;

		internal DevExpress.Xpf.Bars.BarButtonItem biDesefetivar;

		internal DevExpress.Xpf.Bars.BarButtonItem biSituacao;

		internal DevExpress.Xpf.Bars.BarButtonItem biInfoNota;

		internal DevExpress.Xpf.Bars.BarButtonItem biTrocarOperacao;

		internal DevExpress.Xpf.Bars.BarButtonItem biTransformarOrcamentoVenda;

		internal DevExpress.Xpf.Bars.BarButtonItem biTransformarReservaVenda;

		internal DevExpress.Xpf.Bars.BarButtonItem biVerificarTotais;

		internal DevExpress.Xpf.Bars.BarButtonItem biInformarDespesas;

		internal DevExpress.Xpf.Bars.BarButtonItem biLiberarEssaVenda;

		internal DevExpress.Xpf.Bars.BarButtonItem biImprimirBoletos;

		internal DevExpress.Xpf.Bars.BarButtonItem biDataAcertoEmprestimo;

		internal DevExpress.Xpf.Bars.BarButtonItem biReceituario;

		internal DevExpress.Xpf.Bars.BarButtonItem biAutorizadosDownloadXml;

		internal DevExpress.Xpf.Bars.BarButtonItem biSelecionarContato;

		internal DevExpress.Xpf.Bars.BarButtonItem biFotoMovimento;

		internal DevExpress.Xpf.Bars.BarButtonItem biLimparPagamentoLancado;

		internal DevExpress.Xpf.Bars.BarLinkContainerItem linkOutrasOp;

		internal DevExpress.Xpf.Bars.BarSubItem biOutrasOp;

		internal DevExpress.Xpf.Bars.BarLinkContainerItem linkTransporteExibicao;

		internal DevExpress.Xpf.Bars.BarSubItem biTransporteExibir;

		internal DevExpress.Xpf.Bars.BarButtonItem biConfigurar;

		internal DevExpress.Xpf.Bars.BarButtonItem biAjuda;

		internal DevExpress.Xpf.Bars.BarButtonItem biAnalise;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirProduto;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirObsProduto;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirClasseImposto;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirCliente;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirTransferencia;

		internal DevExpress.Xpf.Bars.BarButtonItem biCalcPromocao;

		internal DevExpress.Xpf.Bars.BarButtonItem biCalcImposto;

		internal DevExpress.Xpf.Bars.BarButtonItem biImportProdutosOutroMovimento;

		internal DevExpress.Xpf.Bars.BarButtonItem biAbrirUltimoMovimentoImportado;

		internal DevExpress.Xpf.Bars.BarLinkContainerItem linkImportarMovimento;

		internal DevExpress.Xpf.Bars.BarSubItem biImportarMovimento;

		internal DevExpress.Xpf.Bars.BarButtonItem biImportProdutosXML;

		internal DevExpress.Xpf.Bars.BarButtonItem biClonarMovimento;

		internal DevExpress.Xpf.Bars.BarStaticItem bStatus;

		internal DevExpress.Xpf.Bars.BarButtonItem biHistCliente;

		internal DevExpress.Xpf.Bars.BarButtonItem biHistEqpto;

		internal DevExpress.Xpf.Bars.BarButtonItem biObs;

		internal DevExpress.Xpf.Bars.BarButtonItem biDocumentoReferenciado;

		internal DevExpress.Xpf.Bars.BarLinkContainerItem linkOutrasOpImpressaoEmail;

		internal DevExpress.Xpf.Bars.BarSubItem biOutrasOpImpressaoEmail;

		internal DevExpress.Xpf.Bars.BarSubItem biGerarDfe;

		internal DevExpress.Xpf.Bars.BarLinkContainerItem linkGerarDfe;

		internal DevExpress.Xpf.Bars.BarButtonItem biGerarProdutos;

		internal DevExpress.Xpf.Bars.BarButtonItem biGerarServicos;

		internal DevExpress.Xpf.Ribbon.RibbonStatusBarControl statusBar;

		internal DevExpress.Xpf.Ribbon.RibbonControl RibbonControl;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup grpSave;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup grpNovo;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup grpNFe;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup grpOutros;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup rpgDadosNFe;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup rpgDadosNFCe;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup rpgDadosCFe;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup rpgDadosNFSe;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup grpTransporte;

		internal DevExpress.Xpf.Bars.BarButtonItemLink bbilVerMovimentoPai;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup InfoReg;

		internal DevExpress.Xpf.Ribbon.RibbonPageGroup grpHistoricoOS;

		internal DevExpress.Xpf.Editors.ButtonEdit txtOperacao;

		internal DevExpress.Xpf.Editors.ButtonInfo searchOperacao;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblOperacao__Nome;

		internal DevExpress.Xpf.Editors.ButtonEdit txtCliente;

		internal DevExpress.Xpf.Editors.ButtonInfo searchCliente;

		internal DevExpress.Xpf.Editors.ButtonInfo newCliente;

		internal DevExpress.Xpf.Editors.ButtonInfo editCliente;

		internal DevExpress.Xpf.LayoutControl.GroupBox llyCredito;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblCliente__Credito;

		internal DevExpress.Xpf.LayoutControl.GroupBox llyLimite;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblLimite;

		internal System.Windows.Controls.Button btnContaEmAberto;

		internal System.Windows.Controls.TextBlock txtContaEmAberto;

		internal DevExpress.Xpf.Editors.ImageEdit imgContato;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblCliente__Nome;

		internal DevExpress.Xpf.LayoutControl.GroupBox grbSequencia;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblSequencia;

		internal MibeVio.Components.FuncionarioComponent fieldVendedor;

		internal DevExpress.Xpf.LayoutControl.LayoutItem liVendedor2;

		internal MibeVio.Components.FuncionarioComponent fieldVendedor2;

		internal DevExpress.Xpf.Editors.ComboBoxEdit cbxTabela;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblData;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup lgpClientesComissao1;

		internal DevExpress.Xpf.Editors.ButtonEdit txtClienteComissao1;

		internal DevExpress.Xpf.Editors.ButtonInfo searchClienteComissao1;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblClienteComissao1__Nome;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup lgpClientesComissao2;

		internal DevExpress.Xpf.Editors.ButtonEdit txtClienteComissao2;

		internal DevExpress.Xpf.Editors.ButtonInfo searchClienteComissao2;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblClienteComissao2__Nome;

		internal DevExpress.Xpf.Core.DXTabControl tabPrincipal;

		internal DevExpress.Xpf.Core.DXTabItem taiProdutos;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblCodigo;

		internal DevExpress.Xpf.Editors.ButtonEdit txtCodigo;

		internal DevExpress.Xpf.Editors.ButtonInfo searchCodigo;

		internal DevExpress.Xpf.Editors.ButtonInfo newProduto;

		internal DevExpress.Xpf.Editors.TextEdit txtQtde;

		internal DevExpress.Xpf.Editors.TextEdit txtValor_Unit;

		internal DevExpress.Xpf.Editors.TextEdit txtValor_Total;

		internal DevExpress.Xpf.Editors.TextEdit txtDesc_Perc;

		internal DevExpress.Xpf.Editors.TextEdit txtDesc_Valor;

		internal DevExpress.Xpf.Editors.TextEdit txtValor_Final;

		internal DevExpress.Xpf.Editors.TextEdit txtEstoqueAtual;

		internal System.Windows.Controls.Button btnOK;

		internal DevExpress.Xpf.Editors.ButtonEdit btnCancelEdit;

		internal DevExpress.Xpf.Editors.ButtonInfo btnRemoveProduto;

		internal System.Windows.Controls.Button btnComplemento;

		internal System.Windows.Controls.Button btnAlteraComposicao;

		internal System.Windows.Controls.Button btnAlteraImposto;

		internal System.Windows.Controls.Button btnInformacoesPedidoProduto;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblProduto__Nome;

		internal DevExpress.Xpf.Grid.GridControl gridControl;

		internal DevExpress.Xpf.Grid.TableView tableView1;

		internal DevExpress.Xpf.Grid.GridColumn colIde;

		internal DevExpress.Xpf.Grid.GridColumn colItem;

		internal DevExpress.Xpf.Grid.GridColumn colCodigo;

		internal DevExpress.Xpf.Grid.GridColumn colNome;

		internal DevExpress.Xpf.Grid.GridColumn colUnid;

		internal DevExpress.Xpf.Grid.GridColumn colQtde;

		internal DevExpress.Xpf.Grid.GridColumn colPreco_Unit;

		internal DevExpress.Xpf.Grid.GridColumn colPreco_Total;

		internal DevExpress.Xpf.Grid.GridColumn colNCM;

		internal DevExpress.Xpf.Grid.GridColumn colCest;

		internal DevExpress.Xpf.Grid.GridColumn colClasse_Imposto;

		internal DevExpress.Xpf.Grid.GridColumn colLocalizacao;

		internal DevExpress.Xpf.Grid.GridColumn colComplemento;

		internal DevExpress.Xpf.Grid.GridColumn colPrecoUnitComDesconto;

		internal DevExpress.Xpf.Grid.GridColumn colDesc_Perc;

		internal DevExpress.Xpf.Grid.GridColumn colDesc_Valor;

		internal DevExpress.Xpf.Grid.GridColumn colDesc_Promocao;

		internal DevExpress.Xpf.Grid.GridColumn colDespAcessorias;

		internal DevExpress.Xpf.Grid.GridColumn colFormaPagamentoJuros;

		internal DevExpress.Xpf.Grid.GridColumn colFormaPagamentoDesconto;

		internal DevExpress.Xpf.Grid.GridColumn colValorFrete;

		internal DevExpress.Xpf.Grid.GridColumn colValorSeguro;

		internal DevExpress.Xpf.Grid.GridColumn colTotalBaseImposto;

		internal DevExpress.Xpf.Grid.GridColumn colBaseST;

		internal DevExpress.Xpf.Grid.GridColumn colICMSPercST;

		internal DevExpress.Xpf.Grid.GridColumn colValorST;

		internal DevExpress.Xpf.Grid.GridColumn colIcmsDesonerado;

		internal DevExpress.Xpf.Grid.GridColumn colBaseIPI;

		internal DevExpress.Xpf.Grid.GridColumn colIPIPer;

		internal DevExpress.Xpf.Grid.GridColumn colValorIPI;

		internal DevExpress.Xpf.Grid.GridColumn colTotalImpostos;

		internal DevExpress.Xpf.Grid.GridColumn colCFOP;

		internal DevExpress.Xpf.Grid.GridColumn colBase_ICMS_BCST_MVA;

		internal DevExpress.Xpf.Grid.GridColumn colCSTCSOSN;

		internal DevExpress.Xpf.Grid.GridColumn colBase_ICMS;

		internal DevExpress.Xpf.Grid.GridColumn colICMSPerc;

		internal DevExpress.Xpf.Grid.GridColumn colValor_ICMS;

		internal DevExpress.Xpf.Grid.GridColumn colIcmsMonoBase;

		internal DevExpress.Xpf.Grid.GridColumn colIcmsMonoAdRem;

		internal DevExpress.Xpf.Grid.GridColumn colIcmsMonoValor;

		internal DevExpress.Xpf.Grid.GridColumn colBase_COFINS;

		internal DevExpress.Xpf.Grid.GridColumn colCOFINS_Perc;

		internal DevExpress.Xpf.Grid.GridColumn colValor_COFINS;

		internal DevExpress.Xpf.Grid.GridColumn colBase_PIS;

		internal DevExpress.Xpf.Grid.GridColumn colPerc_PIS;

		internal DevExpress.Xpf.Grid.GridColumn colValor_PIS;

		internal DevExpress.Xpf.Grid.GridColumn colBaseCofinsSt;

		internal DevExpress.Xpf.Grid.GridColumn colCofinsPercSt;

		internal DevExpress.Xpf.Grid.GridColumn colValorCofinsSt;

		internal DevExpress.Xpf.Grid.GridColumn colBasePisSt;

		internal DevExpress.Xpf.Grid.GridColumn colPercPisSt;

		internal DevExpress.Xpf.Grid.GridColumn colValorPisSt;

		internal DevExpress.Xpf.Grid.GridColumn colCstIbsCbs;

		internal DevExpress.Xpf.Grid.GridColumn colcClassTribIbsCbs;

		internal DevExpress.Xpf.Grid.GridColumn colBaseIbsCbs;

		internal DevExpress.Xpf.Grid.GridColumn colpIbsUf;

		internal DevExpress.Xpf.Grid.GridColumn colvIbsUf;

		internal DevExpress.Xpf.Grid.GridColumn colpIbsMun;

		internal DevExpress.Xpf.Grid.GridColumn colvIbsMun;

		internal DevExpress.Xpf.Grid.GridColumn colpCbs;

		internal DevExpress.Xpf.Grid.GridColumn colvCbs;

		internal DevExpress.Xpf.Grid.GridColumn colPreco_Final;

		internal DevExpress.Xpf.Grid.GridColumn colVendedor;

		internal DevExpress.Xpf.Grid.GridColumn colVendedor2;

		internal DevExpress.Xpf.Grid.GridColumn colData;

		internal DevExpress.Xpf.Grid.GridColumn colData2;

		internal DevExpress.Xpf.Grid.GridColumn colAlteradoXml;

		internal DevExpress.Xpf.Grid.GridColumn colGeradoMovimento;

		internal DevExpress.Xpf.Core.DXTabItem taiDetalhesOS;

		internal DevExpress.Xpf.LayoutControl.LayoutControl layOS;

		internal DevExpress.Xpf.Core.DXTabControl tabDadosOS;

		internal DevExpress.Xpf.Core.DXTabItem taiGeralOS;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup layDadosOS;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup grpGeral;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup grpDados;

		internal DevExpress.Xpf.LayoutControl.GroupBox grbCodigoOS;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblCodigoOS;

		internal DevExpress.Xpf.Editors.ComboBoxEdit cbxPrioridade;

		internal DevExpress.Xpf.Editors.TextEdit txtResponsavel;

		internal DevExpress.Xpf.Editors.ComboBoxEdit cbxTipoOS;

		internal DevExpress.Xpf.Editors.ComboBoxEdit cbxSituacaoOS;

		internal DevExpress.Xpf.Editors.DateEdit txtPrevisao;

		internal DevExpress.Xpf.Editors.DateEdit txtCadastroOS;

		internal DevExpress.Xpf.Editors.DateEdit txtConclusao;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup grpPersonalizados;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo1;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo1;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo2;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo2;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo3;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo3;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo4;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo4;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo5;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo5;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo6;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo6;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo7;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo7;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo8;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo8;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo9;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo9;

		internal DevExpress.Xpf.LayoutControl.LayoutItem llyCampo10;

		internal DevExpress.Xpf.Editors.TextEdit txtCampo10;

		internal DevExpress.Xpf.LayoutControl.LayoutGroup grpFecharOS;

		internal DevExpress.Xpf.Editors.DateEdit txtDataRetirada;

		internal DevExpress.Xpf.Editors.TextEdit txtRetiradoPor;

		internal System.Windows.Controls.Grid layDadosCclienteOJ;

		internal DevExpress.Xpf.Editors.TextEdit txtEnderecoCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtNumCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtComplementoCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtBairroCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtReferenciaCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtCidadeCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtUFCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtEmailCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtTel1Cliente;

		internal DevExpress.Xpf.Editors.TextEdit txtTel2Cliente;

		internal DevExpress.Xpf.Editors.TextEdit txtCelularCliente;

		internal DevExpress.Xpf.Editors.TextEdit txtObsCliente;

		internal DevExpress.Xpf.LayoutControl.LayoutControl layProblemasOS;

		internal DevExpress.Xpf.Editors.TextEdit txtProblemaRelatado;

		internal DevExpress.Xpf.Editors.TextEdit txtProblemaEncontrado;

		internal DevExpress.Xpf.LayoutControl.LayoutControl layEquipamentosOS;

		internal DevExpress.Xpf.Editors.TextEdit txtDescricaoEqpto;

		internal DevExpress.Xpf.Core.DXTabItem taiHistorico;

		internal DevExpress.Xpf.Grid.GridControl gridControl_OS;

		internal DevExpress.Xpf.Grid.TableView tableView_OS;

		internal DevExpress.Xpf.Grid.GridColumn colIde_OS;

		internal DevExpress.Xpf.Grid.GridColumn colCadastro_OS;

		internal DevExpress.Xpf.Grid.GridColumn colPrevisao_OS;

		internal DevExpress.Xpf.Grid.GridColumn colConclusao_OS;

		internal DevExpress.Xpf.Grid.GridColumn colNumOS;

		internal DevExpress.Xpf.Grid.GridColumn colIdeCliente;

		internal DevExpress.Xpf.Grid.GridColumn colCliente__Nome_OS;

		internal DevExpress.Xpf.Grid.GridColumn colSituacao_OS;

		internal DevExpress.Xpf.Grid.GridColumn colTipo_OS;

		internal DevExpress.Xpf.Grid.GridColumn colEquip_OS;

		internal DevExpress.Xpf.Grid.GridColumn colPrioridade_OS;

		internal DevExpress.Xpf.Core.DXTabItem taiFinanceiros;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycGridFormaPagamento;

		internal DevExpress.Xpf.Grid.GridControl gridResumoFormaPagamento;

		internal DevExpress.Xpf.Editors.ImageEdit imgEfetivado_Estoque;

		internal DevExpress.Xpf.Editors.ImageEdit imgEfetivado_Financ;

		internal DevExpress.Xpf.Editors.ImageEdit imgLiberado;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycNFe;

		internal System.Windows.Controls.Border borderNFe;

		internal System.Windows.Controls.TextBlock txtNFe;

		internal System.Windows.Controls.Border borderNumNFe;

		internal System.Windows.Controls.TextBlock txtNumNFe;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycNFCe;

		internal System.Windows.Controls.Border borderNFCe;

		internal System.Windows.Controls.TextBlock txtNFCe;

		internal System.Windows.Controls.Border borderNumNFCe;

		internal System.Windows.Controls.TextBlock txtNumNFCe;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycCF;

		internal System.Windows.Controls.Border borderCF;

		internal System.Windows.Controls.TextBlock txtCF;

		internal System.Windows.Controls.Border borderNumCF;

		internal System.Windows.Controls.TextBlock txtNumCF;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycCFe;

		internal System.Windows.Controls.Border borderCFe;

		internal System.Windows.Controls.TextBlock txtCFe;

		internal System.Windows.Controls.Border borderNumCFe;

		internal System.Windows.Controls.TextBlock txtNumCFe;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycNFSe;

		internal System.Windows.Controls.Border borderNFSe;

		internal System.Windows.Controls.TextBlock txtNFSe;

		internal System.Windows.Controls.Border borderNumNFSe;

		internal System.Windows.Controls.TextBlock txtNumNFSe;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lycOS;

		internal System.Windows.Controls.Border borderOS;

		internal System.Windows.Controls.TextBlock txtOS;

		internal System.Windows.Controls.Border borderNumOS;

		internal System.Windows.Controls.TextBlock txtNumOS;

		internal DevExpress.Xpf.LayoutControl.LayoutControl llyTroca;

		internal System.Windows.Controls.TextBlock txtTroca;

		internal DevExpress.Xpf.LayoutControl.LayoutControl lyDevolvido;

		internal System.Windows.Controls.Button btnDevolvido;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblQtde;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblQtdeFinal;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblTotal;

		internal DevExpress.Xpf.LayoutControl.LayoutItem lblTotal_Final;

		/// <summary>
		/// Set once the markup has been loaded into this instance, so a second load attempt can be
		/// detected and skipped. It starts false.
		/// </summary>
		private bool _contentLoaded;
	}
}
