/*
 * Resets the product window to a blank new-product state, fills the three variation type combos,
 * loads the supplier grid and closes the window. clearForm first swaps obj for a fresh base
 * product from ProdutoBLL. It then empties or defaults the editors and the selection fields. After
 * that it calls the fill and refresh helpers that rebuild grids and lookups from the fields it
 * just reset. loadCbTipoVariacao runs as clearForm's last step, so its enabled states and
 * selections read the new obj.
 */
namespace MibeVio.Estoque
{
    using Entity;
    using Entity.Enumerators.EstoqueEnumerators;
    using Entity.Models.View;
    using Entity.Models.View.ProdutoViewModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Timers;
    using Util;
    using System.Windows;
    using Util.Extensions;
    using System.Windows.Controls;
    using BLL;
    using Entity.Models;
    using System.Data;
    using System.Windows.Forms;
    using Entity.Enumerators;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Ribbon;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Editors;
using ProdutoEnumerators = Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;

    /// <summary>
    /// Interaction logic for ProdutoUI.xaml
    /// </summary>
    public partial class ProdutoUI : DevExpress.Xpf.Ribbon.DXRibbonWindow, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Binds all three variation combos to the one shared listTipoVariacao, then selects each
        /// combo's item from the matching TipoVariacao Ide on obj. The Insert guard only adds an
        /// entry at index 0 when the list is non-empty and its first item has a non-empty Ide. A
        /// repeat call on a list that already starts with an empty-Ide item therefore adds nothing
        /// more.
        /// </summary>
        private void loadCbTipoVariacao()
        {
            // ItemsSource is set before the Insert below, and all three combos share one list
            // instance. The RefreshData calls at the end make them show the inserted entry.
            cbTipoVariacao1.ItemsSource = listTipoVariacao;
            cbTipoVariacao2.ItemsSource = listTipoVariacao;
            cbTipoVariacao3.ItemsSource = listTipoVariacao;

            if (listTipoVariacao.Any() && listTipoVariacao.FirstOrDefault().Ide.isNotEmpty())
                listTipoVariacao.Insert(0, new TipoVariacao());

            // A combo stays editable only while obj has no Ide for that variation slot. Once a
            // variation type is stored on the product, its combo is locked.
            cbTipoVariacao1.IsEnabled = obj.TipoVariacao1__Ide.isEmpty();
            cbTipoVariacao2.IsEnabled = obj.TipoVariacao2__Ide.isEmpty();
            cbTipoVariacao3.IsEnabled = obj.TipoVariacao3__Ide.isEmpty();

            // When no list item's Ide equals the product's Ide, the combo gets a new TipoVariacao
            // instance instead of null.
            cbTipoVariacao1.SelectedItem = listTipoVariacao.Where(i =>
                            i.Ide.Equals(obj.TipoVariacao1__Ide)).FirstOrDefault() ?? new TipoVariacao();
            cbTipoVariacao2.SelectedItem = listTipoVariacao.Where(i =>
                            i.Ide.Equals(obj.TipoVariacao2__Ide)).FirstOrDefault() ?? new TipoVariacao();
            cbTipoVariacao3.SelectedItem = listTipoVariacao.Where(i =>
                            i.Ide.Equals(obj.TipoVariacao3__Ide)).FirstOrDefault() ?? new TipoVariacao();

            // Reloads each combo so it reflects the Insert made after ItemsSource was assigned.
            cbTipoVariacao1.RefreshData();
            cbTipoVariacao2.RefreshData();
            cbTipoVariacao3.RefreshData();
        }

        /// <summary>
        /// listFornecedores receives the same collection reference as obj.Fornecedores, so edits
        /// through it change the product's supplier list. The grid shows only rows whose Status is
        /// not -1. Those rows still stay in the list.
        /// </summary>
        private void fillListFornecedores()
        {
            listFornecedores = obj.Fornecedores;
            // Where is lazy, so the grid re-enumerates listFornecedores whenever it reads its
            // source and picks up later changes in the list.
            gridFornecedores.ItemsSource = listFornecedores.Where(i => i.Status != -1);
        }
        private void BiFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callClose();
        /// <summary>
        /// Any exception thrown while the window closes is shown in the status bar instead of being
        /// raised to the ribbon click.
        /// </summary>
        private void callClose()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }


        #region CLEAR

        /// <summary>
        /// Must set obj before loadCbTipoVariacao at the end, which reads obj's variation Ides.
        /// Several sel* fields are reset before the fill helpers that use them.
        /// </summary>
        private void clearForm()
        {
            obj = ProdutoBLL.createProdutoBaseParaCadastro();

            txtIde.EditValue = Guid.Empty;

            txtCodigo.Text = string.Empty;
            // With BloquearCodProduto on, the code field is disabled and its tooltip says a code
            // will be generated.
            txtCodigo.IsEnabled = !config.BloquearCodProduto;
            txtCodigo.ToolTip = config.BloquearCodProduto ? "Um código será gerado automáticamente." : string.Empty;
            txtNome.Text = string.Empty;
            txtNomeApelido.Text = string.Empty;
            txtNomeNF.Text = string.Empty;
            cbTipo.SelectedIndex = 0;
            selClasse = new Classe();
            txtClasse.Text = string.Empty;
            lblClasse__Nome.Label = string.Empty;
            selSubclasse = new Subclasse();
            txtSubclasse.Text = string.Empty;
            lblSubclasse__Nome.Label = string.Empty;
            selGrupo = new Grupo();
            txtGrupo.Text = string.Empty;
            lblGrupo__Nome.Label = string.Empty;
            selFamilia = new Familia();
            txtFamilia.Text = string.Empty;
            lblFamilia__Nome.Label = string.Empty;
            selArea_Impressao = new Area_Impressao();
            txtArea_Impressao.Text = string.Empty;
            lblArea_Impressao__Nome.Label = string.Empty;
            marca = new Marca();
            txtMarca.Text = string.Empty;
            lblMarca__Nome.Label = string.Empty;
            txtNCM.Text = string.Empty;
            // The "%" format specifier multiplies by 100, so 0.00m shows "0.00 %". A rate of 0.18m
            // would show "18.00 %".
            lblCargaTrib.Content = 0.00m.ToString("0.00 %");

            selUnidade = new UnidadeMedida();
            selUnidadeFator = new UnidadeMedida();
            selUnidadeTributavel = new UnidadeMedida();
            txtFator.Text = string.Empty;
            chkEditarFator.IsChecked = false;
            txtFatorTributavel.Text = string.Empty;
            chkAlertaNoItem.IsChecked = false;

            txtObs.Text = string.Empty;
            txtDataCadastro.Text = string.Empty;
            txtCodigo_Fabricante1.Text = string.Empty;
            txtCodigo_Fabricante2.Text = string.Empty;
            txtCodigo_EAN.Text = string.Empty;
            chkControla_Estoque.IsChecked = true;
            chkFracionado.IsChecked = false;
            chkInativo.IsChecked = false;
            chkBloqueado.IsChecked = false;
            chkBloqueadoParaVenda.IsChecked = false;
            chkComplemento.IsChecked = false;
            chkInsumo.IsChecked = false;
            chkFabricado.IsChecked = false;
            chkDesagregado.IsChecked = false;
            chkExigeSenha.IsChecked = false;
            chkAdicional.IsChecked = false;
            chkCombinado.IsChecked = false;
            chkVendaPreco.IsChecked = false;
            chkCompraPreco.IsChecked = false;
            chkCasasDecimais.IsChecked = false;
            chkProdutoCouvert.IsChecked = false;
            // Selects the iFood sync option whose integer value is 0.
            cbSincronizarIfood.selectIndexFromIntValue(0);
            txtDesconto_Maximo_Perc.Text = string.Empty;
            txtMaxAdicionais.EditValue = 0m;
            txtMaxCombinacoes.EditValue = 0m;
            chkSincronizaWeb.IsChecked = false;
            chkSincronizarNuvemShop.IsChecked = false;
            chkVariavel.IsChecked = false;
            txtIdMercos.EditValue = string.Empty;
            // External-system ids are cleared and made read-only for a new product. The TelriBex
            // id is cleared but keeps its enabled state.
            txtIdMercos.IsEnabled = false;
            txtIdNuvemShop.EditValue = string.Empty;
            txtIdNuvemShop.IsEnabled = false;
            txtVariacaoIdNuvemShop.EditValue = string.Empty;
            txtVariacaoIdNuvemShop.IsEnabled = false;
            txtIdTelriBex.EditValue = string.Empty;
            selCombinado_Classificacao = new Classificacao_Mercadologica();
            lbltxtClassificacaoCombinacao.Label = string.Empty;
            // A chained assignment clears both commission percent and value fields for both
            // sellers in one statement.
            txtComissao_Perc.EditValue = txtComissao_Valor.EditValue = txtComissaoPercVendedor2.EditValue = txtComissaoValorVendedor2.EditValue = string.Empty;
            selComissao = new List<Produto_Comissao>();
            chkExportarBalanca.IsChecked = false;
            chkImprimirDataEmbalagem.IsChecked = false;
            chkConfirmarPeso.IsChecked = false;
            txtDepartamento.Text = string.Empty;
            txtLocalizacao.Text = string.Empty;
            txtMedAbc.Text = string.Empty;
            txtMedReg.Text = string.Empty;
            txtMedCodigoAnvisa.Text = string.Empty;
            txtMedPrincipioAtivo.Text = string.Empty;
            txtMedPMC.EditValue = 0m;
            txtMotivoIsencaoAnvisa.EditValue = string.Empty;
            chkAlterarImpostos.IsChecked = false;
            cbProdEspecifico.SelectedIndex = 0;
            cbUF.SelectedIndex = 0;
            txtCodAnp.Text = string.Empty;
            txtDesc_ANP.Text = string.Empty;
            txtGLP.EditValue = 0.0000m;
            txtGNn.EditValue = 0.0000m;
            txtGNi.EditValue = 0.0000m;
            txtValor_Partida.EditValue = 0.00m;
            txtCNPJ_Fabricante.EditValue = String.Empty;
            txtCodigo_Beneficio_UF.EditValue = String.Empty;
            txtExTipi.EditValue = String.Empty;
            txtPercentualBiodiesel.EditValue = 0.0000m;
            cbIndicadorImportacaoCombustivel.SelectedIndex = 0;
            cbUfCombustivel.SelectedIndex = 0;
            dadosUltimaCompra = new List<ProdutoUltimaCompra>();
            // Unlike the lazy filter in fillListFornecedores, ToList hands the grid a snapshot.
            // Later additions to dadosUltimaCompra will not appear until ItemsSource is set again.
            gcDadoUltimaCompra.ItemsSource = dadosUltimaCompra.Where(i => i.Status.isNotApagado()).ToList();
            bStatus.Content = string.Empty;
            rpgOutrasOpcoes.IsVisible = false;
            txtNovoEstoque.EditValue = null;
            clearEstoqueMinimoForm();
            txtxPed.Text = string.Empty;
            txtnItemPed.Text = string.Empty;
            txtNatRecPisCofins.EditValue = string.Empty;
            txtCodigoServico.EditValue = string.Empty;
            txtCodTributacaoServico.EditValue = string.Empty;
            txtCnaeServico.EditValue = string.Empty;
            txtNomeServico.EditValue = string.Empty;
            cbAnexoSimplesNacional.SelectedIndex = 0;
            txtCodNbsServico.EditValue = string.Empty;
            txtIdeComissao.EditValue = Guid.Empty;

            estoques = new List<ProdutoEstoqueMinimoGridViewModel>();
            // Hides the color and size columns and empties the minimum-stock grid, then refreshes
            // it so no stale rows remain.
            colEstoqueMinimoCor.Visible = colEstoqueMinimoTamanho.Visible = false;
            gridEstoqueMinimo.ItemsSource = null;
            gridEstoqueMinimo.RefreshData();

            createFiliasCydaros();
            selProduto_Preco = new ProdutoPreco();
            atualizaListaPrecos();
            listFornecedores = new List<Produto_Fornecedores>();
            // Here the supplier grid gets a new, unfiltered list that is not obj.Fornecedores.
            // fillListFornecedores later rebinds listFornecedores to the product's own collection.
            gridFornecedores.ItemsSource = listFornecedores;
            clearFornecedoresForm();
            lbltxtClassificacao_Mecadologica_Nome.Label = String.Empty;
            selClassificacao_Mercadologica = new Classificacao_Mercadologica();
            imgProduto.EditValue = null;
            fillListFotos();
            fillGridProdutoValidade();
            txtPeso_Liquido.EditValue = 0m;
            txtPeso_Bruto.EditValue = 0m;
            txtComprimento.EditValue = txtLargura.EditValue = txtAltura.EditValue = 0m;

            chkPreCadastro.EditValue = false;
            chkNaoGeraCashback.EditValue = false;

            tabMovimentar.SelectedIndex = 0;
            cbTipo.IsEnabled = true;
            // The branch defaults to a copy of the logged-in filial, and fillFilial is then
            // called.
            selFilial = Login.get.copyFilial;
            fillFilial();
            // The movement date range starts and ends on today's date, with the time part dropped.
            txtDataINMovimento.EditValue = DateTime.Now.Date;
            txtDataFNMovimento.EditValue = DateTime.Now.Date;
            txtNome.Focus();

            gridProdutos_Relacionados.ItemsSource = null;
            gridProdutos_Relacionados.RefreshData();
            selProdutoRelacionado = new Produto();
            txtProduto_Relacionado.Text = string.Empty;
            lblProduto_RelacionadoNome.Label = string.Empty;

            txtValidade_Dias.EditValue = string.Empty;
            cbTipoPromocao.SelectedIndex = 0;
            clearFormPromocao(true);
            fillTipoPromocao();
            cbOrigem.SelectedIndex = 0;
            // Picks the index equal to ProdutoAcabado's integer value. This relies on the combo's
            // item order matching the enum values.
            cbTipoMercadoria.SelectedIndex = ProdutoEnumerators.TipoMercadoriaProduto.ProdutoAcabado.toInt();
            chkKit.IsChecked = false;

            gcMovimento.ItemsSource = null;
            gcMovimento.RefreshData();

            // Scale indicator, tax class, CEST and unit take their defaults from config. Each sel*
            // field is set just before its fill method.
            cbIndicador_Escala.selectIndexFromStringValue(config.Produto__IndicadorEscala);
            selClasseImposto = config.ClasseImposto;
            fillClasseImposto();

            selCEST = config.CEST;
            fillCEST();

            // Overrides the empty UnidadeMedida assigned earlier in this method with the
            // configured default unit.
            selUnidade = config.Unidade;
            fillUnidade();

            fillCodigoAdicionalGrid();

            // The margin column's visibility is the result of the negative-permission check for
            // the NaoPermiteVerPrecoDeCustoProduto screen with Acessar access.
            tableColumnMargem.Visible = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto,
                                                                                           PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

            fillInformacaoNutricional(true);

            chkImpressaoIndividual.IsChecked = false;

            cbVendaPorDimensao.SelectedIndex = 0;

            chkFotoPrincipal.IsChecked = false;
            selFoto = new Foto();
            fotoToDelete = new Foto();
            txtUrl.EditValue = string.Empty;

            rpgPromocoes.IsVisible = false;
            chkTipoRefeicaoImendes.IsChecked = false;
            txtIdImendes.EditValue = string.Empty;
            txtSincronizadoImendes.EditValue = string.Empty;
            txtDataEnvio.EditValue = string.Empty;
            txtDataInclusao.EditValue = string.Empty;
            txtDataDevolucao.EditValue = string.Empty;
            txtMotivoDevolucao.EditValue = string.Empty;

            // The variant tab is collapsed when the form is cleared.
            tabVariante.Visibility = Visibility.Collapsed;

            txtTempoPreparo.EditValue = string.Empty;

            // Runs last so the variation combos follow the fresh obj assigned at the top of
            // clearForm.
            loadCbTipoVariacao();
        }
        #endregion
    }
}
