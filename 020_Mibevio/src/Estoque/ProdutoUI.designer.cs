using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI
    {
        /// <summary>
        /// barManager control.
        /// </summary>
        internal BarManager barManager;
        /// <summary>
        /// bStatus control.
        /// </summary>
        internal BarStaticItem bStatus;
        /// <summary>
        /// biSalvar control.
        /// </summary>
        internal BarButtonItem biSalvar;
        /// <summary>
        /// biSalvarContinue control.
        /// </summary>
        internal BarButtonItem biSalvarContinue;
        /// <summary>
        /// biNovo control.
        /// </summary>
        internal BarButtonItem biNovo;
        /// <summary>
        /// biCloneNew control.
        /// </summary>
        internal BarButtonItem biCloneNew;        
        /// <summary>
        /// biEtiqueta control.
        /// </summary>
        internal BarButtonItem biEtiqueta;
        /// <summary>
        /// biGrade control.
        /// </summary>
        internal BarButtonItem biGrade;          
        /// <summary>
        /// biRemarcaPrecoByCustoPadrao control.
        /// </summary>
        internal BarButtonItem biRemarcaPrecoByCustoPadrao;
        /// <summary>
        /// biComposicaoPreco control.
        /// </summary>
        internal BarButtonItem biComposicaoPreco;
        /// <summary>
        /// biRecalculaMargemPorPreco control.
        /// </summary>
        internal BarButtonItem biRecalculaMargemPorPreco;
        /// <summary>
        /// biRecalculaPrecoPorMargem control.
        /// </summary>
        internal BarButtonItem biRecalculaPrecoPorMargem;
        /// <summary>
        /// biHistoricoPreco control.
        /// </summary>
        internal BarButtonItem biHistoricoPreco;
        /// <summary>
        /// biConfigurar control.
        /// </summary>
        internal BarButtonItem biConfigurar;
        /// <summary>
        /// biClonePromocao control.
        /// </summary>
        internal BarButtonItem biClonePromocao;
        /// <summary>
        /// biClonePromocaoRelacionados control.
        /// </summary>
        internal BarButtonItem biClonePromocaoRelacionados;
        /// <summary>
        /// biAbrirCampanhaPromocional control.
        /// </summary>
        internal BarButtonItem biAbrirCampanhaPromocional;
        /// <summary>
        /// biVariavel control.
        /// </summary>
        internal BarButtonItem biVariavel;
        /// <summary>
        /// biAbrirMovimento control.
        /// </summary>
        internal BarButtonItem biAbrirMovimento;
        /// <summary>
        /// biCalcularEstoqueMinimoIdeal control.
        /// </summary>
        internal BarButtonItem biCalcularEstoqueMinimoIdeal;
        /// <summary>
        /// biAjuda control.
        /// </summary>
        internal BarButtonItem biAjuda;
        /// <summary>
        /// biHigienizadorFiscal control.
        /// </summary>
        internal BarButtonItem biHigienizadorFiscal;
        /// <summary>
        /// biHistoricoDescricaoProduto control.
        /// </summary>
        internal BarButtonItem biHistoricoDescricaoProduto;
        /// <summary>
        /// statusBar control.
        /// </summary>
        internal RibbonStatusBarControl statusBar;
        /// <summary>
        /// rpgOutrasOpcoes control.
        /// </summary>
        internal RibbonPageGroup rpgOutrasOpcoes;
        internal BarButtonItemLink bbilEtiqueta;        
        internal BarButtonItemLink bbilGrade;        
        internal BarButtonItemLink bbilVariavel;        
        internal BarButtonItemLink bbiCalcularEstoqueMinimoIdeal;        
        internal RibbonPageGroup rpgDadoUltimaCompra;  
        internal BarButtonItemLink bbilAbrirMovimento;
        internal RibbonPageGroup rpgPromocoes;        
        internal BarButtonItemLink bbilClonePromocao;        
        internal BarButtonItemLink bbilClonePromocaoRelacionado;        
        internal BarButtonItemLink bbilAbrirCampanhaPromocional;     
        internal RibbonPageGroup rpgIntegracoes;
        internal BarButtonItemLink bbiHigienizadorFiscal;
        internal RibbonPageGroup rpgImposto;
        internal BarButtonItemLink bbiHistoricoDescricao;
        /// <summary>
        /// txtNome control.
        /// </summary>
        internal TextEdit txtNome;
        /// <summary>
        /// cbTipo control.
        /// </summary>
        internal ComboBoxEdit cbTipo;
        /// <summary>
        /// tabMovimentar control.
        /// </summary>
        internal DXTabControl tabMovimentar;
        /// <summary>
        /// tabBasico control.
        /// </summary>
        internal DXTabItem tabBasico;
        /// <summary>
        /// txtCodigo control.
        /// </summary>
        internal ButtonEdit txtCodigo;

        /// <summary>
        /// newCodigo control.
        /// </summary>
        internal ButtonInfo newCodigo;
        /// <summary>
        /// txtCodigo_Fabricante1 control.
        /// </summary>
        internal ButtonEdit txtCodigo_Fabricante1;
        /// <summary>
        /// newCodigo_Fabricante1 control.
        /// </summary>
        internal ButtonInfo newCodigo_Fabricante1;
        /// <summary>
        /// txtCodigo_Fabricante2 control.
        /// </summary>
        internal ButtonEdit txtCodigo_Fabricante2;
        /// <summary>
        /// newCodigo_Fabricante2 control.
        /// </summary>
        internal ButtonInfo newCodigo_Fabricante2;
        /// <summary>
        /// txtCodigo_EAN control.
        /// </summary>
        internal ButtonEdit txtCodigo_EAN;
        /// <summary>
        /// updateGtin control.
        /// </summary>
        internal ButtonInfo updateGtin;
        /// <summary>
        /// newCodigo_EAN control.
        /// </summary>
        internal ButtonInfo newCodigo_EAN;       
        /// <summary>
        /// gridCodigoAdicional control.
        /// </summary>
        internal GridControl gridCodigoAdicional;

        /// <summary>
        /// tableViewCodigoAdicional control.
        /// </summary>
        internal TableView tableViewCodigoAdicional;
        /// <summary>
        /// colIdeCodigoAdicional control.
        /// </summary>
        internal GridColumn colIdeCodigoAdicional;
        /// <summary>
        /// colProduto__IdeCodigoAdicional control.
        /// </summary>
        internal GridColumn colProduto__IdeCodigoAdicional;
        /// <summary>
        /// colCodigoAdicional control.
        /// </summary>
        internal GridColumn colCodigoAdicional;
        /// <summary>
        /// txtUnidade control.
        /// </summary>
        internal ButtonEdit txtUnidade;

        /// <summary>
        /// searchUnidade control.
        /// </summary>
        internal ButtonInfo searchUnidade;
        /// <summary>
        /// newUnidade control.
        /// </summary>
        internal ButtonInfo newUnidade;
        /// <summary>
        /// lblUnidade control.
        /// </summary>
        internal LayoutItem lblUnidade;

        /// <summary>
        /// txtClasse_Imposto control.
        /// </summary>
        internal ButtonEdit txtClasse_Imposto;

        /// <summary>
        /// searchCalsse_Imposto control.
        /// </summary>
        internal ButtonInfo searchCalsse_Imposto;

        /// <summary>
        /// btnEditarClasseImposto control.
        /// </summary>
        internal ButtonInfo btnEditarClasseImposto;
        /// <summary>
        /// btnNovaClasseImposto control.
        /// </summary>
        internal ButtonInfo btnNovaClasseImposto;
        /// <summary>
        /// lblClasse_Imposto__Nome control.
        /// </summary>
        internal LayoutItem lblClasse_Imposto__Nome;

        /// <summary>
        /// txtNCM control.
        /// </summary>
        internal ButtonEdit txtNCM;

        /// <summary>
        /// updateNCM control.
        /// </summary>
        internal ButtonInfo updateNCM;
        /// <summary>
        /// lblCargaTrib control.
        /// </summary>
        internal Label lblCargaTrib;
        /// <summary>
        /// txtCEST control.
        /// </summary>
        internal ButtonEdit txtCEST;

        /// <summary>
        /// searchCEST control.
        /// </summary>
        internal ButtonInfo searchCEST;

        /// <summary>
        /// newCEST control.
        /// </summary>
        internal ButtonInfo newCEST;
        /// <summary>
        /// lblCEST__Nome control.
        /// </summary>
        internal LayoutItem lblCEST__Nome;
        /// <summary>
        /// gridPrecos control.
        /// </summary>
        internal GridControl gridPrecos;

        /// <summary>
        /// tableView1 control.
        /// </summary>
        internal TableView tableView1;
        /// <summary>
        /// gcIde control.
        /// </summary>
        internal GridColumn gcIde;
        /// <summary>
        /// gcTabelaIde control.
        /// </summary>
        internal GridColumn gcTabelaIde;
        /// <summary>
        /// gcPreco control.
        /// </summary>
        internal GridColumn gcPreco;
        /// <summary>
        /// txtColPreco control.
        /// </summary>
        internal CalcEditSettings txtColPreco;
        /// <summary>
        /// tableColumnMargem control.
        /// </summary>
        internal GridControlBand tableColumnMargem;
        /// <summary>
        /// gcMargem control.
        /// </summary>
        internal GridColumn gcMargem;
        /// <summary>
        /// gcMargemAtual control.
        /// </summary>
        internal GridColumn gcMargemAtual;
        /// <summary>
        /// gcMargemAtualDifValor control.
        /// </summary>
        internal GridColumn gcMargemAtualDifValor;
        /// <summary>
        /// tabObs control.
        /// </summary>
        internal DXTabItem tabObs;
        /// <summary>
        /// txtObs control.
        /// </summary>
        internal TextEdit txtObs;
        /// <summary>
        /// chkAlertaNoItem control.
        /// </summary>
        internal CheckEdit chkAlertaNoItem;
        /// <summary>
        /// tabAdicionais control.
        /// </summary>
        internal DXTabItem tabAdicionais;
        /// <summary>
        /// grpMed control.
        /// </summary>
        internal LayoutGroup grpMed;
        /// <summary>
        /// txtMedAbc control.
        /// </summary>
        internal TextEdit txtMedAbc;
        /// <summary>
        /// txtMedReg control.
        /// </summary>
        internal TextEdit txtMedReg;
        /// <summary>
        /// txtMedCodigoAnvisa control.
        /// </summary>
        internal TextEdit txtMedCodigoAnvisa;
        /// <summary>
        /// txtMedPrincipioAtivo control.
        /// </summary>
        internal TextEdit txtMedPrincipioAtivo;
        /// <summary>
        /// txtMedPMC control.
        /// </summary>
        internal SpinEdit txtMedPMC;
        /// <summary>
        /// llyMotivoIsencao control.
        /// </summary>
        internal LayoutGroup llyMotivoIsencao;
        /// <summary>
        /// txtMotivoIsencaoAnvisa control.
        /// </summary>
        internal TextEdit txtMotivoIsencaoAnvisa;       
        /// <summary>
        /// txtPeso_Liquido control.
        /// </summary>
        internal SpinEdit txtPeso_Liquido;
        /// <summary>
        /// txtPeso_Bruto control.
        /// </summary>
        internal SpinEdit txtPeso_Bruto;
        /// <summary>
        /// txtComprimento control.
        /// </summary>
        internal SpinEdit txtComprimento;
        /// <summary>
        /// txtLargura control.
        /// </summary>
        internal SpinEdit txtLargura;
        /// <summary>
        /// txtAltura control.
        /// </summary>
        internal SpinEdit txtAltura;
        /// <summary>
        /// txtxPed control.
        /// </summary>
        internal TextEdit txtxPed;
        /// <summary>
        /// txtnItemPed control.
        /// </summary>
        internal TextEdit txtnItemPed;
        /// <summary>
        /// chkControla_Estoque control.
        /// </summary>
        internal CheckEdit chkControla_Estoque;
        /// <summary>
        /// chkExigeSenha control.
        /// </summary>
        internal CheckEdit chkExigeSenha;
        /// <summary>
        /// chkFracionado control.
        /// </summary>
        internal CheckEdit chkFracionado;
        /// <summary>
        /// txtQtdDecimais control.
        /// </summary>
        internal SpinEdit txtQtdDecimais;        
        /// <summary>
        /// chkCasasDecimais control.
        /// </summary>
        internal CheckEdit chkCasasDecimais;
        /// <summary>
        /// txtPrecoDecimais control.
        /// </summary>
        internal SpinEdit txtPrecoDecimais;
        /// <summary>
        /// chkVendaPreco control.
        /// </summary>
        internal CheckEdit chkVendaPreco;
        /// <summary>
        /// chkCompraPreco control.
        /// </summary>
        internal CheckEdit chkCompraPreco;
        /// <summary>
        /// chkBloqueado control.
        /// </summary>
        internal CheckEdit chkBloqueado;
        /// <summary>
        /// chkBloqueadoParaVenda control.
        /// </summary>
        internal CheckEdit chkBloqueadoParaVenda;
        /// <summary>
        /// chkInativo control.
        /// </summary>
        internal CheckEdit chkInativo;
        /// <summary>
        /// chkComplemento control.
        /// </summary>
        internal CheckEdit chkComplemento;

        /// <summary>
        /// chkPreCadastro control.
        /// </summary>
        internal CheckEdit chkPreCadastro;

        /// <summary>
        /// chkNaoGeraCashback control.
        /// </summary>
        internal CheckEdit chkNaoGeraCashback;
        /// <summary>
        /// cbVendaPorDimensao control.
        /// </summary>
        internal ComboBoxEdit cbVendaPorDimensao;
        /// <summary>
        /// txtDesconto_Maximo_Perc control.
        /// </summary>
        internal SpinEdit txtDesconto_Maximo_Perc;
        /// <summary>
        /// txtNomeApelido control.
        /// </summary>
        internal TextEdit txtNomeApelido;
        /// <summary>
        /// txtDataCadastro control.
        /// </summary>
        internal TextEdit txtDataCadastro;
        /// <summary>
        /// txtDataEdit control.
        /// </summary>
        internal TextEdit txtDataEdit;
        /// <summary>
        /// txtAlteradoPor control.
        /// </summary>
        internal TextEdit txtAlteradoPor;
        /// <summary>
        /// txtIde control.
        /// </summary>
        internal TextEdit txtIde;
        /// <summary>
        /// tabBalanca control.
        /// </summary>
        internal DXTabItem tabBalanca;
        /// <summary>
        /// grpBalanca control.
        /// </summary>
        internal LayoutControl grpBalanca;
        /// <summary>
        /// chkExportarBalanca control.
        /// </summary>
        internal CheckEdit chkExportarBalanca;
        /// <summary>
        /// chkImprimirDataEmbalagem control.
        /// </summary>
        internal CheckEdit chkImprimirDataEmbalagem;
        /// <summary>
        /// chkConfirmarPeso control.
        /// </summary>
        internal CheckEdit chkConfirmarPeso;
        /// <summary>
        /// txtDepartamento control.
        /// </summary>
        internal TextEdit txtDepartamento;
        /// <summary>
        /// txtValidade_Dias control.
        /// </summary>
        internal TextEdit txtValidade_Dias;
        /// <summary>
        /// cbMedidaCaseira control.
        /// </summary>
        internal ComboBoxEdit cbMedidaCaseira;
        /// <summary>
        /// txtPorcao control.
        /// </summary>
        internal SpinEdit txtPorcao;
        /// <summary>
        /// txtMedidaCaseira control.
        /// </summary>
        internal SpinEdit txtMedidaCaseira;
        /// <summary>
        /// txtValorCalorico control.
        /// </summary>
        internal SpinEdit txtValorCalorico;
        /// <summary>
        /// txtCarboidratos control.
        /// </summary>
        internal SpinEdit txtCarboidratos;
        /// <summary>
        /// txtProteinas control.
        /// </summary>
        internal SpinEdit txtProteinas;
        /// <summary>
        /// txtGordurasTotais control.
        /// </summary>
        internal SpinEdit txtGordurasTotais;
        /// <summary>
        /// txtGordurasSaturadas control.
        /// </summary>
        internal SpinEdit txtGordurasSaturadas;
        /// <summary>
        /// txtGordurasTrans control.
        /// </summary>
        internal SpinEdit txtGordurasTrans;
        /// <summary>
        /// txtColesterol control.
        /// </summary>
        internal SpinEdit txtColesterol;
        /// <summary>
        /// txtFibra control.
        /// </summary>
        internal SpinEdit txtFibra;
        /// <summary>
        /// txtCalcio control.
        /// </summary>
        internal SpinEdit txtCalcio;
        /// <summary>
        /// txtFerro control.
        /// </summary>
        internal SpinEdit txtFerro;
        /// <summary>
        /// txtSodio control.
        /// </summary>
        internal SpinEdit txtSodio;
        /// <summary>
        /// cbUnidadePorcao control.
        /// </summary>
        internal ComboBoxEdit cbUnidadePorcao;
        /// <summary>
        /// cbMedidaCaseiraDecimal control.
        /// </summary>
        internal ComboBoxEdit cbMedidaCaseiraDecimal;
        /// <summary>
        /// txtValorCaloricoVd control.
        /// </summary>
        internal SpinEdit txtValorCaloricoVd;
        /// <summary>
        /// txtCarboidratosVd control.
        /// </summary>
        internal SpinEdit txtCarboidratosVd;
        /// <summary>
        /// txtProteinasVd control.
        /// </summary>
        internal SpinEdit txtProteinasVd;
        /// <summary>
        /// txtGordurasTotaisVd control.
        /// </summary>
        internal SpinEdit txtGordurasTotaisVd;
        /// <summary>
        /// txtGordurasSaturadasVd control.
        /// </summary>
        internal SpinEdit txtGordurasSaturadasVd;
        /// <summary>
        /// txtGordurasTransVd control.
        /// </summary>
        internal SpinEdit txtGordurasTransVd;
        /// <summary>
        /// txtColesterolVd control.
        /// </summary>
        internal SpinEdit txtColesterolVd;
        /// <summary>
        /// txtFibraVd control.
        /// </summary>
        internal SpinEdit txtFibraVd;
        /// <summary>
        /// txtCalcioVd control.
        /// </summary>
        internal SpinEdit txtCalcioVd;
        /// <summary>
        /// txtFerroVd control.
        /// </summary>
        internal SpinEdit txtFerroVd;
        /// <summary>
        /// txtSodioVd control.
        /// </summary>
        internal SpinEdit txtSodioVd;
        /// <summary>
        /// txtPorcaoPorEmbalagem control.
        /// </summary>
        internal SpinEdit txtPorcaoPorEmbalagem;
        /// <summary>
        /// txtAcucarTotal control.
        /// </summary>
        internal SpinEdit txtAcucarTotal;
        /// <summary>
        /// txtAcucarAdicionado control.
        /// </summary>
        internal SpinEdit txtAcucarAdicionado;
        /// <summary>
        /// txtLactose control.
        /// </summary>
        internal SpinEdit txtLactose;
        /// <summary>
        /// txtGalactose control.
        /// </summary>
        internal SpinEdit txtGalactose;
        /// <summary>
        /// txtObservacaoInformacaoExtra control.
        /// </summary>
        internal TextEdit txtObservacaoInformacaoExtra;
        /// <summary>
        /// txtLinhaInformacaoExtra control.
        /// </summary>
        internal TextEdit txtLinhaInformacaoExtra;
        /// <summary>
        /// tabClassificacoes control.
        /// </summary>
        internal DXTabItem tabClassificacoes;
        /// <summary>
        /// txtClasse control.
        /// </summary>
        internal ButtonEdit txtClasse;

        /// <summary>
        /// searchClasse control.
        /// </summary>
        internal ButtonInfo searchClasse;

        /// <summary>
        /// newClasse control.
        /// </summary>
        internal ButtonInfo newClasse;
        /// <summary>
        /// lblClasse__Nome control.
        /// </summary>
        internal LayoutItem lblClasse__Nome;
        /// <summary>
        /// txtSubclasse control.
        /// </summary>
        internal ButtonEdit txtSubclasse;

        /// <summary>
        /// searchSubClasse control.
        /// </summary>
        internal ButtonInfo searchSubClasse;

        /// <summary>
        /// newSubClasse control.
        /// </summary>
        internal ButtonInfo newSubClasse;
        /// <summary>
        /// lblSubclasse__Nome control.
        /// </summary>
        internal LayoutItem lblSubclasse__Nome;
        /// <summary>
        /// txtGrupo control.
        /// </summary>
        internal ButtonEdit txtGrupo;

        /// <summary>
        /// searchGrupo control.
        /// </summary>
        internal ButtonInfo searchGrupo;

        /// <summary>
        /// newGrupo control.
        /// </summary>
        internal ButtonInfo newGrupo;
        /// <summary>
        /// lblGrupo__Nome control.
        /// </summary>
        internal LayoutItem lblGrupo__Nome;
        /// <summary>
        /// txtFamilia control.
        /// </summary>
        internal ButtonEdit txtFamilia;

        /// <summary>
        /// searchFamilia control.
        /// </summary>
        internal ButtonInfo searchFamilia;

        /// <summary>
        /// newFamilia control.
        /// </summary>
        internal ButtonInfo newFamilia;
        /// <summary>
        /// lblFamilia__Nome control.
        /// </summary>
        internal LayoutItem lblFamilia__Nome;
        /// <summary>
        /// txtMarca control.
        /// </summary>
        internal ButtonEdit txtMarca;

        /// <summary>
        /// searchMarca control.
        /// </summary>
        internal ButtonInfo searchMarca;

        /// <summary>
        /// newMarca control.
        /// </summary>
        internal ButtonInfo newMarca;
        /// <summary>
        /// lblMarca__Nome control.
        /// </summary>
        internal LayoutItem lblMarca__Nome;
        /// <summary>
        /// txtArea_Impressao control.
        /// </summary>
        internal ButtonEdit txtArea_Impressao;

        /// <summary>
        /// searchAreaImpressao control.
        /// </summary>
        internal ButtonInfo searchAreaImpressao;

        /// <summary>
        /// newAreaImpressao control.
        /// </summary>
        internal ButtonInfo newAreaImpressao;
        /// <summary>
        /// lblArea_Impressao__Nome control.
        /// </summary>
        internal LayoutItem lblArea_Impressao__Nome;
        /// <summary>
        /// txtClassificacao_Mecadologica control.
        /// </summary>
        internal ButtonEdit txtClassificacao_Mecadologica;

        /// <summary>
        /// searchClassificacao_Mecadologica control.
        /// </summary>
        internal ButtonInfo searchClassificacao_Mecadologica;

        /// <summary>
        /// newClassificacao_Mecadologica control.
        /// </summary>
        internal ButtonInfo newClassificacao_Mecadologica;

        /// <summary>
        /// removeClassificacao_Mecadologica control.
        /// </summary>
        internal ButtonInfo removeClassificacao_Mecadologica;
        /// <summary>
        /// lbltxtClassificacao_Mecadologica_Nome control.
        /// </summary>
        internal LayoutItem lbltxtClassificacao_Mecadologica_Nome;
        /// <summary>
        /// tabComissoes control.
        /// </summary>
        internal DXTabItem tabComissoes;
        /// <summary>
        /// cbTipoComissao control.
        /// </summary>
        internal ComboBoxEdit cbTipoComissao;
        /// <summary>
        /// grpComissaoFixa control.
        /// </summary>
        internal LayoutGroup grpComissaoFixa;
        /// <summary>
        /// txtComissao_Perc control.
        /// </summary>
        internal SpinEdit txtComissao_Perc;
        /// <summary>
        /// txtComissao_Valor control.
        /// </summary>
        internal SpinEdit txtComissao_Valor;
        /// <summary>
        /// txtComissaoPercVendedor2 control.
        /// </summary>
        internal SpinEdit txtComissaoPercVendedor2;
        /// <summary>
        /// txtComissaoValorVendedor2 control.
        /// </summary>
        internal SpinEdit txtComissaoValorVendedor2;        
        /// <summary>
        /// grpComissaoVariavel control.
        /// </summary>
        internal LayoutGroup grpComissaoVariavel;
        /// <summary>
        /// txtCusto control.
        /// </summary>
        internal TextEdit txtCusto;
        /// <summary>
        /// txtValorInicial control.
        /// </summary>
        internal TextEdit txtValorInicial;
        /// <summary>
        /// txtValorFinal control.
        /// </summary>
        internal TextEdit txtValorFinal;
        /// <summary>
        /// txtMargemInicial control.
        /// </summary>
        internal SpinEdit txtMargemInicial;
        /// <summary>
        /// txtMargemFinal control.
        /// </summary>
        internal SpinEdit txtMargemFinal;
        /// <summary>
        /// txtComissaoVar_Perc control.
        /// </summary>
        internal SpinEdit txtComissaoVar_Perc;
        /// <summary>
        /// txtComissaoVar_Valor control.
        /// </summary>
        internal SpinEdit txtComissaoVar_Valor;
        /// <summary>
        /// txtComissaoVarPercVendedor2 control.
        /// </summary>
        internal SpinEdit txtComissaoVarPercVendedor2;
        /// <summary>
        /// txtComissaoVarValorVendedor2 control.
        /// </summary>
        internal SpinEdit txtComissaoVarValorVendedor2;
        /// <summary>
        /// btnAddComissaoVariavel control.
        /// </summary>
        internal Button btnAddComissaoVariavel;
        /// <summary>
        /// txtIdeComissao control.
        /// </summary>
        internal TextEdit txtIdeComissao;
        /// <summary>
        /// gridComissao control.
        /// </summary>
        internal GridControl gridComissao;

        /// <summary>
        /// tblComissao control.
        /// </summary>
        internal TableView tblComissao;
        /// <summary>
        /// colIdeComissao control.
        /// </summary>
        internal GridColumn colIdeComissao;
        /// <summary>
        /// colMargemInicial control.
        /// </summary>
        internal GridColumn colMargemInicial;
        /// <summary>
        /// colMargemFinal control.
        /// </summary>
        internal GridColumn colMargemFinal;
        /// <summary>
        /// colValorInicial control.
        /// </summary>
        internal GridColumn colValorInicial;
        /// <summary>
        /// txtColValorInicial control.
        /// </summary>
        internal TextEditSettings txtColValorInicial;
        /// <summary>
        /// colValorFinal control.
        /// </summary>
        internal GridColumn colValorFinal;
        /// <summary>
        /// txtColValorFinal control.
        /// </summary>
        internal TextEditSettings txtColValorFinal;
        /// <summary>
        /// colComissaoPerc control.
        /// </summary>
        internal GridColumn colComissaoPerc;
        /// <summary>
        /// colComissaoValor control.
        /// </summary>
        internal GridColumn colComissaoValor;
        /// <summary>
        /// txtColComissaoValor control.
        /// </summary>
        internal TextEditSettings txtColComissaoValor;
        /// <summary>
        /// colComissaoPercVendedor2 control.
        /// </summary>
        internal GridColumn colComissaoPercVendedor2;
        /// <summary>
        /// colComissaoValorVendedor2 control.
        /// </summary>
        internal GridColumn colComissaoValorVendedor2;
        /// <summary>
        /// txtColComissaoValorVendedor2 control.
        /// </summary>
        internal TextEditSettings txtColComissaoValorVendedor2;        
        /// <summary>
        /// tabEstoque control.
        /// </summary>
        internal DXTabItem tabEstoque;        
        /// <summary>
        /// txtEstoqueMin_Min control.
        /// </summary>
        internal SpinEdit txtEstoqueMin_Min;
        /// <summary>
        /// txtEstoqueMin_Ideal control.
        /// </summary>
        internal SpinEdit txtEstoqueMin_Ideal;
        /// <summary>
        /// btnAlterarTodosEstoqueMinimo control.
        /// </summary>
        internal Button btnAlterarTodosEstoqueMinimo;        
        /// <summary>
        /// gridEstoqueMinimo control.
        /// </summary>
        internal GridControl gridEstoqueMinimo;
        /// <summary>
        /// tableViewEstoqueMinimo control.
        /// </summary>
        internal TableView tableViewEstoqueMinimo;
        /// <summary>
        /// sumQtde control.
        /// </summary>
        internal GridSummaryItem sumQtde;
        /// <summary>
        /// sumEstoqueMinimo control.
        /// </summary>
        internal GridSummaryItem sumEstoqueMinimo;
        /// <summary>
        /// sumEstoqueIdeal control.
        /// </summary>
        internal GridSummaryItem sumEstoqueIdeal;
        /// <summary>
        /// colFilial control.
        /// </summary>
        internal GridColumn colFilial;
        /// <summary>
        /// colEstoqueMinimoTamanho control.
        /// </summary>
        internal GridColumn colEstoqueMinimoTamanho;
        /// <summary>
        /// colEstoqueMinimoCor control.
        /// </summary>
        internal GridColumn colEstoqueMinimoCor;
        /// <summary>
        /// colLocalizacao control.
        /// </summary>
        internal GridColumn colLocalizacao;
        /// <summary>
        /// colFilialEfetivaEstoque control.
        /// </summary>
        internal GridColumn colFilialEfetivaEstoque;
        /// <summary>
        /// colEstoque control.
        /// </summary>
        internal GridColumn colEstoque;
        /// <summary>
        /// colEstoque_Minimo control.
        /// </summary>
        internal GridColumn colEstoque_Minimo;
        /// <summary>
        /// colEstoque_Ideal control.
        /// </summary>
        internal GridColumn colEstoque_Ideal;

        /// <summary>
        /// gcValidade control.
        /// </summary>
        internal GridControl gcValidade;
        /// <summary>
        /// tableValidade control.
        /// </summary>
        internal TableView tableValidade;
        /// <summary>
        /// colIde control.
        /// </summary>
        internal GridColumn colIde;
        /// <summary>
        /// colDataValidade control.
        /// </summary>
        internal GridColumn colDataValidade;
        /// <summary>
        /// colFilialValidade control.
        /// </summary>
        internal GridColumn colFilialValidade;
        /// <summary>
        /// txtLocalizacao control.
        /// </summary>
        internal TextEdit txtLocalizacao;
        /// <summary>
        /// txtNovoEstoque control.
        /// </summary>
        internal SpinEdit txtNovoEstoque;
        /// <summary>
        /// btnAjusteEstoqueRapido control.
        /// </summary>
        internal Button btnAjusteEstoqueRapido;
        /// <summary>
        /// grbFatorConversao control.
        /// </summary>
        internal LayoutGroup grbFatorConversao;
        /// <summary>
        /// txtFator control.
        /// </summary>
        internal SpinEdit txtFator;
        /// <summary>
        /// chkEditarFator control.
        /// </summary>
        internal CheckEdit chkEditarFator;
        /// <summary>
        /// txtUnidadeFator control.
        /// </summary>
        internal ButtonEdit txtUnidadeFator;

        /// <summary>
        /// searchUnidadeFator control.
        /// </summary>
        internal ButtonInfo searchUnidadeFator;

        /// <summary>
        /// newUnidadeFator control.
        /// </summary>
        internal ButtonInfo newUnidadeFator;
        /// <summary>
        /// lblUnidadeFator control.
        /// </summary>
        internal LayoutItem lblUnidadeFator;
        /// <summary>
        /// cbListFilialCydaro control.
        /// </summary>
        internal ComboBoxEdit cbListFilialCydaro;
        /// <summary>
        /// tabFornecedores control.
        /// </summary>
        internal DXTabItem tabFornecedores;
        /// <summary>
        /// txtFornecedor control.
        /// </summary>
        internal ButtonEdit txtFornecedor;

        /// <summary>
        /// searchFornecedor control.
        /// </summary>
        internal ButtonInfo searchFornecedor;

        /// <summary>
        /// newFornecedor control.
        /// </summary>
        internal ButtonInfo newFornecedor;
        /// <summary>
        /// lblFornecedor__Nome control.
        /// </summary>
        internal LayoutItem lblFornecedor__Nome;
        /// <summary>
        /// txtNomeFornecedor control.
        /// </summary>
        internal TextEdit txtNomeFornecedor;
        /// <summary>
        /// txtCodigoProduto control.
        /// </summary>
        internal TextEdit txtCodigoProduto;
        /// <summary>
        /// txtCaixasCom control.
        /// </summary>
        internal SpinEdit txtCaixasCom;
        /// <summary>
        /// btnInserirFornecedor control.
        /// </summary>
        internal Button btnInserirFornecedor;
        /// <summary>
        /// gridFornecedores control.
        /// </summary>
        internal GridControl gridFornecedores;

        /// <summary>
        /// tableviewFornecedor control.
        /// </summary>
        internal TableView tableviewFornecedor;
        /// <summary>
        /// colIdeFornecedor control.
        /// </summary>
        internal GridColumn colIdeFornecedor;
        /// <summary>
        /// colFornecedorCodigo control.
        /// </summary>
        internal GridColumn colFornecedorCodigo;
        /// <summary>
        /// colFornecedor control.
        /// </summary>
        internal GridColumn colFornecedor;
        /// <summary>
        /// colNomeFornecedor control.
        /// </summary>
        internal GridColumn colNomeFornecedor;
        /// <summary>
        /// colCodigoFornecedor control.
        /// </summary>
        internal GridColumn colCodigoFornecedor;
        /// <summary>
        /// txtColNome control.
        /// </summary>
        internal TextEditSettings txtColNome;
        /// <summary>
        /// colGrade control.
        /// </summary>
        internal GridColumn colGrade;
        /// <summary>
        /// colTamanho control.
        /// </summary>
        internal GridColumn colTamanho;
        /// <summary>
        /// colCor control.
        /// </summary>
        internal GridColumn colCor;
        /// <summary>
        /// colCaixasCom control.
        /// </summary>
        internal GridColumn colCaixasCom;        
        /// <summary>
        /// tabFotos control.
        /// </summary>
        internal DXTabItem tabFotos;        
        /// <summary>
        /// imgProduto control.
        /// </summary>
        internal ImageEdit imgProduto;
        /// <summary>
        /// llyTxtUrl control.
        /// </summary>
        internal LayoutGroup llyTxtUrl;
        /// <summary>
        /// txtUrl control.
        /// </summary>
        internal ButtonEdit txtUrl;
        /// <summary>
        /// btnRemoverImagemUrl control.
        /// </summary>
        internal ButtonInfo btnRemoverImagemUrl;
        /// <summary>
        /// btnDownloadImagemUrl control.
        /// </summary>
        internal ButtonInfo btnDownloadImagemUrl;
        /// <summary>
        /// chkFotoPrincipal control.
        /// </summary>
        internal CheckEdit chkFotoPrincipal;
        /// <summary>
        /// rbtFotoImagem control.
        /// </summary>
        internal RadioButton rbtFotoImagem;
        /// <summary>
        /// rbtFotoUrl control.
        /// </summary>
        internal RadioButton rbtFotoUrl;
        /// <summary>
        /// btnFotoNovo control.
        /// </summary>
        internal SimpleButton btnFotoNovo;
        /// <summary>
        /// btnFotoOk control.
        /// </summary>
        internal SimpleButton btnFotoOk;
        /// <summary>
        /// flcImagemLista control.
        /// </summary>
        internal FlowLayoutControl flcImagemLista;        
        /// <summary>
        /// tabGrafico control.
        /// </summary>
        internal DXTabItem tabGrafico;      
        /// <summary>
        /// btn90DiasEvolucaoDiaria control.
        /// </summary>
        internal Button btn90DiasEvolucaoDiaria;
        /// <summary>
        /// btnUmAnoEvolucaoDiaria control.
        /// </summary>
        internal Button btnUmAnoEvolucaoDiaria;
        /// <summary>
        /// btnTodoPeriodoEvolucaoDiaria control.
        /// </summary>
        internal Button btnTodoPeriodoEvolucaoDiaria;
        /// <summary>
        /// txtDataINGraficoDiario control.
        /// </summary>
        internal DateEdit txtDataINGraficoDiario;
        /// <summary>
        /// txtDataFNGraficoDiario control.
        /// </summary>
        internal DateEdit txtDataFNGraficoDiario;
        /// <summary>
        /// btnOkEvolucaoDiaria control.
        /// </summary>
        internal Button btnOkEvolucaoDiaria;
        /// <summary>
        /// chkExibirLabel control.
        /// </summary>
        internal CheckEdit chkExibirLabel;
        /// <summary>
        /// tabGraficos control.
        /// </summary>
        internal DXTabControl tabGraficos;
        /// <summary>
        /// chartEvolucaoDiaria control.
        /// </summary>
        internal ChartControl chartEvolucaoDiaria;        
        /// <summary>
        /// chartDiaSemana control.
        /// </summary>
        internal ChartControl chartDiaSemana;        
        /// <summary>
        /// chartHora control.
        /// </summary>
        internal ChartControl chartHora;
        /// <summary>
        /// chartAno control.
        /// </summary>
        internal ChartControl chartAno;
        /// <summary>
        /// gridTilesGrafico control.
        /// </summary>
        internal GridControl gridTilesGrafico;
        /// <summary>
        /// view control.
        /// </summary>
        internal CardView view;        
        /// <summary>
        /// tabHistorico control.
        /// </summary>
        internal DXTabItem tabHistorico;
        /// <summary>
        /// llgSelecionaGradeHistorico control.
        /// </summary>
        internal LayoutGroup llgSelecionaGradeHistorico;
        /// <summary>
        /// btnSelecionaGrade control.
        /// </summary>
        internal Button btnSelecionaGrade;
        /// <summary>
        /// lblGrade__Nome control.
        /// </summary>
        internal LayoutItem lblGrade__Nome;
        /// <summary>
        /// txtFilial control.
        /// </summary>
        internal ButtonEdit txtFilial;

        /// <summary>
        /// searchFilial control.
        /// </summary>
        internal ButtonInfo searchFilial;
        /// <summary>
        /// lblFilial__Nome control.
        /// </summary>
        internal LayoutItem lblFilial__Nome;
        /// <summary>
        /// txtDataINMovimento control.
        /// </summary>
        internal DateEdit txtDataINMovimento;
        /// <summary>
        /// txtDataFNMovimento control.
        /// </summary>
        internal DateEdit txtDataFNMovimento;
        /// <summary>
        /// btnVisualizarMovimento control.
        /// </summary>
        internal Button btnVisualizarMovimento;
        /// <summary>
        /// gcMovimento control.
        /// </summary>
        internal GridControl gcMovimento;

        /// <summary>
        /// tableViewMovimento control.
        /// </summary>
        internal TableView tableViewMovimento;
        /// <summary>
        /// colIdeMovimentoProduto control.
        /// </summary>
        internal GridColumn colIdeMovimentoProduto;
        /// <summary>
        /// colTipoMovProduto control.
        /// </summary>
        internal GridColumn colTipoMovProduto;
        /// <summary>
        /// colIdeMovimento control.
        /// </summary>
        internal GridColumn colIdeMovimento;
        /// <summary>
        /// colTransfMovimentoIde control.
        /// </summary>
        internal GridColumn colTransfMovimentoIde;
        /// <summary>
        /// colData control.
        /// </summary>
        internal GridColumn colData;
        /// <summary>
        /// colLinha control.
        /// </summary>
        internal GridColumn colLinha;
        /// <summary>
        /// colTipo_OperacaoMovimento control.
        /// </summary>
        internal GridColumn colTipo_OperacaoMovimento;
        /// <summary>
        /// colSequencia control.
        /// </summary>
        internal GridColumn colSequencia;
        /// <summary>
        /// colSaldoAnteriorMovimento control.
        /// </summary>
        internal GridColumn colSaldoAnteriorMovimento;
        /// <summary>
        /// colQtdeMovimento control.
        /// </summary>
        internal GridColumn colQtdeMovimento;
        /// <summary>
        /// colSaldoFinalMovimento control.
        /// </summary>
        internal GridColumn colSaldoFinalMovimento;
        /// <summary>
        /// colValor_Unit control.
        /// </summary>
        internal GridColumn colValor_Unit;
        /// <summary>
        /// colValor_Final control.
        /// </summary>
        internal GridColumn colValor_Final;
        /// <summary>
        /// tabImposto control.
        /// </summary>
        internal DXTabItem tabImposto;
        /// <summary>
        /// tabImpostoDetalhe control.
        /// </summary>
        internal DXTabControl tabImpostoDetalhe;
        /// <summary>
        /// chkAlterarImpostos control.
        /// </summary>
        internal CheckEdit chkAlterarImpostos;
        /// <summary>
        /// grbUnidadeTributavel control.
        /// </summary>
        internal LayoutGroup grbUnidadeTributavel;
        /// <summary>
        /// txtFatorTributavel control.
        /// </summary>
        internal SpinEdit txtFatorTributavel;
        /// <summary>
        /// txtUnidadeTributavel control.
        /// </summary>
        internal ButtonEdit txtUnidadeTributavel;

        /// <summary>
        /// searchUnidadeTributavel control.
        /// </summary>
        internal ButtonInfo searchUnidadeTributavel;

        /// <summary>
        /// newUnidadeTributavel control.
        /// </summary>
        internal ButtonInfo newUnidadeTributavel;
        /// <summary>
        /// lblUnidadeTributavel control.
        /// </summary>
        internal LayoutItem lblUnidadeTributavel;
        /// <summary>
        /// grpProdEsp control.
        /// </summary>
        internal LayoutGroup grpProdEsp;
        /// <summary>
        /// cbProdEspecifico control.
        /// </summary>
        internal ComboBoxEdit cbProdEspecifico;
        /// <summary>
        /// cbUF control.
        /// </summary>
        internal ComboBoxEdit cbUF;
        /// <summary>
        /// llyComb control.
        /// </summary>
        internal LayoutGroup llyComb;
        /// <summary>
        /// txtCodAnp control.
        /// </summary>
        internal TextEdit txtCodAnp;
        /// <summary>
        /// txtDesc_ANP control.
        /// </summary>
        internal TextEdit txtDesc_ANP;
        /// <summary>
        /// txtGLP control.
        /// </summary>
        internal SpinEdit txtGLP;
        /// <summary>
        /// txtValor_Partida control.
        /// </summary>
        internal SpinEdit txtValor_Partida;
        /// <summary>
        /// txtGNn control.
        /// </summary>
        internal SpinEdit txtGNn;
        /// <summary>
        /// txtGNi control.
        /// </summary>
        internal SpinEdit txtGNi;
        /// <summary>
        /// txtPercentualBiodiesel control.
        /// </summary>
        internal SpinEdit txtPercentualBiodiesel;
        /// <summary>
        /// cbIndicadorImportacaoCombustivel control.
        /// </summary>
        internal ComboBoxEdit cbIndicadorImportacaoCombustivel;
        /// <summary>
        /// cbUfCombustivel control.
        /// </summary>
        internal ComboBoxEdit cbUfCombustivel;
        /// <summary>
        /// grpSPED control.
        /// </summary>
        internal LayoutGroup grpSPED;
        /// <summary>
        /// cbTipoMercadoria control.
        /// </summary>
        internal ComboBoxEdit cbTipoMercadoria;
        /// <summary>
        /// cbIndicador_Escala control.
        /// </summary>
        internal ComboBoxEdit cbIndicador_Escala;
        /// <summary>
        /// txtCNPJ_Fabricante control.
        /// </summary>
        internal TextEdit txtCNPJ_Fabricante;
        /// <summary>
        /// txtCodigo_Beneficio_UF control.
        /// </summary>
        internal TextEdit txtCodigo_Beneficio_UF;
        /// <summary>
        /// txtExTipi control.
        /// </summary>
        internal TextEdit txtExTipi;
        /// <summary>
        /// grpOrigem control.
        /// </summary>
        internal LayoutGroup grpOrigem;
        /// <summary>
        /// cbOrigem control.
        /// </summary>
        internal ComboBoxEdit cbOrigem;
        /// <summary>
        /// txtNomeNF control.
        /// </summary>
        internal TextEdit txtNomeNF;
        /// <summary>
        /// txtNatRecPisCofins control.
        /// </summary>
        internal TextEdit txtNatRecPisCofins;
        /// <summary>
        /// txtCodigoServico control.
        /// </summary>
        internal TextEdit txtCodigoServico;
        /// <summary>
        /// txtCodTributacaoServico control.
        /// </summary>
        internal TextEdit txtCodTributacaoServico;
        /// <summary>
        /// txtCodNbsServico control.
        /// </summary>
        internal TextEdit txtCodNbsServico;
        /// <summary>
        /// txtNomeServico control.
        /// </summary>
        internal TextEdit txtNomeServico;
        /// <summary>
        /// txtCnaeServico control.
        /// </summary>
        internal TextEdit txtCnaeServico;
        /// <summary>
        /// cbAnexoSimplesNacional control.
        /// </summary>
        internal ComboBoxEdit cbAnexoSimplesNacional;
        /// <summary>
        /// txtBaseStRetido control.
        /// </summary>
        internal SpinEdit txtBaseStRetido;
        /// <summary>
        /// txtPercentualStRetido control.
        /// </summary>
        internal SpinEdit txtPercentualStRetido;
        /// <summary>
        /// txtValorStRetido control.
        /// </summary>
        internal SpinEdit txtValorStRetido;
        /// <summary>
        /// txtValorIcmsSubstituto control.
        /// </summary>
        internal SpinEdit txtValorIcmsSubstituto;
        /// <summary>
        /// txtBaseFcpStRetido control.
        /// </summary>
        internal SpinEdit txtBaseFcpStRetido;
        /// <summary>
        /// txtPercentualFcpStRetido control.
        /// </summary>
        internal SpinEdit txtPercentualFcpStRetido;
        /// <summary>
        /// txtValorFcpStRetido control.
        /// </summary>
        internal SpinEdit txtValorFcpStRetido;        
        /// <summary>
        /// btnAlterarTodoDadoUltimaCompra control.
        /// </summary>
        internal SimpleButton btnAlterarTodoDadoUltimaCompra;
        /// <summary>
        /// gcDadoUltimaCompra control.
        /// </summary>
        internal GridControl gcDadoUltimaCompra;
        /// <summary>
        /// tblDadoUltimaCompra control.
        /// </summary>
        internal TableView tblDadoUltimaCompra;        
        /// <summary>
        /// tabPromocao control.
        /// </summary>
        internal DXTabItem tabPromocao;
        /// <summary>
        /// grdPromocao control.
        /// </summary>
        internal Grid grdPromocao;
        /// <summary>
        /// llyCampanha control.
        /// </summary>
        internal LayoutItem llyCampanha;
        /// <summary>
        /// txtNomeCampanha control.
        /// </summary>
        internal TextEdit txtNomeCampanha;
        /// <summary>
        /// cbTipoPromocao control.
        /// </summary>
        internal ComboBoxEdit cbTipoPromocao;
        /// <summary>
        /// grpPromocao control.
        /// </summary>
        internal LayoutGroup grpPromocao;
        /// <summary>
        /// cbTabelaPromocao control.
        /// </summary>
        internal ComboBoxEdit cbTabelaPromocao;
        /// <summary>
        /// lygData control.
        /// </summary>
        internal LayoutGroup lygData;
        /// <summary>
        /// txtDataINPromo control.
        /// </summary>
        internal DateEdit txtDataINPromo;
        /// <summary>
        /// txtDataFNPromo control.
        /// </summary>
        internal DateEdit txtDataFNPromo;
        /// <summary>
        /// lygDiasEHora control.
        /// </summary>
        internal LayoutGroup lygDiasEHora;
        /// <summary>
        /// chkTodos control.
        /// </summary>
        internal CheckEdit chkTodos;
        /// <summary>
        /// chkSegunda control.
        /// </summary>
        internal CheckEdit chkSegunda;
        /// <summary>
        /// chkTerca control.
        /// </summary>
        internal CheckEdit chkTerca;
        /// <summary>
        /// chkQuarta control.
        /// </summary>
        internal CheckEdit chkQuarta;
        /// <summary>
        /// chkQuinta control.
        /// </summary>
        internal CheckEdit chkQuinta;
        /// <summary>
        /// chkSexta control.
        /// </summary>
        internal CheckEdit chkSexta;
        /// <summary>
        /// chkSabado control.
        /// </summary>
        internal CheckEdit chkSabado;
        /// <summary>
        /// chkDomingo control.
        /// </summary>
        internal CheckEdit chkDomingo;
        /// <summary>
        /// txtHoraINPromo control.
        /// </summary>
        internal TextEdit txtHoraINPromo;
        /// <summary>
        /// txtHoraFNPromo control.
        /// </summary>
        internal TextEdit txtHoraFNPromo;
        /// <summary>
        /// litQtdePromocao control.
        /// </summary>
        internal LayoutItem litQtdePromocao;
        /// <summary>
        /// txtPromocaoQtde control.
        /// </summary>
        internal SpinEdit txtPromocaoQtde;
        /// <summary>
        /// litQtdeAPagar control.
        /// </summary>
        internal LayoutItem litQtdeAPagar;
        /// <summary>
        /// txtPromocaoQtdeAPagar control.
        /// </summary>
        internal SpinEdit txtPromocaoQtdeAPagar;  
        /// <summary>
        /// litPromocaoDescontoPerc control.
        /// </summary>
        internal LayoutItem litPromocaoDescontoPerc;
        /// <summary>
        /// txtPromocaoDescontoPerc control.
        /// </summary>
        internal SpinEdit txtPromocaoDescontoPerc;
        /// <summary>
        /// litPromocaoDescontoValor control.
        /// </summary>
        internal LayoutItem litPromocaoDescontoValor;
        /// <summary>
        /// txtPromocaoDescontoValor control.
        /// </summary>
        internal SpinEdit txtPromocaoDescontoValor;
        /// <summary>
        /// txtPromocaoQtdeMaxima control.
        /// </summary>
        internal SpinEdit txtPromocaoQtdeMaxima;
        /// <summary>
        /// txtPromoPrecoCalculado control.
        /// </summary>
        internal ButtonEdit txtPromoPrecoCalculado;

        /// <summary>
        /// calcDesconto control.
        /// </summary>
        internal ButtonInfo calcDesconto;
        /// <summary>
        /// btnAddPromocao control.
        /// </summary>
        internal Button btnAddPromocao;
        /// <summary>
        /// gridPromocao control.
        /// </summary>
        internal GridControl gridPromocao;

        /// <summary>
        /// tblPromocao control.
        /// </summary>
        internal TableView tblPromocao;
        /// <summary>
        /// colIdePromocao control.
        /// </summary>
        internal GridColumn colIdePromocao;
        /// <summary>
        /// colTabelaPrecoPromocao control.
        /// </summary>
        internal GridColumn colTabelaPrecoPromocao;
        /// <summary>
        /// colPromocaoDataIN control.
        /// </summary>
        internal GridColumn colPromocaoDataIN;
        /// <summary>
        /// colPromocaoDataFN control.
        /// </summary>
        internal GridColumn colPromocaoDataFN;
        /// <summary>
        /// colPromocaoHoraIN control.
        /// </summary>
        internal GridColumn colPromocaoHoraIN;
        /// <summary>
        /// colPromocaoHoraFN control.
        /// </summary>
        internal GridColumn colPromocaoHoraFN;
        /// <summary>
        /// colPromocaoDia_Semana control.
        /// </summary>
        internal GridColumn colPromocaoDia_Semana;
        /// <summary>
        /// colPromocaoQtde control.
        /// </summary>
        internal GridColumn colPromocaoQtde;
        /// <summary>
        /// colPromocaoQtdeAPagar control.
        /// </summary>
        internal GridColumn colPromocaoQtdeAPagar;
        /// <summary>
        /// colPromocaoQtdeMaxima control.
        /// </summary>
        internal GridColumn colPromocaoQtdeMaxima;
        /// <summary>
        /// colPromocaoPerc control.
        /// </summary>
        internal GridColumn colPromocaoPerc;
        /// <summary>
        /// colPromocaoValor control.
        /// </summary>
        internal GridColumn colPromocaoValor;
        /// <summary>
        /// tabRelacionados control.
        /// </summary>
        internal DXTabItem tabRelacionados;
        /// <summary>
        /// txtProduto_Relacionado control.
        /// </summary>
        internal ButtonEdit txtProduto_Relacionado;

        /// <summary>
        /// searchProduto_Relacionado control.
        /// </summary>
        internal ButtonInfo searchProduto_Relacionado;
        /// <summary>
        /// lblProduto_RelacionadoNome control.
        /// </summary>
        internal LayoutItem lblProduto_RelacionadoNome;
        /// <summary>
        /// btnRelacionar_Produto control.
        /// </summary>
        internal Button btnRelacionar_Produto;
        /// <summary>
        /// btnRemover_Relacao control.
        /// </summary>
        internal Button btnRemover_Relacao;
        /// <summary>
        /// gridProdutos_Relacionados control.
        /// </summary>
        internal GridControl gridProdutos_Relacionados;

        /// <summary>
        /// tableViewProduto_Relacionado control.
        /// </summary>
        internal TableView tableViewProduto_Relacionado;
        /// <summary>
        /// colIdeProduto_Relacionado control.
        /// </summary>
        internal GridColumn colIdeProduto_Relacionado;
        /// <summary>
        /// colCodigoProduto_Relacionado control.
        /// </summary>
        internal GridColumn colCodigoProduto_Relacionado;
        /// <summary>
        /// colCodigoPadrao_Relacionado control.
        /// </summary>
        internal GridColumn colCodigoPadrao_Relacionado;
        /// <summary>
        /// colNomeProduto_Relacionado control.
        /// </summary>
        internal GridColumn colNomeProduto_Relacionado;
        /// <summary>
        /// btnHelpRelacionado control.
        /// </summary>
        internal Button btnHelpRelacionado;
        /// <summary>
        /// tabIntegracoes control.
        /// </summary>
        internal DXTabItem tabIntegracoes;
        /// <summary>
        /// chkSincronizarNuvemShop control.
        /// </summary>
        internal CheckEdit chkSincronizarNuvemShop;
        /// <summary>
        /// chkSincronizaWeb control.
        /// </summary>
        internal CheckEdit chkSincronizaWeb;
        /// <summary>
        /// chkVariavel control.
        /// </summary>
        internal CheckEdit chkVariavel;
        /// <summary>
        /// txtIdMercos control.
        /// </summary>
        internal SpinEdit txtIdMercos;
        /// <summary>
        /// llyNuvemShop control.
        /// </summary>
        internal LayoutItem llyNuvemShop;
        /// <summary>
        /// txtIdNuvemShop control.
        /// </summary>
        internal ButtonEdit txtIdNuvemShop;
        /// <summary>
        /// saveIdNuvemShop control.
        /// </summary>
        internal ButtonInfo saveIdNuvemShop;
        /// <summary>
        /// llyNuvemShopVariacao control.
        /// </summary>
        internal LayoutItem llyNuvemShopVariacao;
        /// <summary>
        /// txtVariacaoIdNuvemShop control.
        /// </summary>
        internal ButtonEdit txtVariacaoIdNuvemShop;
        /// <summary>
        /// saveVariacaoIdNuvemShop control.
        /// </summary>
        internal ButtonInfo saveVariacaoIdNuvemShop;
        /// <summary>
        /// txtIdTelriBex control.
        /// </summary>
        internal TextEdit txtIdTelriBex;
        /// <summary>
        /// chkFabricado control.
        /// </summary>
        internal CheckEdit chkFabricado;
        /// <summary>
        /// chkDesagregado control.
        /// </summary>
        internal CheckEdit chkDesagregado;
        /// <summary>
        /// chkInsumo control.
        /// </summary>
        internal CheckEdit chkInsumo;
        /// <summary>
        /// llyMonitorKds control.
        /// </summary>
        internal LayoutItem llyMonitorKds;
        /// <summary>
        /// txtTempoPreparo control.
        /// </summary>
        internal SpinEdit txtTempoPreparo;
        /// <summary>
        /// chkProdutoCouvert control.
        /// </summary>
        internal CheckEdit chkProdutoCouvert;
        /// <summary>
        /// cbSincronizarIfood control.
        /// </summary>
        internal ComboBoxEdit cbSincronizarIfood;
        /// <summary>
        /// chkImpressaoIndividual control.
        /// </summary>
        internal CheckEdit chkImpressaoIndividual;
        /// <summary>
        /// chkKit control.
        /// </summary>
        internal CheckEdit chkKit;
        /// <summary>
        /// chkAlterarKit control.
        /// </summary>
        internal CheckEdit chkAlterarKit;
        /// <summary>
        /// chkDesagruparKitVenda control.
        /// </summary>
        internal CheckEdit chkDesagruparKitVenda;
        /// <summary>
        /// chkAdicional control.
        /// </summary>
        internal CheckEdit chkAdicional;
        /// <summary>
        /// txtMaxAdicionais control.
        /// </summary>
        internal SpinEdit txtMaxAdicionais;
        /// <summary>
        /// chkCombinado control.
        /// </summary>
        internal CheckEdit chkCombinado;
        /// <summary>
        /// txtMaxCombinacoes control.
        /// </summary>
        internal SpinEdit txtMaxCombinacoes;
        /// <summary>
        /// grpClassCombinado control.
        /// </summary>
        internal LayoutGroup grpClassCombinado;
        /// <summary>
        /// txtClassificacaoCombinacao control.
        /// </summary>
        internal ButtonEdit txtClassificacaoCombinacao;

        /// <summary>
        /// searchClassificacaoCombinacao control.
        /// </summary>
        internal ButtonInfo searchClassificacaoCombinacao;

        /// <summary>
        /// newClassificacaoCombinacao control.
        /// </summary>
        internal ButtonInfo newClassificacaoCombinacao;

        /// <summary>
        /// removeClassificacaoCombinacao control.
        /// </summary>
        internal ButtonInfo removeClassificacaoCombinacao;
        /// <summary>
        /// lbltxtClassificacaoCombinacao control.
        /// </summary>
        internal LayoutItem lbltxtClassificacaoCombinacao;
        /// <summary>
        /// chkTipoRefeicaoImendes control.
        /// </summary>
        internal CheckEdit chkTipoRefeicaoImendes;
        /// <summary>
        /// txtSincronizadoImendes control.
        /// </summary>
        internal TextEdit txtSincronizadoImendes;
        /// <summary>
        /// txtIdImendes control.
        /// </summary>
        internal SpinEdit txtIdImendes;
        /// <summary>
        /// txtDataEnvio control.
        /// </summary>
        internal TextEdit txtDataEnvio;
        /// <summary>
        /// txtDataInclusao control.
        /// </summary>
        internal TextEdit txtDataInclusao;
        /// <summary>
        /// txtDataDevolucao control.
        /// </summary>
        internal TextEdit txtDataDevolucao;
        /// <summary>
        /// txtMotivoDevolucao control.
        /// </summary>
        internal TextEdit txtMotivoDevolucao;        
        /// <summary>
        /// tabVariante control.
        /// </summary>
        internal DXTabItem tabVariante;
        /// <summary>
        /// grpVariacao control.
        /// </summary>
        internal LayoutGroup grpVariacao;
        /// <summary>
        /// cbTipoVariacao1 control.
        /// </summary>
        internal ComboBoxEdit cbTipoVariacao1;
        /// <summary>
        /// cbTipoVariacao2 control.
        /// </summary>
        internal ComboBoxEdit cbTipoVariacao2;
        /// <summary>
        /// cbTipoVariacao3 control.
        /// </summary>
        internal ComboBoxEdit cbTipoVariacao3;
    }
}
