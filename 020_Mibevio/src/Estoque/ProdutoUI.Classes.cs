/*
 * Supports the product editing window: it checks the form before saving, reloads a product by its
 * code and fills the class, tax class, subclass, group, family and brand pickers from search
 * dialogs, new-record dialogs or typed codes. It also prints labels, loads each tab's data when
 * that tab is opened, and edits the per-branch minimum and ideal stock grid. The handlers share
 * the current product in obj, the chosen lookups in the sel fields and marca, and the stock rows
 * in estoques. The inicializando flag stays true until the window has loaded, so reloadProduto
 * does nothing before then. Most handlers catch their errors and show the message in bStatus
 * instead of passing it on.
 */
using System;
using DevExpress.Xpf.Core;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using BLL;
using System.Collections.ObjectModel;
using ApiImendes;
using DevExpress.Xpf.Ribbon;
using Util.Extensions;
using System.Net.Http;
using DevExpress.Xpf.Grid;
using System.ComponentModel;
using Entity.Enumerators.EstoqueEnumerators;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Entity.Models.View;
using Entity.Models;
using System.Windows.Threading;
using DevExpress.Mvvm;
using MibeVio.Estoque.ProdutoUIs;
using Util.CustomClasses;
using Util.Exceptions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interação lógica para ProdutoUI.xaml
    /// </summary>
    public partial class ProdutoUI : DXRibbonWindow, INotifyPropertyChanged
    {
        #region Form

        /// <summary>
        /// Runs each check in turn and throws ExceptionFP at the first one that fails, so the
        /// caller sees a single message. The permission check and the conversion factor rules run
        /// before any field check.
        /// </summary>
        private void validForm()
        {
            PermissionValidatorBLL.valPermissao(Tela.Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            validFatorConversao();

            if (txtComissao_Perc.HasValidationError || txtComissaoPercVendedor2.HasValidationError)
                throw new Util.Exceptions.ExceptionFP("Percentual de comissão inválido.");

            if (txtComissao_Valor.HasValidationError || txtComissaoValorVendedor2.HasValidationError)
                throw new Util.Exceptions.ExceptionFP("Valor de comissão inválido.");

            if (txtMaxCombinacoes.HasValidationError)
                throw new Util.Exceptions.ExceptionFP("Maximo de combinações inválido.");

            // The fuel fields must be set together. For example, indicator -1 with UF 5 fails
            // here, indicator 0 with UF 0 fails on the next check, and indicator -1 with UF 0
            // passes both checks.
            if (cbIndicadorImportacaoCombustivel.getIntValue().isLessThanZero() && cbUfCombustivel.getIntValue().isGreaterThanZero())
            { throw new ExceptionFP("Informe o indicador de importação do combustível"); }

            if (cbIndicadorImportacaoCombustivel.getIntValue().isGreaterThanEqualToZero() && cbUfCombustivel.getIntValue().isLessThanEqualToZero())
            { throw new ExceptionFP("Informe a UF originaria do combustível"); }

            // The minimum-price check and the EAN check are independent: each runs when its own
            // setting is on, so both apply when both settings are on.
            if (config.BloquearPrecoMenorQueCusto)
            {
                // Prefers the cost-table row already in the price grid, because it may hold an
                // edit that is not yet saved.
                var tabelaCusto = precosProdutoObservableCollection.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide));

                // If the grid has no row for the default cost table, the stored price for this
                // product and table is used instead.
                tabelaCusto = tabelaCusto ?? ProdutoPrecoBLL.get(obj.Ide, Login.get.TabelaPrecoCustoPadrao__Ide);
                
                // Only tables not marked as cost are compared. When no cost price is found the
                // limit becomes 0, so only a negative price fails. For example, with cost 10, a
                // sale price of 9.50 throws and a price of 10 passes.
                if (precosProdutoObservableCollection.Any(i => i.TabelaPreco.Custo == false && i.Preco < (tabelaCusto?.Preco ?? 0)))
                    throw new ExceptionFP("Existem um ou mais preços com valor menor que o preço da tabela de custo padrão. Tabela: " + tabelaCusto?.TabelaPreco?.Nome);
            }
            if (config.BloquearCadastroSemEanInformado)
            {
                // Only an empty EAN field fails; the EAN value is not checked here.
                if (txtCodigo_EAN.Text.isEmpty())
                    throw new ExceptionFP("Código EAN não informado.");
            }
        }

        /// <summary>
        /// A factor and its unit must be given together, and a factor is allowed only for
        /// fractional products that are neither sold nor bought by price. For example, factor 12
        /// with no unit fails the first check, and factor 0 with a unit fails the second.
        /// </summary>
        private void validFatorConversao()
        {
            if(txtFator.getDecimalValue().isGreaterThanZero() && selUnidadeFator.Ide.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Unidade de fator de conversão é obrigatória");

            if(txtFator.getDecimalValue().isZero() && selUnidadeFator.Ide.isNotEmpty())
                throw new Util.Exceptions.ExceptionFP("O fator de conversão é obrigatório");

            // When the fractional checkbox has no value (IsChecked is null), this check is
            // skipped.
            if (chkFracionado.IsChecked.HasValue && chkFracionado.IsChecked.Value == false && txtFator.getDecimalValue().isGreaterThanZero())
                throw new Util.Exceptions.ExceptionFP("Só é possivel configurar fator de conversão para produtos que aceitem quantidade fracionada");

            if (chkVendaPreco.IsChecked.HasValue && chkVendaPreco.IsChecked.Value && txtFator.getDecimalValue().isGreaterThanZero())
                throw new Util.Exceptions.ExceptionFP("Não é possivel configurar fator de conversão para produtos vendidos por preço");

            if (chkCompraPreco.IsChecked.HasValue && chkCompraPreco.IsChecked.Value && txtFator.getDecimalValue().isGreaterThanZero())
                throw new Util.Exceptions.ExceptionFP("Não é possivel configurar fator de conversão para produtos comprados por preço");
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            reloadProduto();
        }

        /// <summary>
        /// Loads the full product for the trimmed code and shows it only if the result has a code.
        /// An unknown code therefore leaves the form as it was. The form is cleared before the
        /// loaded product is assigned and filled in.
        /// </summary>
        private void reloadProduto()
        {
            if (!inicializando)
            {
                var value = txtCodigo.getStringValue().Trim();

                if (value.isNotEmpty())
                {
                    var Produto = ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(value);
                    if (Produto.Codigo.isNotEmpty())
                    {
                        clearForm();
                        obj = Produto;
                        fillForm();
                    }
                }

                // This runs even when the code is empty, so the related products tab gets its list
                // if it is open and the list is still empty.
                if (currentTab == tabRelacionados.Name && obj.Relacionados.Count() == 0)
                    listProdRelacionados();
            }
        }

        /// <summary>
        /// Refills the current obj in place and redraws the form, without clearing the form or
        /// looking the product up by code again.
        /// </summary>
        private void lightRealoadProduto()
        {
            ProdutoBLL.fillForEdit(obj);
            this.fillForm();
        }

        /// <summary>
        /// Only suggests a new code while the code field can be edited, then moves focus to the
        /// name field.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = ProdutoBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            saveFormTransaction();
        }

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            // Saves the same way as btnSalvar but keeps the window open after saving.
            saveFormTransaction(closeWindow: false);
        }

        /// <summary>
        /// Opens the class form to create a new class. Any error is shown in the status bar instead
        /// of being thrown.
        /// </summary>
        private void newClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClasseUIs.ClasseUI ClasseUI = new ClasseUIs.ClasseUI())
                {
                    ClasseUI.ShowDialog();
                    // The dialog's obj has a code only once it saved a record, so a dialog closed
                    // without saving keeps the current choice.
                    if (ClasseUI.obj.Codigo.isNotZero())
                    {
                        selClasse = ClasseUI.obj;

                        txtClasse.Text = selClasse.Codigo.ToString();
                        lblClasse__Nome.Label = selClasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnRecarregaProduto(object sender, RoutedEventArgs e)
        {
            reloadProduto();
        }

        private void fillClasseImposto()
        {
            // A tax class with code zero is treated as no selection, so the field is left empty
            // instead of showing 0.
            txtClasse_Imposto.EditValue = selClasseImposto.Codigo.isZero() ? string.Empty : selClasseImposto.Codigo.ToString();
            lblClasse_Imposto__Nome.Label = selClasseImposto.Nome;
        }

        private void txtClasse_Imposto_LostFocus(object sender, RoutedEventArgs e)
        {
            // Looks the tax class up by the typed number and replaces the selection with the
            // result, then refreshes the code and the name label.
            selClasseImposto = ClasseImpostoBLL.getByCodigo(txtClasse_Imposto.getIntValue());
            fillClasseImposto();
        }

        /// <summary>
        /// Whatever object the search dialog returns replaces the current tax class, and the form
        /// is then refreshed from it.
        /// </summary>
        private void callSearchClasseImposto(string start_filtro)
        {
            try
            {
                using (ClasseImpostoSearchUI ClasseImpostoSearchUI = new ClasseImpostoSearchUI(start_filtro, false))
                {
                    ClasseImpostoSearchUI.ShowDialog();
                    selClasseImposto = ClasseImpostoSearchUI.selectedObject;

                    fillClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClasse_Imposto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing the down arrow opens the search with the typed text as its starting filter.
            // The search button below starts it with an empty filter.
            if (e.Key.Equals(Key.Down))
                callSearchClasseImposto(txtClasse_Imposto.Text);
        }

        private void searchClasse_Imposto_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasseImposto(string.Empty);
        }

        /// <summary>
        /// The object returned by the new tax class form replaces the current selection, even if
        /// the form was closed without saving.
        /// </summary>
        private void btnNovaClasseImposto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClasseImpostoUI ClasseImpostoUI = new ClasseImpostoUI())
                {
                    ClasseImpostoUI.ShowDialog();
                    selClasseImposto = ClasseImpostoUI.classeImposto;

                    fillClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the tax class form on the current selection and takes back the object the form
        /// holds once it closes.
        /// </summary>
        private void btnEditarClasseImposto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClasseImpostoUI ClasseImpostoUI = new ClasseImpostoUI(selClasseImposto))
                {
                    ClasseImpostoUI.ShowDialog();
                    selClasseImposto = ClasseImpostoUI.classeImposto;

                    fillClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }



        private void btnNovo_Click(object sender, RoutedEventArgs e)
        {

            clearForm();
        }


        /// <summary>
        /// Clearing inicializando here lets reloadProduto run from now on. If a code is already
        /// filled in, focus goes straight to the name field.
        /// </summary>
        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.Text.Length > 0)
                txtNome.Focus();

            inicializando = false;
        }

        private void btnEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            callPrintEtiquetas();
        }

        /// <summary>
        /// Labels are refused for inactive products and for products with a grade. These errors are
        /// plain exceptions caught below, so they only reach the status bar.
        /// </summary>
        private void callPrintEtiquetas()
        {
            try
            {
                if (obj.Inativo)
                    throw new Exception("Não é possível gerar etiqueta para um produto inativo.");

                if (obj.isGrade())
                    throw new Exception("Só é possível imprimir etiquetas de produtos de grade pela tela de grade de produtos.");

                var EtiquetaUI_PrintFast = new EtiquetaUI_PrintFast(obj);
                EtiquetaUI_PrintFast.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// The object returned by the search dialog replaces selClasse, and the class field and
        /// name label are then refreshed from it.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            try
            {
                using (ClasseUIs.ClasseSearchUI ClasseSearchUI = new ClasseUIs.ClasseSearchUI(start_filtro, false))
                {
                    ClasseSearchUI.ShowDialog();
                    selClasse = ClasseSearchUI.selectedObject;

                    fillClasse();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.Text);
        }

        /// <summary>
        /// Empty or non-numeric text selects a new blank class, so fillClasse then clears the
        /// field. For example, the text "abc" becomes an empty field with an empty name label.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtClasse.Text) && int.TryParse(txtClasse.Text, out int codigo))
                selClasse = ClasseBLL.get(int.Parse(txtClasse.Text));

            else
                selClasse = new Entity.Classe();

            fillClasse();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            // The class search starts with the typed text as its filter, unlike the subclass,
            // group and family buttons, which start with an empty filter.
            callSearchClasse(txtClasse.Text);
        }

        private void fillClasse()
        {
            txtClasse.Text = selClasse.Codigo.isZero() ? string.Empty : selClasse.Codigo.ToString();
            lblClasse__Nome.Label = selClasse.Nome;
        }

        /// <summary>
        /// Works the same way as the class search: the result replaces selSubclasse and the field
        /// and label are refreshed from it.
        /// </summary>
        private void callSearchSubclasse(string start_filtro)
        {
            try
            {
                using (Estoque.SubclasseUIs.SubclasseSearchUI SubclasseSearchUI = new Estoque.SubclasseUIs.SubclasseSearchUI(start_filtro))
                {
                    SubclasseSearchUI.ShowDialog();
                    selSubclasse = SubclasseSearchUI.selectedObject;

                    fillSubclasse();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.Text);
        }

        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(string.Empty);
        }

        /// <summary>
        /// The same rule as for the class: text that cannot be parsed as a number selects a blank
        /// subclass, which clears the field.
        /// </summary>
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtSubclasse.Text) && int.TryParse(txtSubclasse.Text, out int codigo))
                selSubclasse = SubclasseBLL.get(int.Parse(txtSubclasse.Text));

            else
                selSubclasse = new Entity.Subclasse();

            fillSubclasse();
        }

        private void fillSubclasse()
        {
            txtSubclasse.Text = selSubclasse.Codigo.isZero() ? string.Empty : selSubclasse.Codigo.ToString();
            lblSubclasse__Nome.Label = selSubclasse.Nome;
        }

        /// <summary>
        /// The object returned by the search replaces selGrupo, and fillGrupo then shows its code,
        /// or nothing when the code is zero.
        /// </summary>
        private void callSearchGrupo(string start_filtro)
        {
            try
            {
                using (Estoque.GrupoUIs.GrupoSearchUI GrupoSearchUI = new Estoque.GrupoUIs.GrupoSearchUI(start_filtro))
                {
                    GrupoSearchUI.ShowDialog();
                    selGrupo = GrupoSearchUI.selectedObject;

                    fillGrupo();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.Text);
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(string.Empty);
        }

        /// <summary>
        /// A typed number is looked up through GrupoBLL. Empty or non-numeric text resets the group
        /// to a blank one.
        /// </summary>
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtGrupo.Text) && int.TryParse(txtGrupo.Text, out int codigo))
                selGrupo = GrupoBLL.get(int.Parse(txtGrupo.Text));

            else
                selGrupo = new Entity.Grupo();

            fillGrupo();
        }

        private void fillGrupo()
        {
            txtGrupo.Text = selGrupo.Codigo.isZero() ? string.Empty : selGrupo.Codigo.ToString();
            lblGrupo__Nome.Label = selGrupo.Nome;
        }

        /// <summary>
        /// The object returned by the search replaces selFamilia, and the family field and label
        /// are then refreshed.
        /// </summary>
        private void callSearchFamilia(string start_filtro)
        {
            try
            {
                using (Estoque.FamiliaUIs.FamiliaSearchUI FamiliaSearchUI = new Estoque.FamiliaUIs.FamiliaSearchUI(start_filtro))
                {
                    FamiliaSearchUI.ShowDialog();
                    selFamilia = FamiliaSearchUI.selectedObject;

                    fillFamilia();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A typed number is looked up through FamiliaBLL. Anything else resets the family to a
        /// blank one, so the field is cleared.
        /// </summary>
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtFamilia.Text) && int.TryParse(txtFamilia.Text, out int codigo))
                selFamilia = FamiliaBLL.get(int.Parse(txtFamilia.Text));

            else
                selFamilia = new Entity.Familia();

            fillFamilia();
        }

        private void fillFamilia()
        {
            txtFamilia.Text = selFamilia.Codigo.isZero() ? string.Empty : selFamilia.Codigo.ToString();
            lblFamilia__Nome.Label = selFamilia.Nome;
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.Text);
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(string.Empty);
        }

        /// <summary>
        /// The brand returned by the new brand form replaces the current one, and fillMarca then
        /// redraws the code and the name.
        /// </summary>
        private void newMarca_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Estoque.MarcaUIs.MarcaUI MarcaUI = new Estoque.MarcaUIs.MarcaUI())
                {
                    MarcaUI.ShowDialog();
                    marca = MarcaUI.marca;

                    fillMarca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Unlike the other pickers, both the down arrow and the search button pass the typed brand
        /// text as the starting filter.
        /// </summary>
        private void callSearchMarca(string start_filtro)
        {
            try
            {
                using (Estoque.MarcaUIs.MarcaUISearch MarcaUISearch = new Estoque.MarcaUIs.MarcaUISearch(start_filtro))
                {
                    MarcaUISearch.ShowDialog();
                    marca = MarcaUISearch.marcaSelected;

                    fillMarca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.getStringValue());
        }

        /// <summary>
        /// The typed text is passed to MarcaBLL.get through getIntValue, with no separate numeric
        /// check like the class and group fields have.
        /// </summary>
        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            marca = MarcaBLL.get(txtMarca.getIntValue());
            fillMarca();
        }

        private void fillMarca()
        {
            // emptyIfZero keeps a blank brand from showing 0 in the field.
            txtMarca.Text = marca.Codigo.emptyIfZero();
            lblMarca__Nome.Label = marca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(txtMarca.getStringValue());
        }

        /// <summary>
        /// The product counts as saved only when the code field is locked, its text is not empty
        /// and obj has an Ide. Both values must be from 0 up to int.MaxValue; for example, -1 or
        /// 3000000000 fails and 5 passes.
        /// </summary>
        private void validFormEstoqueMinimo()
        {
            if (!(!txtCodigo.IsEnabled && !txtCodigo.Text.isEmpty()) || obj.Ide.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Salve o produto antes");

            if (txtEstoqueMin_Min.getDecimalValue().isLessThanZero() || txtEstoqueMin_Min.getDecimalValue() > int.MaxValue)
                throw new Util.Exceptions.ExceptionFP("Valor de estoque mínimo inválido");

            if (txtEstoqueMin_Ideal.getDecimalValue() > int.MaxValue || txtEstoqueMin_Ideal.getDecimalValue().isLessThanZero())
                throw new Util.Exceptions.ExceptionFP("Valor de estoque ideal inválido");
        }

        /// <summary>
        /// Checks the inputs, asks for confirmation and then applies the same minimum and ideal
        /// values to every row in estoques. After that it resets the inputs and reloads the grid so
        /// the stored values are shown.
        /// </summary>
        private void setEstoqueMinimoTodasFiliais()
        {
            try
            {
                bStatus.resetContent();
                validFormEstoqueMinimo();

                if (MessageBox.Show("Tem certeza que deseja definir todos os estoques mínimos iguais?", "Tem certeza que deseja prosseguir?", MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.Yes))
                {
                    Estoque_AtualBLL.setEstoqueMinimoTodasFiliais(estoques, txtEstoqueMin_Min.getDecimalValue(), txtEstoqueMin_Ideal.getDecimalValue());
                    clearEstoqueMinimoForm();
                    fillEstoqueMinimo();
                }
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        private void btnInserir_Click(object sender, RoutedEventArgs e)
        {
            setEstoqueMinimoTodasFiliais();
        }

        /// <summary>
        /// Resets both inputs to zero, formatted with the number of decimal places in
        /// txtQtdDecimais so they match the quantity mask.
        /// </summary>
        private void clearEstoqueMinimoForm()
        {
            txtEstoqueMin_Ideal.EditValue = 0.0000m.toStringFormat(txtQtdDecimais.getIntValue());
            txtEstoqueMin_Min.EditValue = 0.0000m.toStringFormat(txtQtdDecimais.getIntValue());
        }

        /// <summary>
        /// Loads a tab's data only when that tab is opened. The stock calculation button is hidden
        /// first and shown again only for the stock tab. Only ExceptionFP is caught here, so other
        /// exceptions pass on to the caller.
        /// </summary>
        private void tabMovimentar_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            try
            {
                biCalcularEstoqueMinimoIdeal.IsVisible = false;
                currentTab = (e.NewSelectedItem as DXTabItem).Name;

                if (currentTab.isEmpty())
                    return;

                if (currentTab.Equals(tabComissoes.Name))
                {
                    // A product without a code has no commissions yet, so the commission type
                    // falls back to ParComissao and both commission groups are hidden.
                    if (!string.IsNullOrEmpty(obj.Codigo))
                    {
                        fillGridComissao();
                        verificaTipoComissao();
                        limpaCamposComissaoVariavel();
                    }
                    else
                    {
                        cbTipoComissao.selectIndexFromIntValue(ProdutoTipoComissaoEnumerator.ParComissao.toInt());
                        grpComissaoFixa.Visibility = Visibility.Collapsed;
                        grpComissaoVariavel.Visibility = Visibility.Collapsed;
                    }
                }
                else
                    if (currentTab.Equals(tabFotos.Name))
                    fillOnlyImagemUrl();

                else
                        if (currentTab.Equals(tabGrafico.Name))
                    fillGraphics();
                else
                            if (currentTab.Equals(tabEstoque.Name))
                {
                    bStatus.Content = "Aguarde carregando estoque...";
                    // DoEvents lets the waiting message appear before the stock loads.
                    App.DoEvents();

                    // loadEstoque makes the stock grid load only the first time the tab is opened
                    // while it is false; later visits reuse the rows already loaded.
                    if (!string.IsNullOrEmpty(obj.Codigo) && !loadEstoque)
                    {
                        loadEstoque = true;
                        setMaskQtde();
                        fillEstoqueMinimo();
                    }

                    bStatus.Content = string.Empty;

                    biCalcularEstoqueMinimoIdeal.IsVisible = true;
                }
                else
                                if (currentTab.Equals(tabRelacionados.Name) && obj.Relacionados.Count() == 0)
                {
                    bStatus.Content = "Aguarde carregando produtos relacionados...";
                    App.DoEvents();

                    if (!string.IsNullOrEmpty(obj.Codigo))
                        listProdRelacionados();

                    bStatus.Content = string.Empty;
                }
                else
                                    if (currentTab.Equals(tabPromocao.Name))
                    fillMaskAndCalcPricePromocao();

                else
                                    if (currentTab.Equals(tabFornecedores.Name))
                    setMaskQtde();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the mask actually changes, so bindings to the stock
        /// grid update once for each new mask.
        /// </summary>
        public string maskGridEstoqueMinimo
        {
            get { return _mask; }
            set
            {
                if (_mask != value)
                {
                    _mask = value;
                    OnPropertyChanged("maskGridEstoqueMinimo");
                }
            }
        }

        /// <summary>
        /// Reports a property change to the bound grid and combobox; nothing happens when no one is
        /// listening.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When obj has no Ide, estoques keeps the rows it already had. The branch options and the
        /// grid source are still rebuilt from it, and the color and size columns appear only for
        /// products with a grade.
        /// </summary>
        private void fillEstoqueMinimo()
        {
            try
            {
                if (obj.Ide.isNotEmpty())
                    estoques = Estoque_AtualBLL.listEstoqueMinimo(obj);

                opcoesFilialEfetivarEstoque = new ObservableCollection<Util.CustomClasses.ItemCombobox>(Estoque_AtualBLL.createComboForFilialEfetivaEstoque(estoques));
                gridEstoqueMinimo.ItemsSource = estoques;

                colEstoqueMinimoCor.Visible = colEstoqueMinimoTamanho.Visible = obj.isGrade();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// Replacing the whole collection raises PropertyChanged, so the branch combobox binding
        /// picks up the new options.
        /// </summary>
        public ObservableCollection<Util.CustomClasses.ItemCombobox> opcoesFilialEfetivarEstoque
        {
            get { return _opcoesFilialEfetivarEstoque; }
            set
            {
                if (_opcoesFilialEfetivarEstoque != value)
                {
                    _opcoesFilialEfetivarEstoque = value;
                    OnPropertyChanged("opcoesFilialEfetivarEstoque");
                }
            }
        }

        /// <summary>
        /// Saves each valid row edit at once. If saving throws, the edit is cancelled and the grid
        /// is refreshed so it shows the stored values again, and the error goes to the status bar.
        /// </summary>
        private void tableViewEstoqueMinimo_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            TableView view = sender as TableView;

            try
            {
                bStatus.resetContent();

                object _item = view.Grid.GetRow(e.RowHandle);
                // A row handle with no data row behind it is ignored.
                if (_item == null) return;

                Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel draftItem = _item as Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel;

                if (e.IsValid)
                {
                    Estoque_AtualBLL.setEstoqueMinimo(draftItem);
                    gridEstoqueMinimo.RefreshData();
                }
            }
            catch (Exception ex)
            {
                view.CancelRowEdit();
                bStatus.setExceptionMessage(ex);
                view.Grid.RefreshData();
            }
        }
    }
}
